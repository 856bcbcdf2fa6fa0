/*
 * Exception whose ToString returns only its stored text. The parameterless constructor stores a
 * fixed default text without passing it to the base message.
 */
using System;

namespace Zenderen.Zenderen_DATA.Reports
{
    public class ReportException : Exception
    {
        private string text;
        public ReportException()
        {
            text = "Неопределенная ошибка CDCException.";
        }
        public ReportException(string text) : base(text)
        {
            this.text = text;
        }
        public override string ToString()
        {
            return text;
        }
    }
}
