// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: regions (HRegion) and their run-length item.
using OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>Region = sorted, non-overlapping runs (row, colBegin..colEnd inclusive); coordinates may be negative or lie outside any image.</summary>
    internal sealed class RegionItem : IIconicItem
    {
        internal struct Run { public int Row, Cb, Ce; public Run(int r, int b, int e) { Row = r; Cb = b; Ce = e; } }
        internal readonly List<Run> Runs = new List<Run>();

        public object Copy() { var r = new RegionItem(); r.Runs.AddRange(Runs); return r; }
        internal long Area => Runs.Sum(r => (long)(r.Ce - r.Cb + 1));
        internal (double Row, double Col) Center
        {
            get
            {
                double a = 0, sr = 0, sc = 0;
                foreach (var r in Runs) { double n = r.Ce - r.Cb + 1; a += n; sr += n * r.Row; sc += n * (r.Cb + r.Ce) / 2.0; }
                return a == 0 ? (0, 0) : (sr / a, sc / a);
            }
        }
        /// <summary>Bounding box (inclusive); false for an empty region.</summary>
        internal bool Bounds(out int r1, out int c1, out int r2, out int c2)
        {
            r1 = c1 = int.MaxValue; r2 = c2 = int.MinValue;
            foreach (var r in Runs) { r1 = Math.Min(r1, r.Row); r2 = Math.Max(r2, r.Row); c1 = Math.Min(c1, r.Cb); c2 = Math.Max(c2, r.Ce); }
            return Runs.Count > 0;
        }
        /// <summary>CV_8U mask (255 inside) of the bounding box; row0/col0 = its top-left corner. Empty region: 1x1 zero mask.</summary>
        internal Mat ToMask(out int row0, out int col0)
        {
            if (!Bounds(out row0, out col0, out int r2, out int c2)) { row0 = col0 = 0; return new Mat(1, 1, MatType.CV_8UC1, Scalar.All(0)); }
            var m = new Mat(r2 - row0 + 1, c2 - col0 + 1, MatType.CV_8UC1, Scalar.All(0));
            var idx = m.GetGenericIndexer<byte>();
            foreach (var r in Runs) for (int c = r.Cb; c <= r.Ce; c++) idx[r.Row - row0, c - col0] = 255;
            return m;
        }
        /// <summary>Region of the non-zero pixels of a CV_8U mask whose top-left pixel lies at (row0, col0).</summary>
        internal static RegionItem FromMask(Mat mask, int row0, int col0)
        {
            var g = new RegionItem();
            var idx = mask.GetGenericIndexer<byte>();
            int rows = mask.Rows, cols = mask.Cols;
            for (int y = 0; y < rows; y++)
                for (int x = 0; x < cols; x++)
                {
                    if (idx[y, x] == 0) continue;
                    int b = x; while (x + 1 < cols && idx[y, x + 1] != 0) x++;
                    g.Runs.Add(new Run(y + row0, b + col0, x + col0));
                }
            return g;
        }
        /// <summary>Sorts the runs and merges overlapping/adjacent ones.</summary>
        internal RegionItem Normalize()
        {
            Runs.Sort((a, b) => a.Row != b.Row ? a.Row.CompareTo(b.Row) : a.Cb.CompareTo(b.Cb));
            var o = new List<Run>();
            foreach (var r in Runs)
            {
                if (o.Count > 0 && o[o.Count - 1].Row == r.Row && r.Cb <= o[o.Count - 1].Ce + 1)
                { var l = o[o.Count - 1]; l.Ce = Math.Max(l.Ce, r.Ce); o[o.Count - 1] = l; }
                else o.Add(r);
            }
            Runs.Clear(); Runs.AddRange(o);
            return this;
        }
        /// <summary>Runs grouped by row (the runs must be normalized).</summary>
        internal Dictionary<int, List<Run>> ByRow()
        {
            var d = new Dictionary<int, List<Run>>();
            foreach (var r in Runs) { if (!d.TryGetValue(r.Row, out var l)) d[r.Row] = l = new List<Run>(); l.Add(r); }
            return d;
        }
        internal static RegionItem Union(IEnumerable<RegionItem> items)
        {
            var g = new RegionItem();
            foreach (var i in items) g.Runs.AddRange(i.Runs);
            return g.Normalize();
        }
        internal static RegionItem Intersect(RegionItem a, RegionItem b)
        {
            var g = new RegionItem(); var bb = b.ByRow();
            foreach (var r in a.Runs)
                if (bb.TryGetValue(r.Row, out var l))
                    foreach (var q in l) { int cb = Math.Max(r.Cb, q.Cb), ce = Math.Min(r.Ce, q.Ce); if (cb <= ce) g.Runs.Add(new Run(r.Row, cb, ce)); }
            return g.Normalize();
        }
        internal static RegionItem Subtract(RegionItem a, RegionItem b)
        {
            var g = new RegionItem(); var bb = b.ByRow();
            foreach (var r in a.Runs)
            {
                if (!bb.TryGetValue(r.Row, out var l)) { g.Runs.Add(r); continue; }
                int cb = r.Cb;
                foreach (var q in l)
                {
                    if (q.Ce < cb || q.Cb > r.Ce) continue;
                    if (q.Cb > cb) g.Runs.Add(new Run(r.Row, cb, q.Cb - 1));
                    cb = Math.Max(cb, q.Ce + 1);
                }
                if (cb <= r.Ce) g.Runs.Add(new Run(r.Row, cb, r.Ce));
            }
            return g.Normalize();
        }
        /// <summary>8-connected components, in order of their first run.</summary>
        internal List<RegionItem> Components()
        {
            var res = new List<RegionItem>();
            if (Runs.Count == 0) return res;
            using (var mask = ToMask(out int row0, out int col0))
            using (var labels = new Mat())
            {
                int n = Cv2.ConnectedComponents(mask, labels, PixelConnectivity.Connectivity8, MatType.CV_32S);
                for (int i = 0; i < n - 1; i++) res.Add(new RegionItem());
                var idx = labels.GetGenericIndexer<int>();
                foreach (var r in Runs)
                {
                    int lab = idx[r.Row - row0, r.Cb - col0];
                    res[lab - 1].Runs.Add(r);
                }
            }
            return res.OrderBy(g => g.Runs[0].Row).ThenBy(g => g.Runs[0].Cb).ToList();
        }
        internal static RegionItem Rect(int r1, int c1, int r2, int c2)
        {
            var g = new RegionItem();
            if (c2 >= c1) for (int r = r1; r <= r2; r++) g.Runs.Add(new Run(r, c1, c2));
            return g;
        }
    }

    public partial class HRegion : HObject
    {
        public HRegion() { }
        public HRegion(HObject obj) : base(obj) { }
        internal HRegion(RegionItem item) { Items = new List<object> { item }; }
        internal IEnumerable<RegionItem> Regions => All<RegionItem>();
        static Exception Todo() => new NotImplementedException("stand-in: issue 4");

        // object tuple
        public new HRegion SelectObj(int index) => SelectAs<HRegion>(index);
        public new HRegion SelectObj(HTuple index) => SelectAs<HRegion>(index);
        public HRegion ConcatObj(HRegion objects2) => ConcatAs<HRegion>(objects2);
        public new HRegion Clone() => CloneAs<HRegion>();

        // creation
        public void GenEmptyRegion() { Items = new List<object> { new RegionItem() }; }
        public void GenRectangle1(double row1, double column1, double row2, double column2)
        { Items = new List<object> { RegionItem.Rect((int)Math.Round(row1), (int)Math.Round(column1), (int)Math.Round(row2), (int)Math.Round(column2)) }; }
        public void GenRectangle2(double row, double column, double phi, double length1, double length2) => throw Todo();
        public void GenCircle(double row, double column, double radius) => throw Todo();
        public void GenEllipse(double row, double column, double phi, double radius1, double radius2) => throw Todo();
        public void GenRegionLine(double beginRow, double beginCol, double endRow, double endCol) => throw Todo();
        public void GenRegionPoints(HTuple rows, HTuple columns)
        {
            var g = new RegionItem();
            for (int i = 0; i < rows.Length; i++) { int r = rows[i].I, c = columns[i].I; g.Runs.Add(new RegionItem.Run(r, c, c)); }
            Items = new List<object> { g.Normalize() };
        }
        public void GenRegionPolygon(HTuple rows, HTuple columns) => throw Todo();
        public void GenRegionPolygonFilled(HTuple rows, HTuple columns) => throw Todo();
        public void ReadRegion(string fileName) => throw Todo();
        public void WriteRegion(string fileName) => throw Todo();

        // features
        public HTuple Area => new HTuple(Regions.Select(r => (object)r.Area));
        public HTuple AreaCenter(out HTuple row, out HTuple column)
        {
            var l = Regions.ToList();
            row = new HTuple(l.Select(r => (object)r.Center.Row)); column = new HTuple(l.Select(r => (object)r.Center.Col));
            return new HTuple(l.Select(r => (object)r.Area));
        }
        public double AreaCenter(out double row, out double column)
        {
            var g = Item<RegionItem>(); (row, column) = g.Center; return g.Area;
        }
        public double RegionFeatures(string features) => throw Todo();
        public HTuple RegionFeatures(HTuple features) => throw Todo();
        public void SmallestRectangle2(out double row, out double column, out double phi, out double length1, out double length2) => throw Todo();
        public void SmallestRectangle2(out HTuple row, out HTuple column, out HTuple phi, out HTuple length1, out HTuple length2) => throw Todo();
        public void GetRegionPoints(out HTuple rows, out HTuple columns)
        {
            var g = Item<RegionItem>(); var rr = new List<object>(); var cc = new List<object>();
            foreach (var r in g.Runs) for (int c = r.Cb; c <= r.Ce; c++) { rr.Add((long)r.Row); cc.Add((long)c); }
            rows = new HTuple(rr); columns = new HTuple(cc);
        }
        public double Intensity(HImage image, out double deviation) => throw Todo();
        public void DistancePr(HTuple row, HTuple column, out HTuple distanceMin, out HTuple distanceMax) => throw Todo();
        public void DistancePr(double row, double column, out double distanceMin, out double distanceMax) => throw Todo();
        public double DistanceRrMin(HRegion regions2, out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2) => throw Todo();

        // selection
        public HRegion SelectShape(string features, string operation, double min, double max) => throw Todo();
        public HRegion SelectShapeStd(string shape, double percent) => throw Todo();

        // set operations
        public HRegion Union1() => new HRegion(RegionItem.Union(Regions));
        public HRegion Union2(HRegion region2) { var b = RegionItem.Union(region2.Regions); return Make<HRegion>(Regions.Select(a => (object)RegionItem.Union(new[] { a, b }))); }
        public HRegion Intersection(HRegion region2) { var b = RegionItem.Union(region2.Regions); return Make<HRegion>(Regions.Select(a => (object)RegionItem.Intersect(a, b))); }
        public HRegion Difference(HRegion sub) { var b = RegionItem.Union(sub.Regions); return Make<HRegion>(Regions.Select(a => (object)RegionItem.Subtract(a, b))); }
        public HRegion Connection() => Make<HRegion>(Regions.SelectMany(a => a.Components()));
        public HRegion FillUp() => throw Todo();
        public HRegion FillUpShape(string feature, double min, double max) => throw Todo();
        public HRegion ShapeTrans(string type) => throw Todo();
        public HRegion Skeleton() => throw Todo();

        // morphology
        public HRegion ClosingCircle(double radius) => throw Todo();
        public HRegion OpeningCircle(double radius) => throw Todo();
        public HRegion DilationCircle(double radius) => throw Todo();
        public HRegion ErosionCircle(double radius) => throw Todo();
        public HRegion DilationRectangle1(int width, int height) => throw Todo();

        // transforms, contours
        public HRegion AffineTransRegion(HHomMat2D homMat2D, string interpolate) => throw Todo();
        public HXLDCont GenContourRegionXld(string mode) => throw Todo();
    }
}
