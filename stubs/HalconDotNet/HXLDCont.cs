// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: XLD contours (HXLD, HXLDCont).
using OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>XLD contour = sub-pixel polyline, point i at (Rows[i], Cols[i]).</summary>
    internal sealed class XldItem : IIconicItem
    {
        internal double[] Rows, Cols;
        internal XldItem(double[] rows, double[] cols) { Rows = rows; Cols = cols; }
        public object Copy() => new XldItem((double[])Rows.Clone(), (double[])Cols.Clone());
        internal double Length()
        {
            double l = 0;
            for (int i = 1; i < Rows.Length; i++) l += HMisc.DistancePp(Rows[i - 1], Cols[i - 1], Rows[i], Cols[i]);
            return l;
        }
        /// <summary>Nearest point of the polyline to (pr, pc) and its distance; a one-point contour is that point.</summary>
        internal double Nearest(double pr, double pc, out double qr, out double qc)
        {
            if (Rows.Length == 0) throw new InvalidOperationException("stand-in: empty contour");
            double best = double.MaxValue; qr = Rows[0]; qc = Cols[0];
            for (int i = 0; i < Math.Max(1, Rows.Length - 1); i++)
            {
                int j = Math.Min(i + 1, Rows.Length - 1);
                double dr = Rows[j] - Rows[i], dc = Cols[j] - Cols[i], l = dr * dr + dc * dc;
                double t = l == 0 ? 0 : Math.Max(0, Math.Min(1, ((pr - Rows[i]) * dr + (pc - Cols[i]) * dc) / l));
                double r = Rows[i] + t * dr, c = Cols[i] + t * dc, d = HMisc.DistancePp(pr, pc, r, c);
                if (d < best) { best = d; qr = r; qc = c; }
            }
            return best;
        }
        /// <summary>Pixels the polyline passes through (margin) or that its closed polygon covers (filled); on a closed contour, points on pixel edges take the inner pixel.</summary>
        internal RegionItem ToRegion(bool filled)
        {
            if (Rows.Length == 0) return new RegionItem();
            int n = Rows.Length - 1; double a = 0;
            bool closed = n > 2 && Rows[0] == Rows[n] && Cols[0] == Cols[n];
            if (closed) for (int i = 0; i < n; i++) a += Cols[i] * Rows[i + 1] - Cols[i + 1] * Rows[i];
            var pts = Rows.Select((r, i) =>
            {
                double nr = 0, nc = 0; // inward direction: sum of the inward unit normals of the two segments at point i
                if (closed && a != 0)
                    foreach (var (p, q) in new[] { ((i + n - 1) % n, i % n), (i % n, (i + 1) % n) })
                    {
                        double dr = Rows[q] - Rows[p], dc = Cols[q] - Cols[p], l = Math.Sqrt(dr * dr + dc * dc);
                        if (l > 0) { nr += Math.Sign(a) * dc / l; nc -= Math.Sign(a) * dr / l; }
                    }
                return new Point((int)Math.Floor(Cols[i] + 1e-6 * nc + 0.5), (int)Math.Floor(r + 1e-6 * nr + 0.5));
            }).ToArray();
            int r0 = pts.Min(p => p.Y), c0 = pts.Min(p => p.X);
            var shifted = new[] { pts.Select(p => new Point(p.X - c0, p.Y - r0)).ToArray() };
            using (var m = new Mat(pts.Max(p => p.Y) - r0 + 1, pts.Max(p => p.X) - c0 + 1, MatType.CV_8UC1, Scalar.All(0)))
            {
                if (filled) Cv2.FillPoly(m, shifted, Scalar.All(255), LineTypes.Link8);
                Cv2.Polylines(m, shifted, filled, Scalar.All(255), 1, LineTypes.Link8);
                return RegionItem.FromMask(m, r0, c0);
            }
        }

        /// <summary>Robust weights from residuals: Tukey / Huber / drop with clip = factor * robust sigma; null = no reweighting.</summary>
        internal static double[] Weights(string algorithm, double[] res, double factor)
        {
            var a = res.Select(Math.Abs).ToArray();
            var s = a.OrderBy(x => x).ToArray();
            double clip = factor * s[s.Length / 2] / 0.6745;
            if (clip < 1e-9) return null;
            if (algorithm.EndsWith("tukey")) return a.Select(x => x < clip ? Math.Pow(1 - x * x / (clip * clip), 2) : 0).ToArray();
            if (algorithm.EndsWith("huber")) return a.Select(x => x <= clip ? 1 : clip / x).ToArray();
            if (algorithm == "drop") return a.Select(x => x <= clip ? 1.0 : 0).ToArray();
            return null;
        }
        /// <summary>Points used by a fit: every point, or maxNumPoints evenly spaced ones, minus clippingEndPoints at each end.</summary>
        internal void FitPoints(int maxNumPoints, int clippingEndPoints, int min, out double[] r, out double[] c)
        {
            var idx = Enumerable.Range(clippingEndPoints, Math.Max(0, Rows.Length - 2 * clippingEndPoints)).ToArray();
            if (maxNumPoints > 0 && idx.Length > maxNumPoints) idx = Enumerable.Range(0, maxNumPoints).Select(i => idx[(int)((long)i * (idx.Length - 1) / Math.Max(1, maxNumPoints - 1))]).ToArray();
            if (idx.Length < min) throw new InvalidOperationException("stand-in fit: " + idx.Length + " points, at least " + min + " needed");
            r = idx.Select(i => Rows[i]).ToArray(); c = idx.Select(i => Cols[i]).ToArray();
        }
        /// <summary>Solves the 3x3 system a x = b (Cramer).</summary>
        static double[] Solve3(double[,] a, double[] b)
        {
            double Det(double[,] m) => m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0]) + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            double d = Det(a);
            if (Math.Abs(d) < 1e-300) throw new InvalidOperationException("stand-in fit: degenerate points");
            var x = new double[3];
            for (int k = 0; k < 3; k++) { var m = (double[,])a.Clone(); for (int i = 0; i < 3; i++) m[i, k] = b[i]; x[k] = Det(m) / d; }
            return x;
        }
        /// <summary>Weighted circle fit: algebraic (r² + c² + D r + E c + F = 0), refined by Gauss-Newton on the geometric distance if geometric.</summary>
        internal static void FitCircle(double[] r, double[] c, double[] w, bool geometric, ref double cr, ref double cc, ref double rad)
        {
            var a = new double[3, 3]; var b = new double[3];
            for (int i = 0; i < r.Length; i++)
            {
                double[] v = { r[i], c[i], 1 }; double z = -(r[i] * r[i] + c[i] * c[i]), wi = w?[i] ?? 1;
                for (int p = 0; p < 3; p++) { b[p] += wi * v[p] * z; for (int q = 0; q < 3; q++) a[p, q] += wi * v[p] * v[q]; }
            }
            var s = Solve3(a, b);
            cr = -s[0] / 2; cc = -s[1] / 2; rad = Math.Sqrt(Math.Max(0, cr * cr + cc * cc - s[2]));
            for (int it = 0; geometric && it < 20; it++)
            {
                a = new double[3, 3]; b = new double[3];
                for (int i = 0; i < r.Length; i++)
                {
                    double d = Math.Max(1e-12, HMisc.DistancePp(r[i], c[i], cr, cc)), wi = w?[i] ?? 1;
                    double[] j = { -(r[i] - cr) / d, -(c[i] - cc) / d, -1 }; double f = d - rad;
                    for (int p = 0; p < 3; p++) { b[p] -= wi * j[p] * f; for (int q = 0; q < 3; q++) a[p, q] += wi * j[p] * j[q]; }
                }
                var dx = Solve3(a, b);
                cr += dx[0]; cc += dx[1]; rad += dx[2];
                if (Math.Abs(dx[0]) + Math.Abs(dx[1]) + Math.Abs(dx[2]) < 1e-10) break;
            }
        }
    }

    public class HXLD : HObject
    {
        public HXLD() { }
        public HXLD(HObject obj) : base(obj) { }
        internal IEnumerable<XldItem> Xlds => All<XldItem>();
        /// <summary>Area and centroid of the polygon closed from last to first point; "positive" = counter-clockwise on screen.</summary>
        public double AreaCenterXld(out double row, out double column, out string pointOrder)
        {
            var x = Item<XldItem>(); int n = x.Rows.Length;
            double s = 0, sr = 0, sc = 0;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                double k = x.Rows[i] * x.Cols[j] - x.Rows[j] * x.Cols[i];
                s += k; sr += (x.Rows[i] + x.Rows[j]) * k; sc += (x.Cols[i] + x.Cols[j]) * k;
            }
            pointOrder = s >= 0 ? "positive" : "negative";
            if (Math.Abs(s) < 1e-12) { row = n == 0 ? 0 : x.Rows.Average(); column = n == 0 ? 0 : x.Cols.Average(); return 0; }
            row = sr / (3 * s); column = sc / (3 * s);
            return Math.Abs(s) / 2;
        }
        public HTuple LengthXld() => new HTuple(Xlds.Select(x => (object)x.Length()));
    }

    public partial class HXLDCont : HXLD
    {
        public HXLDCont() { }
        public HXLDCont(HObject obj) : base(obj) { }

        // object tuple
        public new HXLDCont SelectObj(int index) => SelectAs<HXLDCont>(index);
        public new HXLDCont SelectObj(HTuple index) => SelectAs<HXLDCont>(index);
        public HXLDCont ConcatObj(HXLDCont objects2) => ConcatAs<HXLDCont>(objects2);
        public new HXLDCont Clone() => CloneAs<HXLDCont>();

        public void GenContourPolygonXld(HTuple row, HTuple col) { Items = new List<object> { new XldItem(row.DArr, col.DArr) }; }
        public void GetContourXld(out HTuple row, out HTuple col)
        {
            var x = Item<XldItem>(); row = new HTuple(x.Rows); col = new HTuple(x.Cols);
        }
        public HXLDCont AffineTransContourXld(HHomMat2D homMat2D) => homMat2D.AffineTransContourXld(this);
        /// <summary>Keeps the contours whose "contour_length" lies in [min1, max1].</summary>
        public HXLDCont SelectContoursXld(string featureType, double min1, double max1, double min2, double max2)
        {
            // Any feature other than "contour_length" throws here, while HALCON's
            // select_contours_xld also accepts features such as "direction", "curvature", "closed"
            // and "open".
            if (featureType != "contour_length") throw new ArgumentException("stand-in SelectContoursXld: feature " + featureType);
            return Make<HXLDCont>(Xlds.Where(x => x.Length() >= min1 && x.Length() <= max1));
        }
        /// <summary>One region per contour: "margin" = the pixels on the polyline, "filled" = the closed polygon with its border.</summary>
        public HRegion GenRegionContourXld(string mode)
        {
            if (mode != "margin" && mode != "filled") throw new ArgumentException("stand-in GenRegionContourXld: mode " + mode);
            return Make<HRegion>(Xlds.Select(x => (object)x.ToRegion(mode == "filled")));
        }
        /// <summary>Per point: distance to the nearest point of the contour, and to its farthest point.</summary>
        public void DistancePc(HTuple row, HTuple column, out HTuple distanceMin, out HTuple distanceMax)
        {
            var x = Item<XldItem>(); var mn = new double[row.Length]; var mx = new double[row.Length];
            for (int i = 0; i < mn.Length; i++)
            {
                double r = row[i].D, c = column[i].D;
                mn[i] = x.Nearest(r, c, out _, out _);
                mx[i] = x.Rows.Select((q, k) => HMisc.DistancePp(r, c, q, x.Cols[k])).Max();
            }
            distanceMin = new HTuple(mn); distanceMax = new HTuple(mx);
        }
        /// <summary>Smallest distance between the two polylines (points of each against the segments of the other) and the closest points, (row1, column1) on this contour.</summary>
        public double DistanceCcMinPoints(HXLDCont contour2, string mode, out double row1, out double column1, out double row2, out double column2)
        {
            // mode is not read. The distance is always measured from each contour's points to the
            // other contour's segments, whereas HALCON with "point_to_point" measures only between
            // contour points.
            XldItem a = Item<XldItem>(), b = contour2.Item<XldItem>();
            double best = double.MaxValue; row1 = column1 = row2 = column2 = 0;
            for (int i = 0; i < a.Rows.Length; i++)
            {
                double d = b.Nearest(a.Rows[i], a.Cols[i], out double qr, out double qc);
                if (d < best) { best = d; row1 = a.Rows[i]; column1 = a.Cols[i]; row2 = qr; column2 = qc; }
            }
            for (int i = 0; i < b.Rows.Length; i++)
            {
                double d = a.Nearest(b.Rows[i], b.Cols[i], out double qr, out double qc);
                if (d < best) { best = d; row1 = qr; column1 = qc; row2 = b.Rows[i]; column2 = b.Cols[i]; }
            }
            return best;
        }
        /// <summary>Circle fit ("algebraic"/"geometric", robust with "ahuber"/"atukey"/"geohuber"/"geotukey"); angles counter-clockwise on screen from the column axis.</summary>
        public void FitCircleContourXld(string algorithm, int maxNumPoints, double maxClosureDist, int clippingEndPoints, int iterations, double clippingFactor,
            out double row, out double column, out double radius, out double startPhi, out double endPhi, out string pointOrder)
        {
            // maxClosureDist is not read here, unlike HALCON, which uses it to decide whether the
            // contour counts as closed. startPhi, endPhi and pointOrder come from the first and
            // last fitted points in every case.
            Item<XldItem>().FitPoints(maxNumPoints, clippingEndPoints, 3, out var r, out var c);
            bool geo = algorithm.StartsWith("geo");
            row = column = radius = 0;
            XldItem.FitCircle(r, c, null, geo, ref row, ref column, ref radius);
            for (int it = 0; it < iterations; it++)
            {
                double cr = row, cc = column, rad = radius;
                var w = XldItem.Weights(algorithm, r.Select((q, i) => HMisc.DistancePp(q, c[i], cr, cc) - rad).ToArray(), clippingFactor);
                if (w == null) break;
                XldItem.FitCircle(r, c, w, geo, ref row, ref column, ref radius);
            }
            double R = row, C = column;
            double Phi(int i) => Math.Atan2(-(r[i] - R), c[i] - C);
            startPhi = Phi(0); endPhi = Phi(r.Length - 1);
            double sweep = 0;
            for (int i = 1; i < r.Length; i++) sweep += Math.IEEERemainder(Phi(i) - Phi(i - 1), 2 * Math.PI);
            pointOrder = sweep >= 0 ? "positive" : "negative";
        }
        /// <summary>Line fit (total least squares; robust with "huber"/"tukey"/"drop"): end points = first and last point projected onto the line, nr·r + nc·c = dist.</summary>
        public void FitLineContourXld(string algorithm, int maxNumPoints, int clippingEndPoints, int iterations, double clippingFactor,
            out double rowBegin, out double colBegin, out double rowEnd, out double colEnd, out double nr, out double nc, out double dist)
        {
            Item<XldItem>().FitPoints(maxNumPoints, clippingEndPoints, 2, out var r, out var c);
            double[] w = null; double mr = 0, mc = 0; nr = nc = dist = 0;
            for (int it = 0; it <= iterations; it++)
            {
                if (it > 0)
                {
                    double a = nr, b = nc, d0 = dist;
                    // Weights returns null for "regression" and also for "gauss", so "gauss" stops
                    // after the unweighted total-least-squares fit here. HALCON weights the points
                    // with a Gaussian for that algorithm.
                    w = XldItem.Weights(algorithm, r.Select((q, i) => a * q + b * c[i] - d0).ToArray(), clippingFactor);
                    if (w == null) break;
                }
                double sw = 0, srr = 0, scc = 0, src = 0; mr = mc = 0;
                for (int i = 0; i < r.Length; i++) { double wi = w?[i] ?? 1; sw += wi; mr += wi * r[i]; mc += wi * c[i]; }
                if (sw <= 0) throw new InvalidOperationException("stand-in FitLineContourXld: no points left");
                mr /= sw; mc /= sw;
                for (int i = 0; i < r.Length; i++) { double wi = w?[i] ?? 1, dr = r[i] - mr, dc = c[i] - mc; srr += wi * dr * dr; scc += wi * dc * dc; src += wi * dr * dc; }
                double th = 0.5 * Math.Atan2(2 * src, srr - scc);
                nr = -Math.Sin(th); nc = Math.Cos(th); dist = nr * mr + nc * mc;
            }
            double tr = -nc, tc = nr, t0 = (r[0] - mr) * tr + (c[0] - mc) * tc, t1 = (r[r.Length - 1] - mr) * tr + (c[c.Length - 1] - mc) * tc;
            rowBegin = mr + t0 * tr; colBegin = mc + t0 * tc; rowEnd = mr + t1 * tr; colEnd = mc + t1 * tc;
        }
    }
}
