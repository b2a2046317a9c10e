// Stand-in for MVTec HALCON's HalconDotNet: uncompressed little-endian TIFF pages for region files, kept out of OpenCV
// (its bundled libtiff clashes with the system libtiff that System.Drawing loads into the same process).
using System.IO;

namespace HalconDotNet
{
    internal static class Tiff
    {
        internal sealed class Page { public int W, H, Bits, Spp; public byte[] Data; }

        /// <summary>Writes each page as one strip: gray 8-bit (unsigned) or 32-bit (float) samples.</summary>
        internal static void Write(string fileName, IList<Page> pages)
        {
            using (var w = new BinaryWriter(File.Create(fileName)))
            {
                w.Write((ushort)0x4949); w.Write((ushort)42);
                long next = w.BaseStream.Position; w.Write(0u);
                foreach (var p in pages)
                {
                    long data = w.BaseStream.Position;
                    w.Write(p.Data);
                    if ((w.BaseStream.Position & 1) != 0) w.Write((byte)0);
                    long ifd = w.BaseStream.Position;
                    w.Seek((int)next, SeekOrigin.Begin); w.Write((uint)ifd); w.Seek((int)ifd, SeekOrigin.Begin);
                    var tags = new (ushort Tag, ushort Type, uint Value)[]
                    {
                        (256, 4, (uint)p.W), (257, 4, (uint)p.H), (258, 3, (uint)p.Bits), (259, 3, 1), (262, 3, 1), (273, 4, (uint)data),
                        (277, 3, 1), (278, 4, (uint)p.H), (279, 4, (uint)p.Data.Length), (339, 3, p.Bits == 32 ? 3u : 1u)
                    };
                    w.Write((ushort)tags.Length);
                    foreach (var t in tags) { w.Write(t.Tag); w.Write(t.Type); w.Write(1u); w.Write(t.Value); }
                    next = w.BaseStream.Position; w.Write(0u);
                }
            }
        }

        /// <summary>Reads the pages of an uncompressed little-endian TIFF (strips concatenated, samples interleaved); null for any other file.</summary>
        internal static List<Page> Read(string fileName)
        {
            var b = File.ReadAllBytes(fileName);
            // Big-endian ("MM") files give null here, though TIFF allows either byte order.
            if (b.Length < 8 || b[0] != 0x49 || b[1] != 0x49 || BitConverter.ToUInt16(b, 2) != 42) return null;
            var pages = new List<Page>();
            for (uint ifd = BitConverter.ToUInt32(b, 4); ifd != 0 && pages.Count < 64; )
            {
                int n = BitConverter.ToUInt16(b, (int)ifd);
                var tags = new Dictionary<int, uint[]>();
                for (int i = 0; i < n; i++)
                {
                    int e = (int)ifd + 2 + 12 * i, type = BitConverter.ToUInt16(b, e + 2), size = type == 3 ? 2 : 4;
                    uint count = BitConverter.ToUInt32(b, e + 4);
                    int at = count * size > 4 ? (int)BitConverter.ToUInt32(b, e + 8) : e + 8;
                    tags[BitConverter.ToUInt16(b, e)] = Enumerable.Range(0, (int)count).Select(k => size == 2 ? BitConverter.ToUInt16(b, at + 2 * k) : BitConverter.ToUInt32(b, at + 4 * k)).ToArray();
                }
                uint Get(int tag, uint def) => tags.TryGetValue(tag, out var v) && v.Length > 0 ? v[0] : def;
                if (Get(259, 1) != 1) return null;
                var p = new Page { W = (int)Get(256, 0), H = (int)Get(257, 0), Bits = (int)Get(258, 1), Spp = (int)Get(277, 1) };
                var ms = new MemoryStream();
                for (int s = 0; s < tags[273].Length; s++) ms.Write(b, (int)tags[273][s], (int)tags[279][s]);
                p.Data = ms.ToArray();
                if (p.Data.Length < (long)p.W * p.H * p.Spp * p.Bits / 8) throw new IOException("stand-in: truncated TIFF " + fileName);
                pages.Add(p);
                ifd = BitConverter.ToUInt32(b, (int)ifd + 2 + 12 * n);
            }
            if (pages.Count == 0) throw new IOException("stand-in: no image in TIFF " + fileName);
            return pages;
        }
    }
}
