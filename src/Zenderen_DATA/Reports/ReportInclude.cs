/*
 * Read-only record types for report datasets: per-point rows with an already formatted value, the
 * pair of unique parameters, three chart images as Base64 text, and labelled value/unit
 * parameters. Report fields refer to these public property names, so renaming them affects report
 * definitions.
 */
using System;
using Zenderen.ArchiveSerialization;
using System.Drawing;

namespace Zenderen.Zenderen_DATA.Reports
{
    public class IndTablePoint
    {
        int _index;
        string _final;
        bool _isActive;
        int _groupNum;

        /// <summary>
        /// final is kept as a preformatted string, so the report shows it as given.
        /// </summary>
        public IndTablePoint(int index, string final, bool isActive, int groupNum) 
        { 
            _index = index; 
            _final = final; 
            _isActive = isActive; 
            _groupNum = groupNum; 
        }

        public int index { get { return _index; } }
        public string final { get { return _final; } }
        public bool isActive { get { return _isActive; } }
        public int groupNum { get { return _groupNum; } }
    }

    public class ReportUniqueParams
    {
        ReportSingleParameter _tableHeader;
        ReportSingleParameter _groupIndex;

        /// <summary>
        /// Takes exactly two parameters, the table header first and the group index second; any
        /// other count throws.
        /// </summary>
        public ReportUniqueParams(params ReportSingleParameter[] uniqueParams)
        {
            if (uniqueParams.Length != 2) throw new ArgumentException("Not enough unique params.");
            _tableHeader = uniqueParams[0];
            _groupIndex = uniqueParams[1];
        }

        public ReportSingleParameter tableHeader { get { return _tableHeader; } }
        public ReportSingleParameter groupIndex { get { return _groupIndex; } }
    }

    public class ReportCharts
    {
        string _points;
        string _stairs;
        string _hist;

        /// <summary>
        /// Takes exactly three images, in order: points, stairs, histogram.
        /// </summary>
        public ReportCharts(params System.Drawing.Image[] charts)
        {
            if (charts.Length != 3) throw new ArgumentException("Not eough chart images.");
            _points = LoadImage(charts[0]);
            _stairs = LoadImage(charts[1]);
            _hist = LoadImage(charts[2]);
        }

        /// <summary>
        /// Each image is saved as BMP into memory and returned as Base64 text, so the report gets
        /// it as a string field.
        /// </summary>
        private string LoadImage(Image img)
        {
            System.IO.MemoryStream ims = new System.IO.MemoryStream();
            img.Save(ims, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] ar = ims.ToArray();
            ims.Close();
            return Convert.ToBase64String(ar);
        }

        public string points { get { return _points; } }
        public string stairs { get { return _stairs; } }
        public string hist { get { return _hist; } }
    }

    public class ReportSingleParameter
    {
        string _text;
        string _val;
        string _unit;

        public ReportSingleParameter(string text, string val, string unit)
        {
            _text = text;
            _val = val;
            _unit = unit;
        }

        public string text { get { return _text; } }
        /// <summary>
        /// val is the only settable property, so the value can change after construction while text
        /// and unit stay fixed.
        /// </summary>
        public string val { get { return _val; } set { _val = value; } }
        public string unit { get { return _unit; } }
    }

   
}
