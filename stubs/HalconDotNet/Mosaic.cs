// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: projective matrices and mosaics.
using OpenCvSharp;

namespace HalconDotNet
{
    public partial class HHomMat2D
    {
        /// <summary>vector_to_proj_hom_mat2d: sets this matrix to the 3x3 projective map of points (px,py) onto (qx,qy).</summary>
        public void VectorToProjHomMat2d(HTuple px, HTuple py, HTuple qx, HTuple qy, string method, HTuple covXX1, HTuple covYY1, HTuple covXY1,
            HTuple covXX2, HTuple covYY2, HTuple covXY2)
        {
            // The method and all six covariance arguments are ignored, so every call fits a
            // normalized DLT, whereas HALCON also offers "gold_standard", which can use those
            // covariances.
            double[] r1 = px.DArr, c1 = py.DArr, r2 = qx.DArr, c2 = qy.DArr;
            if (r1.Length < 4 || r1.Length != r2.Length) throw new ArgumentException("stand-in VectorToProjHomMat2d: needs at least 4 point pairs, got " + r1.Length + "/" + r2.Length);
            // normalized DLT in double precision (FindHomography takes float points: its noise can grow a mosaic by a pixel)
            double[,] Norm(double[] r, double[] c, bool inv)
            {
                double mr = r.Average(), mc = c.Average(), d = r.Select((v, i) => Math.Sqrt((v - mr) * (v - mr) + (c[i] - mc) * (c[i] - mc))).Average(), f = d > 0 ? Math.Sqrt(2) / d : 1;
                return inv ? new double[,] { { 1 / f, 0, mr }, { 0, 1 / f, mc }, { 0, 0, 1 } } : new double[,] { { f, 0, -f * mr }, { 0, f, -f * mc }, { 0, 0, 1 } };
            }
            double[,] n1 = Norm(r1, c1, false), n2 = Norm(r2, c2, false);
            var a = new double[r1.Length * 18];
            for (int i = 0; i < r1.Length; i++)
            {
                double x = n1[0, 0] * r1[i] + n1[0, 2], y = n1[1, 1] * c1[i] + n1[1, 2], u = n2[0, 0] * r2[i] + n2[0, 2], v = n2[1, 1] * c2[i] + n2[1, 2];
                new[] { x, y, 1, 0, 0, 0, -u * x, -u * y, -u, 0, 0, 0, x, y, 1, -v * x, -v * y, -v }.CopyTo(a, i * 18);
            }
            using (var am = new Mat(2 * r1.Length, 9, MatType.CV_64FC1)) using (var w = new Mat()) using (var um = new Mat()) using (var vt = new Mat())
            {
                am.SetArray(a);
                Cv2.SVDecomp(am, w, um, vt);
                var h = new double[3, 3];
                for (int i = 0; i < 9; i++) h[i / 3, i % 3] = vt.At<double>(8, i);
                var m = Mul(Mul(Norm(r2, c2, true), h), n1).Cast<double>().ToArray();
                if (Math.Abs(m[8]) < 1e-12) throw new InvalidOperationException("stand-in VectorToProjHomMat2d: the points give no projective map");
                M = m.Select(v => v / m[8]).ToArray();
            }
        }
        /// <summary>This matrix as 3x3 (row, column) array.</summary>
        internal double[,] Full() { var m = M.Length == 9 ? M : M.Concat(new double[] { 0, 0, 1 }).ToArray(); return new double[,] { { m[0], m[1], m[2] }, { m[3], m[4], m[5] }, { m[6], m[7], m[8] } }; }
        internal static double[,] Mul(double[,] a, double[,] b)
        {
            var c = new double[3, 3];
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) for (int k = 0; k < 3; k++) c[i, j] += a[i, k] * b[k, j];
            return c;
        }
        internal static double[,] Inv(double[,] a)
        {
            var c = new double[3, 3];
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++)
                c[j, i] = a[(i + 1) % 3, (j + 1) % 3] * a[(i + 2) % 3, (j + 2) % 3] - a[(i + 1) % 3, (j + 2) % 3] * a[(i + 2) % 3, (j + 1) % 3];
            double det = a[0, 0] * c[0, 0] + a[0, 1] * c[1, 0] + a[0, 2] * c[2, 0];
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) c[i, j] /= det;
            return c;
        }
    }

    public partial class HImage
    {
        /// <summary>gen_projective_mosaic over this image tuple; startImage and mappings are 1-based image indices, homMatrices2D[k] maps
        /// image mappingSource[k] into image mappingDest[k]. Every image is placed (bilinear) in the start image's frame, moved so the
        /// mosaic starts at (0, 0); images are stacked in index order (later on top), domains are not used. mosaicMatrices2D: image → mosaic.</summary>
        public HImage GenProjectiveMosaic(int startImage, HTuple mappingSource, HTuple mappingDest, HHomMat2D[] homMatrices2D,
            string stackingOrder, string transformDomain, out HHomMat2D[] mosaicMatrices2D)
        {
            var imgs = Images.ToList();
            int[] src = mappingSource.IArr, dst = mappingDest.IArr;
            var t = new double[imgs.Count][,];
            t[startImage - 1] = new HHomMat2D(new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }).Full();
            for (bool grown = true; grown;)
            {
                grown = false;
                for (int k = 0; k < src.Length; k++)
                {
                    int s = src[k] - 1, d = dst[k] - 1;
                    if (t[d] != null && t[s] == null) { t[s] = HHomMat2D.Mul(t[d], homMatrices2D[k].Full()); grown = true; }
                    else if (t[s] != null && t[d] == null) { t[d] = HHomMat2D.Mul(t[s], HHomMat2D.Inv(homMatrices2D[k].Full())); grown = true; }
                }
            }
            if (t.Any(m => m == null)) throw new ArgumentException("stand-in GenProjectiveMosaic: not every image is linked to the start image");
            double r0 = double.MaxValue, c0 = double.MaxValue, r1 = double.MinValue, c1 = double.MinValue;
            for (int i = 0; i < imgs.Count; i++)
                foreach (var (r, c) in new[] { (-0.5, -0.5), (-0.5, imgs[i].Width - 0.5), (imgs[i].Height - 0.5, -0.5), (imgs[i].Height - 0.5, imgs[i].Width - 0.5) })
                {
                    new HHomMat2D(t[i].Cast<double>().ToArray()).Map(r, c, out double qr, out double qc);
                    r0 = Math.Min(r0, qr); c0 = Math.Min(c0, qc); r1 = Math.Max(r1, qr); c1 = Math.Max(c1, qc);
                }
            var size = new Size((int)Math.Ceiling(c1 - c0 - 1e-3), (int)Math.Ceiling(r1 - r0 - 1e-3));
            var shift = new double[,] { { 1, 0, -r0 - 0.5 }, { 0, 1, -c0 - 0.5 }, { 0, 0, 1 } };
            var canvas = imgs[0].Channels.Select(ch => new Mat(size, ch.Type(), Scalar.All(0))).ToList();
            mosaicMatrices2D = new HHomMat2D[imgs.Count];
            for (int i = 0; i < imgs.Count; i++)
            {
                var m = HHomMat2D.Mul(shift, t[i]);
                mosaicMatrices2D[i] = new HHomMat2D(m.Cast<double>().ToArray());
                int[] sw = { 1, 0, 2 };
                using (var cv = new Mat(3, 3, MatType.CV_64FC1))
                {
                    for (int a = 0; a < 3; a++) for (int b = 0; b < 3; b++) cv.Set(a, b, m[sw[a], sw[b]]);
                    for (int ch = 0; ch < canvas.Count; ch++)
                        Cv2.WarpPerspective(imgs[i].Channels[ch], canvas[ch], cv, size, InterpolationFlags.Linear, BorderTypes.Transparent);
                }
            }
            return new HImage(new ImageItem(canvas));
        }
    }

    public static partial class HOperatorSet
    {
        public static void VectorToProjHomMat2d(HTuple px, HTuple py, HTuple qx, HTuple qy, HTuple method, HTuple covXX1, HTuple covYY1, HTuple covXY1,
            HTuple covXX2, HTuple covYY2, HTuple covXY2, out HTuple homMat2D, out HTuple covariance)
        {
            var m = new HHomMat2D();
            m.VectorToProjHomMat2d(px, py, qx, qy, method.S, covXX1, covYY1, covXY1, covXX2, covYY2, covXY2);
            homMat2D = m; covariance = new HTuple();
        }
        public static void GenProjectiveMosaic(HObject images, out HObject mosaicImage, HTuple startImage, HTuple mappingSource, HTuple mappingDest,
            HTuple homMatrices2D, HTuple stackingOrder, HTuple transformDomain, out HTuple mosaicMatrices2D)
        {
            var mats = Enumerable.Range(0, homMatrices2D.Length / 9).Select(i => new HHomMat2D(homMatrices2D.DArr.Skip(9 * i).Take(9).ToArray())).ToArray();
            mosaicImage = new HImage(images).GenProjectiveMosaic(startImage, mappingSource, mappingDest, mats, stackingOrder.S, transformDomain.S, out var outMats);
            mosaicMatrices2D = new HTuple(outMats.SelectMany(m => m.M).ToArray());
        }
    }
}
