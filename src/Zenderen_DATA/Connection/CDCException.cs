/*
 * Exception type for cable-connection failures whose only content is a text message, returned as
 * is by ToString.
 */
using System;

namespace Zenderen.Zenderen_DATA.Connection
{
    /// <summary>
    /// Содержит исключения, относящиеся к "подключению по кабелю".
    /// </summary>
    public class CDCException : Exception
    {
        /// <summary>
        /// Holds the message; the parameterless constructor fills in a fixed default.
        /// </summary>
        private string text;

        /// <summary>
        /// Конструктор класса исключений подключения.
        /// </summary>
        public CDCException()
        {
            text = "Неопределенная ошибка CDCException.";
        }

        /// <summary>
        /// Конструктор класса исключений подключения с инициализацией поясняющего текста об ошибке.
        /// </summary>
        /// <param name="text">Поясняющий текст об ошибке.</param>
        public CDCException(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// ToString унаследованный из предка, возвращает созданные строку-исключение.
        /// </summary>
        /// <returns>Текст исключения.</returns>
        public override string ToString()
        {
            // Returns only the stored text, with no type name or stack trace.
            return text;
        }

    }
}
