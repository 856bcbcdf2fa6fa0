/*
 * Reads hardness readings from a little-endian device buffer or from an archive into groups, one
 * per chain, each tied to a scale index. That index selects a ScaleData entry from one of three
 * tables chosen by KTversion. The entry supplies the divisor for decoding, the display format, the
 * unit caption and the scale name shown in the groups table. A group's scaleData must be set
 * before Transform, because Transform builds the points table, whose caption comes from the scale.
 * The archive form appends a fixed block of scale indexes and a version byte after the base data,
 * in the same order for reading and writing.
 */
using System;
using System.Data;
using System.Collections;
using Zenderen.ArchiveSerialization;

namespace Zenderen.Gauges
{
	[Serializable]
	public class GaugeKT : GaugeBasic
	{
		/// <summary>
		/// Сведения о наборах ГХВ, предустановленных в памяти константы-Т.
		/// </summary>
		public class ScaleData
		{
			/// <summary>
			/// Stores the four values as given. Transform divides by denominator as a float, so a
			/// zero would give infinity rather than an exception.
			/// </summary>
			public ScaleData(string name, float denominator, string format, string unit)
			{
				this.name = name;
				this.denominator = denominator;
				this.format = format;
				this.unit = unit;
			}

			private string _name;
			public string name { get { return _name; } set { _name = value; } }

			private float _denominator;
			public float denominator { get { return _denominator; } set { _denominator = value; } }

			private string _format;
			public string format { get { return _format; } set { _format = value; } }

			private string _unit;
			public string unit { get { return _unit; } set { _unit = value; } }
		}

		/// <summary>
		/// GetFormat and GetPointsTable dereference scaleData, so they throw NullReferenceException
		/// until it is assigned.
		/// </summary>
		private class GroupKT : Group
		{
			public GroupKT(Group otherGroupBasic): base(otherGroupBasic)
			{
			}

			/// <summary>
			/// The scale index is kept as given until the version is known and the table entry can
			/// be resolved.
			/// </summary>
			public GroupKT(int chainLen, string groupFormat, float[] rawPoints, int scaleIndex): 
				base(chainLen, groupFormat, rawPoints)
			{
				this.scaleIndex = scaleIndex;
			}

			public override string GetFormat()
			{
				return scaleData.format;
			}

			public override DataTable GetPointsTable()
			{
				DataTable ptsTbl = base.GetPointsTable();
				ptsTbl.Columns["final"].Caption = scaleData.unit;
				return ptsTbl;
			}

			private int _scaleIndex;
			public int scaleIndex { get { return _scaleIndex; } set { _scaleIndex = value; } }

			private ScaleData _scaleData;
			public ScaleData scaleData { get { return _scaleData; } set { _scaleData = value; } }
		}

		/// <summary>
		/// Selects which of the three scale tables applies. It stays 0 when the buffer layout is
		/// not recognised, and it is saved to and loaded from the archive as one byte.
		/// </summary>
		private byte KTversion;

