using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;
using Zenderen.ArchiveSerialization;

namespace Zenderen.Gauges
{
    /// <summary>
    /// Class of data-gauge
    /// </summary>
    public abstract class GaugeBasic
    {
        /// <summary>
        /// Type of data-gauge
        /// </summary>
        protected GaugeTypes gaugeType;
        /// <summary>
        /// List of measurement groups
        /// </summary>
        protected ArrayList groupList;
        private string _comment = "";
        private DateTime date;
 
        /// <summary>
        /// Get measure unit of raw data
        /// </summary>
        public abstract string GetMeasureUnit();

        /// <summary>
        /// Initializes a new instance of the <c>GaugeBasic</c> class, with specified <c>MFCArchiveReader</c>.
        /// </summary>
        /// <param name="archiveReader">Raw data source</param>
        /// <param name="typeFromFileExtension">Type of data-gauge in the file</param>
        /// <exception cref="GaugeException"><c>GaugeException</c>is thrown when an input file is corrupt or has wrong format.</exception>
        public GaugeBasic(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension)
        {
            try
            {
                groupList = ReadMfcArchive(archiveReader, typeFromFileExtension);
            }
            catch (GaugeException)
            { throw; }
            catch
            { throw new GaugeException(); }
        }

        /// <summary>
        /// Empty constructor (subclasses shoud use this)
        /// </summary>
        protected GaugeBasic()
        { ;}

        /// <summary>
        /// Transforms raw values of data points in group to final values of data points. 
        /// </summary>
        /// <param name="group">Group to be transformed</param>
        protected virtual void Transform(Group group)
        {
            DataTable pointsTable = group.GetPointsTable();
      
            foreach (DataRow pointRow in pointsTable.Rows)
            {
                pointRow["formatted"] = 0;
                pointRow["final"] = 0;
            }
        }

        /// <summary>
        /// Writes gauge to generic archive (used for backward compatibility in extensions .is1. and .sn)
        /// </summary>
        /// <param name="archiveWriter">Generic archive target</param>
        public virtual void WriteMfcArchiveIs1SN(MFCArchiveWriter archiveWriter)
        {
            archiveWriter.Write(0); //Data are empty (if there's actually something, some extra process should be performed)               
        }

        /// <summary>
        /// Writes gauge to generic archive (extension .dxg)
        /// </summary>
        /// <param name="archiveWriter">Generic archive target</param>
        public virtual void WriteMfcArchiveExtended(MFCArchiveWriter archiveWriter)
        {
            archiveWriter.Write((int)gaugeType);

            foreach (Group group in groupList)
            {
                DataTable pointTable = group.GetPointsTable();
                foreach (DataRow pointRow in pointTable.Rows)
                {
                    if ((bool)pointRow["isActive"])
                        archiveWriter.Write(1);
                    else
                        archiveWriter.Write(0);
                }
            }

            archiveWriter.Write(GetDate().ToBinary());
        }

        /// <summary>
        /// Writes gauge to generic archive (extension .dxg2)
        /// </summary>
        /// <param name="archiveWriter">Generic archive target</param>
        public virtual void WriteMfcArchiveExtended2(MFCArchiveWriter archiveWriter)
        {
            archiveWriter.Write((int)gaugeType);

            foreach (Group group in groupList)
            {
                DataTable pointTable = group.GetPointsTable();
                foreach (DataRow pointRow in pointTable.Rows)
                {
                    if ((bool)pointRow["isEdited"])
                        archiveWriter.Write(1);
                    else
                        archiveWriter.Write(0);
                }
            }

            foreach (Group group in groupList)
            {
                DataTable pointTable = group.GetPointsTable();
                foreach (DataRow pointRow in pointTable.Rows)
                {
                    archiveWriter.Write((float)pointRow["final"]);
                }
            }

        }

