using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Zenderen.Zenderen_DATA.Tests
{
    /// <summary>
    /// Small datagrams, laid out as each gauge class parses them.
    /// </summary>
    static class Datagrams
    {
        static ArrayList List(IEnumerable<int> bytes)
        {
            ArrayList list = new ArrayList();
            foreach (int b in bytes) list.Add((byte)b);
            return list;
        }

        static void Word(List<int> bytes, int word, bool bigEndian)
        {
            if (bigEndian) bytes.AddRange(new int[] { (word >> 8) & 0xFF, word & 0xFF });
            else bytes.AddRange(new int[] { word & 0xFF, (word >> 8) & 0xFF });
        }

        static int Sum(IEnumerable<int> bytes, int start)
        {
            int sum = 0, i = 0;
            foreach (int b in bytes) if (i++ >= start) sum += b;
            return sum;
        }

        /// <summary>Булат-1М: words value*10 + 0x4000, a byte-sum, two zero bytes.</summary>
        public static ArrayList Bulat1M()
        {
            List<int> b = new List<int>();
            foreach (int w in new int[] { 0x4019, 0x44E2, 0x400A, 0x4014 }) Word(b, w, false);
            b.Add(Sum(b, 0) & 0xFF);
            b.AddRange(new int[] { 0, 0 });
            return List(b);
        }

        /// <summary>Булат-1S: chain bounds 0 and 3, a marker pair with the header sum, five points, their sum, two zero bytes.</summary>
        public static ArrayList Bulat1S()
        {
            List<int> b = new List<int> { 0, 0, 6, 0, 6, 0xFF };
            List<int> points = new List<int>();
            foreach (int w in new int[] { 0x4019, 0x401E, 0x4023, 0x44E2, 0x4028 }) Word(points, w, false);
            b.AddRange(points);
            b.Add(Sum(points, 0) & 0xFF);
            b.AddRange(new int[] { 0, 0 });
            return List(b);
        }

        /// <summary>Булат-2, Булат-5 and Булат-1М/10: big-endian length, key, tables of big-endian words, a 16-bit sum.</summary>
        public static ArrayList Framed(string key, params int[][] tables)
        {
            List<int> b = new List<int> { 0, 0, 0, 8 };
            foreach (byte c in Encoding.ASCII.GetBytes(key)) b.Add(c);
            foreach (int[] table in tables)
            {
                Word(b, table.Length * 2, true);
                foreach (int w in table) Word(b, w, true);
            }
            int length = b.Count + 2;
            b[0] = length >> 8;
            b[1] = length & 0xFF;
            Word(b, Sum(b, 0) & 0xFFFF, true);
            return List(b);
        }

        public static ArrayList Bulat2()
        {
            return Framed("Bulat2", new int[] { 0x40FA, 0x4113, 0x412C, 0x4145 }, new int[] { 0x8019, 0x801A });
        }

        /// <summary>Константа-К5: readings, groups, group lengths, points (low byte first), the end marker.</summary>
        public static ArrayList K5()
        {
            List<int> b = new List<int>();
            foreach (int w in new int[] { 5, 2, 3, 2, 0x44D2, 0x4500, 0x4400, 0xC0C8, 0xC0D2 }) Word(b, w, false);
            b.AddRange(new int[] { 0xFF, 0xFF });
            return List(b);
        }

        /// <summary>Константа-Т: readings, chains, (length, scale) per chain, points, four closing bytes.</summary>
        public static ArrayList KT()
        {
            List<int> b = new List<int>();
            foreach (int w in new int[] { 5, 2, 3, 0, 2, 5, 455, 460, 470, 200, 210 }) Word(b, w, false);
            b.AddRange(new int[] { 0, 0, 0xFF, 0xFF });
            return List(b);
        }

        /// <summary>Константа-ВД1: last data word, data start, chain lengths, points, names, end of names, the end marker.</summary>
        public static ArrayList VD1()
        {
            List<int> b = new List<int>();
            foreach (int w in new int[] { 8, 2, 3, 2, 120, 0x84D2, 130, 125, 0x8064 }) Word(b, w, false);
            foreach (byte c in Encoding.GetEncoding(1251).GetBytes("Труба\0Лист\0")) b.Add(c);
            b.AddRange(new int[] { 3, 0xFF, 0xFF });
            return List(b);
        }
    }
}