		public GaugeKT(ArrayList buf)
		{
			// Header words are low byte first, so bytes 0x0A,0x00,0x02,0x00 give a record_size of
			// 10 and 2 chains.
			int record_size = (byte)buf[1] * 256 + (byte)buf[0];
			int num_chains = (byte)buf[3] * 256 + (byte)buf[2];
			gaugeType = GaugeTypes.Константа_Т;
			SetDate (DateTime.Today);
			int pos = 4;
			int ptr;

			// Each chain has a 4-byte header entry holding its length and then its scale index,
			// both low byte first. Readings therefore begin at 4 + 4·num_chains, which is 12 for
			// two chains.
			int chain_address_ptr = pos + num_chains * 4;
			int[] Chain_Len     = new int[num_chains];
			int[] Chain_scaleIndex = new int[num_chains];
			for (ptr = pos; ptr < chain_address_ptr; ptr += 4)
			{
				int i = (ptr - pos) / 4;
				Chain_Len[i]     = (byte)buf[ptr + 1] * 256 + (byte)buf[ptr];
				Chain_scaleIndex [i] = (byte)buf[ptr + 3] * 256 + (byte)buf[ptr + 2];
			}
			pos = chain_address_ptr;
			groupList = new ArrayList();
			for (int ci = 0; ci < num_chains; ci++)
			{
				float[] Chain_datum  = new float[Chain_Len[ci]];
				for (ptr = 0; ptr < Chain_Len[ci]; ptr++)
				{
					// Readings follow chain after chain, each low byte first and cast to short.
					// Because pos only advances, after the last chain it points just past all
					// readings, which is where the key string is compared.
					Chain_datum[ptr] = (short)((byte)buf[pos + 1] * 256 + (byte)buf[pos]);
					pos += 2;
				}
				this.groupList.Add (new GroupKT(Chain_Len[ci], "", Chain_datum, Chain_scaleIndex[ci]));
			}

			//Определяется, с каким фалом работаем:
			string ZenderenT6xx = "Zenderen T ver 6.xx";
			string ZenderenT6_1x = "Zenderen T ver 6.1x";
			byte detectedFileType = 255; // неопределённый тип файла

			// The file type follows from the total length: header, chain table, 2·record_size data
			// bytes and 4 trailing bytes, optionally with a key string and one extra byte. With 2
			// chains and a record_size of 10, the plain form is 36 bytes. Both key strings have 19
			// characters, so types 1 and 2 share the length 56, and only the string comparison
			// tells them apart.
			if (buf.Count == 4 + 4 * num_chains + 2 * record_size + 4)
			{
				detectedFileType = 0;
			}
			if (buf.Count == 4 + 4 * num_chains + 2 * record_size + ZenderenT6xx.Length + 1 + 4)
			{
				if (GaugeBasic.CompareKeyString (buf, pos, ZenderenT6xx))
				{
					detectedFileType = 1;
				}
			}
			if (buf.Count == 4 + 4 * num_chains + 2 * record_size + ZenderenT6_1x.Length + 1 + 4)
			{
				if (GaugeBasic.CompareKeyString (buf, pos, ZenderenT6_1x))
				{
					detectedFileType = 2;
				}
			}
			// An unrecognised layout leaves KTversion at its default of 0, which selects the first
			// table.
			if(detectedFileType != 255) //тип файла определён
				KTversion = detectedFileType;

			foreach (GroupKT groupKT in this.groupList)
			{
				// This assignment must come before Transform. A scale index beyond the chosen
				// table's size (25, 37 or 43 entries) throws IndexOutOfRangeException here.
				groupKT.scaleData = scaleDataTemplates [KTversion] [groupKT.scaleIndex];
				Transform (groupKT);
			}
		}