        /// <summary>
        /// Writes gauge to generic archive
        /// </summary>
        /// <param name="archiveWriter">Generic archive target</param>
        public virtual void WriteMfcArchive(MFCArchiveWriter archiveWriter)
        {
            archiveWriter.Write((int)gaugeType);
            archiveWriter.Write(new byte[60]);            
            archiveWriter.Write(comment);
            archiveWriter.Write(groupList.Count);          
            archiveWriter.Write(new byte[60*2*4]);                        
            
            int i;
            for (i = 0; i < 120; i++)
                if (i < groupList.Count)
                    archiveWriter.Write(((Group)groupList[i]).chainLen);
                else
                    archiveWriter.Write(0);
            
            foreach (Group group in groupList)
            {
                DataTable pointTable = group.GetPointsTable();
                foreach (DataRow pointRow in pointTable.Rows)
                {
                    archiveWriter.Write((float)pointRow["raw"]);
                }
            }
        }

        /// <summary>
        /// Reads the generic archive (used for backward compatibility in extensions .is1. and .sn)
        /// </summary>
        /// <param name="archiveReader">Source of data in generic archive</param>
        /// <returns>The reserved value read from the archive</returns>
        public int ReadMfcArchiveIs1SN(MFCArchiveReader archiveReader)
        {
            int stub;
            archiveReader.Read(out stub); //reading reserved data
            return stub;
        }

        /// <summary>
        /// Reads the generic archive (extension .dxg)
        /// </summary>
        /// <param name="archiveReader">Source of data in generic archive</param>
        public void ReadMfcArchiveExtended(MFCArchiveReader archiveReader)
        {
            int type;
            archiveReader.Read(out type);
            if (type != (int)gaugeType)
                return;

            foreach (Group group in groupList)
            {
                DataTable pointTable = group.GetPointsTable();
                foreach (DataRow pointRow in pointTable.Rows)
                {
                    archiveReader.Read(out type); //reading out mask...
                    pointRow["isActive"] = (type == 1 ? true : false); //now there's some extra data available
                }
            }

            long date;
            archiveReader.Read(out date);
            SetDate(date);
        }

        
        /// <summary>
        /// Reads the generic archive (extension .dxg2)
        /// </summary>
        /// <param name="archiveReader">Source of data in generic archive</param>
        public void ReadMfcArchiveExtended2(MFCArchiveReader archiveReader)
        {
            foreach (Group group in groupList)
            {
                DataTable pointTable = group.GetPointsTable();
                foreach (DataRow pointRow in pointTable.Rows)
                {
                    pointRow["isEdited"] = false; //clears the edit marks of all the points
                }
            }


            int type;
            archiveReader.Read(out type);
            if (type != (int)gaugeType)
                return;

            foreach (Group group in groupList)
            {
                DataTable pointTable = group.GetPointsTable();
                foreach (DataRow pointRow in pointTable.Rows)
                {
                    archiveReader.Read(out type); //reading out mask...
                    pointRow["isEdited"] = (type == 1 ? true : false); //now there's some extra data available
                }
            }                        
            foreach(Group group in groupList)
            {
                DataTable pointTable = group.GetPointsTable();
                foreach(DataRow pointRow in pointTable.Rows)
                {
                    float final;
                    archiveReader.Read(out final);
                    pointRow["final"] = final;
                }
            }
        }

        /// <summary>
        /// Reads the generic archive
        /// </summary>
        /// <param name="archiveReader">Source of data in generic archive</param>
        /// <returns>List of groups containing data-points</returns>
        private ArrayList ReadMfcArchive(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension)
        {
            int type;
            byte[] stubBuf;

            ArrayList groupList = new ArrayList();

            archiveReader.Read(out type);
            gaugeType = (GaugeTypes)type;
            if (gaugeType != typeFromFileExtension)
                throw new GaugeException(strings_Gauges.WrongReadFileExtensionException);
            archiveReader.Read(out stubBuf, 60);

            int bufInt;
            float bufFloat;
            
            string bufString;
            archiveReader.Read(out bufString);
            comment = bufString;
            archiveReader.Read(out bufInt);

            if (bufInt <= 0 || bufInt > 60*2)
                throw new GaugeException(strings_Gauges.DataFileCorruptedException);
            int groupQnty = bufInt;

            for (int i = 0; i < 60*2; i++)
            { archiveReader.Read(out type); }

            int[] chainLenArray = new int[groupQnty];
            for (int i = 0; i < 60*2; i++)
            {
                archiveReader.Read(out type);
                if (i < groupQnty)
                {
                    if (type <= 0)
                        throw new GaugeException(strings_Gauges.DataFileCorruptedException);
                    
                    chainLenArray[i] = type;
                }

            }
           
            for (int groupCount = 0; groupCount < groupQnty; groupCount++)
            {
                List<float> rawPointList = new List<float>();
                for (int j = 0; j < chainLenArray[groupCount]; j++)
                {
                    archiveReader.Read(out bufFloat);
                    rawPointList.Add(bufFloat);

                }
                float[] rawPoints = rawPointList.ToArray();
                groupList.Add(new Group(chainLenArray[groupCount], "", rawPoints));
            }

            return groupList;
        }

