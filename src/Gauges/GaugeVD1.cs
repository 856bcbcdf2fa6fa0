/*
 * Builds a gauge of type Константа_ВД1 either from a raw byte buffer received from the device or
 * from an MFC archive, and writes it back to an archive. Both constructors end by running
 * Transform on each group. Transform turns 16-bit raw words into signed values, scaled by 1/100
 * when bit 15 is set, and leaves points the user has edited untouched. Each group also carries a
 * name. The buffer path reads zero-terminated names that follow the point data, while the archive
 * path reads and writes 120 fixed 14-byte records after the base class data, so the archive
 * constructor and WriteMfcArchive must keep the same layout.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;


using Zenderen.ArchiveSerialization;
using System.Windows.Forms;

namespace Zenderen.Gauges
{
    /// <summary>
    /// Members here cast entries of groupList to GroupVD1, so only that type may be stored there.
    /// </summary>
    public class GaugeVD1 : GaugeBasic
    {
        /// <summary>
        /// Reads the buffer as little-endian 16-bit words. Word 0 bounds the word index at which a
        /// new group may start. Word 1 plus 2 is the word where point data starts. Words 2, 3, ...
        /// hold the point counts of groups 0, 1, ..., so word 2 is read both as pointerToNames and
        /// as the first group's count.
        /// </summary>
        public GaugeVD1(
            ArrayList buf)
        {
            gaugeType = GaugeTypes.Константа_ВД1;
            SetDate(DateTime.Today);
            groupList = new ArrayList();

            int i;
            int currIndex = 0;
            int j = 0;
            int k;
            int count = 0;
            // Whole 16-bit words only; an odd trailing byte is never read as a point.
            int wordCount = buf.Count / 2;

            Int32 pointerToGroupData = 0;
            Int32 pointerToNames = 0;

            // Buffers shorter than three words leave every header value at zero, so no group is
            // parsed.
            if (buf.Count >= 6)
            {
                count = (byte)buf[1] * 256 + (byte)buf[0];
                // The stored value is shifted by 2; bytes 0x03, 0x00 give a data start at word 5,
                // that is byte 10.
                pointerToGroupData = ((byte)buf[3] * 256 + (byte)buf[2] + 2);
                pointerToNames = ((byte)buf[5] * 256 + (byte)buf[4]);
            }

            // This value only gates parsing; the names are located later from the end of the point
            // data.
            if (pointerToNames > 0)
            {
                k = pointerToGroupData;
                for (; k <= count && k < wordCount; k++)
                {
                    // Stops when the length word of the next group would lie past the buffer.
                    if ((currIndex + 2) * 2 + 1 >= buf.Count)
                        break;
                    int iChain = (byte)buf[(currIndex + 2) * 2 + 1] * 256 + (byte)buf[(currIndex + 2) * 2];
                    // A group longer than the words left stops parsing, so no group is read in
                    // part.
                    if (iChain > wordCount - k)
                        break;
                    
                    int t = k;
                    float[] rawPoints = new float[iChain];
                    
                    // With k = 5 and iChain = 2, words 5 and 6 become points 0 and 1.
                    for (j = 0; (k < t + iChain); k++, j++)
                    {
                        rawPoints[j] = (byte)buf[k * 2 + 1] * 256 + (byte)buf[k * 2];
                    }
                    currIndex++;
                    // Undoes the outer loop's k++, because the inner loop already left k on the
                    // first word after this group.
                    k--;

                    groupList.Add(new GroupVD1(iChain, "", rawPoints));
                }
            }


            //Transform grouplist to have true data           
            foreach (GroupVD1 it in groupList)
            {
                Transform(it);
            }

            // Names are only searched for when at least one group was read.
            if (currIndex > 0)
            {
                j = 0;
                k = pointerToGroupData;
                for (i = 0; i < currIndex; i++)
                {
                    // Recomputes the end of the point data by adding each parsed group's length to
                    // the data start.
                    k += (byte)buf[(i + 2) * 2 + 1] * 256 + (byte)buf[(i + 2) * 2];
                }
                k *= 2; 
                // Names are zero-terminated code page 1251 strings, and a byte 3 ends the list.
                // Bytes 'A','B',0,0,'C',0,3 give "AB" and "C" for groups 0 and 1.
                while (k < buf.Count && (byte)buf[k] != 3) //если первый элемент буфера после точек - признак окончания передачи...
                {
                    i = k;
                    while (i < buf.Count && (byte)buf[i] != 3) //если i-ый элемент буфера после точек - признак окончания передачи...
                        if ((byte)buf[i] == 0)
                        {
                            // A zero at the position where a name would start is skipped, so
                            // repeated zeros never yield empty names.
                            if (i == k)
                            {
                                k++;
                                i++;
                                continue;
                            }
                            ArrayList tempArr = new ArrayList();
                            for (int iT = k; (byte)buf[iT] != 0; iT++)
                                tempArr.Add((byte)buf[iT]);
                            byte[] tempArr1 = (byte[])tempArr.ToArray(typeof(byte));
                            // Names beyond the number of groups are consumed but dropped.
                            if (j < groupList.Count)
                                ((GroupVD1)groupList[j]).gaugeName = Encoding.GetEncoding(1251).GetString(tempArr1);
                            k = i + 1;
                            j++;
                            break;
                        }
                        else
                            i++;
                    // If the scan hit the buffer end or byte 3 without a terminator, moving k
                    // there ends the outer loop.
                    if (i >= buf.Count || (byte)buf[i] == 3)
                        k = i;
                }
            }
        }
        
        /// <summary>
        /// The base class reads the common archive data. Each group is then rewrapped as a GroupVD1
        /// so it can hold a name.
        /// </summary>
        public GaugeVD1(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension)
            : base(archiveReader, typeFromFileExtension)
        {
            // clone grouplist
            ArrayList newList = new ArrayList();
            foreach (GaugeBasic.Group it in groupList)
            {
                newList.Add(new GroupVD1(it));
            }

            // transform grouplist to have true data
            groupList = newList;
            foreach (GroupVD1 it in groupList)
            {
                Transform(it);
            }


            // Always reads 120 records of 14 bytes so the stream position stays aligned whatever
            // the group count; records past the last group are discarded.
            for (int i = 0; i < 120; i++)
            {
                byte[] buf;
                archiveReader.Read(out buf,14);
                if (i < groupList.Count)
                {
                    ((GroupVD1)groupList[i]).gaugeName =
                            Encoding.GetEncoding(1251).GetString(buf).TrimEnd('\0');
                }
            }
        }

        /// <summary>
        /// Writes the base data first, then exactly 120 records of 14 bytes, the layout the archive
        /// constructor reads back.
        /// </summary>
        public override void WriteMfcArchive(MFCArchiveWriter archiveWriter)
        {
            base.WriteMfcArchive(archiveWriter);

            byte[] emptyBuf = new byte[14];
            for (int j = 0; j < 14; j++)
                emptyBuf[j] = 0x00;
            for (int i = 0; i < 120; i++) 
            {
                if (i < groupList.Count)
                {
                    string s = ((GroupVD1)groupList[i]).gaugeName;
                    // Names are cut to their first 13 bytes. Byte 13 stays zero, so each record
                    // ends with a NUL that TrimEnd removes on reading.
                    byte [] tempB = Encoding.GetEncoding(1251).GetBytes(s);
                    byte[] buf = new byte[14];
                    buf[13] = 0x00;
                    for (int j = 0; j < 13; j++)  
                    {
                        if(j < tempB.Length)
                            buf[j] = tempB[j];
                        else
                            buf[j] = 0x00;
                    }
                    archiveWriter.Write(buf);
                }
                else
                    archiveWriter.Write(emptyBuf);
            }
        }

        /// <summary>
        /// Throws for an index outside groupList, as the ArrayList indexer does.
        /// </summary>
        public override GaugeBasic.Group GetGroup(int index)
        {
            return (GroupVD1)groupList[index];
        }

        /// <summary>
        /// Bits 0 to 13 of each raw word are the magnitude, bit 14 marks a negative value, and bit
        /// 15 means divide by 100.
        /// </summary>
        protected override void Transform(GaugeBasic.Group group)
        {
            DataTable filledTable = group.GetPointsTable();
            short valInt;

            foreach (DataRow it in filledTable.Rows)
            {
                // raw is held as a float; the int-to-short cast keeps the low 16 bits, so 32868
                // (0x8064) becomes -32668.
                valInt = (short)(int)(float)it["raw"];
                
                bool isRangePositive = (valInt & 0x4000) == 0;
                
                // With bit 14 set, OR-ing 0xC000 sign-extends the 14-bit field, so raw 0x7FFF
                // gives -1.
                if (isRangePositive)
                    it["formatted"] = (float)(valInt & 0x3FFF);
                else
                    it["formatted"] = (float)(Int16)((valInt & 0x3FFF) | 0xC000); 
                
                // Raw 0x8064 has bit 14 clear, giving 100, and bit 15 set, giving 1.00.
                bool isDigitPositive = (valInt & 0x8000) == 0;
                if (!isDigitPositive)
                    it["formatted"] = (float)it["formatted"] / 100.0f;
                // редактируем лишь после трансформации
                if (!(bool)it["isEdited"])
                    it["final"] = it["formatted"];
            }
        }

        public override string GetMeasureUnit()
        {
            return strings_Gauges.UnitsMKM;
        }

        /// <summary>
        /// Adds a gaugeName column placed second after index. It relies on the base table having
        /// one row per group in groupList order; otherwise Rows[i] throws.
        /// </summary>
        public override DataTable GetGroupsTable()
        {
            DataTable groupsTable = base.GetGroupsTable();
            DataColumn nameColumn = new DataColumn();
            nameColumn.DataType = System.Type.GetType("System.String");
            nameColumn.AllowDBNull = false;
            nameColumn.Caption = strings_Gauges.gaugeName;
            nameColumn.ColumnName = "gaugeName";
            nameColumn.DefaultValue = "";
            groupsTable.Columns.Add(nameColumn);
            groupsTable.Columns["index"].SetOrdinal(0);
            groupsTable.Columns["gaugeName"].SetOrdinal(1);

            //fill now 
            for (int i = 0; i < groupList.Count; i++)
            {
                DataRow row = groupsTable.Rows[i];
                row["gaugeName"] = ((GroupVD1)groupList[i]).gaugeName;
            }

            return groupsTable;
        }

        // ***********************    GroupVD1   ***************************
        private class GroupVD1 : GaugeBasic.Group
        {
            private string _gaugeName = "";
            public GroupVD1(GaugeBasic.Group otherGroupBasic)
                : base(otherGroupBasic)
            {
            }
            public GroupVD1(int chainLen, string groupFormat, float[] rawPoints)
                : base(chainLen, groupFormat, rawPoints)
            {
            }
            /// <summary>
            /// Up to two decimals, matching values scaled by 1/100.
            /// </summary>
            public override string GetFormat()
            {
                return "0.##";
            }
            public override DataTable GetPointsTable()
            {
                DataTable result = base.GetPointsTable();
                result.Columns["final"].Caption = strings_Gauges.UnitsMKM;
                return result;
            }
            
            public string gaugeName
            {
                get { return _gaugeName; }
                set { _gaugeName = value; }
            }
        }
    }
}
