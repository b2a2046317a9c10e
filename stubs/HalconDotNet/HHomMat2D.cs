// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: 2D homogeneous matrices (HHomMat2D).
using OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>Row-major matrix: 6 values (2x3 affine, last row 0 0 1) or 9 values (3x3 projective); HALCON (row, column) order.</summary>
    public partial class HHomMat2D : IDisposable
    {
        internal double[] M = { 1, 0, 0, 0, 1, 0 };
        public HHomMat2D() { }
        public HHomMat2D(HTuple homMat2D) { M = homMat2D.DArr; }
        internal HHomMat2D(double[] m) { M = m; }
        public void Dispose() { }
        public static implicit operator HTuple(HHomMat2D m) => new HTuple(m.M);

        /// <summary>Maps point (x = row, y = column); projective matrices divide by w.</summary>
        internal void Map(double x, double y, out double qx, out double qy)
        {
            var m = M;
            double w = m.Length == 9 ? m[6] * x + m[7] * y + m[8] : 1;
            qx = (m[0] * x + m[1] * y + m[2]) / w; qy = (m[3] * x + m[4] * y + m[5]) / w;
        }
        /// <summary>vector_angle_to_rigid: rotate by angle2 - angle1 about (row1, column1), then move (row1, column1) to (row2, column2).</summary>
        public void VectorAngleToRigid(double row1, double column1, double angle1, double row2, double column2, double angle2)
        {
            double a = angle2 - angle1, c = Math.Cos(a), s = Math.Sin(a);
            // positive angles turn counter-clockwise on screen (rows grow downwards): row' = c*row - s*col, col' = s*row + c*col
            M = new[] { c, -s, row2 - (c * row1 - s * column1), s, c, column2 - (s * row1 + c * column1) };
        }
        public void AffineTransPixel(double row, double col, out double rowTrans, out double colTrans)
        {
            Map(row + 0.5, col + 0.5, out rowTrans, out colTrans); rowTrans -= 0.5; colTrans -= 0.5;
        }
        public void AffineTransPixel(HTuple row, HTuple col, out HTuple rowTrans, out HTuple colTrans)
        {
            var r = new double[row.Length]; var c = new double[row.Length];
            for (int i = 0; i < r.Length; i++) AffineTransPixel(row[i].D, col[i].D, out r[i], out c[i]);
            rowTrans = new HTuple(r); colTrans = new HTuple(c);
        }
        internal void AffineTransPoint2d(HTuple px, HTuple py, out HTuple qx, out HTuple qy)
        {
            var r = new double[px.Length]; var c = new double[px.Length];
            for (int i = 0; i < r.Length; i++) Map(px[i].D, py[i].D, out r[i], out c[i]);
            qx = new HTuple(r); qy = new HTuple(c);
        }
        public HXLDCont AffineTransContourXld(HXLDCont contours) => HObjectBase.Make<HXLDCont>(contours.Xlds.Select(x =>
        {
            var r = new double[x.Rows.Length]; var c = new double[x.Rows.Length];
            for (int i = 0; i < r.Length; i++) Map(x.Rows[i], x.Cols[i], out r[i], out c[i]);
            return (object)new XldItem(r, c);
        }));
        public HRegion AffineTransRegion(HRegion region, string interpolate) => region.AffineTransRegion(this, interpolate);
        /// <summary>Warps each image into an image of the same size (pixels without a source are 0); the domain is the warped domain.</summary>
        public HImage AffineTransImage(HImage image, string interpolation, string adaptImageSize)
        {
            var m = M; // OpenCV works in (x = column, y = row)
            double[] cv = m.Length == 9 ? new[] { m[4], m[3], m[5], m[1], m[0], m[2], m[7], m[6], m[8] } : new[] { m[4], m[3], m[5], m[1], m[0], m[2] };
            var flags = interpolation == "nearest_neighbor" ? InterpolationFlags.Nearest : InterpolationFlags.Linear;
            using (var t = new Mat(cv.Length / 3, 3, MatType.CV_64FC1))
            {
                t.SetArray(cv);
                return HImage.Of(image.Images.Select(g =>
                {
                    Mat Warp(Mat src, InterpolationFlags f)
                    {
                        var dst = new Mat();
                        if (cv.Length == 9) Cv2.WarpPerspective(src, dst, t, src.Size(), f, BorderTypes.Constant, Scalar.All(0));
                        else Cv2.WarpAffine(src, dst, t, src.Size(), f, BorderTypes.Constant, Scalar.All(0));
                        return dst;
                    }
                    RegionItem dom;
                    using (var d = new Mat(g.Height, g.Width, MatType.CV_8UC1, Scalar.All(0)))
                    {
                        using (var mk = g.DomainOrFull.ToMask(out int r0, out int c0)) using (var roi = new Mat(d, new Rect(c0, r0, mk.Cols, mk.Rows))) mk.CopyTo(roi);
                        using (var wd = Warp(d, InterpolationFlags.Nearest)) dom = RegionItem.FromMask(wd, 0, 0);
                    }
                    return new ImageItem(g.Channels.Select(c => Warp(c, flags)).ToList(), dom);
                }).ToList());
            }
        }
    }
}
