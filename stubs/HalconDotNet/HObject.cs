// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: iconic object tuples (HObjectBase, HObject).
namespace HalconDotNet
{
    /// <summary>Iconic item that can deep-copy itself (ImageItem, RegionItem, XldItem).</summary>
    internal interface IIconicItem { object Copy(); }

    public class HObjectBase : IDisposable
    {
        /// <summary>null = uninitialized; otherwise the object tuple: 0..n ImageItem / RegionItem / XldItem.</summary>
        internal List<object> Items;

        public bool IsInitialized() => Items != null;
        public virtual void Dispose() { Items = null; }
        internal List<object> Req() => Items ?? throw new InvalidOperationException("stand-in: iconic object is not initialized");
        internal IEnumerable<T> All<T>() => Req().Cast<T>();
        internal T Item<T>(int i = 0) where T : class
        {
            var l = Req();
            if (i >= l.Count) throw new InvalidOperationException("stand-in: object tuple has " + l.Count + " objects, index " + (i + 1) + " wanted");
            return (T)l[i];
        }
        internal static T Make<T>(IEnumerable<object> items) where T : HObject, new() => new T { Items = items.ToList() };
        internal T SelectAs<T>(HTuple index) where T : HObject, new()
        {
            var l = Req();
            // An index outside 1 to the object count throws IndexOutOfRangeException here, where
            // HALCON raises an HOperatorException.
            return Make<T>(index.V.Select(i => { int k = HTuple.ToI(i); if (k < 1 || k > l.Count) throw new IndexOutOfRangeException("SelectObj index " + k + " of " + l.Count); return l[k - 1]; }));
        }
        internal T ConcatAs<T>(HObjectBase other) where T : HObject, new() => Make<T>((Items ?? new List<object>()).Concat(other?.Items ?? new List<object>()));
        internal T CloneAs<T>() where T : HObject, new() => Items == null ? new T() : Make<T>(Items.Select(o => ((IIconicItem)o).Copy()));
    }

    public class HObject : HObjectBase
    {
        public HObject() { }
        public HObject(HObject obj) { Items = obj?.Items == null ? null : new List<object>(obj.Items); }

        public int CountObj() => Items?.Count ?? 0;
        public void GenEmptyObj() { Items = new List<object>(); }
        public HObject SelectObj(int index) => SelectAs<HObject>(index);
        public HObject SelectObj(HTuple index) => SelectAs<HObject>(index);
        public HObject ConcatObj(HObject objects2) => ConcatAs<HObject>(objects2);
        public HObject Clone() => CloneAs<HObject>();
        /// <summary>write_object: own text format, one line per object ("xld r,c ...", "region row,cb,ce ...", "image w h type base64-planes").</summary>
        public void WriteObject(string fileName)
        {
            var ci = System.Globalization.CultureInfo.InvariantCulture;
            string Plane(OpenCvSharp.Mat m) { using (var k = m.Clone()) { var b = new byte[k.Total() * k.ElemSize()]; System.Runtime.InteropServices.Marshal.Copy(k.Data, b, 0, b.Length); return Convert.ToBase64String(b); } }
            // The text written here is not HALCON's binary .hobj format, so HALCON's read_object
            // cannot load these files.
            System.IO.File.WriteAllLines(System.IO.Path.HasExtension(fileName) ? fileName : fileName + ".hobj", Req().Select(o =>
                o is XldItem x ? "xld " + string.Join(" ", x.Rows.Select((r, i) => r.ToString("R", ci) + "," + x.Cols[i].ToString("R", ci)))
                : o is RegionItem g ? "region " + string.Join(" ", g.Runs.Select(r => r.Row + "," + r.Cb + "," + r.Ce))
                : o is ImageItem m ? "image " + m.Width + " " + m.Height + " " + m.Type + " " + string.Join(" ", m.Channels.Select(Plane)) : ""));
        }
    }
}