        /// <summary>
        /// Gets data for showing all the groups in <see cref="GaugeBasic.DataTable">DataTable</see>
        /// </summary>
        /// <returns>DataTable with all gauges</returns>
        public virtual DataTable GetGroupsTable()
        {
            DataTable dataTable = new DataTable("Group list");

            //Columns
            DataColumn buf = new DataColumn();
            buf.DataType = System.Type.GetType("System.Int32");
            buf.AllowDBNull = false;
            buf.Caption = strings_Gauges.NumberSign;
            buf.ColumnName = "index";
            buf.DefaultValue = 0;
            buf.Unique = true;
            dataTable.Columns.Add(buf);

            buf = new DataColumn();
            buf.DataType = System.Type.GetType("System.Int32");
            buf.AllowDBNull = false;
            buf.Caption = strings_Gauges.ChainLen;
            buf.ColumnName = "chainLen";
            buf.DefaultValue = 0;
            dataTable.Columns.Add(buf);

            //Rows
            foreach (Group group in groupList)
            {
                DataRow newRow = dataTable.NewRow();
                newRow["index"] = groupList.IndexOf(group) + 1;
                newRow["chainLen"] = group.chainLen;
                dataTable.Rows.Add(newRow);
            }

            return dataTable;
        }

        /// <summary>
        /// Gets measurement group at the specified position in the list of all the groups
        /// </summary>
        /// <param name="index">Index of the group</param>
        /// <returns><see cref="GaugeBasic.Group">Measurement group</see></returns>
        public virtual Group GetGroup(int index)
        {
            return (Group)groupList[index];
        }

        /// <summary>
        /// Gets type of data-gauge
        /// </summary>
        /// <returns>Type enumeration</returns>
        public GaugeTypes GetGaugeType()
        {
            return gaugeType;
        }