		public GaugeKT(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension): 
			base(archiveReader, typeFromFileExtension)
		{
			// Base groups are rewrapped as GroupKT so the scale fields exist, and their indexes
			// come from the block that follows the base data.
			ArrayList groupKTList = new ArrayList();
			foreach (Group groupBasic in this.groupList)
			{
				groupKTList.Add (new GroupKT(groupBasic));
			}
			this.groupList = groupKTList;

			int scaleIndex;
			// All ScalesKTmax integers are read so that the version byte after them stays aligned
			// with WriteMfcArchive. Values beyond the number of groups are discarded.
			for (int i = 0; i < ScalesKTmax; i++)
			{
				archiveReader.Read (out scaleIndex);
				if(i < groupList.Count)
				{
					((GroupKT) groupList[i]).scaleIndex = scaleIndex;
				}
			}

			byte[] bReaded;
			archiveReader.Read (out bReaded, 1);
			// The stored byte is used directly as the table index, so a value above 2 throws when
			// the scales are resolved below.
			KTversion = bReaded[0];

			foreach (GroupKT group in groupList)
			{
				group.scaleData = scaleDataTemplates[KTversion][group.scaleIndex];
				Transform(group);
			}
		}
		protected override void Transform(Group group)
		{
			DataTable ptsTbl = group.GetPointsTable();

			foreach (DataRow row in ptsTbl.Rows)
			{
				int rawRow = (int) (float) row["raw"];
				float rawRowData =  rawRow & 0x3FFF;
				// Only the low 14 bits are divided by the scale's denominator. Raw 523 gives 52.3
				// on an HRC scale with denominator 10, and stays 523 on an HB scale with
				// denominator 1.
				row["formatted"] = rawRowData / ((GroupKT) group).scaleData.denominator;
				// Edited rows keep their final value, while formatted is still refreshed.
				if(!(bool) row["isEdited"])
				{
					row["final"] = row["formatted"];
				}
			}
		}
		/// <summary>
		/// This is the fixed number of scale-index slots in the archive, independent of how many
		/// groups exist.
		/// </summary>
		const int ScalesKTmax = 120;
		/// <summary>
		/// The tables are indexed first by KTversion and then by scale index. Versions 0 and 2
		/// agree on denominator, format and unit for entries 0–24, but version 1 orders its entries
		/// differently, so the same index can mean a different scale across versions.
		/// </summary>
		private static readonly ScaleData[][] scaleDataTemplates = new ScaleData[3][]
		{
			new ScaleData[]{
				new ScaleData(strings_GaugeKTscales.Table0Scale00, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table0Scale01, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table0Scale02, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table0Scale03, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table0Scale04, 10, "0.0", "HRC"),
				new ScaleData(strings_GaugeKTscales.Table0Scale05, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table0Scale06, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table0Scale07, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table0Scale08, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table0Scale09, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table0Scale10, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table0Scale11, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table0Scale12, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table0Scale13, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table0Scale14, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table0Scale15, 1, "0.", strings_Gauges.UnitsMPa),
				new ScaleData(strings_GaugeKTscales.Table0Scale16, 10, "0.0", "HRA"),
				new ScaleData(strings_GaugeKTscales.Table0Scale17, 10, "0.0", "HRB"),
				new ScaleData(strings_GaugeKTscales.Table0Scale18, 10, "0.0", "HRN15"),
				new ScaleData(strings_GaugeKTscales.Table0Scale19, 10, "0.0", "HRN30"),
				new ScaleData(strings_GaugeKTscales.Table0Scale20, 10, "0.0", "HRN45"),
				new ScaleData(strings_GaugeKTscales.Table0Scale21, 10, "0.0", "HRT15"),
				new ScaleData(strings_GaugeKTscales.Table0Scale22, 10, "0.0", "HRT30"),
				new ScaleData(strings_GaugeKTscales.Table0Scale23, 10, "0.0", "HRT45"),
				new ScaleData(strings_GaugeKTscales.Table0Scale24, 10, "0.0", "HSD"),
			},
			new ScaleData[]{
				new ScaleData(strings_GaugeKTscales.Table1Scale00, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale01, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale02, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale03, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale04, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale05, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale06, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table1Scale07, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table1Scale08, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table1Scale09, 1, "0.", strings_Gauges.UnitsMPa),
				new ScaleData(strings_GaugeKTscales.Table1Scale10, 10, "0.0", "HRA"),
				new ScaleData(strings_GaugeKTscales.Table1Scale11, 10, "0.0", "HRB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale12, 10, "0.0", "HRN15"),
				new ScaleData(strings_GaugeKTscales.Table1Scale13, 10, "0.0", "HRN30"),
				new ScaleData(strings_GaugeKTscales.Table1Scale14, 10, "0.0", "HRN45"),
				new ScaleData(strings_GaugeKTscales.Table1Scale15, 10, "0.0", "HRT15"),
				new ScaleData(strings_GaugeKTscales.Table1Scale16, 10, "0.0", "HRT30"),
				new ScaleData(strings_GaugeKTscales.Table1Scale17, 10, "0.0", "HRT45"),
				new ScaleData(strings_GaugeKTscales.Table1Scale18, 10, "0.0", "HSD"),
				new ScaleData(strings_GaugeKTscales.Table1Scale19, 1, "0.", "HL"),
				new ScaleData(strings_GaugeKTscales.Table1Scale20, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale21, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table1Scale22, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale23, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale24, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table1Scale25, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale26, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale27, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table1Scale28, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale29, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale30, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table1Scale31, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale32, 10, "0.0", "HRB"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale33, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale34, 10, "0.0", "HRB"), 
				new ScaleData(strings_GaugeKTscales.Table1Scale35, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table1Scale36, 1, "0.", "HB"),
			},
			new ScaleData[]{
				new ScaleData(strings_GaugeKTscales.Table2Scale00, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale01, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale02, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale03, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale04, 10, "0.0", "HRC"),
				new ScaleData(strings_GaugeKTscales.Table2Scale05, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale06, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale07, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale08, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale09, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale10, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale11, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale12, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale13, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale14, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale15, 1, "0.", strings_Gauges.UnitsMPa),
				new ScaleData(strings_GaugeKTscales.Table2Scale16, 10, "0.0", "HRA"),
				new ScaleData(strings_GaugeKTscales.Table2Scale17, 10, "0.0", "HRB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale18, 10, "0.0", "HRN15"),
				new ScaleData(strings_GaugeKTscales.Table2Scale19, 10, "0.0", "HRN30"),
				new ScaleData(strings_GaugeKTscales.Table2Scale20, 10, "0.0", "HRN45"),
				new ScaleData(strings_GaugeKTscales.Table2Scale21, 10, "0.0", "HRT15"),
				new ScaleData(strings_GaugeKTscales.Table2Scale22, 10, "0.0", "HRT30"),
				new ScaleData(strings_GaugeKTscales.Table2Scale23, 10, "0.0", "HRT45"),
				new ScaleData(strings_GaugeKTscales.Table2Scale24, 10, "0.0", "HSD"),
				new ScaleData(strings_GaugeKTscales.Table2Scale25, 1, "0.", "HL"),

				new ScaleData(strings_GaugeKTscales.Table2Scale26, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale27, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale28, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale29, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale30, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale31, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale32, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale33, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale34, 10, "0.0", "HRC"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale35, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale36, 1, "0.", "HV"),
				new ScaleData(strings_GaugeKTscales.Table2Scale37, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale38, 10, "0.0", "HRB"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale39, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale40, 10, "0.0", "HRB"), 
				new ScaleData(strings_GaugeKTscales.Table2Scale41, 1, "0.", "HB"),
				new ScaleData(strings_GaugeKTscales.Table2Scale42, 1, "0.", "HB"),
			}
		};

		public override DataTable GetGroupsTable()
		{
			DataTable grTbl = base.GetGroupsTable();
			// Adds the scaleName column and moves index and scaleName to the first two positions.
			// Filling row i from group i relies on the base table holding one row per group, in
			// groupList order.
			DataColumn colscaleName = new DataColumn();
			    colscaleName.DataType  = System.Type.GetType("System.String");
			    colscaleName.AllowDBNull = false;
			    colscaleName.Caption   = strings_Gauges.scaleName;
			    colscaleName.ColumnName= "scaleName";
			    colscaleName.DefaultValue = "";
			    grTbl.Columns.Add(colscaleName);

			grTbl.Columns["index"].SetOrdinal(0);
			grTbl.Columns["scaleName"].SetOrdinal(1);
			for(int i = 0;i<this.groupList.Count;i++)
			{
				DataRow row = grTbl.Rows[i];
				row["scaleName"] = ((GroupKT)(this.groupList[i])).scaleData.name;
			}
			return grTbl;
		}

		public override GaugeBasic.Group GetGroup(int index)
		{
			// The cast holds because both constructors fill groupList with GroupKT only.
			return (GroupKT) this.groupList[index];
		}


		public override void WriteMfcArchive(MFCArchiveWriter archiveWriter)
		{
			// After the base data, this writes exactly ScalesKTmax integers, padded with zeros
			// past the last group, and then one byte for KTversion. The archive constructor reads
			// them back in this order, so both sides must change together.
			base.WriteMfcArchive(archiveWriter);

			for (int i = 0; i < ScalesKTmax; i++)
			{
				if(i < this.groupList.Count)
				{
					archiveWriter.Write (((GroupKT) groupList[i]).scaleIndex);
				}
				else
				{
					archiveWriter.Write (0);
				}
			}
			archiveWriter.Write (new byte[1]{KTversion});
		}
		public override string GetMeasureUnit()
		{
			// Each group shows its own unit as the final column caption taken from its scale, so
			// the gauge has no single unit.
			return ""; // Не определено
		}
	}
}
