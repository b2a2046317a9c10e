// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: shape-based and NCC template matching
// (HShapeModel, HNCCModel and the matching members of HImage, HXLDCont, HOperatorSet), handed on to OpenCvSharp.
using System.IO;
using System.Threading.Tasks;
using OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>One match: model origin (Row, Col), Angle (rad, counter-clockwise on screen), Score 0..1, Model = index in a model tuple.</summary>
    internal struct Pose { internal double Row, Col, Angle, Score; internal int Model; }

    /// <summary>Score map of one pyramid level and angle for the origins inside win (level pixels); map(0,0) is origin org. Null if the model does not fit.</summary>
    internal delegate Mat ScoreFn(int level, double angle, Rect win, bool fine, out Point org);

    /// <summary>Coarse-to-fine search shared by both model kinds: every angle on the top pyramid level, candidates refined level by level, then sub-pixel.</summary>
    internal static class PyramidSearch
    {
        internal static double Step(double radius, int level) => Math.Min(0.3, (1 << level) / Math.Max(radius, 2));
        static double Thr(double minScore, int level) => minScore * (level == 0 ? 0.9 : Math.Max(0.45, 1 - 0.15 * level));
        static Rect Scale(Rect r, int l, Size s)
        {
            double f = 1 << l;
            int x1 = (int)Math.Floor(r.X / f) - 1, y1 = (int)Math.Floor(r.Y / f) - 1, x2 = (int)Math.Ceiling((r.Right - 1) / f) + 1, y2 = (int)Math.Ceiling((r.Bottom - 1) / f) + 1;
            return Rect.FromLTRB(Math.Max(0, x1), Math.Max(0, y1), Math.Min(s.Width, x2 + 1), Math.Min(s.Height, y2 + 1));
        }
        internal static double Parabola(double l, double c, double r) { double d = l - 2 * c + r; return d < 0 ? Math.Max(-0.5, Math.Min(0.5, 0.5 * (l - r) / d)) : 0; }

        /// <summary>Poses (level-0 pixels of the search data) scoring at least minScore, unordered; the caller suppresses overlaps.</summary>
        internal static List<Pose> Run(ScoreFn score, Size[] sizes, Rect win0, double radius, double a0, double ext, double minScore, bool subPixel)
        {
            int lt = sizes.Length - 1;
            bool full = ext >= 2 * Math.PI - 1e-6;
            bool InRange(double a) => full || (a >= a0 - 1e-9 && a <= a0 + ext + 1e-9);
            Rect win = Scale(win0, lt, sizes[lt]);
            if (win.Width <= 0 || win.Height <= 0) return new List<Pose>();
            double st = Step(radius, lt);
            int n = ext <= 0 ? 0 : (int)Math.Ceiling(ext / st);
            var angles = Enumerable.Range(0, n + 1).Where(i => !(full && i == n && n > 0)).Select(i => n == 0 ? a0 : a0 + ext * i / n).ToArray();
            var maps = new Mat[angles.Length]; var orgs = new Point[angles.Length];
            Parallel.For(0, angles.Length, i => maps[i] = score(lt, angles[i], win, false, out orgs[i]));
            var cands = new List<(double S, int X, int Y, double A)>();
            using (var best = new Mat(win.Height, win.Width, MatType.CV_32FC1, Scalar.All(-2)))
            using (var bestA = new Mat(win.Height, win.Width, MatType.CV_32SC1, Scalar.All(0)))
            {
                for (int i = 0; i < maps.Length; i++)
                {
                    if (maps[i] == null) continue;
                    var roi = new Rect(orgs[i].X - win.X, orgs[i].Y - win.Y, maps[i].Cols, maps[i].Rows);
                    using (var b = new Mat(best, roi)) using (var ba = new Mat(bestA, roi)) using (var gt = new Mat())
                    {
                        Cv2.Compare(maps[i], b, gt, CmpTypes.GT);
                        maps[i].CopyTo(b, gt); ba.SetTo(Scalar.All(i), gt);
                    }
                    maps[i].Dispose();
                }
                using (var dil = new Mat()) using (var pk = new Mat()) using (var hi = best.GreaterThanOrEqual(Thr(minScore, lt)).ToMat()) using (var nz = new Mat())
                {
                    Cv2.Dilate(best, dil, null);
                    Cv2.Compare(best, dil, pk, CmpTypes.GE);
                    Cv2.BitwiseAnd(pk, hi, pk);
                    Cv2.FindNonZero(pk, nz);
                    if (nz.Rows > 0)
                    {
                        nz.GetArray(out Point[] pts);
                        foreach (var p in pts) cands.Add((best.At<float>(p.Y, p.X), p.X + win.X, p.Y + win.Y, angles[bestA.At<int>(p.Y, p.X)]));
                    }
                }
            }
            double dmin = Math.Max(2, 0.3 * radius / (1 << lt));
            var kept = new List<(double S, int X, int Y, double A)>();
            foreach (var c in cands.OrderByDescending(c => c.S))
            {
                if (kept.Any(k => (k.X - c.X) * (k.X - c.X) + (k.Y - c.Y) * (k.Y - c.Y) < dmin * dmin)) continue;
                kept.Add(c);
                if (kept.Count >= 400) break;
            }
            var res = new Pose?[kept.Count];
            Parallel.For(0, kept.Count, ci =>
            {
                var c = kept[ci];
                int x = c.X, y = c.Y; double a = c.A, s = c.S, prev = st;
                for (int l = lt - 1; l >= 0; l--)
                {
                    x *= 2; y *= 2;
                    double sl = Step(radius, l);
                    int k = (int)Math.Ceiling(prev / sl);
                    var w = new Rect(x - 2, y - 2, 5, 5) & Scale(win0, l, sizes[l]);
                    double bs = -2; int bx = x, by = y; double ba = a;
                    for (int j = -k; j <= k; j++)
                    {
                        double aj = a + prev * j / k;
                        if (!InRange(aj)) continue;
                        using (var m = score(l, aj, w, false, out var o))
                        {
                            if (m == null) continue;
                            Cv2.MinMaxLoc(m, out _, out double mx, out _, out Point p);
                            if (mx > bs) { bs = mx; bx = o.X + p.X; by = o.Y + p.Y; ba = aj; }
                        }
                    }
                    if (bs < Thr(minScore, l)) return;
                    x = bx; y = by; a = ba; s = bs; prev = sl;
                }
                double row = y, col = x;
                var w0 = Scale(win0, 0, sizes[0]);
                if (subPixel)
                {
                    double Peak(double aa, Rect w, bool fine, out Point at)
                    {
                        at = new Point(x, y);
                        using (var m = score(0, aa, w & w0, fine, out var o))
                        {
                            if (m == null) return double.NaN;
                            Cv2.MinMaxLoc(m, out _, out double mx, out _, out Point p);
                            at = new Point(o.X + p.X, o.Y + p.Y);
                            return mx;
                        }
                    }
                    var w1 = new Rect(x - 1, y - 1, 3, 3);
                    double hs = prev / 2;
                    for (int it = 0; it < 3; it++)
                    {
                        // least-squares parabola through the scores at ag - 2 hs .. ag + 2 hs, ag = a on the grid of half steps from a0
                        // (the same grid wherever the search came from, so equal content gives equal angles)
                        double ag = a0 + Math.Round((a - a0) / hs) * hs;
                        var sv = Enumerable.Range(-2, 5).Select(k => InRange(ag + k * hs) ? Peak(ag + k * hs, w1, true, out _) : double.NaN).ToArray();
                        double b = (2 * (sv[4] - sv[0]) + sv[3] - sv[1]) / 10, q = (5 * (4 * (sv[0] + sv[4]) + sv[1] + sv[3]) - 10 * sv.Sum()) / 70;
                        if (sv.Any(double.IsNaN) || !(q < 0)) break;
                        double d = Math.Max(-2, Math.Min(2, -b / (2 * q)));
                        a = ag + d * hs;
                        if (Math.Abs(d) <= 0.5) break;
                    }
                    using (var m = score(0, a, new Rect(x - 2, y - 2, 5, 5) & w0, true, out var o))
                        if (m != null)
                        {
                            Cv2.MinMaxLoc(m, out _, out double _, out _, out Point p);
                            x = o.X + p.X; y = o.Y + p.Y; row = y; col = x;
                            if (p.Y > 0 && p.Y < m.Rows - 1) row += Parabola(m.At<float>(p.Y - 1, p.X), m.At<float>(p.Y, p.X), m.At<float>(p.Y + 1, p.X));
                            if (p.X > 0 && p.X < m.Cols - 1) col += Parabola(m.At<float>(p.Y, p.X - 1), m.At<float>(p.Y, p.X), m.At<float>(p.Y, p.X + 1));
                        }
                    double su = Peak(a, new Rect(x, y, 1, 1), false, out _);
                    if (!double.IsNaN(su)) s = su;
                }
                if (s >= minScore) res[ci] = new Pose { Row = row, Col = col, Angle = full ? a0 + ((a - a0) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI) : a, Score = Math.Min(1, s) };
            });
            return res.Where(p => p.HasValue).Select(p => p.Value).ToList();
        }

        /// <summary>Best first; drops a pose whose box (model box r1,c1,r2,c2 about the origin, turned) overlaps a better one by more than maxOverlap; at most num per model (0 = all).</summary>
        internal static List<Pose> Select(IEnumerable<Pose> poses, Func<Pose, double[]> box, double maxOverlap, int num)
        {
            RotatedRect Rr(Pose p)
            {
                var b = box(p); double c = Math.Cos(p.Angle), s = Math.Sin(p.Angle), mr = (b[0] + b[2]) / 2, mc = (b[1] + b[3]) / 2;
                return new RotatedRect(new Point2f((float)(p.Col + s * mr + c * mc), (float)(p.Row + c * mr - s * mc)), new Size2f(b[3] - b[1] + 1, b[2] - b[0] + 1), (float)(-p.Angle * 180 / Math.PI));
            }
            var kept = new List<(Pose P, RotatedRect R)>();
            foreach (var p in poses.OrderByDescending(p => p.Score))
            {
                if (num > 0 && kept.Count(k => k.P.Model == p.Model) >= num) continue;
                var r = Rr(p); double area = r.Size.Width * r.Size.Height;
                bool drop = kept.Any(k =>
                {
                    if (Math.Abs(k.P.Row - p.Row) < 1 && Math.Abs(k.P.Col - p.Col) < 1) return true;
                    if (Cv2.RotatedRectangleIntersection(k.R, r, out Point2f[] pts) == RectanglesIntersectTypes.None || pts.Length < 3) return false;
                    return Cv2.ContourArea(Cv2.ConvexHull(pts)) / Math.Min(area, k.R.Size.Width * k.R.Size.Height) > maxOverlap;
                });
                if (!drop) kept.Add((p, r));
            }
            return kept.Select(k => k.P).ToList();
        }

        /// <summary>First channel as CV_32F.</summary>
        internal static Mat Gray32(ImageItem g) { var m = new Mat(); g.Channels[0].ConvertTo(m, MatType.CV_32FC1); return m; }
        /// <summary>Domain bounding box, or false for an empty domain.</summary>
        internal static bool DomainBox(ImageItem g, out Rect r)
        {
            r = new Rect(0, 0, g.Width, g.Height);
            if (g.Domain == null) return r.Width > 0 && r.Height > 0;
            if (!g.Domain.Bounds(out int r1, out int c1, out int r2, out int c2)) return false;
            r = Rect.FromLTRB(c1, r1, c2 + 1, r2 + 1) & r;
            return r.Width > 0 && r.Height > 0;
        }
        /// <summary>Search area around the domain: crop of the image holding every placement of a model of the given radius.</summary>
        internal static Rect CropAround(Rect dom, double radius, int levels, ImageItem g) =>
            Grow(dom, (int)Math.Ceiling(radius) + 4 + (1 << levels)) & new Rect(0, 0, g.Width, g.Height);
        internal static List<Pose> Finish(List<Pose> poses, Rect crop, ImageItem g, Func<Pose, double[]> box, double maxOverlap, int num)
        {
            var dom = g.Domain?.ByRow();
            bool In(double r, double c) { int ri = (int)Math.Round(r), ci = (int)Math.Round(c); return dom == null || (dom.TryGetValue(ri, out var l) && l.Any(q => q.Cb <= ci && ci <= q.Ce)); }
            return Select(poses.Select(p => { p.Row += crop.Y; p.Col += crop.X; return p; }).Where(p => In(p.Row, p.Col)), box, maxOverlap, num);
        }
        internal static Rect Grow(Rect r, int d) => new Rect(r.X - d, r.Y - d, r.Width + 2 * d, r.Height + 2 * d);
        internal static double Num(HTuple t, double auto) => t == null || t.Length == 0 || t.O is string ? auto : t.D;
        internal static bool SubPix(HTuple t) => !(t.O is string s) || (s != "none" && s != "false");
        internal static void Out(List<Pose> p, out HTuple row, out HTuple column, out HTuple angle, out HTuple score)
        {
            row = new HTuple(p.Select(x => x.Row).ToArray()); column = new HTuple(p.Select(x => x.Col).ToArray());
            angle = new HTuple(p.Select(x => x.Angle).ToArray()); score = new HTuple(p.Select(x => x.Score).ToArray());
        }
        internal static void WriteArr(BinaryWriter w, double[] a) { w.Write(a.Length); foreach (var v in a) w.Write(v); }
        internal static double[] ReadArr(BinaryReader r) { var a = new double[r.ReadInt32()]; for (int i = 0; i < a.Length; i++) a[i] = r.ReadDouble(); return a; }
    }

    /// <summary>Shape model: edge points per pyramid level (offsets from the origin, unit gradient directions), scored by the mean agreement of
    /// edge directions (cos of the angle difference; with local polarity ignored, cos of twice the difference), invariant to contrast.</summary>
    public class HShapeModel : HHandle
    {
        /// <summary>Model points of one pyramid level, in that level's pixels about the origin.</summary>
        internal sealed class Pts { internal double[] R, C, Ur, Uc; }
        internal List<Pts> Lv = new List<Pts>();
        /// <summary>
        /// Timeout is only stored, read from file and written; the search never checks it, whereas
        /// HALCON stops find_shape_model once the timeout has passed. AngleStep is likewise only
        /// kept: the searched angles come from PyramidSearch.Step on the model radius.
        /// </summary>
        internal double AngleStart, AngleExtent, AngleStep, MinContrast = 5, Timeout = -1;
        internal string Metric = "ignore_local_polarity";
        internal double[] Box = new double[4];
        internal List<XldItem> Contours = new List<XldItem>();
        bool Polar => Metric != "ignore_local_polarity";
        double Radius => Enumerable.Range(0, Lv[0].R.Length).Select(i => Math.Sqrt(Lv[0].R[i] * Lv[0].R[i] + Lv[0].C[i] * Lv[0].C[i])).DefaultIfEmpty(1).Max();

        public HShapeModel() { }
        public HShapeModel(string fileName) { ReadShapeModel(fileName); }

        public void ReadShapeModel(string fileName)
        {
            using (var r = new BinaryReader(File.OpenRead(fileName)))
            {
                // Only files written by WriteShapeModel below load here; HALCON's own shape model
                // files have a different layout and fail to load.
                if (r.ReadString() != "stand-in shape model 1") throw new IOException("stand-in ReadShapeModel: not a shape model file: " + fileName);
                AngleStart = r.ReadDouble(); AngleExtent = r.ReadDouble(); AngleStep = r.ReadDouble();
                MinContrast = r.ReadDouble(); Timeout = r.ReadDouble(); Metric = r.ReadString(); Box = PyramidSearch.ReadArr(r);
                Lv = Enumerable.Range(0, r.ReadInt32()).Select(_ => new Pts { R = PyramidSearch.ReadArr(r), C = PyramidSearch.ReadArr(r), Ur = PyramidSearch.ReadArr(r), Uc = PyramidSearch.ReadArr(r) }).ToList();
                Contours = Enumerable.Range(0, r.ReadInt32()).Select(_ => new XldItem(PyramidSearch.ReadArr(r), PyramidSearch.ReadArr(r))).ToList();
            }
        }
        public void WriteShapeModel(string fileName)
        {
            using (var w = new BinaryWriter(File.Create(fileName)))
            {
                w.Write("stand-in shape model 1"); w.Write(AngleStart); w.Write(AngleExtent); w.Write(AngleStep);
                w.Write(MinContrast); w.Write(Timeout); w.Write(Metric); PyramidSearch.WriteArr(w, Box);
                w.Write(Lv.Count);
                foreach (var a in Lv.SelectMany(p => new[] { p.R, p.C, p.Ur, p.Uc })) PyramidSearch.WriteArr(w, a);
                w.Write(Contours.Count);
                foreach (var c in Contours) { PyramidSearch.WriteArr(w, c.Rows); PyramidSearch.WriteArr(w, c.Cols); }
            }
        }
        /// <summary>create_shape_model_xld: points sampled every pixel along the contours, directions normal to them, scaled down for the
        /// higher levels; origin = centre of the contours' box.</summary>
        public void CreateShapeModelXld(HXLDCont contours, HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep,
            HTuple optimization, HTuple metric, HTuple minContrast)
        {
            // optimization is not read, so every sampled point stays in the model, whereas HALCON
            // reduces the model points as optimization asks (for example "point_reduction_high").
            var xs = contours.Xlds.Where(x => x.Rows.Length > 0).ToList();
            if (xs.Count == 0) throw new ArgumentException("stand-in CreateShapeModelXld: no contour points");
            double r1 = xs.Min(x => x.Rows.Min()), r2 = xs.Max(x => x.Rows.Max()), c1 = xs.Min(x => x.Cols.Min()), c2 = xs.Max(x => x.Cols.Max());
            double or = (r1 + r2) / 2, oc = (c1 + c2) / 2;
            var pr = new List<double>(); var pc = new List<double>(); var ur = new List<double>(); var uc = new List<double>();
            foreach (var x in xs)
                for (int i = 0; i + 1 < x.Rows.Length; i++)
                {
                    double dr = x.Rows[i + 1] - x.Rows[i], dc = x.Cols[i + 1] - x.Cols[i], len = Math.Sqrt(dr * dr + dc * dc);
                    if (len < 1e-9) continue;
                    int n = Math.Max(1, (int)Math.Round(len));
                    for (int t = 0; t < n; t++) { pr.Add(x.Rows[i] + dr * (t + 0.5) / n - or); pc.Add(x.Cols[i] + dc * (t + 0.5) / n - oc); ur.Add(dc / len); uc.Add(-dr / len); }
                }
            if (pr.Count == 0) throw new ArgumentException("stand-in CreateShapeModelXld: contours have no length");
            double side = Math.Min(r2 - r1, c2 - c1) + 1;
            Lv = new List<Pts> { new Pts { R = pr.ToArray(), C = pc.ToArray(), Ur = ur.ToArray(), Uc = uc.ToArray() } };
            // the higher levels come from the contours drawn as 1-pixel lines, taken down the same pyramid as the searched images
            var box = PyramidSearch.Grow(Rect.FromLTRB((int)Math.Floor(c1), (int)Math.Floor(r1), (int)Math.Ceiling(c2) + 1, (int)Math.Ceiling(r2) + 1), 64);
            using (var drawn = new Mat(box.Height, box.Width, MatType.CV_8UC1, Scalar.All(0)))
            using (var all = new Mat(box.Height, box.Width, MatType.CV_8UC1, Scalar.All(255)))
            {
                foreach (var x in xs)
                    Cv2.Polylines(drawn, new[] { x.Rows.Select((r, i) => new Point((int)Math.Round((x.Cols[i] - box.X) * 16), (int)Math.Round((r - box.Y) * 16))) }, false, Scalar.All(255), 1, LineTypes.AntiAlias, 4);
                PyramidPoints(Lv, drawn, all, or - box.Y, oc - box.X, 1, (int)PyramidSearch.Num(numLevels, 0), side, "auto", null);
            }
            // "auto" levels also stop where the contours' edge directions no longer agree within a level's pixels (mean coherence of the
            // doubled directions under 0.65): the image's edges there are blurred together and the level would not find the model
            if (PyramidSearch.Num(numLevels, 0) <= 0 && Lv.Count > 1)
            {
                var a = new float[3][].Select(_ => new float[box.Width * box.Height]).ToArray();
                for (int i = 0; i < pr.Count; i++)
                {
                    int j = ((int)Math.Round(pr[i] + or) - box.Y) * box.Width + (int)Math.Round(pc[i] + oc) - box.X;
                    a[0][j] += (float)(uc[i] * uc[i] - ur[i] * ur[i]); a[1][j] += (float)(2 * ur[i] * uc[i]); a[2][j]++;
                }
                var d = a.Select(v => { var m = new Mat(box.Height, box.Width, MatType.CV_32FC1); m.SetArray(v); return m; }).ToArray();
                using (var mag = new Mat())
                    for (int l = 1; l < Lv.Count; l++)
                    {
                        foreach (var m in d) Cv2.PyrDown(m, m);
                        Cv2.Magnitude(d[0], d[1], mag);
                        if (Cv2.Sum(mag).Val0 < 0.65 * Cv2.Sum(d[2]).Val0) { Lv.RemoveRange(l, Lv.Count - l); break; }
                    }
                foreach (var m in d) m.Dispose();
            }
            Set(new[] { r1 - or, c1 - oc, r2 - or, c2 - oc }, xs.Select(x => new XldItem(x.Rows.Select(v => v - or).ToArray(), x.Cols.Select(v => v - oc).ToArray())),
                angleStart, angleExtent, angleStep, "ignore_local_polarity", PyramidSearch.Num(minContrast, 5));
        }
        /// <summary>create_shape_model: Canny edges inside the domain on every level of the image pyramid (contrast "auto": from the strongest
        /// gradient, relative on the higher levels); the levels stop where too few edges are left; origin = centre of gravity of the domain.</summary>
        internal static HShapeModel FromImage(ImageItem g, HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep, HTuple metric, HTuple contrast, HTuple minContrast)
        {
            if (!PyramidSearch.DomainBox(g, out Rect dom)) throw new ArgumentException("stand-in CreateShapeModel: empty domain");
            var dr = g.DomainOrFull; var (or, oc) = dr.Center;
            var crop = PyramidSearch.Grow(dom, 64) & new Rect(0, 0, g.Width, g.Height);
            var m = new HShapeModel();
            using (var g8 = new Mat()) using (var msk = new Mat(crop.Height, crop.Width, MatType.CV_8UC1, Scalar.All(0)))
            {
                using (var src = new Mat(g.Channels[0], crop)) src.ConvertTo(g8, MatType.CV_8UC1);
                using (var dm = dr.ToMask(out int mr, out int mc))
                {
                    var inter = new Rect(mc - crop.X, mr - crop.Y, dm.Cols, dm.Rows) & new Rect(0, 0, crop.Width, crop.Height);
                    using (var dsub = new Mat(dm, new Rect(inter.X + crop.X - mc, inter.Y + crop.Y - mr, inter.Width, inter.Height))) using (var msub = new Mat(msk, inter)) dsub.CopyTo(msub);
                }
                double hi0 = PyramidPoints(m.Lv, g8, msk, or - crop.Y, oc - crop.X, 0, (int)PyramidSearch.Num(numLevels, 0), Math.Min(dom.Width, dom.Height), contrast,
                    (edges, lr, lc) => m.Contours = Cv2.FindContoursAsArray(edges, RetrievalModes.List, ContourApproximationModes.ApproxNone)
                        .Select(c => new XldItem(c.Select(q => q.Y - lr).ToArray(), c.Select(q => q.X - lc).ToArray())).ToList());
                m.Set(new[] { dom.Y - or, dom.X - oc, dom.Bottom - 1 - or, dom.Right - 1 - oc }, m.Contours, angleStart, angleExtent, angleStep,
                    metric.S == "auto" ? "use_polarity" : metric.S, PyramidSearch.Num(minContrast, Math.Max(3, hi0 / 4)));
            }
            return m;
        }
        /// <summary>Canny edge points inside msk on the pyramid levels from `from` on (origin at or, oc of g8), added to lv; returns the level-0
        /// contrast (given, or "auto": 0.3 of the strongest gradient), which the higher levels scale by their strongest gradient. Without a
        /// level count (want 0) the levels stop where fewer than 16 edges are left or the side gets under 12 pixels. g8 and msk are consumed.</summary>
        static double PyramidPoints(List<Pts> lv, Mat g8, Mat msk, double or, double oc, int from, int want, double side, HTuple contrast, Action<Mat, double, double> level0)
        {
            double hi0 = 0, max0 = 0;
            var gf = new Mat(); g8.ConvertTo(gf, MatType.CV_32FC1);
            for (int l = 0; l < (want > 0 ? want : 6); l++)
            {
                if (l > 0)
                {
                    if (want <= 0 && side / (1 << l) < 12) break;
                    Cv2.PyrDown(gf, gf); Cv2.PyrDown(msk, msk); Cv2.Threshold(msk, msk, 127, 255, ThresholdTypes.Binary);
                }
                using (var bf = new Mat()) using (var bl = new Mat()) using (var dx = new Mat()) using (var dy = new Mat()) using (var edges = new Mat()) using (var mag = new Mat()) using (var nz = new Mat())
                {
                    if (l == 0) Cv2.GaussianBlur(gf, bf, new Size(5, 5), 1); else gf.CopyTo(bf);
                    bf.ConvertTo(bl, MatType.CV_8UC1);
                    Cv2.Sobel(bf, dx, MatType.CV_32FC1, 1, 0, 3, 0.25); Cv2.Sobel(bf, dy, MatType.CV_32FC1, 0, 1, 3, 0.25);
                    Cv2.Magnitude(dx, dy, mag); Cv2.MinMaxLoc(mag, out _, out double mx, out _, out _, msk);
                    if (l == 0) { max0 = Math.Max(mx, 1e-6); hi0 = PyramidSearch.Num(contrast, Math.Max(10, 0.3 * mx)); }
                    if (l < from) continue;
                    // "auto" contrast also stays 4 times above the median gradient (the noise), so noise is not taken as edges
                    double hi = contrast.O is string ? Math.Max(hi0 * mx / max0, 4 * Median(mag, msk)) : hi0 * mx / max0;
                    Cv2.Canny(bl, edges, 2 * hi, 4 * hi, 3, true);
                    Cv2.BitwiseAnd(edges, msk, edges);
                    Cv2.FindNonZero(edges, nz);
                    if (nz.Rows < (l == 0 ? 1 : 16) && !(want > 0 && nz.Rows > 0))
                    {
                        if (l == 0) throw new ArgumentException("stand-in CreateShapeModel: no edges in the domain");
                        break;
                    }
                    nz.GetArray(out Point[] pts);
                    // directions as the search reads them (unsmoothed float pyramid), so that a model scores 1 on its own image
                    Mat ex = l == 0 ? gf.Sobel(MatType.CV_32FC1, 1, 0, 3, 0.25) : dx, ey = l == 0 ? gf.Sobel(MatType.CV_32FC1, 0, 1, 3, 0.25) : dy;
                    double lr = or / (1 << l), lc = oc / (1 << l);
                    var p = new Pts { R = new double[pts.Length], C = new double[pts.Length], Ur = new double[pts.Length], Uc = new double[pts.Length] };
                    for (int i = 0; i < pts.Length; i++)
                    {
                        double gx = dx.At<float>(pts[i].Y, pts[i].X), gy = dy.At<float>(pts[i].Y, pts[i].X), n = Math.Max(1e-6, Math.Sqrt(gx * gx + gy * gy));
                        // sub-pixel edge: vertex of the gradient magnitude across the edge
                        double t = PyramidSearch.Parabola(Bilinear(mag, pts[i].Y - gy / n, pts[i].X - gx / n), mag.At<float>(pts[i].Y, pts[i].X), Bilinear(mag, pts[i].Y + gy / n, pts[i].X + gx / n));
                        p.R[i] = pts[i].Y + t * gy / n - lr; p.C[i] = pts[i].X + t * gx / n - lc;
                        double ey1 = Bilinear(ey, p.R[i] + lr, p.C[i] + lc), ex1 = Bilinear(ex, p.R[i] + lr, p.C[i] + lc), e = Math.Sqrt(ex1 * ex1 + ey1 * ey1);
                        if (e > 1e-6 && ex1 * gx + ey1 * gy > 0) { p.Ur[i] = ey1 / e; p.Uc[i] = ex1 / e; } else { p.Ur[i] = gy / n; p.Uc[i] = gx / n; }
                    }
                    if (l == 0) { ex.Dispose(); ey.Dispose(); }
                    lv.Add(p);
                    if (l == 0) level0?.Invoke(edges, lr, lc);
                }
            }
            gf.Dispose();
            return hi0;
        }
        static double Median(Mat mag, Mat msk)
        {
            mag.GetArray(out float[] v); msk.GetArray(out byte[] k);
            int step = Math.Max(1, v.Length / 200000);
            var a = Enumerable.Range(0, v.Length / step).Select(i => i * step).Where(i => k[i] != 0).Select(i => v[i]).ToArray();
            if (a.Length == 0) return 0;
            Array.Sort(a); return a[a.Length / 2];
        }
        static double Bilinear(Mat m, double y, double x)
        {
            int y0 = Math.Max(0, Math.Min(m.Rows - 2, (int)Math.Floor(y))), x0 = Math.Max(0, Math.Min(m.Cols - 2, (int)Math.Floor(x)));
            double fy = Math.Max(0, Math.Min(1, y - y0)), fx = Math.Max(0, Math.Min(1, x - x0));
            return (1 - fy) * ((1 - fx) * m.At<float>(y0, x0) + fx * m.At<float>(y0, x0 + 1)) + fy * ((1 - fx) * m.At<float>(y0 + 1, x0) + fx * m.At<float>(y0 + 1, x0 + 1));
        }
        void Set(double[] box, IEnumerable<XldItem> contours, HTuple angleStart, HTuple angleExtent, HTuple angleStep, string metric, double minContrast)
        {
            Box = box; Contours = contours.ToList(); Metric = metric; MinContrast = minContrast;
            AngleStart = angleStart.D; AngleExtent = angleExtent.D; AngleStep = PyramidSearch.Num(angleStep, PyramidSearch.Step(Radius, 0));
        }
        public void SetShapeModelParam(string genParamName, HTuple genParamValue)
        {
            if (genParamName == "min_contrast") MinContrast = genParamValue.D;
            else if (genParamName == "timeout") Timeout = PyramidSearch.Num(genParamValue, -1);
        }
        /// <summary>get_shape_model_contours: the model contours about the origin (row/column 0), at pyramid level `level` (1 = full size).</summary>
        public HXLDCont GetShapeModelContours(int level)
        {
            double f = 1.0 / (1 << Math.Max(0, level - 1));
            return HObjectBase.Make<HXLDCont>(Contours.Select(c => (object)new XldItem(c.Rows.Select(v => v * f).ToArray(), c.Cols.Select(v => v * f).ToArray())));
        }

        /// <summary>Kernels of the model turned by angle at a pyramid level: x and y parts of the (doubled, unless polar) direction, origin at (oy, ox).</summary>
        void Kernel(int l, double a, out Mat k1, out Mat k2, out int oy, out int ox)
        {
            double c = Math.Cos(a), s = Math.Sin(a);
            var P = Lv[l]; int n = P.R.Length;
            var rr = new double[n]; var cc = new double[n];
            for (int i = 0; i < n; i++) { rr[i] = c * P.R[i] - s * P.C[i]; cc[i] = s * P.R[i] + c * P.C[i]; }
            oy = -(int)Math.Floor(rr.Min()); ox = -(int)Math.Floor(cc.Min());
            int kh = (int)Math.Floor(rr.Max()) + oy + 2, kw = (int)Math.Floor(cc.Max()) + ox + 2;
            var a1 = new float[kh * kw]; var a2 = new float[kh * kw];
            for (int i = 0; i < n; i++)
            {
                double vr = c * P.Ur[i] - s * P.Uc[i], vc = s * P.Ur[i] + c * P.Uc[i];
                // With local polarity ignored, the kernel holds the doubled direction, so a point
                // scores cos(2Δ) for an angle difference Δ. HALCON scores such a point by |cos Δ|.
                // At Δ = 45° HALCON gives about 0.71 where this stub gives 0, and at 90° it gives
                // 0 where this stub gives −1.
                double v1 = Polar ? vc : vc * vc - vr * vr, v2 = Polar ? vr : 2 * vr * vc;
                double y = rr[i] + oy, x = cc[i] + ox; int y0 = (int)Math.Floor(y), x0 = (int)Math.Floor(x); double fy = y - y0, fx = x - x0;
                void Add(int yy, int xx, double w) { a1[yy * kw + xx] += (float)(w * v1 / n); a2[yy * kw + xx] += (float)(w * v2 / n); }
                Add(y0, x0, (1 - fy) * (1 - fx)); Add(y0, x0 + 1, (1 - fy) * fx); Add(y0 + 1, x0, fy * (1 - fx)); Add(y0 + 1, x0 + 1, fy * fx);
            }
            k1 = new Mat(kh, kw, MatType.CV_32FC1); k1.SetArray(a1);
            k2 = new Mat(kh, kw, MatType.CV_32FC1); k2.SetArray(a2);
        }

        /// <summary>Scores at the few origins of win, straight from the model points (fields read bilinearly at the turned points; outside the image 0).</summary>
        Mat Sparse(int l, double a, Rect win, Mat f1, Mat f2)
        {
            double c = Math.Cos(a), s = Math.Sin(a);
            var P = Lv[l]; int n = P.R.Length, rows = (n + 1023) / 1024; // remap takes under 32767 columns: rows of 1024, padded with weight 0
            // fixed-point maps (whole pixels, 1/32 fractions) so that the points land on the same sub-pixels wherever the origin is
            var xy = new Vec2s[rows * 1024]; var fr = new ushort[xy.Length]; var v1 = new float[xy.Length]; var v2 = new float[xy.Length];
            for (int i = 0; i < n; i++)
            {
                long iy = (long)Math.Round(32 * (c * P.R[i] - s * P.C[i])), ix = (long)Math.Round(32 * (s * P.R[i] + c * P.C[i]));
                xy[i] = new Vec2s((short)(ix >> 5), (short)(iy >> 5)); fr[i] = (ushort)((iy & 31) * 32 + (ix & 31));
                double vr = c * P.Ur[i] - s * P.Uc[i], vc = s * P.Ur[i] + c * P.Uc[i];
                v1[i] = (float)((Polar ? vc : vc * vc - vr * vr) / n); v2[i] = (float)((Polar ? vr : 2 * vr * vc) / n);
            }
            var res = new Mat(win.Height, win.Width, MatType.CV_32FC1);
            using (var m1 = new Mat(rows, 1024, MatType.CV_16SC2)) using (var m2 = new Mat(rows, 1024, MatType.CV_16UC1)) using (var k1 = new Mat(rows, 1024, MatType.CV_32FC1)) using (var k2 = new Mat(rows, 1024, MatType.CV_32FC1))
            using (var sm = new Mat()) using (var g1 = new Mat()) using (var g2 = new Mat())
            {
                m1.SetArray(xy); m2.SetArray(fr); k1.SetArray(v1); k2.SetArray(v2);
                for (int y = 0; y < win.Height; y++)
                    for (int x = 0; x < win.Width; x++)
                    {
                        Cv2.Add(m1, new Scalar(win.X + x, win.Y + y), sm);
                        Cv2.Remap(f1, g1, sm, m2, InterpolationFlags.Linear, BorderTypes.Constant, Scalar.All(0));
                        Cv2.Remap(f2, g2, sm, m2, InterpolationFlags.Linear, BorderTypes.Constant, Scalar.All(0));
                        res.Set(y, x, (float)(g1.Dot(k1) + g2.Dot(k2)));
                    }
            }
            return res;
        }

        /// <summary>Direction fields of one pyramid level: unit (doubled) gradient directions where the gradient reaches MinContrast (halved per level), else 0;
        /// the "fine" pair is weighted by the gradient magnitude (sharp peaks for sub-pixel refinement).</summary>
        void Fields(Mat g, int l, Mat f1, Mat f2, Mat w1, Mat w2)
        {
            using (var dx = new Mat()) using (var dy = new Mat()) using (var m2 = new Mat()) using (var t = new Mat()) using (var low = new Mat())
            {
                Cv2.Sobel(g, dx, MatType.CV_32FC1, 1, 0, 3, 0.25); Cv2.Sobel(g, dy, MatType.CV_32FC1, 0, 1, 3, 0.25);
                Cv2.Multiply(dx, dx, m2); Cv2.Multiply(dy, dy, t); Cv2.Add(m2, t, m2);
                double mc = MinContrast / (1 << l);
                Cv2.Compare(m2, new Scalar(mc * mc), low, CmpTypes.LT);
                Cv2.Add(m2, new Scalar(1e-6), m2);
                using (var mag = new Mat()) using (var a = new Mat()) using (var b = new Mat())
                {
                    Cv2.Sqrt(m2, mag);
                    if (Polar) { dx.CopyTo(a); dy.CopyTo(b); }
                    else { Cv2.Multiply(dx, dx, a); Cv2.Subtract(a, t, a); Cv2.Multiply(dx, dy, b, 2); Cv2.Divide(a, mag, a); Cv2.Divide(b, mag, b); }
                    Cv2.Divide(a, mag, f1); Cv2.Divide(b, mag, f2);
                    f1.SetTo(Scalar.All(0), low); f2.SetTo(Scalar.All(0), low);
                    if (w1 != null) { a.CopyTo(w1); b.CopyTo(w2); w1.SetTo(Scalar.All(0), low); w2.SetTo(Scalar.All(0), low); }
                }
                if (l > 0) { Cv2.GaussianBlur(f1, f1, new Size(3, 3), 0); Cv2.GaussianBlur(f2, f2, new Size(3, 3), 0); }
            }
        }

        internal List<Pose> Find(HImage image, double a0, double ext, double minScore, int num, double maxOverlap, bool subPixel, int numLevels)
        {
            var g = image.Img;
            if (!PyramidSearch.DomainBox(g, out Rect dom)) return new List<Pose>();
            int L = numLevels > 0 ? Math.Min(numLevels, Lv.Count) : Lv.Count;
            var crop = PyramidSearch.CropAround(dom, Radius, L, g);
            var f1 = new Mat[L]; var f2 = new Mat[L]; var sizes = new Size[L]; Mat w1 = new Mat(), w2 = new Mat();
            using (var src = new Mat(g.Channels[0], crop))
            {
                var gl = new Mat(); src.ConvertTo(gl, MatType.CV_32FC1);
                for (int l = 0; l < L; l++)
                {
                    if (l > 0) { var d = new Mat(); Cv2.PyrDown(gl, d); gl.Dispose(); gl = d; }
                    f1[l] = new Mat(); f2[l] = new Mat(); sizes[l] = gl.Size();
                    Fields(gl, l, f1[l], f2[l], l == 0 ? w1 : null, l == 0 ? w2 : null);
                }
                gl.Dispose();
            }
            bool absScore = Metric == "ignore_global_polarity";
            Mat Score(int l, double a, Rect win, bool fine, out Point org)
            {
                org = default;
                Mat a1 = fine ? w1 : f1[l], a2 = fine ? w2 : f2[l];
                if (win.Width * win.Height <= 25) { org = win.Location; var sm = Sparse(l, a, win, a1, a2); if (absScore) Cv2.Absdiff(sm, Scalar.All(0), sm); return sm; }
                Kernel(l, a, out Mat k1, out Mat k2, out int oy, out int ox);
                using (k1) using (k2)
                {
                    // model points outside the image count as unmatched; the origins taken are those where the model sticks out by at most
                    // 3 pixels (rounding on the upper levels would otherwise lose a model about as large as the image)
                    var r = Rect.FromLTRB(win.X - ox, win.Y - oy, win.Right - 1 - ox + k1.Cols, win.Bottom - 1 - oy + k1.Rows) & new Rect(-3, -3, a1.Cols + 6, a1.Rows + 6);
                    if (r.Width < k1.Cols || r.Height < k1.Rows) return null;
                    org = new Point(r.X + ox, r.Y + oy);
                    var ri = r & new Rect(0, 0, a1.Cols, a1.Rows);
                    Mat Sub(Mat a)
                    {
                        var m = new Mat(a, ri);
                        if (ri == r) return m;
                        using (m) { var p = new Mat(); Cv2.CopyMakeBorder(m, p, ri.Y - r.Y, r.Bottom - ri.Bottom, ri.X - r.X, r.Right - ri.Right, BorderTypes.Constant, Scalar.All(0)); return p; }
                    }
                    var res = new Mat();
                    using (var s1 = Sub(a1)) using (var s2 = Sub(a2)) using (var t = new Mat())
                    {
                        Cv2.MatchTemplate(s1, k1, res, TemplateMatchModes.CCorr); Cv2.MatchTemplate(s2, k2, t, TemplateMatchModes.CCorr);
                        Cv2.Add(res, t, res);
                    }
                    if (absScore) Cv2.Absdiff(res, Scalar.All(0), res);
                    return res;
                }
            }
            try
            {
                var poses = PyramidSearch.Run(Score, sizes, new Rect(dom.X - crop.X, dom.Y - crop.Y, dom.Width, dom.Height), Radius, a0, ext, minScore, subPixel);
                return PyramidSearch.Finish(poses, crop, g, p => Box, maxOverlap, num);
            }
            finally { foreach (var m in f1.Concat(f2)) m.Dispose(); w1.Dispose(); w2.Dispose(); }
        }
    }

    /// <summary>NCC model: the gray values of the template (masked by its domain), scored by the normalized correlation coefficient.</summary>
    public class HNCCModel : HHandle
    {
        internal int Levels = 3;
        internal double AngleStart, AngleExtent, AngleStep, OrgR, OrgC;
        internal string Metric = "use_polarity";
        internal Mat Tpl, Msk;
        Mat[] tpls, msks;
        double Radius => new[] { -OrgR, Tpl.Rows - 1 - OrgR }.SelectMany(r => new[] { -OrgC, Tpl.Cols - 1 - OrgC }.Select(c => Math.Sqrt(r * r + c * c))).Max();
        double[] Box => new[] { -OrgR, -OrgC, Tpl.Rows - 1 - OrgR, Tpl.Cols - 1 - OrgC };

        public HNCCModel() { }
        public HNCCModel(string fileName) { ReadNccModel(fileName); }

        public void ReadNccModel(string fileName)
        {
            using (var r = new BinaryReader(File.OpenRead(fileName)))
            {
                // Only files written by WriteNccModel below load here; HALCON's own NCC model
                // files have a different layout and fail to load.
                if (r.ReadString() != "stand-in ncc model 1") throw new IOException("stand-in ReadNccModel: not an NCC model file: " + fileName);
                Levels = r.ReadInt32(); AngleStart = r.ReadDouble(); AngleExtent = r.ReadDouble(); AngleStep = r.ReadDouble();
                OrgR = r.ReadDouble(); OrgC = r.ReadDouble(); Metric = r.ReadString();
                int rows = r.ReadInt32(), cols = r.ReadInt32();
                var t = new float[rows * cols]; for (int i = 0; i < t.Length; i++) t[i] = r.ReadSingle();
                Tpl = new Mat(rows, cols, MatType.CV_32FC1); Tpl.SetArray(t);
                Msk = new Mat(rows, cols, MatType.CV_8UC1); Msk.SetArray(r.ReadBytes(rows * cols));
            }
            Build();
        }
        public void WriteNccModel(string fileName)
        {
            using (var w = new BinaryWriter(File.Create(fileName)))
            {
                w.Write("stand-in ncc model 1"); w.Write(Levels); w.Write(AngleStart); w.Write(AngleExtent); w.Write(AngleStep);
                w.Write(OrgR); w.Write(OrgC); w.Write(Metric); w.Write(Tpl.Rows); w.Write(Tpl.Cols);
                Tpl.GetArray(out float[] t); foreach (var v in t) w.Write(v);
                Msk.GetArray(out byte[] m); w.Write(m);
            }
        }
        /// <summary>create_ncc_model: the domain's bounding box of the first channel; origin = centre of gravity of the domain.</summary>
        internal static HNCCModel FromImage(ImageItem g, HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep, HTuple metric)
        {
            if (!PyramidSearch.DomainBox(g, out Rect dom)) throw new ArgumentException("stand-in CreateNccModel: empty domain");
            var m = new HNCCModel { AngleStart = angleStart.D, AngleExtent = angleExtent.D, Metric = metric.S };
            var (or, oc) = g.DomainOrFull.Center; m.OrgR = or - dom.Y; m.OrgC = oc - dom.X;
            m.Tpl = new Mat(); using (var s = new Mat(g.Channels[0], dom)) s.ConvertTo(m.Tpl, MatType.CV_32FC1);
            m.Msk = new Mat(dom.Height, dom.Width, MatType.CV_8UC1, Scalar.All(0));
            using (var dm = g.DomainOrFull.ToMask(out int mr, out int mc))
            using (var src = new Mat(dm, new Rect(dom.X - mc, dom.Y - mr, dom.Width, dom.Height))) src.CopyTo(m.Msk);
            m.AngleStep = PyramidSearch.Num(angleStep, PyramidSearch.Step(m.Radius, 0));
            int auto = 1; while (auto < 6 && Math.Min(dom.Width, dom.Height) / (double)(1 << auto) >= 8) auto++;
            m.Levels = PyramidSearch.Num(numLevels, 0) > 0 ? (int)numLevels.D : auto;
            m.Build();
            return m;
        }
        void Build()
        {
            tpls = new Mat[Levels]; msks = new Mat[Levels]; tpls[0] = Tpl; msks[0] = Msk;
            for (int l = 1; l < Levels; l++)
            {
                tpls[l] = new Mat(); Cv2.PyrDown(tpls[l - 1], tpls[l]);
                msks[l] = new Mat(); Cv2.PyrDown(msks[l - 1], msks[l]); Cv2.Threshold(msks[l], msks[l], 254, 255, ThresholdTypes.Binary);
            }
        }
        /// <summary>The template of a level turned by angle about the origin, which lands on kernel pixel (oy, ox); mask null when all pixels count.</summary>
        void Kernel(int l, double a, out Mat t, out Mat m, out int oy, out int ox)
        {
            Mat T = tpls[l], M = msks[l];
            double f = 1.0 / (1 << l), or = OrgR * f, oc = OrgC * f, c = Math.Cos(a), s = Math.Sin(a);
            var rr = new List<double>(); var cc = new List<double>();
            foreach (var r in new[] { -or, T.Rows - 1 - or }) foreach (var q in new[] { -oc, T.Cols - 1 - oc }) { rr.Add(c * r - s * q); cc.Add(s * r + c * q); }
            oy = -(int)Math.Floor(rr.Min() + 1e-6); ox = -(int)Math.Floor(cc.Min() + 1e-6);
            var size = new Size((int)Math.Ceiling(cc.Max() - 1e-6) + ox + 1, (int)Math.Ceiling(rr.Max() - 1e-6) + oy + 1);
            using (var mat = new Mat(2, 3, MatType.CV_64FC1))
            {
                mat.SetArray(new[] { c, -s, oc - c * ox + s * oy, s, c, or - s * ox - c * oy });
                t = new Mat(); m = new Mat();
                Cv2.WarpAffine(T, t, mat, size, InterpolationFlags.Linear | InterpolationFlags.WarpInverseMap, BorderTypes.Constant, Scalar.All(0));
                Cv2.WarpAffine(M, m, mat, size, InterpolationFlags.Linear | InterpolationFlags.WarpInverseMap, BorderTypes.Constant, Scalar.All(0));
                Cv2.Threshold(m, m, 254, 255, ThresholdTypes.Binary);
                if (Cv2.CountNonZero(m) == m.Rows * m.Cols) { m.Dispose(); m = null; }
            }
        }
        internal List<Pose> Find(HImage image, double a0, double ext, double minScore, int num, double maxOverlap, bool subPixel, int numLevels)
        {
            var g = image.Img;
            if (!PyramidSearch.DomainBox(g, out Rect dom)) return new List<Pose>();
            int L = numLevels > 0 ? Math.Min(numLevels, Levels) : Levels;
            var crop = PyramidSearch.CropAround(dom, Radius, L, g);
            var imgs = new Mat[L]; var sizes = new Size[L];
            using (var src = new Mat(g.Channels[0], crop)) { imgs[0] = new Mat(); src.ConvertTo(imgs[0], MatType.CV_32FC1); }
            for (int l = 0; l < L; l++) { if (l > 0) { imgs[l] = new Mat(); Cv2.PyrDown(imgs[l - 1], imgs[l]); } sizes[l] = imgs[l].Size(); }
            bool absScore = Metric == "ignore_global_polarity";
            // a template with no contrast (deviation under a gray value) has no defined correlation (OpenCV gives 1 everywhere): it matches nothing
            Cv2.MeanStdDev(Tpl, out _, out Scalar dev, Msk);
            bool flatTemplate = dev.Val0 < 1;
            Mat Score(int l, double a, Rect win, bool fine, out Point org)
            {
                org = default;
                Kernel(l, a, out Mat t, out Mat m, out int oy, out int ox);
                using (t) using (m)
                {
                    var r = Rect.FromLTRB(win.X - ox, win.Y - oy, win.Right - 1 - ox + t.Cols, win.Bottom - 1 - oy + t.Rows) & new Rect(0, 0, imgs[l].Cols, imgs[l].Rows);
                    if (r.Width < t.Cols || r.Height < t.Rows) return null;
                    org = new Point(r.X + ox, r.Y + oy);
                    var res = new Mat();
                    using (var s = new Mat(imgs[l], r))
                    {
                        Cv2.MatchTemplate(s, t, res, TemplateMatchModes.CCoeffNormed, m);
                        // with a mask OpenCV gives inf or rounding noise where the image under it is flat (deviation under a gray value): no match there
                        if (m != null)
                            using (var k = new Mat()) using (var sq = s.Mul(s).ToMat()) using (var s1 = new Mat()) using (var s2 = new Mat())
                            {
                                m.ConvertTo(k, MatType.CV_32FC1, 1 / 255.0); double n = Cv2.CountNonZero(m);
                                Cv2.MatchTemplate(s, k, s1, TemplateMatchModes.CCorr); Cv2.MatchTemplate(sq, k, s2, TemplateMatchModes.CCorr);
                                Cv2.Multiply(s1, s1, s1, 1 / n); Cv2.Subtract(s2, s1, s2);
                                using (var flat = s2.LessThan(n).ToMat()) res.SetTo(Scalar.All(0), flat);
                            }
                    }
                    Cv2.PatchNaNs(res, 0);
                    if (flatTemplate) res.SetTo(Scalar.All(0));
                    if (absScore) Cv2.Absdiff(res, Scalar.All(0), res);
                    return res;
                }
            }
            try
            {
                var poses = PyramidSearch.Run(Score, sizes, new Rect(dom.X - crop.X, dom.Y - crop.Y, dom.Width, dom.Height), Radius, a0, ext, minScore, subPixel);
                return PyramidSearch.Finish(poses, crop, g, p => Box, maxOverlap, num);
            }
            finally { foreach (var m in imgs) m.Dispose(); }
        }
        public void FindNccModel(HImage image, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches, HTuple maxOverlap,
            HTuple subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score) =>
            PyramidSearch.Out(Find(image, angleStart.D, angleExtent.D, minScore.D, numMatches.I, maxOverlap.D, PyramidSearch.SubPix(subPixel), (int)PyramidSearch.Num(numLevels, 0)),
                out row, out column, out angle, out score);
        internal double[] BoxOf() => Box;
    }

    public partial class HImage
    {
        /// <summary>
        /// optimization is dropped here, unlike HALCON, where it sets how far the model points are
        /// reduced.
        /// </summary>
        public HShapeModel CreateShapeModel(HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep, HTuple optimization,
            HTuple metric, HTuple contrast, HTuple minContrast) => HShapeModel.FromImage(Img, numLevels, angleStart, angleExtent, angleStep, metric, contrast, minContrast);
        /// <summary>
        /// greediness is dropped here, unlike HALCON, where it trades search speed against the
        /// certainty of finding every instance.
        /// </summary>
        public void FindShapeModel(HShapeModel modelID, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches, HTuple maxOverlap,
            HTuple subPixel, HTuple numLevels, HTuple greediness, out HTuple row, out HTuple column, out HTuple angle, out HTuple score) =>
            PyramidSearch.Out(modelID.Find(this, angleStart.D, angleExtent.D, minScore.D, numMatches.I, maxOverlap.D, PyramidSearch.SubPix(subPixel), (int)PyramidSearch.Num(numLevels, 0)),
                out row, out column, out angle, out score);
        public HNCCModel CreateNccModel(HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep, HTuple metric) =>
            HNCCModel.FromImage(Img, numLevels, angleStart, angleExtent, angleStep, metric);
    }

    public partial class HXLDCont
    {
        public HShapeModel CreateShapeModelXld(HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep, HTuple optimization,
            HTuple metric, HTuple minContrast)
        {
            var m = new HShapeModel();
            m.CreateShapeModelXld(this, numLevels, angleStart, angleExtent, angleStep, optimization, metric, minContrast);
            return m;
        }
    }

    public static partial class HOperatorSet
    {
        /// <summary>read_ncc_model: the handle (an HNCCModel) is returned inside the tuple.</summary>
        public static void ReadNccModel(HTuple fileName, out HTuple modelID) => modelID = HTuple.FromHandle(new HNCCModel(fileName.S));
        public static void FindNccModel(HObject image, HTuple modelID, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches,
            HTuple maxOverlap, HTuple subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score) =>
            ((HNCCModel)modelID.O).FindNccModel(new HImage(image), angleStart, angleExtent, minScore, numMatches, maxOverlap, subPixel, numLevels, out row, out column, out angle, out score);
        /// <summary>find_ncc_models: every model of the tuple searched; at most numMatches per model, overlaps suppressed across models; model = index in the tuple.</summary>
        public static void FindNccModels(HObject image, HTuple modelIDs, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches,
            HTuple maxOverlap, HTuple subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score, out HTuple model)
        {
            var img = new HImage(image); var models = modelIDs.V.Cast<HNCCModel>().ToList();
            var all = new List<Pose>();
            for (int i = 0; i < models.Count; i++)
                all.AddRange(models[i].Find(img, angleStart.D, angleExtent.D, minScore.D, numMatches.I, maxOverlap.D, PyramidSearch.SubPix(subPixel), (int)PyramidSearch.Num(numLevels, 0))
                    .Select(p => { p.Model = i; return p; }));
            var sel = PyramidSearch.Select(all, p => models[p.Model].BoxOf(), maxOverlap.D, numMatches.I);
            PyramidSearch.Out(sel, out row, out column, out angle, out score);
            model = new HTuple(sel.Select(p => (long)p.Model).ToArray());
        }
    }
}