        /// <summary>
        /// Compares an array of 'char' of bytes (for example extended key string) with string of characters (ASCII)
        /// </summary>
        /// <param name="buf">An array of 'char' of bytes</param>
        /// <param name="start">Position in the array to start</param>
        /// <param name="keyString">String of characters</param>
        /// <returns>True if the specified buffer contains this string</returns>
        protected static bool CompareKeyString(ArrayList buf, int start, string keyString)
        {
            System.Text.Encoding enc = System.Text.Encoding.ASCII;
            byte[] buf2 = new byte[keyString.Length];
            for (int i = 0; i < keyString.Length; i++)
                buf2[i] = (byte)buf[start + i];


            char[] ch = enc.GetChars(buf2, 0, keyString.Length);

            string str = new string(ch);
            if (str == keyString)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gets count of measurement groups
        /// </summary>
        /// <returns>Number of gauges</returns>
        public int GetGroupNum()
        {
            int ret = 0;
            if (groupList != null)
                ret = groupList.Count;

            return ret;
        }

        /// <summary>
        /// Returns or sets short comment
        /// </summary>
        public string comment
        {
            get
            { return _comment; }
            set
            { _comment = value; }
        }
        /// <summary>
        /// Get time of creation
        /// </summary>
        public DateTime GetDate()
        {
            return date;
        }
        /// <summary>
        /// Set time of creation
        /// </summary>
        /// <param name="binary">Time of creation in native data-format</param>
        public void SetDate(long binary)
        {
            date = DateTime.FromBinary(binary);
        }
        /// <summary>
        /// Set time of creation
        /// </summary>
        /// <param name="date">Time of creation</param>
        public void SetDate(DateTime date)
        {
            this.date = date;
        }

        /// <summary>
        /// Represents group of raw measurement points (in other words - chain of points between two stops)
        /// </summary>
        public class Group
        {
            private static DataTable tableTemplate;
            private DataTable pointsTable;
            private int _chainLen;
            private string groupFormat;
            private string _groupComment;

            static Group()
            {
                tableTemplate = new DataTable("Points list");
                    
                DataColumn buf = new DataColumn();
                buf.DataType = System.Type.GetType("System.Int32");
                buf.Caption = strings_Gauges.NumberSign;
                buf.ColumnName = "index";
                buf.DefaultValue = 0;
                buf.Unique = true;
                tableTemplate.Columns.Add(buf);

                buf = new DataColumn();
                buf.DataType = System.Type.GetType("System.Single");
                buf.ColumnName = "raw";
                buf.DefaultValue = 0;
                tableTemplate.Columns.Add(buf);

                buf = new DataColumn();
                buf.DataType = System.Type.GetType("System.Single");
                buf.ColumnName = "formatted";
                buf.Caption = "";
                buf.DefaultValue = 0;
                tableTemplate.Columns.Add(buf);

                buf = new DataColumn();
                buf.DataType = System.Type.GetType("System.Boolean");
                buf.ColumnName = "isActive";
                buf.Caption = "";
                buf.DefaultValue = true;
                tableTemplate.Columns.Add(buf);

                buf = new DataColumn();
                buf.DataType = System.Type.GetType("System.Single");
                buf.ColumnName = "final";
                buf.Caption = "";
                buf.DefaultValue = 0;
                tableTemplate.Columns.Add(buf);

                buf = new DataColumn();
                buf.DataType = System.Type.GetType("System.Boolean");
                buf.ColumnName = "isEdited";
                buf.Caption = "";
                buf.DefaultValue = false;
                tableTemplate.Columns.Add(buf);

            }

            /// <summary>
            /// Copy constructor
            /// </summary>
            /// <param name="other">The original <code>Group</code></param>
            public Group(Group other)
            {
                chainLen = other.chainLen;
                groupFormat = other.groupFormat;
                groupComment = other.groupComment;
                pointsTable = other.GetPointsTable().Copy();
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="chainLen">length of chain of points in this group</param>
            /// <param name="groupFormat">group number format</param>
            /// <param name="rawPoints">array of raw values of data points</param>
            public Group(int chainLen, string groupFormat, float[] rawPoints)
            {
                this.chainLen = chainLen;
                this.groupFormat = groupFormat;
                pointsTable = tableTemplate.Clone();

                for (int i = 0; i < rawPoints.Length; i++)
                {
                    DataRow newRow = pointsTable.NewRow();
                    newRow["index"] = i + 1;
                    newRow["raw"] = rawPoints[i];
                    pointsTable.Rows.Add(newRow);
                }
            }
            /// <summary>
            /// Gets data-points of this group 
            /// </summary>
            /// <returns><see cref="GaugeBasic.DataTable">DataTable</see> with data-points</returns>
            public virtual DataTable GetPointsTable()
            {
                return pointsTable;
            }
            /// <summary>
            /// Gets or sets length of chain of points in this group
            /// </summary>
            public int chainLen
            {
                get
                { return _chainLen; }
                set
                { _chainLen = value; }
            }
            /// <summary>
            /// Group number format 
            /// </summary>
            /// <returns>string with format pattern 
            /// (e.g. <code>"FMT10.{0}1.2.4.{0}5'.15.0"</code> )</returns>
            public virtual string GetFormat()
            {
                return groupFormat;
            }

            public string groupComment
            {
                get
                { return _groupComment; }
                set
                { _groupComment = value; }
            }
        }
       
        /// <summary>
        /// Placeholder to pass parameters by reference
        /// </summary>
        protected class DummyString
        {
            private string _str;
            public string str
            {
                get { return _str; }
                set { _str = value; }
            }
        }
    }

}
