// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: 1D edge measuring (HMeasure).
using OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>Rotated measuring rectangle: the gray profile runs along phi (counter-clockwise from the column axis, rows grow downwards)
    /// from center - length1 to center + length1 in 1-pixel steps, each value the mean over -length2..length2 across it.</summary>
    public class HMeasure : HHandle
    {
        double row, col, phi, len1, len2;
        bool nearest;
        public HMeasure() { }

        public void GenMeasureRectangle2(double row, double column, double phi, double length1, double length2, int width, int height, string interpolation)
        {
            // Any interpolation other than "nearest_neighbor", HALCON's "bicubic" included,
            // samples bilinearly here, and width and height are not kept.
            this.row = row; col = column; this.phi = phi; len1 = length1; len2 = length2; nearest = interpolation == "nearest_neighbor";
        }

        /// <summary>Edges = extrema of the derivative of the Gaussian-smoothed profile with |amplitude| >= threshold;
        /// "positive" = dark to bright along the profile. distance = distances between consecutive edges returned.</summary>
        public void MeasurePos(HImage image, double sigma, double threshold, string transition, string select,
            out HTuple rowEdge, out HTuple columnEdge, out HTuple amplitude, out HTuple distance)
        {
            double[] d = Derivative(Smooth(Profile(image.Img.Channels[0]), sigma));
            var edges = new List<(double T, double A)>();
            for (int i = 1; i < d.Length - 1; i++)
            {
                double a = d[i];
                if (Math.Abs(a) < threshold || Math.Abs(a) < Math.Abs(d[i - 1]) || Math.Abs(a) <= Math.Abs(d[i + 1])) continue;
                if (transition == "positive" && a < 0 || transition == "negative" && a > 0) continue;
                double den = d[i - 1] - 2 * a + d[i + 1];
                edges.Add((i + (den == 0 ? 0 : 0.5 * (d[i - 1] - d[i + 1]) / den), a));
            }
            if (edges.Count > 0 && select == "first") edges = edges.Take(1).ToList();
            if (edges.Count > 0 && select == "last") edges = edges.Skip(edges.Count - 1).ToList();
            double sn = Math.Sin(phi), cs = Math.Cos(phi);
            rowEdge = new HTuple(edges.Select(e => row - (e.T - len1) * sn).ToArray());
            columnEdge = new HTuple(edges.Select(e => col + (e.T - len1) * cs).ToArray());
            amplitude = new HTuple(edges.Select(e => e.A).ToArray());
            distance = new HTuple(edges.Skip(1).Select((e, i) => e.T - edges[i].T).ToArray());
        }

        double[] Profile(Mat plane)
        {
            int n = (int)Math.Floor(2 * len1) + 1, m = (int)Math.Floor(2 * len2) + 1;
            double sn = Math.Sin(phi), cs = Math.Cos(phi), ext = Math.Abs(len1 * sn) + Math.Abs(len2 * cs) + 2, exc = Math.Abs(len1 * cs) + Math.Abs(len2 * sn) + 2;
            int r0 = Math.Max(0, (int)Math.Floor(row - ext)), r1 = Math.Min(plane.Rows - 1, (int)Math.Ceiling(row + ext));
            int c0 = Math.Max(0, (int)Math.Floor(col - exc)), c1 = Math.Min(plane.Cols - 1, (int)Math.Ceiling(col + exc));
            var p = new double[n];
            if (r0 > r1 || c0 > c1) return p;
            int h = r1 - r0 + 1, w = c1 - c0 + 1;
            float[] px;
            using (var roi = new Mat(plane, new Rect(c0, r0, w, h)))
            using (var f = new Mat()) { roi.ConvertTo(f, MatType.CV_32F); f.GetArray(out px); }
            double At(int r, int c) => px[Math.Min(h - 1, Math.Max(0, r)) * w + Math.Min(w - 1, Math.Max(0, c))];
            for (int k = 0; k < n; k++)
                for (int j = 0; j < m; j++)
                {
                    double s = k - len1, u = j - len2;
                    double r = row - s * sn + u * cs - r0, c = col + s * cs + u * sn - c0;
                    if (nearest) { p[k] += At((int)Math.Round(r), (int)Math.Round(c)); continue; }
                    int ri = (int)Math.Floor(r), ci = (int)Math.Floor(c);
                    double fr = r - ri, fc = c - ci;
                    p[k] += (1 - fr) * ((1 - fc) * At(ri, ci) + fc * At(ri, ci + 1)) + fr * ((1 - fc) * At(ri + 1, ci) + fc * At(ri + 1, ci + 1));
                }
            return p.Select(v => v / m).ToArray();
        }

        static double[] Smooth(double[] p, double sigma)
        {
            if (sigma <= 0) return p;
            int rad = (int)Math.Ceiling(3 * sigma);
            var g = Enumerable.Range(-rad, 2 * rad + 1).Select(x => Math.Exp(-x * x / (2 * sigma * sigma))).ToArray();
            double sum = g.Sum();
            return p.Select((_, i) => g.Select((gk, k) => gk * p[Math.Min(p.Length - 1, Math.Max(0, i + k - rad))]).Sum() / sum).ToArray();
        }

        static double[] Derivative(double[] p) => p.Select((_, i) => i == 0 || i == p.Length - 1 ? 0 : (p[i + 1] - p[i - 1]) / 2).ToArray();
    }
}
