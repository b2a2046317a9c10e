// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: regions (HRegion) and their run-length item.
using System.IO;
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
        /// <summary>CV_8U mask (255 inside) of the bounding box grown by pad; row0/col0 = its top-left corner. Empty region: zero mask of 1+2*pad.</summary>
        internal Mat ToMask(out int row0, out int col0, int pad = 0)
        {
            if (!Bounds(out row0, out col0, out int r2, out int c2)) row0 = col0 = r2 = c2 = 0;
            row0 -= pad; col0 -= pad;
            var m = new Mat(r2 + pad - row0 + 1, c2 + pad - col0 + 1, MatType.CV_8UC1, Scalar.All(0));
            Paint(m, row0, col0);
            return m;
        }
        /// <summary>Sets to 255 the pixels of the region inside the CV_8U mask m whose top-left pixel lies at (row0, col0).</summary>
        internal unsafe void Paint(Mat m, int row0, int col0)
        {
            int rows = m.Rows, cols = m.Cols;
            foreach (var r in Runs)
            {
                int y = r.Row - row0, b = Math.Max(0, r.Cb - col0), e = Math.Min(cols - 1, r.Ce - col0);
                if (y < 0 || y >= rows) continue;
                byte* p = (byte*)m.Ptr(y);
                for (int x = b; x <= e; x++) p[x] = 255;
            }
        }
        /// <summary>Region of the non-zero pixels of a CV_8U mask whose top-left pixel lies at (row0, col0).</summary>
        internal static unsafe RegionItem FromMask(Mat mask, int row0, int col0)
        {
            var g = new RegionItem();
            int rows = mask.Rows, cols = mask.Cols;
            for (int y = 0; y < rows; y++)
            {
                byte* p = (byte*)mask.Ptr(y);
                for (int x = 0; x < cols; x++)
                {
                    if (p[x] == 0) continue;
                    int b = x; while (x + 1 < cols && p[x + 1] != 0) x++;
                    g.Runs.Add(new Run(y + row0, b + col0, x + col0));
                }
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

        // ---- shapes (pixel centres at integer coordinates; a pixel belongs to a shape when its centre lies inside or on the border)
        const double Eps = 1e-6;
        static int Rnd(double v) => (int)Math.Floor(v + 0.5);
        /// <summary>Filled polygon (closed implicitly), even-odd rule.</summary>
        internal static RegionItem Polygon(double[] rows, double[] cols)
        {
            var g = new RegionItem(); int n = rows.Length;
            if (n == 0) return g;
            var xs = new List<double>();
            for (int y = (int)Math.Ceiling(rows.Min() - Eps); y <= (int)Math.Floor(rows.Max() + Eps); y++)
                foreach (double yy in new[] { y - 1e-7, y + 1e-7 })
                {
                    xs.Clear();
                    for (int i = 0, j = n - 1; i < n; j = i++)
                        if ((rows[i] > yy) != (rows[j] > yy)) xs.Add(cols[j] + (yy - rows[j]) * (cols[i] - cols[j]) / (rows[i] - rows[j]));
                    xs.Sort();
                    for (int k = 0; k + 1 < xs.Count; k += 2)
                    {
                        int a = (int)Math.Ceiling(xs[k] - Eps), b = (int)Math.Floor(xs[k + 1] + Eps);
                        if (a <= b) g.Runs.Add(new Run(y, a, b));
                    }
                }
            return g.Normalize();
        }
        /// <summary>Rotated rectangle: phi turns the len1 axis counter-clockwise from the column axis.</summary>
        internal static RegionItem Rectangle2(double row, double col, double phi, double len1, double len2)
        {
            double s = Math.Sin(phi), c = Math.Cos(phi), r1 = -s * len1, c1 = c * len1, r2 = c * len2, c2 = s * len2;
            return Polygon(new[] { row + r1 + r2, row + r1 - r2, row - r1 - r2, row - r1 + r2 }, new[] { col + c1 + c2, col + c1 - c2, col - c1 - c2, col - c1 + c2 });
        }
        internal static RegionItem Ellipse(double row, double col, double phi, double ra, double rb)
        {
            var g = new RegionItem();
            ra = Math.Max(Math.Abs(ra), 1e-9); rb = Math.Max(Math.Abs(rb), 1e-9);
            double s = Math.Sin(phi), c = Math.Cos(phi);
            // u = -s*dy + c*dx along ra, v = c*dy + s*dx along rb: A dx^2 + B dx dy + C dy^2 <= 1
            double A = c * c / (ra * ra) + s * s / (rb * rb), B = 2 * s * c * (1 / (rb * rb) - 1 / (ra * ra)), C = s * s / (ra * ra) + c * c / (rb * rb);
            double h = Math.Sqrt(ra * ra * s * s + rb * rb * c * c);
            for (int y = (int)Math.Ceiling(row - h - Eps); y <= (int)Math.Floor(row + h + Eps); y++)
            {
                double dy = y - row, disc = B * B * dy * dy - 4 * A * (C * dy * dy - 1);
                if (disc < 0) { if (disc < -Eps) continue; disc = 0; }
                double q = Math.Sqrt(disc);
                int a = (int)Math.Ceiling(col + (-B * dy - q) / (2 * A) - Eps), b = (int)Math.Floor(col + (-B * dy + q) / (2 * A) + Eps);
                if (a <= b) g.Runs.Add(new Run(y, a, b));
            }
            return g;
        }
        /// <summary>Digital (Bresenham) line between the rounded end points.</summary>
        internal static RegionItem Line(double row1, double col1, double row2, double col2)
        {
            int y0 = Rnd(row1), x0 = Rnd(col1), y1 = Rnd(row2), x1 = Rnd(col2);
            int dx = Math.Abs(x1 - x0), dy = -Math.Abs(y1 - y0), sx = x0 < x1 ? 1 : -1, sy = y0 < y1 ? 1 : -1, err = dx + dy;
            var g = new RegionItem();
            while (true)
            {
                g.Runs.Add(new Run(y0, x0, x0));
                if (x0 == x1 && y0 == y1) break;
                int e2 = 2 * err;
                if (e2 >= dy) { err += dy; x0 += sx; }
                if (e2 <= dx) { err += dx; y0 += sy; }
            }
            return g.Normalize();
        }

        // ---- morphology, holes, hull (OpenCV on the bounding mask)
        internal RegionItem Morph(Mat kernel, bool dilate)
        {
            using (var m = ToMask(out int r0, out int c0, Math.Max(kernel.Rows, kernel.Cols)))
            using (var o = new Mat())
            {
                if (dilate) Cv2.Dilate(m, o, kernel); else Cv2.Erode(m, o, kernel, null, 1, BorderTypes.Constant, Scalar.All(0));
                return FromMask(o, r0, c0);
            }
        }
        internal static Mat Disc(double radius) => Ellipse(0, 0, 0, radius, radius).ToMask(out _, out _);
        /// <summary>Holes (4-connected background parts not reaching the outside) as a CV_8U mask of the bounding box grown by 1.</summary>
        internal Mat HoleMask(out int r0, out int c0)
        {
            var m = ToMask(out r0, out c0, 1);
            Cv2.BitwiseNot(m, m);
            Cv2.FloodFill(m, new Point(0, 0), Scalar.All(0));
            return m;
        }
        internal int HoleCount()
        {
            using (var h = HoleMask(out _, out _)) using (var l = new Mat()) return Cv2.ConnectedComponents(h, l, PixelConnectivity.Connectivity4) - 1;
        }
        /// <summary>The region with its holes filled when their area lies in [min, max].</summary>
        internal unsafe RegionItem FillHoles(double min, double max)
        {
            using (var h = HoleMask(out int r0, out int c0))
            using (var l = new Mat()) using (var st = new Mat()) using (var ce = new Mat())
            {
                int n = Cv2.ConnectedComponentsWithStats(h, l, st, ce, PixelConnectivity.Connectivity4);
                var keep = new bool[n];
                for (int k = 1; k < n; k++) { int a = st.At<int>(k, (int)ConnectedComponentsTypes.Area); keep[k] = a >= min && a <= max; }
                for (int y = 0; y < l.Rows; y++)
                {
                    int* p = (int*)l.Ptr(y); byte* q = (byte*)h.Ptr(y);
                    for (int x = 0; x < l.Cols; x++) q[x] = keep[p[x]] ? (byte)255 : (byte)0;
                }
                return Union(new[] { this, FromMask(h, r0, c0) });
            }
        }
        internal RegionItem Convex()
        {
            if (Runs.Count == 0) return new RegionItem();
            var h = Cv2.ConvexHull(Runs.SelectMany(r => new[] { new Point(r.Cb, r.Row), new Point(r.Ce, r.Row) }), false);
            return Union(new[] { this, Polygon(h.Select(p => (double)p.Y).ToArray(), h.Select(p => (double)p.X).ToArray()) });
        }
        /// <summary>Zhang-Suen thinning that revisits only the border pixels and the neighbours of removed ones (whole-mask passes are too slow on large blobs).</summary>
        internal unsafe RegionItem Skeleton()
        {
            using (var m = ToMask(out int r0, out int c0, 1))
            {
                byte* b = (byte*)m.Data; int w = m.Cols;
                int[] nb = { -w, -w + 1, 1, w + 1, w, w - 1, -1, -w - 1 }; // P2..P9: N, NE, E, SE, S, SW, W, NW
                var cand = new HashSet<int>();
                for (int i = 0; i < m.Rows * w; i++) if (b[i] != 0 && nb.Any(d => b[i + d] == 0)) cand.Add(i);
                for (bool changed = true; changed;)
                {
                    changed = false;
                    for (int step = 0; step < 2; step++)
                    {
                        var del = cand.Where(i =>
                        {
                            int n = 0, a = 0;
                            for (int k = 0; k < 8; k++) { bool v = b[i + nb[k]] != 0, u = b[i + nb[(k + 1) % 8]] != 0; if (v) n++; if (!v && u) a++; }
                            bool p2 = b[i + nb[0]] != 0, p4 = b[i + nb[2]] != 0, p6 = b[i + nb[4]] != 0, p8 = b[i + nb[6]] != 0;
                            return n >= 2 && n <= 6 && a == 1 && (step == 0 ? !(p2 && p4 && p6) && !(p4 && p6 && p8) : !(p2 && p4 && p8) && !(p2 && p6 && p8));
                        }).ToList();
                        foreach (int i in del) { b[i] = 0; cand.Remove(i); }
                        foreach (int i in del) foreach (int d in nb) if (b[i + d] != 0) cand.Add(i + d);
                        changed |= del.Count > 0;
                    }
                }
                return FromMask(m, r0, c0);
            }
        }
        /// <summary>Traced outer borders through the centres of the border pixels, (x = column, y = row).</summary>
        internal Point[][] Borders()
        {
            if (Runs.Count == 0) return new Point[0][];
            using (var m = ToMask(out int r0, out int c0, 1))
            {
                Cv2.FindContours(m, out Point[][] cs, out _, RetrievalModes.External, ContourApproximationModes.ApproxNone, new Point(c0, r0));
                return cs;
            }
        }
        /// <summary>Per 8-connected component (in order of first run): its outer boundary along the pixel edges, clockwise on screen, closed (first point repeated).</summary>
        internal unsafe List<XldItem> EdgeBorders()
        {
            var res = new List<XldItem>();
            if (Runs.Count == 0) return res;
            using (var m = ToMask(out int r0, out int c0, 1))
            using (var lab = new Mat())
            {
                Cv2.ConnectedComponents(m, lab, PixelConnectivity.Connectivity8, MatType.CV_32S);
                int* L = (int*)lab.Data; long st = lab.Step() / 4;
                var seen = new HashSet<int>();
                int[] di = { 0, 1, 0, -1 }, dj = { 1, 0, -1, 0 };
                foreach (var run in Runs)
                {
                    int si = run.Row - r0, sj = run.Cb - c0, k = L[si * st + sj];
                    if (!seen.Add(k)) continue;
                    bool In(int y, int x) => L[y * st + x] == k;
                    // vertex (i, j) = top-left corner of mask pixel (i, j); start at the first pixel's top-left corner heading right
                    var rows = new List<double>(); var cols = new List<double>();
                    int i = si, j = sj, d = 0;
                    do
                    {
                        rows.Add(i + r0 - 0.5); cols.Add(j + c0 - 0.5);
                        i += di[d]; j += dj[d];
                        bool al, ar; // pixels ahead-left and ahead-right of vertex (i, j) for heading d
                        switch (d)
                        {
                            case 0: al = In(i - 1, j); ar = In(i, j); break;
                            case 1: al = In(i, j); ar = In(i, j - 1); break;
                            case 2: al = In(i, j - 1); ar = In(i - 1, j - 1); break;
                            default: al = In(i - 1, j - 1); ar = In(i - 1, j); break;
                        }
                        d = al ? (d + 3) % 4 : ar ? d : (d + 1) % 4;
                    } while (i != si || j != sj || d != 0);
                    rows.Add(rows[0]); cols.Add(cols[0]);
                    res.Add(new XldItem(rows.ToArray(), cols.ToArray()));
                }
            }
            return res;
        }
        /// <summary>Region moved by a (row, column) affine matrix; each result pixel takes the nearest source pixel.</summary>
        internal RegionItem Affine(double[] h)
        {
            // The interpolation argument of AffineTransRegion never reaches this point, so every
            // mode maps pixels nearest-neighbour here, while HALCON's affine_trans_region handles
            // "constant" differently from "nearest_neighbor".
            if (Runs.Count == 0) return new RegionItem();
            Bounds(out int r1, out int c1, out int r2, out int c2);
            double dr1 = double.MaxValue, dc1 = double.MaxValue, dr2 = double.MinValue, dc2 = double.MinValue;
            foreach (var (y, x) in new[] { (r1 - 1.0, c1 - 1.0), (r1 - 1.0, c2 + 1.0), (r2 + 1.0, c1 - 1.0), (r2 + 1.0, c2 + 1.0) })
            {
                double qr = h[0] * y + h[1] * x + h[2], qc = h[3] * y + h[4] * x + h[5];
                dr1 = Math.Min(dr1, qr); dr2 = Math.Max(dr2, qr); dc1 = Math.Min(dc1, qc); dc2 = Math.Max(dc2, qc);
            }
            int R0 = (int)Math.Floor(dr1), C0 = (int)Math.Floor(dc1);
            using (var m = ToMask(out int r0, out int c0))
            using (var o = new Mat())
            using (var a = new Mat(2, 3, MatType.CV_64FC1))
            {
                // x = column, y = row in the local frames of the source and target masks
                a.Set(0, 0, h[4]); a.Set(0, 1, h[3]); a.Set(0, 2, h[4] * c0 + h[3] * r0 + h[5] - C0);
                a.Set(1, 0, h[1]); a.Set(1, 1, h[0]); a.Set(1, 2, h[1] * c0 + h[0] * r0 + h[2] - R0);
                Cv2.WarpAffine(m, o, a, new Size((int)Math.Ceiling(dc2) - C0 + 1, (int)Math.Ceiling(dr2) - R0 + 1), InterpolationFlags.Nearest, BorderTypes.Constant, Scalar.All(0));
                return FromMask(o, R0, C0);
            }
        }

        // ---- distances
        internal void DistPoint(double row, double col, out double min, out double max)
        {
            double a = double.MaxValue, b = 0;
            foreach (var r in Runs)
            {
                double dy = r.Row - row, dx = col < r.Cb ? r.Cb - col : col > r.Ce ? col - r.Ce : 0, far = Math.Max(Math.Abs(col - r.Cb), Math.Abs(col - r.Ce));
                a = Math.Min(a, dy * dy + dx * dx); b = Math.Max(b, dy * dy + far * far);
            }
            min = Runs.Count == 0 ? 0 : Math.Sqrt(a); max = Math.Sqrt(b);
        }
        /// <summary>Smallest distance between pixels of a and b with a closest pair; -1 when one of them is empty.</summary>
        internal static double MinDist(RegionItem a, RegionItem b, out int ra, out int ca, out int rb, out int cb)
        {
            ra = ca = rb = cb = 0;
            if (a.Runs.Count == 0 || !b.Bounds(out int br1, out _, out int br2, out _)) return -1;
            var bb = b.ByRow(); long best = long.MaxValue;
            foreach (var p in a.Runs)
                for (long dy = 0; dy * dy < best && (p.Row - dy >= br1 || p.Row + dy <= br2); dy++)
                    foreach (int y in dy == 0 ? new[] { p.Row } : new[] { p.Row - (int)dy, p.Row + (int)dy })
                    {
                        if (!bb.TryGetValue(y, out var l)) continue;
                        foreach (var q in l)
                        {
                            long gap = q.Ce < p.Cb ? p.Cb - q.Ce : q.Cb > p.Ce ? q.Cb - p.Ce : 0, d = dy * dy + gap * gap;
                            if (d >= best) continue;
                            best = d; ra = p.Row; rb = y;
                            if (q.Ce < p.Cb) { ca = p.Cb; cb = q.Ce; } else if (q.Cb > p.Ce) { ca = p.Ce; cb = q.Cb; } else ca = cb = Math.Max(p.Cb, q.Cb);
                        }
                    }
            return Math.Sqrt(best);
        }

        // ---- shape features
        /// <summary>Smallest enclosing rotated rectangle of the pixel squares: half lengths len1 >= len2, phi in (-pi/2, pi/2].</summary>
        internal void Rect2(out double row, out double col, out double phi, out double len1, out double len2)
        {
            row = col = phi = len1 = len2 = 0;
            if (Runs.Count == 0) return;
            var rr = Cv2.MinAreaRect(Runs.SelectMany(r => new[] { new Point2f(r.Cb - 0.5f, r.Row - 0.5f), new Point2f(r.Cb - 0.5f, r.Row + 0.5f), new Point2f(r.Ce + 0.5f, r.Row - 0.5f), new Point2f(r.Ce + 0.5f, r.Row + 0.5f) }));
            var p = rr.Points();
            double ax = p[1].X - p[0].X, ay = p[1].Y - p[0].Y, bx = p[2].X - p[1].X, by = p[2].Y - p[1].Y;
            if (bx * bx + by * by > ax * ax + ay * ay) { ax = bx; ay = by; bx = p[1].X - p[0].X; by = p[1].Y - p[0].Y; }
            row = rr.Center.Y; col = rr.Center.X;
            len1 = Math.Sqrt(ax * ax + ay * ay) / 2; len2 = Math.Sqrt(bx * bx + by * by) / 2;
            phi = Math.Atan2(-ay, ax);
            if (phi > Math.PI / 2 + 1e-9) phi -= Math.PI; else if (phi <= -Math.PI / 2 + 1e-9) phi += Math.PI;
        }
        static double Length(Point[] c)
        {
            double l = 0;
            for (int i = 0; i < c.Length; i++) { var a = c[i]; var b = c[(i + 1) % c.Length]; l += Math.Sqrt((double)(a.X - b.X) * (a.X - b.X) + (double)(a.Y - b.Y) * (a.Y - b.Y)); }
            return l;
        }
        /// <summary>Mean and deviation of the distances from the centre to the outer border pixels.</summary>
        void Radial(out double mean, out double dev)
        {
            var (cr, cc) = Center;
            var d = Borders().SelectMany(c => c).Select(p => Math.Sqrt((p.Y - cr) * (p.Y - cr) + (p.X - cc) * (p.X - cc))).ToList();
            mean = d.Count == 0 ? 0 : d.Average(); double m = mean;
            dev = d.Count == 0 ? 0 : Math.Sqrt(d.Sum(x => (x - m) * (x - m)) / d.Count);
        }
        internal double Feature(string name)
        {
            if (Runs.Count == 0) return 0;
            Bounds(out int r1, out int c1, out int r2, out int c2);
            double area = Area, mean, dev, len1, len2, phi;
            switch (name)
            {
                case "area": return area;
                case "width": return c2 - c1 + 1;
                case "height": return r2 - r1 + 1;
                case "contlength": return Borders().Sum(Length);
                case "circularity":
                    var (cr, cc) = Center;
                    double max = Runs.Max(r => (r.Row - cr) * (r.Row - cr) + Math.Max((r.Cb - cc) * (r.Cb - cc), (r.Ce - cc) * (r.Ce - cc)));
                    return max == 0 ? 1 : Math.Min(1, area / (Math.PI * max));
                case "roundness": Radial(out mean, out dev); return mean == 0 ? 1 : 1 - dev / mean;
                case "dist_deviation": Radial(out mean, out dev); return dev;
                case "compactness": double l = Feature("contlength"); return Math.Max(1, l * l / (4 * Math.PI * area));
                case "convexity": return area / Convex().Area;
                case "rectangularity": Rect2(out _, out _, out _, out len1, out len2); return Math.Min(1, area / (4 * len1 * len2));
                case "rect2_len1": Rect2(out _, out _, out _, out len1, out _); return len1;
                case "rect2_len2": Rect2(out _, out _, out _, out _, out len2); return len2;
                case "rect2_phi": Rect2(out _, out _, out phi, out _, out _); return phi;
                case "holes_num": return HoleCount();
                case "area_holes": using (var h = HoleMask(out _, out _)) return Cv2.CountNonZero(h);
                // Any feature not listed throws, while HALCON's region_features also computes many
                // more, such as "anisometry", "ra", "rb", "phi" and "euler_number".
                default: throw new NotSupportedException("stand-in RegionFeatures: feature " + name);
            }
        }
    }

    public partial class HRegion : HObject
    {
        public HRegion() { }
        public HRegion(HObject obj) : base(obj) { }
        internal HRegion(RegionItem item) { Items = new List<object> { item }; }
        internal IEnumerable<RegionItem> Regions => All<RegionItem>();
        HRegion Each(Func<RegionItem, RegionItem> f) => Make<HRegion>(Regions.Select(g => (object)f(g)));
        void Set(RegionItem g) { Items = new List<object> { g }; }

        // object tuple
        public new HRegion SelectObj(int index) => SelectAs<HRegion>(index);
        public new HRegion SelectObj(HTuple index) => SelectAs<HRegion>(index);
        public HRegion ConcatObj(HRegion objects2) => ConcatAs<HRegion>(objects2);
        public new HRegion Clone() => CloneAs<HRegion>();

        // creation
        public void GenEmptyRegion() { Items = new List<object> { new RegionItem() }; }
        public void GenRectangle1(double row1, double column1, double row2, double column2)
        { Items = new List<object> { RegionItem.Rect((int)Math.Round(row1), (int)Math.Round(column1), (int)Math.Round(row2), (int)Math.Round(column2)) }; }
        public void GenRectangle2(double row, double column, double phi, double length1, double length2) => Set(RegionItem.Rectangle2(row, column, phi, length1, length2));
        public void GenCircle(double row, double column, double radius) => Set(RegionItem.Ellipse(row, column, 0, radius, radius));
        public void GenEllipse(double row, double column, double phi, double radius1, double radius2) => Set(RegionItem.Ellipse(row, column, phi, radius1, radius2));
        public void GenRegionLine(double beginRow, double beginCol, double endRow, double endCol) => Set(RegionItem.Line(beginRow, beginCol, endRow, endCol));
        public void GenRegionPoints(HTuple rows, HTuple columns)
        {
            var g = new RegionItem();
            for (int i = 0; i < rows.Length; i++) { int r = rows[i].I, c = columns[i].I; g.Runs.Add(new RegionItem.Run(r, c, c)); }
            Items = new List<object> { g.Normalize() };
        }
        /// <summary>Outline through the points in order (closed when filled too: the filled polygon includes its outline).</summary>
        static RegionItem Outline(double[] r, double[] c, bool closed) =>
            RegionItem.Union(Enumerable.Range(0, r.Length).Select(i => { int j = i > 0 ? i - 1 : closed ? r.Length - 1 : 0; return RegionItem.Line(r[j], c[j], r[i], c[i]); }));
        public void GenRegionPolygon(HTuple rows, HTuple columns) => Set(Outline(rows.DArr, columns.DArr, false));
        public void GenRegionPolygonFilled(HTuple rows, HTuple columns) =>
            Set(RegionItem.Union(new[] { RegionItem.Polygon(rows.DArr, columns.DArr), Outline(rows.DArr, columns.DArr, true) }));
        /// <summary>Reads a mask image (non-zero = region) whose top-left pixel is (0, 0), or the offset held by a second page.</summary>
        public void ReadRegion(string fileName)
        {
            // This reads a TIFF mask rather than HALCON's region file format, so files written by
            // HALCON's write_region cannot be loaded here, and HALCON cannot load these files
            // either.
            string f = File.Exists(fileName) || !File.Exists(fileName + ".tif") ? fileName : fileName + ".tif";
            if (!File.Exists(f)) throw new FileNotFoundException("stand-in ReadRegion: file not found", fileName);
            var pages = Tiff.Read(f);
            if (pages == null) throw new IOException("stand-in ReadRegion: not a region file written by WriteRegion " + f);
            int r0 = 0, c0 = 0;
            if (pages.Count > 1 && pages[1].Bits == 32) { r0 = (int)BitConverter.ToSingle(pages[1].Data, 0); c0 = (int)BitConverter.ToSingle(pages[1].Data, 4); }
            var p = pages[0];
            if (p.Bits != 8) throw new IOException("stand-in ReadRegion: not an 8-bit mask " + f);
            using (var m = new Mat(p.H, p.W, MatType.CV_8UC1))
            {
                var b = new byte[p.W * p.H];
                for (int i = 0; i < b.Length; i++) b[i] = p.Data[i * p.Spp] != 0 ? (byte)255 : (byte)0;
                System.Runtime.InteropServices.Marshal.Copy(b, 0, m.Data, b.Length);
                Set(RegionItem.FromMask(m, r0, c0));
            }
        }
        /// <summary>Writes the union of the regions as a binary .tif mask from (0, 0); a region reaching negative coordinates adds a float page with its offset.</summary>
        public void WriteRegion(string fileName)
        {
            // HALCON's write_region writes its own region format, but this stub writes a TIFF mask
            // and gives a name without an extension a .tif ending, so files do not carry over
            // between the two.
            var g = RegionItem.Union(Regions);
            g.Bounds(out int r1, out int c1, out int r2, out int c2);
            int r0 = Math.Min(0, r1), c0 = Math.Min(0, c1);
            string f = Path.GetExtension(fileName).Length == 0 ? fileName + ".tif" : fileName;
            using (var m = new Mat(Math.Max(r2, 0) - r0 + 1, Math.Max(c2, 0) - c0 + 1, MatType.CV_8UC1, Scalar.All(0)))
            {
                g.Paint(m, r0, c0);
                var b = new byte[m.Rows * m.Cols];
                System.Runtime.InteropServices.Marshal.Copy(m.Data, b, 0, b.Length);
                var pages = new List<Tiff.Page> { new Tiff.Page { W = m.Cols, H = m.Rows, Bits = 8, Spp = 1, Data = b } };
                if (r0 != 0 || c0 != 0) pages.Add(new Tiff.Page { W = 2, H = 1, Bits = 32, Spp = 1, Data = BitConverter.GetBytes((float)r0).Concat(BitConverter.GetBytes((float)c0)).ToArray() });
                Tiff.Write(f, pages);
            }
        }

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
        /// <summary>The feature of the first region (0 for an empty tuple).</summary>
        public double RegionFeatures(string features) => Regions.Select(g => g.Feature(features)).FirstOrDefault();
        /// <summary>For each region, each feature in order.</summary>
        public HTuple RegionFeatures(HTuple features) => new HTuple(Regions.SelectMany(g => features.ToSArr().Select(f => (object)g.Feature(f))).ToList());
        public void SmallestRectangle2(out double row, out double column, out double phi, out double length1, out double length2) =>
            Item<RegionItem>().Rect2(out row, out column, out phi, out length1, out length2);
        public void SmallestRectangle2(out HTuple row, out HTuple column, out HTuple phi, out HTuple length1, out HTuple length2)
        {
            var v = Regions.Select(g => { g.Rect2(out double r, out double c, out double p, out double a, out double b); return new[] { r, c, p, a, b }; }).ToList();
            row = new HTuple(v.Select(x => x[0]).ToArray()); column = new HTuple(v.Select(x => x[1]).ToArray()); phi = new HTuple(v.Select(x => x[2]).ToArray());
            length1 = new HTuple(v.Select(x => x[3]).ToArray()); length2 = new HTuple(v.Select(x => x[4]).ToArray());
        }
        public void GetRegionPoints(out HTuple rows, out HTuple columns)
        {
            var g = Item<RegionItem>(); var rr = new List<object>(); var cc = new List<object>();
            foreach (var r in g.Runs) for (int c = r.Cb; c <= r.Ce; c++) { rr.Add((long)r.Row); cc.Add((long)c); }
            rows = new HTuple(rr); columns = new HTuple(cc);
        }
        /// <summary>Mean and deviation of the image's first channel over the region's pixels inside the image.</summary>
        public double Intensity(HImage image, out double deviation)
        {
            var im = image.Img;
            using (var m = new Mat(im.Height, im.Width, MatType.CV_8UC1, Scalar.All(0)))
            {
                Item<RegionItem>().Paint(m, 0, 0);
                if (Cv2.CountNonZero(m) == 0) { deviation = 0; return 0; }
                Cv2.MeanStdDev(im.Channels[0], out Scalar mean, out Scalar dev, m);
                deviation = dev.Val0; return mean.Val0;
            }
        }
        public void DistancePr(HTuple row, HTuple column, out HTuple distanceMin, out HTuple distanceMax)
        {
            var g = Item<RegionItem>(); var a = new double[row.Length]; var b = new double[row.Length];
            for (int i = 0; i < a.Length; i++) g.DistPoint(row[i].D, column[i].D, out a[i], out b[i]);
            distanceMin = new HTuple(a); distanceMax = new HTuple(b);
        }
        public void DistancePr(double row, double column, out double distanceMin, out double distanceMax) => Item<RegionItem>().DistPoint(row, column, out distanceMin, out distanceMax);
        /// <summary>Smallest distance between this region and the union of regions2, with the closest pixel pair.</summary>
        public double DistanceRrMin(HRegion regions2, out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2)
        {
            // Only the first region of this tuple is used, measured against the union of regions2,
            // while HALCON's distance_rr_min pairs the regions of both tuples by index and returns
            // one distance per pair.
            double d = RegionItem.MinDist(Item<RegionItem>(), RegionItem.Union(regions2.Regions), out int r1, out int c1, out int r2, out int c2);
            row1 = r1; column1 = c1; row2 = r2; column2 = c2;
            return d;
        }

        // selection
        public HRegion SelectShape(string features, string operation, double min, double max) => Make<HRegion>(Regions.Where(g => { double v = g.Feature(features); return v >= min && v <= max; }));
        /// <summary>"max_area": the largest region (percent is not used for it).</summary>
        public HRegion SelectShapeStd(string shape, double percent)
        {
            // HALCON's select_shape_std also accepts "rectangle1" and "rectangle2", but this stub
            // throws for every shape except "max_area".
            if (shape != "max_area") throw new NotSupportedException("stand-in SelectShapeStd: " + shape);
            return Make<HRegion>(Regions.OrderByDescending(g => g.Area).Take(1));
        }

        // set operations
        public HRegion Union1() => new HRegion(RegionItem.Union(Regions));
        public HRegion Union2(HRegion region2) { var b = RegionItem.Union(region2.Regions); return Make<HRegion>(Regions.Select(a => (object)RegionItem.Union(new[] { a, b }))); }
        public HRegion Intersection(HRegion region2) { var b = RegionItem.Union(region2.Regions); return Make<HRegion>(Regions.Select(a => (object)RegionItem.Intersect(a, b))); }
        public HRegion Difference(HRegion sub) { var b = RegionItem.Union(sub.Regions); return Make<HRegion>(Regions.Select(a => (object)RegionItem.Subtract(a, b))); }
        public HRegion Connection() => Make<HRegion>(Regions.SelectMany(a => a.Components()));
        public HRegion FillUp() => Each(g => g.FillHoles(0, double.MaxValue));
        /// <summary>
        /// Only "area" is handled, while HALCON's fill_up_shape also accepts features such as
        /// "compactness", "convexity" and "anisometry", for which this stub throws.
        /// </summary>
        public HRegion FillUpShape(string feature, double min, double max) =>
            feature == "area" ? Each(g => g.FillHoles(min, max)) : throw new NotSupportedException("stand-in FillUpShape: " + feature);
        /// <summary>
        /// Only "convex" is handled, while HALCON's shape_trans also offers types such as
        /// "rectangle1", "rectangle2", "ellipse", "outer_circle" and "inner_circle", all of which
        /// throw here.
        /// </summary>
        public HRegion ShapeTrans(string type) => type == "convex" ? Each(g => g.Convex()) : throw new NotSupportedException("stand-in ShapeTrans: " + type);
        public HRegion Skeleton() => Each(g => g.Skeleton());

        // morphology
        public HRegion ClosingCircle(double radius) { using (var k = RegionItem.Disc(radius)) return Each(g => g.Morph(k, true).Morph(k, false)); }
        public HRegion OpeningCircle(double radius) { using (var k = RegionItem.Disc(radius)) return Each(g => g.Morph(k, false).Morph(k, true)); }
        public HRegion DilationCircle(double radius) { using (var k = RegionItem.Disc(radius)) return Each(g => g.Morph(k, true)); }
        public HRegion ErosionCircle(double radius) { using (var k = RegionItem.Disc(radius)) return Each(g => g.Morph(k, false)); }
        public HRegion DilationRectangle1(int width, int height) { using (var k = new Mat(height, width, MatType.CV_8UC1, Scalar.All(255))) return Each(g => g.Morph(k, true)); }

        // transforms, contours
        public HRegion AffineTransRegion(HHomMat2D homMat2D, string interpolate) => Each(g => g.Affine(homMat2D.M));
        /// <summary>"border": per connected component, its closed outer boundary along the pixel edges (no hole borders).</summary>
        public HXLDCont GenContourRegionXld(string mode)
        {
            // HALCON's gen_contour_region_xld also accepts "center" and "border_holes", but this
            // stub throws for both.
            if (mode != "border") throw new NotSupportedException("stand-in GenContourRegionXld: " + mode);
            return Make<HXLDCont>(Regions.SelectMany(g => g.EdgeBorders()));
        }
    }
}
