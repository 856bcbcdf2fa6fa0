/*
 * Writes numbers, raw bytes and code page 1251 strings to a stream, little-endian, in the layout
 * MFCArchiveReader reads back, so each Write here pairs with the Read of the same type, in the
 * same order.
 */
using System;
using System.IO;
using System.Text;

namespace Zenderen.ArchiveSerialization
{
    /// <summary>
    /// Пишет данные в формате архива MFC (CArchive), который читает <see cref="MFCArchiveReader"/>.
    /// </summary>
    public class MFCArchiveWriter
    {
        private BinaryWriter writer;

        public MFCArchiveWriter(Stream stream)
        {
            writer = new BinaryWriter(stream);
        }

        public void Write(int value)
        {
            writer.Write(value);
        }

        public void Write(long value)
        {
            writer.Write(value);
        }

        public void Write(float value)
        {
            writer.Write(value);
        }

        /// <summary>
        /// No length is written, so the reader must already know the byte count.
        /// </summary>
        public void Write(byte[] buf)
        {
            writer.Write(buf);
        }

        public void Write(string value)
        {
            byte[] chars = Encoding.GetEncoding(1251).GetBytes(value);
            // A 300-byte string gets 0xFF and then 300 as 16 bits; a 70000-byte one gets 0xFF,
            // 0xFFFF and then 70000 as 32 bits; exactly 255 bytes already takes the 0xFF form.
            if (chars.Length < 0xFF)
            {
                writer.Write((byte)chars.Length);
            }
            else
            {
                writer.Write((byte)0xFF);
                if (chars.Length < 0xFFFF)
                {
                    writer.Write((ushort)chars.Length);
                }
                else
                {
                    writer.Write((ushort)0xFFFF);
                    writer.Write(chars.Length);
                }
            }
            writer.Write(chars);
        }
    }
}
