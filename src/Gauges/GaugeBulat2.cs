/*
 * Checks a Bulat-2 datagram for its key and 16-bit checksum, then splits it into length-prefixed
 * blocks of signed readings, one group per block. Archive-loaded groups are rewrapped instead.
 * Every group is GroupBulat2 (thickness caption, format "0.0##"), and Transform reuses
 * GaugeBulat5.StaticTransform, so both gauge types share one value pipeline.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Zenderen.ArchiveSerialization;

namespace Zenderen.Gauges
{
    public class GaugeBulat2 : GaugeBasic
    {
        public class GroupBulat2 : Group
        {
            public GroupBulat2(Group otherGroupBasic) : base(otherGroupBasic) { }
            public override string GetFormat()
            {
                return "0.0##";
            }
            public override DataTable GetPointsTable()
            {
                DataTable pointsTable = base.GetPointsTable();
                pointsTable.Columns["final"].Caption = strings_Gauges.Thickness_ + strings_Gauges.UnitsMM;
                return pointsTable;
            }
        }

        public GaugeBulat2(ArrayList buf)
        {
            string key = "Bulat2";
            // A failed key check raises the same checksum error as a bad sum.
            if (!CompareKeyString(buf, 4, key)) throw new GaugeException(strings_Gauges.CheckSumError);

            ushort mySum = 0;
            // The sum covers every byte except the trailing two and wraps modulo 65536.
            for (int i = 0; i < buf.Count - 2; ++i) mySum += (byte)buf[i];

            // The checksum is stored big-endian in the last two bytes.
            ushort gaugeSum = (ushort)(((byte)buf[buf.Count - 2]) * 256 + ((byte)buf[buf.Count - 1]));
            if (gaugeSum != mySum) throw new GaugeException(strings_Gauges.CheckSumError);

            gaugeType = GaugeTypes.Булат_2;
            SetDate(DateTime.Today);
            // Bytes 2-3 hold a big-endian length, and data starts two bytes after it: bytes 0 and
            // 10 give pos = 12.
            int pos = (((byte)buf[2]) * 256 + ((byte)buf[3])) + 2;

            groupList = new ArrayList();
            // Blocks are read until only the two checksum bytes remain. Each block is a big-endian
            // byte count followed by that many bytes.
            while (pos < buf.Count - 2)
            {
                int size = (((byte)buf[pos]) * 256 + ((byte)buf[pos + 1]));
                // The byte count is halved with integer division: 6 gives 3 points, 7 also gives
                // 3.
                size /= 2;

                float[] pointValues = new float[size];

                pos += 2;
                int i = 0;
                for (; i < size; ++i)
                {
                    // The cast to short makes readings signed: bytes 0xFF, 0xFE give -2.
                    pointValues[i] = (short)(((byte)buf[pos + i * 2]) * 256 + ((byte)buf[pos + i * 2 + 1]));
                }
                // After the loop i equals size, so pos moves past exactly the words read.
                pos += i * 2;

                GroupBulat2 group = new GroupBulat2(new Group(size, "", pointValues));

                groupList.Add(group);
            }
            foreach (GroupBulat2 group in groupList) Transform(group);
        }

        public GaugeBulat2(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension) : base(archiveReader, typeFromFileExtension)
        {
            ArrayList temp = new ArrayList();
            foreach (Group group in groupList) temp.Add(new GroupBulat2(group));
            groupList = temp;
            foreach (GroupBulat2 group in groupList) Transform(group);
        }

        public override Group GetGroup(int index)
        {
            return (GroupBulat2)(groupList[index]);
        }

        protected override void Transform(Group group)
        {
            DataTable ptsTbl = group.GetPointsTable();
            GaugeBulat5.StaticTransform(ptsTbl);
        }

        public override string GetMeasureUnit()
        {
            return strings_Gauges.UnitsMM;
        }
    }
}
