/*
 * Parses a checksummed, high-byte-first device buffer into one group of thickness readings, then
 * decodes each reading in two stages. The first stage is GaugeBulat5's decode of a 14-bit value
 * with a 2-bit divisor selector, and its result replaces raw. The second stage is
 * GaugeBulat1M.StaticTransform. Transform, used when loading from an archive, runs only the second
 * stage. Archives are written under the Булат_1М type.
 */
using System;
using System.Data;
using System.Collections;
using Zenderen.ArchiveSerialization;

namespace Zenderen.Gauges
{
	public class GaugeBulat1M10 : GaugeBasic
	{
		public GaugeBulat1M10(ArrayList buf)
		{
			string possibleKeyString = "B1M-10";
			if(!CompareKeyString(buf, 4, possibleKeyString))
				throw
					new GaugeException(strings_Gauges.CheckSumError);
			ushort mySum = 0;
			for(int i = 0;i<(buf.Count-2);i++)
				mySum +=(byte)buf[i];
			// The checksum is the wrapping 16-bit sum of every byte except the last two, compared
			// with those two bytes read high byte first; trailing bytes 0x01,0x2C require the
			// other bytes to sum to 300.
			ushort gaugeSum = (ushort)((byte)buf[buf.Count-2] * 256 + (byte)buf[buf.Count-1]);
			if(gaugeSum!=mySum)
				throw
					new GaugeException(strings_Gauges.CheckSumError);

			gaugeType = GaugeTypes.Булат_1М10;
			this.groupList = new ArrayList();

			SetDate (DateTime.Today);
			// Bytes 2–3 give an offset, high byte first, and adding 2 lands on the table's
			// byte-length word. For example, 0x00,0x0A gives pos 12, and a length word of 6 then
			// means 3 readings.
			int pos = (byte)buf[2] * 256 + (byte)buf[3] + 2;

			int Tab_Len     = ((byte)buf[pos] * 256 + (byte)buf[pos+1]) / 2;
			float[] Tab_B_datum   = new float[Tab_Len];
			pos += 2;
			for(int i = 0;i<Tab_Len;i++)
				Tab_B_datum[i] = (short)((byte)buf[pos + i * 2] * 256 + (byte)buf[pos + i * 2 + 1]);

			GroupBulat1M10 gr0 = new GroupBulat1M10(new Group(Tab_Len, "", Tab_B_datum));
			this.groupList.Add(gr0);

			// Copying formatted into raw makes the second stage work on decoded values rather than
			// packed words.
			DataTable ptsTbl = gr0.GetPointsTable();
			GaugeBulat5.StaticTransform(ptsTbl);
			foreach(DataRow row in ptsTbl.Rows)
				row["raw"] = row["formatted"];
			GaugeBulat1M.StaticTransform(ptsTbl);
		}
		public GaugeBulat1M10(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension): 
			base(archiveReader, typeFromFileExtension)
		{
			ArrayList groupList = new ArrayList();
			foreach(Group groupBasic in this.groupList)
			{
				groupList.Add(new GroupBulat1M10(groupBasic));
			}
			this.groupList = groupList;

			foreach(GroupBulat1M10 group in this.groupList)
			{
				this.Transform(group);
			}
		}
		protected override void Transform(Group group)
		{
			DataTable ptsTbl = group.GetPointsTable();
			GaugeBulat1M.StaticTransform(ptsTbl);
		}
		public  class GroupBulat1M10 : Group
		{
			public GroupBulat1M10(Group otherGroupBasic): base(otherGroupBasic)
			{
			}
			public override string GetFormat()
			{
				return "0.0##";
			}
			public override DataTable GetPointsTable()
			{
				DataTable ptsTbl = base.GetPointsTable();
				ptsTbl.Columns["final"].Caption = strings_Gauges.Thickness_ + strings_Gauges.UnitsMM;
				return ptsTbl;
			}

		}

		public override GaugeBasic.Group GetGroup(int index)
		{
			return (GroupBulat1M10) this.groupList[index];
		}
		public override string GetMeasureUnit()
		{
			return strings_Gauges.UnitsMM;
		}

		public override void WriteMfcArchive(MFCArchiveWriter archiveWriter)
		{
			// The base writer sees the Булат_1М type code, and the field is set back once it
			// returns.
			this.gaugeType = GaugeTypes.Булат_1М;
			base.WriteMfcArchive (archiveWriter);
			this.gaugeType = GaugeTypes.Булат_1М10;
		}

		public override void WriteMfcArchiveExtended(MFCArchiveWriter archiveWriter)
		{
			this.gaugeType = GaugeTypes.Булат_1М;
			base.WriteMfcArchiveExtended (archiveWriter);
			this.gaugeType = GaugeTypes.Булат_1М10;
		}

		public override void WriteMfcArchiveExtended2(MFCArchiveWriter archiveWriter)
		{
			this.gaugeType = GaugeTypes.Булат_1М;
			base.WriteMfcArchiveExtended2 (archiveWriter);
			this.gaugeType = GaugeTypes.Булат_1М10;
		}
	}
}
