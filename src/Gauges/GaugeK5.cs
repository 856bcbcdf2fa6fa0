/*
 * Builds a gauge from a downloaded byte buffer or an archive, splits the readings into groups of
 * 16-bit device words, then decodes each word into the unit given by GetMeasureUnit. Both
 * constructors end by calling Transform on every group, which fills "formatted" from "raw" and
 * copies it to "final" unless the row was edited. groupList is kept holding only GroupK5 objects,
 * which the casts in GetGroup and the Transform loops rely on.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using Zenderen.ArchiveSerialization;

namespace Zenderen.Gauges 
{
    public class GaugeK5 : GaugeBasic 
    {
        private class GroupK5 : Group 
        {

            public GroupK5(Group otherGroupBasic):base(otherGroupBasic) {}
            public GroupK5(int chainLen, string groupFormat, float[] rawPoints) : base(chainLen, groupFormat, rawPoints) { }

            /// <summary>
            /// Shows at least one and at most three decimals, e.g. 0.12345 as "0.123".
            /// </summary>
            public override string GetFormat() {
                return "0.0##";
            }

            public override DataTable GetPointsTable() {
                DataTable gaugeDataTable = base.GetPointsTable();
                gaugeDataTable.Columns["final"].Caption = strings_Gauges.Thickness_ + strings_Gauges.UnitsMKM;
                return gaugeDataTable;
            }
        }

        public GaugeK5(ArrayList buf)
        {

            // Bytes 2 and 3 hold the group count, low byte first; e.g. 0x03, 0x00 gives 3 groups.
            int groupQty = ((byte)(buf[3])) * 256 + (byte)(buf[2]);

            gaugeType = GaugeTypes.Константа_К5;
            SetDate(DateTime.Today);

            int pos = 4;
            // One two-byte length per group follows the count, so with 3 groups the lengths sit at
            // bytes 4 to 9 and the points start at byte 10.
            int chainEndPos = pos + groupQty * 2;
            int[] chainLens = new int[groupQty];

            for (int i = pos, j = 0; i < chainEndPos; i += 2, j++)
            {
                chainLens[j] = ((byte)(buf[i + 1])) * 256 + (byte)(buf[i]);
            }

            //data start from this position
            pos = chainEndPos;

            groupList = new ArrayList();

            for (int i = 0; i < groupQty; i++)
            {

                //if group is empty - then disable it
                if (chainLens[i] <= 0) continue;

                float[] points = new float[chainLens[i]];

                // Each point is two bytes, low byte first, and pos carries on across groups, so
                // the groups lie back to back in the buffer.
                for (int j = 0; j < chainLens[i]; j++, pos += 2)
                {

                    //signed to calclulate temperature values correctly
                    points[j] = (Int16)(((byte)buf[pos+1]) * 256 + (byte)buf[pos]);
                }

                // Skipped empty groups add nothing here, so a list index can be lower than the
                // group's position in the header.
                groupList.Add(new GaugeK5.GroupK5(chainLens[i], "", points));
            }
            // Decoding starts only after every group is read.
            foreach (GaugeK5.GroupK5 group in groupList) {
                Transform(group);
            }

        }

        public GaugeK5(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension) : base(archiveReader, typeFromFileExtension) {
            //forming concrete GROUP objects
            ArrayList gaugeGroupList = new ArrayList();
            // The base constructor leaves plain groups; wrapping each in GroupK5 gives the K5
            // format and caption and lets the cast in the loop below succeed.
            foreach (Group temp in this.groupList) {
                gaugeGroupList.Add(new GroupK5(temp));
            }
            this.groupList = gaugeGroupList;
            foreach (GaugeK5.GroupK5 group in this.groupList) {
                Transform(group);
            }
        }

        protected override void Transform(Group group) {
            DataTable dataTable = group.GetPointsTable();

            foreach (DataRow row in dataTable.Rows) {
                
                // raw holds the signed word as a float, so a word with its top bit set arrives
                // negative; the int masks still see the same low 16 bits, e.g. word 0xC0C8 arrives
                // as -16184 and raw & 0xC000 is still 0xC000.
                int raw = (int)((float)row["raw"]);
                // The low 14 bits carry the magnitude; the top two bits choose the divisor below.
                int bits14 = raw & 0x3FFF;
                float val = bits14;

                //negative values
                if (bits14 > 12 * 0x400) {
                    val = -(raw & 0x0FFF);
                }
                // The four cases cover every top-bit pattern, so formatted is always set: e.g.
                // 0xC0C8 gives 200 / 10 = 20 and 0x44D2 gives 1234 / 1000 = 1.234.
                switch (raw & 0xC000) {
                    case 0: {
                        row["formatted"] = val / 10000;
                        break;
                    }
                    case 0x4000: {
                        row["formatted"] = val / 1000;
                        break;
                    }
                    case 0x8000: {
                        row["formatted"] = val / 100;
                        break;
                    }
                    case 0xC000: {
                        row["formatted"] = val / 10;
                        break;
                    }
                }

                 // Edited rows keep their final value, so running Transform again does not
                 // overwrite a manual correction.
                 if(!(bool)row["isEdited"]){
                    row["final"]= row["formatted"];
                }
            }

        }

        public override Group GetGroup(int index) {
            return (GroupK5)groupList[index];
        }

        public override string GetMeasureUnit() {
            return strings_Gauges.UnitsMKM;
        }
    }
}
