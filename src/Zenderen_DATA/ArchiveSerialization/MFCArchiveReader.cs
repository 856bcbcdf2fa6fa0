using System;
using System.IO;
using System.Text;

namespace Zenderen.ArchiveSerialization
{
    /// <summary>
    /// Читает данные, записанные в формате архива MFC (CArchive): числа little-endian,
    /// строки - длина и символы в кодировке 1251.
    /// </summary>
    public class MFCArchiveReader
    {
        private BinaryReader reader;

        /// <summary>
        /// Reads straight from the stream, so the caller may move its position and read again.
        /// </summary>
        public MFCArchiveReader(Stream stream)
        {
            reader = new BinaryReader(stream);
        }

        public void Read(out int value)
        {
            value = reader.ReadInt32();
        }

        public void Read(out long value)
        {
            value = reader.ReadInt64();
        }

        public void Read(out float value)
        {
            value = reader.ReadSingle();
        }

        /// <exception cref="EndOfStreamException">The stream holds fewer than <c>count</c> bytes.</exception>
        public void Read(out byte[] buf, int count)
        {
            buf = reader.ReadBytes(count);
            if (buf.Length != count)
                throw new EndOfStreamException();
        }

        /// <summary>
        /// Length below 0xFF takes one byte; else 0xFF and a 16-bit length; else 0xFF, 0xFFFF and a 32-bit length.
        /// </summary>
        public void Read(out string value)
        {
            int length = reader.ReadByte();
            if (length == 0xFF)
            {
                length = reader.ReadUInt16();
                if (length == 0xFFFF)
                    length = reader.ReadInt32();
            }
            byte[] chars;
            Read(out chars, length);
            value = Encoding.GetEncoding(1251).GetString(chars);
        }
    }
}
