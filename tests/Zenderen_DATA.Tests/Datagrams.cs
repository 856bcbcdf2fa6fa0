using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Zenderen.Zenderen_DATA.Tests
{
    /// <summary>
    /// Datagrams of tests/data, laid out as each gauge class parses them.
    /// </summary>
    static class Datagrams
    {
        /// <summary>The checkout's top folder, where stubs/ and tests/data/ are.</summary>
        public static string Root()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        /// <summary>The bytes of tests/data/NAME.bin after the first SKIP, as a connector hands them to its gauge.</summary>
        public static ArrayList Load(string name, int skip = 0)
        {
            byte[] bytes = File.ReadAllBytes(Path.Combine(Root(), "tests/data/" + name + ".bin"));
            ArrayList list = new ArrayList();
            for (int i = skip; i < bytes.Length; i++) list.Add(bytes[i]);
            return list;
        }

        /// <summary>Булат-2's framing: big-endian length, key, tables of big-endian words, a 16-bit sum.</summary>
        public static ArrayList Framed(string key, params int[][] tables)
        {
            List<int> b = new List<int> { 0, 0, 0, 8 };
            foreach (byte c in Encoding.ASCII.GetBytes(key)) b.Add(c);
            foreach (int[] table in tables)
            {
                b.AddRange(new int[] { table.Length >> 7, (table.Length * 2) & 0xFF });
                foreach (int w in table) b.AddRange(new int[] { w >> 8, w & 0xFF });
            }
            b[0] = (b.Count + 2) >> 8;
            b[1] = (b.Count + 2) & 0xFF;
            int sum = 0;
            foreach (int x in b) sum += x;
            b.AddRange(new int[] { (sum >> 8) & 0xFF, sum & 0xFF });
            ArrayList list = new ArrayList();
            foreach (int x in b) list.Add((byte)x);
            return list;
        }

        /// <summary>Булат-2 with four points in its first group and two in its second.</summary>
        public static ArrayList Bulat2()
        {
            return Framed("Bulat2", new int[] { 0x40FA, 0x4113, 0x412C, 0x4145 }, new int[] { 0x8019, 0x801A });
        }
    }
}
