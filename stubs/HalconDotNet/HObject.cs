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
        public void WriteObject(string fileName) => throw new NotImplementedException("stand-in: issue 4");
    }
}
