/*
 * Turns a Bulat-1M byte datagram into a single group of thickness readings, or takes groups
 * already read from an archive by the base class, and wraps each in GroupBulat1M so its points
 * table carries the thickness caption in millimetres. Both constructors end by running Transform
 * on every group, which copies raw values into "formatted" and, for rows not marked as edited,
 * into "final".
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Zenderen.ArchiveSerialization;

namespace Zenderen.Gauges
{
    public class GaugeBulat1M : GaugeBasic
    {
        public class GroupBulat1M : Group
        {
            public GroupBulat1M(Group otherGroupBasic) : base(otherGroupBasic) { }
            public override string GetFormat()
            {
                return "";
            }
            public override DataTable GetPointsTable()
            {
                DataTable pointsTable = base.GetPointsTable();
                // Only the caption changes; the column name "final" stays as the base table
                // defines it.
                pointsTable.Columns["final"].Caption = strings_Gauges.Thickness_ + strings_Gauges.UnitsMM;
                return pointsTable;
            }
        }

        public GaugeBulat1M(ArrayList buf)
        {
            // ToArray(typeof(byte)) needs every element to be a boxed byte, otherwise the cast
            // throws.
            byte[] buffer = (byte[]) buf.ToArray(typeof(byte));

            // A three-byte datagram holds no point data, so it gets its own error rather than the
            // checksum error.
            if (buffer.Length == 3) throw new GaugeException(strings_Gauges.EmptyDatagramException);

            // A valid datagram has an odd length of at least 5: whole two-byte points, then three
            // trailing bytes.
            if (buffer.Length < 5 || buffer.Length % 2 != 1)
                throw new GaugeException(strings_Gauges.CheckSumError);

            gaugeType = GaugeTypes.Булат_1М;
            SetDate(DateTime.Today);
            groupList = new ArrayList();

            byte sum = 0;
            // For 9 bytes: (9 - 3) / 2 = 3 points from bytes 0..5, the checksum at byte 6, and the
            // last two bytes not read here.
            int max = (buffer.Length - 3) / 2;

            float[] pointValues = new float[max];
            for (int i = 0; i < max; ++i)
            {
                // The byte sum wraps modulo 256, which matches the one-byte checksum it is
                // compared with.
                sum += buffer[i * 2];
                sum += buffer[i * 2 + 1];

                // Points are little-endian: the low byte comes first.
                ushort word = (ushort) (buffer[i * 2 + 1] * 256 + buffer[i * 2]);
                // The ushort subtraction decides the scale. Word 16484 gives d = 100 and 10.0
                // (tenths). Word 32868 gives d = 16484, so it takes the hundredths branch: (16484
                // - 16384) / 100 = 1.00.
                ushort d = (ushort) (word - 16384);
                if (d > 16384) pointValues[i] = ((d - 16384) / 100.0f);
                else pointValues[i] = ((d) / 10.0f);
            }

            // The checksum is the byte just before the last two.
            if (sum != buffer[buffer.Length - 3]) throw new GaugeException(strings_Gauges.CheckSumError);
            groupList.Add(new GroupBulat1M(new Group(max, "", pointValues)));
            foreach (GroupBulat1M group in groupList) Transform(group);
        }

        public GaugeBulat1M(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension)
            : base(archiveReader, typeFromFileExtension)
        {
            ArrayList temp = new ArrayList();
            foreach (Group group in groupList) temp.Add(new GroupBulat1M(group));
            groupList = temp;
            foreach (GroupBulat1M group in groupList) Transform(group);
        }

        public override Group GetGroup(int index)
        {
            return (GroupBulat1M)(groupList[index]);
        }

        /// <summary>
        /// "formatted" takes "raw" unchanged, and "final" is overwritten only where isEdited is
        /// false, so manual edits survive a later Transform.
        /// </summary>
        internal static void StaticTransform(DataTable ptsTbl)
        {
            foreach (DataRow row in ptsTbl.Rows)
            {
                row["formatted"] = row["raw"];
                if (!(bool)row["isEdited"]) row["final"] = row["formatted"];
            }
        }

        protected override void Transform(Group group)
        {
            DataTable ptsTbl = group.GetPointsTable();
            StaticTransform(ptsTbl);
        }

        public override string GetMeasureUnit()
        {
            return strings_Gauges.UnitsMM;
        }
    }
}
