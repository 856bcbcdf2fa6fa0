/*
 * Parses a checksummed, high-byte-first device buffer into one group of thickness readings and
 * decodes each packed 16-bit reading. StaticTransform holds the decoding so GaugeBulat1M10 can
 * reuse it on its own points table. Both constructors wrap their groups as GroupBulat5 and pass
 * each one through Transform.
 */
using System;
using System.Data;
using System.Collections;
using Zenderen.ArchiveSerialization;

namespace Zenderen.Gauges
{
	public class GaugeBulat5 : GaugeBasic
	{
		public GaugeBulat5(ArrayList buf)
		{
			string possibleKeyString = "Bulat5";
			if(!CompareKeyString(buf, 4, possibleKeyString))
				throw
					new GaugeException(strings_Gauges.CheckSumError);
			UInt16 mySum = 0;
			for(int i = 0;i<(buf.Count-2);i++)
				mySum +=(byte)buf[i];
			UInt16 gaugeSum = (UInt16)((byte)buf[buf.Count-2] * 256 + (byte)buf[buf.Count-1]);
			if(gaugeSum!=mySum)
				throw
					new GaugeException(strings_Gauges.CheckSumError);

			gaugeType = GaugeTypes.Булат_5;
			SetDate (DateTime.Today);
			// Uses the same offset and length layout as GaugeBulat1M10, with readings stored as
			// signed shorts.
			int pos = (byte)buf[2] * 256 + (byte)buf[3] + 2;

			int Tab_Len     = ((byte)buf[pos] * 256 + (byte)buf[pos+1]) / 2;
			float[] Tab_B_datum  = new float[Tab_Len];
			pos += 2;
			for(int i = 0;i<Tab_Len;i++)
				Tab_B_datum[i] = (short)((byte)buf[pos + i * 2] * 256 + (byte)buf[pos + i * 2 + 1]);

			GroupBulat5 gr0 = new GroupBulat5(new Group(Tab_Len, "", Tab_B_datum));
			this.groupList = new ArrayList();
			this.groupList.Add(gr0);
			Transform(gr0);
		}
		public GaugeBulat5(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension): 
			base(archiveReader, typeFromFileExtension)
		{
			ArrayList groupB5List = new ArrayList();
			foreach(Group groupBasic in this.groupList)
			{
				groupB5List.Add(new GroupBulat5(groupBasic));
			}
			this.groupList = groupB5List;

			foreach(GroupBulat5 group in groupList)
			{
				Transform(group);
			}
		}
		/// <summary>
		/// The top two bits pick the divisor and the low 14 bits give the value, so 0x4123 gives
		/// 291/100 = 2.91. Raw was stored as a signed short, so 0xC123 arrives as -16093, yet its
		/// bits still mask to 0xC000 and 291, giving 291. The four cases cover every possible mask
		/// result.
		/// </summary>
		internal static void StaticTransform(DataTable ptsTbl)
		{
			foreach(DataRow row in ptsTbl.Rows)
			{
				int rawRow = (int) (float) row["raw"];
				float rawRowData =  rawRow & 0x3FFF;
				switch(rawRow & 0xC000)
				{
					case 0x0000:
						row["formatted"] = rawRowData / 1000;
						break;
					case 0x4000:
						row["formatted"] = rawRowData / 100;
						break;
					case 0x8000:
						row["formatted"] = rawRowData / 10;
						break;
					case 0xC000:
						row["formatted"] = rawRowData / 1;
						break;
				}
				// Rows marked as edited keep their final value, and only formatted is refreshed.
				if(!(bool) row["isEdited"])
				{
					row["final"] = row["formatted"];
				}
			}
		}
		protected override void Transform(Group group)
		{
			DataTable ptsTbl = group.GetPointsTable();
			StaticTransform(ptsTbl);
		}
		public  class GroupBulat5 : Group
		{
			public GroupBulat5(Group otherGroupBasic): base(otherGroupBasic)
			{
			}

			public override string GetFormat()
			{
				// Shows at least one and at most three decimals.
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
			return (GroupBulat5) this.groupList[index];
		}
		public override string GetMeasureUnit()
		{
			return strings_Gauges.UnitsMM;
		}
	}
}
