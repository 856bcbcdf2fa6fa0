/*
 * Decodes a downloaded buffer made of a header of two-byte chain boundaries closed by a marker
 * pair with high byte 0xFF, followed by packed points, into groups scaled to the unit given by
 * GetMeasureUnit. Header and points each carry a byte-sum checksum, and a mismatch throws
 * GaugeException, so no gauge is built from that buffer. Scaling happens during parsing, so
 * Transform only copies raw into formatted and final. The archive constructor wraps the base
 * groups in GroupBulat1S before that pass.
 */
using System;
using System.Collections.Generic;
using Zenderen.ArchiveSerialization;
using System.Windows.Forms;
using System.Collections;
using System.Data;

namespace Zenderen.Gauges 
{
    public class GaugeBulat1S : GaugeBasic 
    {
        public class GroupBulat1S : Group 
        {

            public GroupBulat1S(Group otherGroupBasic):base(otherGroupBasic) {}

            /// <summary>
            /// Always two decimal places.
            /// </summary>
            public override string GetFormat() {
                return "0.00";
            }

            public override DataTable GetPointsTable() {
                DataTable gaugeDataTable = base.GetPointsTable();
                gaugeDataTable.Columns["final"].Caption = strings_Gauges.Thickness_ + strings_Gauges.UnitsMM;
                return gaugeDataTable;
            }
        }

        public GaugeBulat1S(ArrayList buf) {

            int chainPointStartPos = 0;
            int chainQty = 0;

            // ToArray with typeof(byte) lets the parser index bytes directly instead of unboxing
            // each element.
            byte[] arr = (byte[])buf.ToArray(typeof(byte));

            gaugeType = GaugeTypes.Булат_1S;
            SetDate(DateTime.Today);

            List<int> chainEndPositionInArray = new List<int>();

            // byte sums wrap, so both checksums are sums modulo 256.
            byte checkSum = 0;

            //searching out all chain end markers
            for (int i = 0; i < arr.Length; i += 2) {

                // The first pair with high byte 0xFF ends the header. Its low byte must equal the
                // sum of all header bytes before it, and the points begin right after it.
                if (arr[i + 1] == 0xFF) {
                    chainPointStartPos = i + 2;
                    if (arr[i] != checkSum) throw new GaugeException(strings_Gauges.CheckSumError);
                    break;
                }

                // Each header value is halved into a point index; e.g. bytes 0x06, 0x00 give
                // boundary 3.
                chainEndPositionInArray.Add((arr[i] + arr[i + 1] * 256) / 2);
                chainQty++;

                checkSum += arr[i];
                checkSum += arr[i+1];
            }

            //adding number of points in last chain
            chainEndPositionInArray.Add((arr.Length - 4) / 2 - chainQty);

            //reading points
            byte pointsCheckSum = 0;
            groupList = new ArrayList();
            for (int i = 0; i < chainQty; i++) {
                // A chain runs from its boundary to the next. The last one ends at the appended
                // bound: with an 18-byte buffer and two header pairs that bound is (18 - 4) / 2 -
                // 2 = 5, so boundaries 0 and 3 give chains of 3 and 2 points.
                int chainLen = chainEndPositionInArray[i + 1] - chainEndPositionInArray[i];

                float[] points = new float[chainLen];

                int j;
                for (j = 0; j < chainLen; j++) {

                    // Points are read low byte first and in sequence from chainPointStartPos, not
                    // from the header offsets.
                    ushort i16 = (ushort)(arr[chainPointStartPos + j * 2 + 1] * 256 + arr[chainPointStartPos + j * 2]);

                    pointsCheckSum += arr[chainPointStartPos + j * 2 + 1];
                    pointsCheckSum += arr[chainPointStartPos + j * 2];

                    // The ushort subtraction wraps words below 0x4000 to large values. Results
                    // above 0x4000 lose 0x4000 and are divided by 100, the rest by 10: word 0x40FA
                    // gives 250 / 10 = 25.0 and word 0x84D2 gives 1234 / 100 = 12.34.
                    ushort d = (ushort) (i16 - 0x4000);

                    if (d > 0x4000) {
                        points[j] = (float)(d - 0x4000) / 100;
                    } else {
                        points[j] = (float)(d) / 10;
                    }
                }

                // j equals chainLen here, so the start moves past this chain's bytes to the next
                // chain.
                chainPointStartPos += (j * 2);

                groupList.Add(new GaugeBulat1S.GroupBulat1S(new GaugeBasic.Group(chainLen, "", points)));
            }

            // The points checksum spans all chains and is checked only after every group is built.
            // It is compared with the third byte from the end.
            if (pointsCheckSum != arr[arr.Length - 3]) throw new GaugeException(strings_Gauges.CheckSumError);

            foreach (GaugeBulat1S.GroupBulat1S group in groupList) {
                Transform(group);
            }
        }

        public GaugeBulat1S(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension) : base(archiveReader, typeFromFileExtension) {

            //forming concrete GROUP objects
            ArrayList gaugeGroupList = new ArrayList();
            foreach (Group temp in this.groupList) {
                gaugeGroupList.Add(new GaugeBulat1S.GroupBulat1S(temp));
            }
            this.groupList = gaugeGroupList;
            foreach (GaugeBulat1S.GroupBulat1S group in this.groupList) {
                Transform(group);
            }
        }

        public override Group GetGroup(int index) {
            return (GroupBulat1S)groupList[index];
        }

        protected override void Transform(Group group) {

            DataTable dataTable = group.GetPointsTable();

            foreach (DataRow row in dataTable.Rows) {
                // Values were scaled in the byte constructor, so formatted is a plain copy of raw.
                row["formatted"] = row["raw"];
                if (!(bool)row["isEdited"]) {
                    row["final"] = row["formatted"];
                }
            }
        }

        public override string GetMeasureUnit() {
            return strings_Gauges.UnitsMM;
        }
    }
}
