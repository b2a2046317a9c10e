// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: images (HImage) on OpenCvSharp Mats.
using System.IO;
using OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>Image = planar single-channel Mats (CV_8U "byte", CV_32F "real", CV_16S "int2", CV_16U "uint2", CV_32S "int4") + domain (null = full image).</summary>
    internal sealed class ImageItem : IIconicItem
    {
        internal List<Mat> Channels = new List<Mat>();
        internal RegionItem Domain;
        internal ImageItem() { }
        internal ImageItem(IEnumerable<Mat> channels, RegionItem domain = null) { Channels = channels.ToList(); Domain = domain; }
        internal int Width => Channels[0].Cols;
        internal int Height => Channels[0].Rows;
        internal string Type => TypeName(Channels[0].Type());
        /// <summary>The domain as a region (the full image rectangle when Domain is null).</summary>
        internal RegionItem DomainOrFull => Domain ?? RegionItem.Rect(0, 0, Height - 1, Width - 1);
        public object Copy() => new ImageItem(Channels.Select(m => m.Clone()), (RegionItem)Domain?.Copy());
        /// <summary>Same pixels (shared Mats), other domain.</summary>
        internal ImageItem WithDomain(RegionItem domain) => new ImageItem(Channels, domain);

        /// <summary>
        /// Only five pixel types map to a Mat type, and any other name throws NotSupportedException
        /// here, while HALCON also has types such as "int1", "direction", "cyclic" and "complex".
        /// </summary>
        internal static MatType MatTypeOf(string type) => type switch
        {
            "byte" => MatType.CV_8UC1, "real" => MatType.CV_32FC1, "int2" => MatType.CV_16SC1,
            "uint2" => MatType.CV_16UC1, "int4" => MatType.CV_32SC1,
            _ => throw new NotSupportedException("stand-in: pixel type " + type)
        };
        internal static string TypeName(MatType t) =>
            t == MatType.CV_8UC1 ? "byte" : t == MatType.CV_32FC1 ? "real" : t == MatType.CV_16SC1 ? "int2" :
            t == MatType.CV_16UC1 ? "uint2" : t == MatType.CV_32SC1 ? "int4" : throw new NotSupportedException("stand-in: Mat type " + t);
        /// <summary>Planar channels from a Mat read/produced by OpenCV (BGR order → R,G,B planes; alpha dropped).</summary>
        internal static ImageItem FromCv(Mat m)
        {
            var ch = Cv2.Split(m).ToList();
            if (ch.Count >= 3) ch = new List<Mat> { ch[2], ch[1], ch[0] };
            return new ImageItem(ch);
        }
        /// <summary>Interleaved OpenCV Mat (R,G,B planes → BGR), caller disposes.</summary>
        internal Mat ToCv()
        {
            var m = new Mat();
            if (Channels.Count >= 3) Cv2.Merge(new[] { Channels[2], Channels[1], Channels[0] }, m); else Channels[0].CopyTo(m);
            return m;
        }
    }

    public partial class HImage : HObject
    {
        public HImage() { }
        public HImage(string fileName) { ReadImage(fileName); }
        public HImage(HObject obj) : base(obj) { }
        /// <summary>gen_image_const: a black image of the given type and size.</summary>
        public HImage(string type, int width, int height) { Items = new List<object> { new ImageItem(new[] { new Mat(height, width, ImageItem.MatTypeOf(type), Scalar.All(0)) }) }; }
        internal HImage(ImageItem item) { Items = new List<object> { item }; }
        internal static HImage Of(IEnumerable<ImageItem> items) => Make<HImage>(items);
        internal IEnumerable<ImageItem> Images => All<ImageItem>();
        internal ImageItem Img => Item<ImageItem>();

        // object tuple
        public new HImage SelectObj(int index) => SelectAs<HImage>(index);
        public new HImage SelectObj(HTuple index) => SelectAs<HImage>(index);
        public HImage ConcatObj(HImage objects2) => ConcatAs<HImage>(objects2);
        public new HImage Clone() => CloneAs<HImage>();

        // creation, files, pointers
        public void ReadImage(string fileName)
        {
            string f = fileName;
            // Only these five extensions are tried next to the given path; HALCON's read_image
            // tries more extensions and also searches the image directories listed in
            // HALCONIMAGES.
            if (!File.Exists(f)) foreach (var ext in new[] { ".bmp", ".png", ".tif", ".tiff", ".jpg" }) if (File.Exists(fileName + ext)) { f = fileName + ext; break; }
            if (!File.Exists(f)) throw new FileNotFoundException("stand-in ReadImage: file not found", fileName);
            using (var m = Path.GetExtension(f).ToLowerInvariant() == ".bmp" ? Cv2.ImRead(f, ImreadModes.Unchanged) : ReadGdi(f))
            {
                if (m.Empty()) throw new IOException("stand-in ReadImage: cannot decode " + f);
                Items = new List<object> { ImageItem.FromCv(m) };
            }
        }
        /// <summary>Non-BMP files go through System.Drawing: OpenCV's bundled tiff/png/jpeg clash with the system ones it loads. Equal R,G,B planes = gray.</summary>
        static Mat ReadGdi(string f)
        {
            try
            {
                using (var bmp = new System.Drawing.Bitmap(f))
                {
                    // Every non-BMP file is converted to 8-bit, three-channel RGB here, so 16-bit
                    // PNG or TIFF files lose their depth, whereas HALCON reads them as "uint2"
                    // images.
                    var d = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    var m = new Mat(bmp.Height, bmp.Width, MatType.CV_8UC3);
                    try { using (var v = Mat.FromPixelData(bmp.Height, bmp.Width, MatType.CV_8UC3, d.Scan0, d.Stride)) v.CopyTo(m); }
                    finally { bmp.UnlockBits(d); }
                    var ch = Cv2.Split(m);
                    bool gray = Cv2.CountNonZero(ch[0].NotEquals(ch[1])) == 0 && Cv2.CountNonZero(ch[1].NotEquals(ch[2])) == 0;
                    // A file whose R, G and B planes are equal everywhere comes back as a single
                    // channel here, whereas HALCON returns the channel count stored in the file.
                    if (gray) { m.Dispose(); m = ch[0].Clone(); }
                    foreach (var c in ch) c.Dispose();
                    return m;
                }
            }
            catch (ArgumentException) { return new Mat(); }
        }
        public void WriteImage(string format, int fillColor, string fileName)
        {
            // Any parameter after the first word of format, such as a JPEG quality, is ignored
            // here.
            string f = Path.GetExtension(fileName).Length == 0 ? fileName + "." + format.Split(' ')[0] : fileName;
            // fillColor and the domain are ignored, and only the first object is written as the
            // full image; in HALCON, fillColor sets the pixels outside the domain.
            using (var m = Img.ToCv()) if (!Cv2.ImWrite(f, m)) throw new IOException("stand-in WriteImage: cannot write " + f);
        }
        public void GenImage1(string type, int width, int height, IntPtr pixelPointer)
        {
            var t = ImageItem.MatTypeOf(type);
            using (var m = Mat.FromPixelData(height, width, t, pixelPointer)) Items = new List<object> { new ImageItem(new[] { m.Clone() }) };
        }
        public void GenImage3(string type, int width, int height, IntPtr pixelPointerRed, IntPtr pixelPointerGreen, IntPtr pixelPointerBlue)
        {
            var t = ImageItem.MatTypeOf(type);
            Items = new List<object> { new ImageItem(new[] { pixelPointerRed, pixelPointerGreen, pixelPointerBlue }.Select(p => { using (var m = Mat.FromPixelData(height, width, t, p)) return m.Clone(); })) };
        }
        public void GenImageInterleaved(IntPtr pixelPointer, string colorFormat, int originalWidth, int originalHeight, int alignment, string type,
            int imageWidth, int imageHeight, int startRow, int startColumn, int bitsPerChannel, int bitShift)
        {
            int n = colorFormat.Length;
            // Only "byte" data in "bgr", "rgb", "bgrx" or "rgbx" layout is accepted, and
            // bitsPerChannel and bitShift are ignored; HALCON's gen_image_interleaved supports
            // further color formats and pixel types.
            if (type != "byte" || !new[] { "bgr", "rgb", "bgrx", "rgbx" }.Contains(colorFormat)) throw new NotSupportedException("stand-in GenImageInterleaved: " + colorFormat + " " + type);
            long step = alignment > 1 ? (originalWidth * n + alignment - 1) / alignment * alignment : originalWidth * n;
            using (var m = Mat.FromPixelData(originalHeight, originalWidth, MatType.CV_8UC(n), pixelPointer, step))
            using (var roi = new Mat(m, new Rect(startColumn, startRow, imageWidth > 0 ? imageWidth : originalWidth, imageHeight > 0 ? imageHeight : originalHeight)))
            {
                var ch = Cv2.Split(roi);
                Items = new List<object> { new ImageItem(colorFormat[0] == 'b' ? new[] { ch[2], ch[1], ch[0] } : ch.Take(3)) };
            }
        }
        public IntPtr GetImagePointer1(out string type, out int width, out int height)
        {
            var g = Img; type = g.Type; width = g.Width; height = g.Height; return g.Channels[0].Data;
        }
        public void GetImageSize(out int width, out int height) { var g = Img; width = g.Width; height = g.Height; }
        public HTuple CountChannels() => new HTuple(Images.Select(g => (object)(long)g.Channels.Count));

        // domain
        public HRegion GetDomain() => Make<HRegion>(Images.Select(g => (object)g.DomainOrFull));
        public HImage ReduceDomain(HRegion region)
        {
            var r = RegionItem.Union(region.Regions);
            return Of(Images.Select(g => g.WithDomain(RegionItem.Intersect(g.DomainOrFull, r))));
        }
        public HImage Rectangle1Domain(int row1, int column1, int row2, int column2) =>
            Of(Images.Select(g => g.WithDomain(RegionItem.Rect(Math.Max(0, row1), Math.Max(0, column1), Math.Min(g.Height - 1, row2), Math.Min(g.Width - 1, column2)))));
        public HImage CropDomain() => Of(Images.Select(g =>
        {
            if (!g.DomainOrFull.Bounds(out int r1, out int c1, out int r2, out int c2)) throw new InvalidOperationException("stand-in CropDomain: empty domain");
            var rc = new Rect(c1, r1, c2 - c1 + 1, r2 - r1 + 1);
            return new ImageItem(g.Channels.Select(m => new Mat(m, rc).Clone()));
        }));
        public HImage CropRectangle1(int row1, int column1, int row2, int column2)
        {
            return Of(Images.Select(g =>
            {
                var r = new Rect(column1, row1, column2 - column1 + 1, row2 - row1 + 1).Intersect(new Rect(0, 0, g.Width, g.Height));
                return new ImageItem(g.Channels.Select(m => new Mat(m, r).Clone()));
            }));
        }

        // channels, types
        public HImage Decompose3(out HImage image2, out HImage image3)
        {
            var g = Img;
            image2 = new HImage(new ImageItem(new[] { g.Channels[1] }, g.Domain)); image3 = new HImage(new ImageItem(new[] { g.Channels[2] }, g.Domain));
            return new HImage(new ImageItem(new[] { g.Channels[0] }, g.Domain));
        }
        public HImage Rgb1ToGray() => Of(Images.Select(g => g.Channels.Count < 3 ? new ImageItem(new[] { g.Channels[0].Clone() }, g.Domain) : Gray(g.Channels, g.Domain)));
        public HImage Rgb3ToGray(HImage imageGreen, HImage imageBlue)
        {
            var bs = Pairs(imageBlue);
            return Of(Pairs(imageGreen).Select((p, i) => Gray(new[] { p.a.Channels[0], p.b.Channels[0], bs[i].b.Channels[0] }, Meet(p.a.Domain, p.b.Domain))));
        }
        /// <summary>trans_from_rgb: "hsv" only; byte images get H, S, V in 0..255.</summary>
        public HImage TransFromRgb(HImage imageGreen, HImage imageBlue, out HImage imageResult2, out HImage imageResult3, string colorSpace)
        {
            // Only "hsv" works here, while HALCON's trans_from_rgb also offers spaces such as
            // "hls", "hsi", "yiq", "yuv" and "cielab".
            if (colorSpace != "hsv") throw new NotSupportedException("stand-in TransFromRgb: color space " + colorSpace);
            var bs = Pairs(imageBlue);
            var res = Pairs(imageGreen).Select((p, i) =>
            {
                using (var bgr = new Mat()) using (var hsv = new Mat())
                {
                    Cv2.Merge(new[] { bs[i].b.Channels[0], p.b.Channels[0], p.a.Channels[0] }, bgr);
                    Cv2.CvtColor(bgr, hsv, ColorConversionCodes.BGR2HSV_FULL);
                    return Cv2.Split(hsv).Select(m => new ImageItem(new[] { m }, p.a.Domain)).ToArray();
                }
            }).ToList();
            imageResult2 = Of(res.Select(r => r[1])); imageResult3 = Of(res.Select(r => r[2]));
            return Of(res.Select(r => r[0]));
        }
        public HImage ConvertImageType(string newType) => Filter(m => { var d = new Mat(); m.ConvertTo(d, ImageItem.MatTypeOf(newType)); return d; });
        /// <summary>scale_image: g * mult + add, rounded and clipped to the pixel type.</summary>
        public HImage ScaleImage(double mult, double add) => Filter(m => { var d = new Mat(); m.ConvertTo(d, m.Type(), mult, add); return d; });
        /// <summary>sub_image: (g1 - g2) * mult + add, rounded and clipped to the pixel type of this image.</summary>
        public HImage SubImage(HImage imageSubtrahend, double mult, double add) => Of(Pairs(imageSubtrahend).Select(p => new ImageItem(p.a.Channels.Select((m, i) =>
        {
            using (var d = new Mat()) { Cv2.Subtract(m, p.b.Channels[i], d, null, MatType.CV_64F); var r = new Mat(); d.ConvertTo(r, m.Type(), mult, add); return r; }
        }), Meet(p.a.Domain, p.b.Domain))));

        // gray values
        public HTuple GetGrayval(HTuple row, HTuple column)
        {
            var g = Img; var px = new Px(g.Channels[0]); bool real = g.Type == "real";
            var v = new List<object>(row.Length);
            for (int i = 0; i < row.Length; i++)
            {
                int r = HTuple.ToI(row.V[i]), c = HTuple.ToI(column.V[i]); Inside(g, r, c);
                v.Add(real ? (object)px[r, c] : (long)px[r, c]);
            }
            return new HTuple(v);
        }
        /// <summary>set_grayval: writes into this image's pixels (shared with images it was reduced from).</summary>
        public void SetGrayval(HTuple row, HTuple column, HTuple grayval)
        {
            var g = Img; var px = g.Channels.Select(m => new Px(m)).ToArray();
            for (int i = 0; i < row.Length; i++)
            {
                int r = HTuple.ToI(row.V[i]), c = HTuple.ToI(column.V[i]); Inside(g, r, c);
                double v = HTuple.ToD(grayval.V[grayval.Length == 1 ? 0 : i]);
                for (int k = 0; k < px.Length; k++) px[k][r, c] = v;
            }
        }
        /// <summary>intensity: mean (returned) and standard deviation of the gray values of the first region, within the domain.</summary>
        public double Intensity(HRegion regions, out double deviation)
        {
            var g = Img; var r = RegionItem.Intersect(regions.Item<RegionItem>(), g.DomainOrFull);
            deviation = 0;
            if (!Box(r, out Rect rc)) return 0;
            using (var mask = MaskIn(r, rc)) using (var sub = new Mat(g.Channels[0], rc))
            {
                Cv2.MeanStdDev(sub, out Scalar mean, out Scalar dev, mask);
                deviation = dev.Val0; return mean.Val0;
            }
        }

        // segmentation
        public HRegion Threshold(double minGray, double maxGray) => Make<HRegion>(Images.Select(g =>
        {
            using (var m = new Mat())
            {
                Cv2.InRange(g.Channels[0], new Scalar(minGray), new Scalar(maxGray), m);
                var r = RegionItem.FromMask(m, 0, 0);
                return (object)(g.Domain == null ? r : RegionItem.Intersect(r, g.Domain));
            }
        }));
        /// <summary>dyn_threshold: g - t &gt;= offset ("light"), &lt;= -offset ("dark"), |g - t| &lt;= offset ("equal") or &gt; offset ("not_equal").</summary>
        public HRegion DynThreshold(HImage thresholdImage, double offset, string lightDark) => Make<HRegion>(Pairs(thresholdImage).Select(p => (object)Seg(p.a.WithDomain(Meet(p.a.Domain, p.b.Domain)), rc =>
        {
            using (var a = new Mat(p.a.Channels[0], rc)) using (var b = new Mat(p.b.Channels[0], rc)) using (var d = new Mat()) using (var v = new Mat(rc.Size, MatType.CV_32FC1, Scalar.All(offset)))
            {
                Cv2.Subtract(a, b, d, null, MatType.CV_32F);
                return Cmp(d, v, lightDark);
            }
        })));
        /// <summary>var_threshold: compares g - mean with max(stdDevScale * deviation, absThreshold) over a maskWidth x maskHeight window, as DynThreshold.</summary>
        public HRegion VarThreshold(int maskWidth, int maskHeight, double stdDevScale, double absThreshold, string lightDark) => Make<HRegion>(Images.Select(g => (object)Seg(g, rc =>
        {
            var ex = new Rect(rc.X - maskWidth, rc.Y - maskHeight, rc.Width + 2 * maskWidth, rc.Height + 2 * maskHeight).Intersect(new Rect(0, 0, g.Width, g.Height));
            var k = new Size(maskWidth, maskHeight); var inner = new Rect(rc.X - ex.X, rc.Y - ex.Y, rc.Width, rc.Height);
            using (var src = new Mat(g.Channels[0], ex)) using (var f = new Mat()) using (var mean = new Mat()) using (var sq = new Mat()) using (var f2 = new Mat())
            using (var dev = new Mat()) using (var v = new Mat()) using (var d = new Mat())
            {
                src.ConvertTo(f, MatType.CV_32F);
                Cv2.Multiply(f, f, f2);
                Cv2.Blur(f, mean, k, new Point(-1, -1), BorderTypes.Reflect101);
                Cv2.Blur(f2, sq, k, new Point(-1, -1), BorderTypes.Reflect101);
                using (var vr = new Mat()) { Cv2.Multiply(mean, mean, vr); Cv2.Subtract(sq, vr, vr); Cv2.Max(vr, new Scalar(0), vr); Cv2.Sqrt(vr, dev); }
                dev.ConvertTo(v, MatType.CV_32F, stdDevScale);
                Cv2.Max(v, new Scalar(absThreshold), v);
                Cv2.Subtract(f, mean, d);
                using (var di = new Mat(d, inner)) using (var vi = new Mat(v, inner)) return Cmp(di, vi, lightDark);
            }
        })));
        /// <summary>auto_threshold (byte): one region per gray class between the minima of the histogram smoothed with a Gaussian of sigma.</summary>
        public HRegion AutoThreshold(double sigma) => Make<HRegion>(Images.SelectMany(g =>
        {
            // Non-byte images throw here, while HALCON's auto_threshold also accepts other pixel
            // types such as "uint2" and "real".
            if (g.Type != "byte") throw new NotSupportedException("stand-in AutoThreshold: " + g.Type + " image");
            var h = new double[256];
            if (!Box(g.DomainOrFull, out Rect box)) return new List<object>();
            using (var sub = new Mat(g.Channels[0], box)) using (var mask = MaskIn(g.DomainOrFull, box)) using (var hist = new Mat())
            {
                Cv2.CalcHist(new[] { sub }, new[] { 0 }, mask, hist, 1, new[] { 256 }, new[] { new Rangef(0, 256) });
                for (int i = 0; i < 256; i++) h[i] = hist.At<float>(i);
            }
            int rad = (int)Math.Ceiling(3 * sigma); var s = new double[256];
            for (int i = 0; i < 256; i++)
                for (int j = -rad; j <= rad; j++) s[i] += h[Math.Max(0, Math.Min(255, i + j))] * (sigma > 0 ? Math.Exp(-j * j / (2 * sigma * sigma)) : 1);
            var cuts = new List<int>();
            for (int i = 1; i < 255;)
            {
                if (s[i] >= s[i - 1]) { i++; continue; }
                int j = i; while (j < 255 && s[j + 1] == s[i]) j++;
                if (j < 255 && s[j + 1] > s[i]) cuts.Add((i + j) / 2);
                i = j + 1;
            }
            cuts.Add(255);
            int lo = 0; var res = new List<object>();
            foreach (int c in cuts)
            {
                int a = lo, b = c; lo = c + 1;
                res.Add(Seg(g, rc => { var m = new Mat(); using (var sub = new Mat(g.Channels[0], rc)) Cv2.InRange(sub, new Scalar(a), new Scalar(b), m); return m; }));
            }
            return res;
        }));
        /// <summary>regiongrowing_mean: grows (4-neighbourhood, first channel) from the start pixel while |g - mean of the region| &lt;= tolerance; empty below minSize pixels.</summary>
        public HRegion RegiongrowingMean(int startRows, int startColumns, double tolerance, int minSize) => Make<HRegion>(Images.Select(g =>
        {
            var dom = g.DomainOrFull; var res = new RegionItem();
            if (!Box(dom, out Rect box) || !dom.Runs.Any(r => r.Row == startRows && r.Cb <= startColumns && startColumns <= r.Ce)) return (object)res;
            int w = box.Width, hh = box.Height, r1 = box.Y, c1 = box.X;
            byte[] inDom; using (var m = MaskIn(dom, box)) m.GetArray(out inDom);
            var px = new Px(g.Channels[0]); var taken = new bool[w * hh]; var q = new Queue<int>();
            int s0 = (startRows - r1) * w + startColumns - c1; taken[s0] = true; q.Enqueue(s0);
            double sum = px[startRows, startColumns]; long n = 1;
            while (q.Count > 0)
            {
                int k = q.Dequeue(), y = k / w, x = k % w;
                for (int d = 0; d < 4; d++)
                {
                    int ny = y + (d == 0 ? -1 : d == 1 ? 1 : 0), nx = x + (d == 2 ? -1 : d == 3 ? 1 : 0), nk = ny * w + nx;
                    if (ny < 0 || ny >= hh || nx < 0 || nx >= w || taken[nk] || inDom[nk] == 0) continue;
                    double v = px[ny + r1, nx + c1];
                    if (Math.Abs(v - sum / n) > tolerance) continue;
                    taken[nk] = true; sum += v; n++; q.Enqueue(nk);
                }
            }
            if (n < minSize) return res;
            for (int y = 0; y < hh; y++)
                for (int x = 0; x < w; x++)
                {
                    if (!taken[y * w + x]) continue;
                    int b = x; while (x + 1 < w && taken[y * w + x + 1]) x++;
                    res.Runs.Add(new RegionItem.Run(y + r1, b + c1, x + c1));
                }
            return res;
        }));

        // filters (computed on the whole image; the result keeps the domain)
        public HImage MeanImage(int maskWidth, int maskHeight) => Filter(m => { var d = new Mat(); Cv2.Blur(m, d, new Size(maskWidth, maskHeight), new Point(-1, -1), BorderTypes.Reflect101); return d; });
        public HImage MedianRect(int maskWidth, int maskHeight) => Filter(m => Median(m, maskWidth, maskHeight));
        public HImage GrayDilationRect(int maskHeight, int maskWidth) => Filter(m => Morph(m, maskWidth, maskHeight, true));
        public HImage GrayErosionRect(int maskHeight, int maskWidth) => Filter(m => Morph(m, maskWidth, maskHeight, false));
        /// <summary>sobel_amp: |dx| + |dy| ("sum_abs…") or sqrt(dx² + dy²) ("sum_sqrt…"), scaled so a step edge of height h gives h; same pixel type (clipped).</summary>
        public HImage SobelAmp(string filterType, int size) => Filter(m =>
        {
            using (var f = new Mat()) using (var dx = new Mat()) using (var dy = new Mat()) using (var kx = new Mat()) using (var ky = new Mat()) using (var a = new Mat())
            {
                Cv2.GetDerivKernels(kx, ky, 1, 0, size, false, MatType.CV_32F);
                kx.GetArray(out float[] dk); ky.GetArray(out float[] sk);
                double gain = sk.Sum() * dk.Where(v => v > 0).Sum();
                m.ConvertTo(f, MatType.CV_32F);
                Cv2.Sobel(f, dx, MatType.CV_32F, 1, 0, size, 1 / gain, 0, BorderTypes.Reflect101);
                Cv2.Sobel(f, dy, MatType.CV_32F, 0, 1, size, 1 / gain, 0, BorderTypes.Reflect101);
                // Any filterType that does not start with "sum_abs" gets the magnitude sqrt(dx² +
                // dy²), so HALCON's "x" and "y" types, which return a single derivative, behave as
                // "sum_sqrt" here.
                if (filterType.StartsWith("sum_abs")) { Cv2.Absdiff(dx, Scalar.All(0), dx); Cv2.Absdiff(dy, Scalar.All(0), dy); Cv2.Add(dx, dy, a); }
                else Cv2.Magnitude(dx, dy, a);
                var d = new Mat(); a.ConvertTo(d, m.Type()); return d;
            }
        });
        /// <summary>edges_sub_pix("canny"): Gaussian of sigma alpha, amplitude scaled so a step edge of height h gives about h,
        /// hysteresis low/high inside the domain, edge pixels linked into contours at sub-pixel positions (closed contours end on their first point).</summary>
        public HXLDCont EdgesSubPix(string filter, double alpha, double low, double high)
        {
            // Only "canny" is implemented, while HALCON's edges_sub_pix also offers filters such
            // as "deriche1", "deriche2", "lanser1", "lanser2", "shen" and "sobel_fast".
            if (filter != "canny") throw new NotSupportedException("stand-in EdgesSubPix: filter " + filter);
            return Make<HXLDCont>(Images.SelectMany(g => Canny(g, alpha, low, high)));
        }

        // geometry
        /// <summary>zoom_image_factor: "nearest_neighbor", "bicubic", else area mean when shrinking / bilinear when enlarging; the domain is zoomed too.</summary>
        public HImage ZoomImageFactor(double scaleWidth, double scaleHeight, string interpolation) => Of(Images.Select(g =>
        {
            var sz = new Size(Math.Max(1, (int)Math.Round(g.Width * scaleWidth)), Math.Max(1, (int)Math.Round(g.Height * scaleHeight)));
            var ip = interpolation == "nearest_neighbor" ? InterpolationFlags.Nearest : interpolation == "bicubic" ? InterpolationFlags.Cubic
                : scaleWidth < 1 || scaleHeight < 1 ? InterpolationFlags.Area : InterpolationFlags.Linear;
            RegionItem dom = null;
            if (g.Domain != null)
                using (var m = MaskIn(g.Domain, new Rect(0, 0, g.Width, g.Height))) using (var z = new Mat()) { Cv2.Resize(m, z, sz, 0, 0, InterpolationFlags.Nearest); dom = RegionItem.FromMask(z, 0, 0); }
            return new ImageItem(g.Channels.Select(m => { var d = new Mat(); Cv2.Resize(m, d, sz, 0, 0, ip); return d; }), dom);
        }));

        // helpers
        HImage Filter(Func<Mat, Mat> f) => Of(Images.Select(g => new ImageItem(g.Channels.Select(f), g.Domain)));
        /// <summary>Object i of this tuple with object i of other (an other of one object goes with every object); sizes must agree.</summary>
        List<(ImageItem a, ImageItem b)> Pairs(HImage other)
        {
            var l = Images.ToList(); var o = other.Images.ToList();
            if (o.Count != 1 && o.Count != l.Count) throw new InvalidOperationException("stand-in: object tuples of " + l.Count + " and " + o.Count + " images");
            var res = l.Select((g, i) => (g, o[o.Count == 1 ? 0 : i])).ToList();
            foreach (var p in res) if (p.Item1.Width != p.Item2.Width || p.Item1.Height != p.Item2.Height) throw new InvalidOperationException("stand-in: images of different size");
            return res;
        }
        static RegionItem Meet(RegionItem a, RegionItem b) => a == null ? b : b == null ? a : RegionItem.Intersect(a, b);
        static ImageItem Gray(IList<Mat> rgb, RegionItem domain)
        {
            using (var bgr = new Mat()) { Cv2.Merge(new[] { rgb[2], rgb[1], rgb[0] }, bgr); var m = new Mat(); Cv2.CvtColor(bgr, m, ColorConversionCodes.BGR2GRAY); return new ImageItem(new[] { m }, domain); }
        }
        static void Inside(ImageItem g, int r, int c)
        {
            if (r < 0 || c < 0 || r >= g.Height || c >= g.Width) throw new ArgumentOutOfRangeException("stand-in: pixel (" + r + ", " + c + ") outside the " + g.Width + "x" + g.Height + " image");
        }
        /// <summary>Region of a CV_8U mask the function computes over the domain's bounding box, cut to the domain.</summary>
        static RegionItem Seg(ImageItem g, Func<Rect, Mat> mask)
        {
            if (!Box(g.DomainOrFull, out Rect rc)) return new RegionItem();
            using (var m = mask(rc)) { var r = RegionItem.FromMask(m, rc.Y, rc.X); return g.Domain == null ? r : RegionItem.Intersect(r, g.Domain); }
        }
        static Mat Cmp(Mat d, Mat v, string mode)
        {
            using (var x = new Mat())
            {
                if (mode == "light") d.CopyTo(x); else if (mode == "dark") Cv2.Subtract(Scalar.All(0), d, x); else Cv2.Absdiff(d, Scalar.All(0), x);
                var m = new Mat();
                Cv2.Compare(x, v, m, mode == "equal" ? CmpTypes.LE : mode == "not_equal" ? CmpTypes.GT : CmpTypes.GE);
                return m;
            }
        }
        /// <summary>CV_8U mask (255 inside) of the part of r within rc, rc-sized.</summary>
        static Mat MaskIn(RegionItem r, Rect rc)
        {
            var m = new Mat(rc.Height, rc.Width, MatType.CV_8UC1, Scalar.All(0));
            var c = RegionItem.Intersect(r, RegionItem.Rect(rc.Y, rc.X, rc.Bottom - 1, rc.Right - 1));
            if (Box(c, out Rect b)) using (var s = c.ToMask(out _, out _)) using (var roi = new Mat(m, new Rect(b.X - rc.X, b.Y - rc.Y, b.Width, b.Height))) s.CopyTo(roi);
            return m;
        }
        static bool Box(RegionItem r, out Rect rc)
        {
            bool any = r.Bounds(out int r1, out int c1, out int r2, out int c2); rc = new Rect(c1, r1, c2 - c1 + 1, r2 - r1 + 1); return any;
        }
        static Mat Morph(Mat m, int w, int h, bool dilate)
        {
            var d = new Mat();
            using (var k = Cv2.GetStructuringElement(MorphShapes.Rect, new Size(w, h))) if (dilate) Cv2.Dilate(m, d, k); else Cv2.Erode(m, d, k);
            return d;
        }
        /// <summary>Median over a w x h window with mirrored borders (OpenCV for odd square masks, else a sliding histogram on byte images).</summary>
        static unsafe Mat Median(Mat src, int w, int h)
        {
            var d = new Mat();
            if (w == h && w % 2 == 1 && (src.Depth() == MatType.CV_8U || w <= 5)) { Cv2.MedianBlur(src, d, w); return d; }
            if (src.Depth() != MatType.CV_8U) throw new NotSupportedException("stand-in MedianRect: " + w + "x" + h + " mask on a non-byte image");
            int rows = src.Rows, cols = src.Cols, rank = w * h / 2;
            using (var pad = new Mat())
            {
                Cv2.CopyMakeBorder(src, pad, h / 2, h - 1 - h / 2, w / 2, w - 1 - w / 2, BorderTypes.Reflect);
                d.Create(rows, cols, MatType.CV_8UC1);
                byte* pp = (byte*)pad.Data, dp = (byte*)d.Data; long ps = pad.Step(), ds = d.Step();
                var hist = new int[256];
                for (int y = 0; y < rows; y++)
                {
                    Array.Clear(hist, 0, 256);
                    for (int i = 0; i < h; i++) for (int j = 0; j < w; j++) hist[pp[(y + i) * ps + j]]++;
                    int m = 0, lt = 0;
                    while (lt + hist[m] <= rank) lt += hist[m++];
                    for (int x = 0; ; x++)
                    {
                        dp[y * ds + x] = (byte)m;
                        if (x + 1 == cols) break;
                        for (int i = 0; i < h; i++)
                        {
                            int a = pp[(y + i) * ps + x], b = pp[(y + i) * ps + x + w];
                            hist[a]--; if (a < m) lt--;
                            hist[b]++; if (b < m) lt++;
                        }
                        while (lt > rank) lt -= hist[--m];
                        while (lt + hist[m] <= rank) lt += hist[m++];
                    }
                }
            }
            return d;
        }
        static unsafe List<XldItem> Canny(ImageItem g, double alpha, double low, double high)
        {
            var res = new List<XldItem>();
            var dom = g.DomainOrFull;
            if (!Box(dom, out Rect box)) return res;
            int mg = (int)Math.Ceiling(3 * alpha) + 2;
            var rc = new Rect(box.X - mg, box.Y - mg, box.Width + 2 * mg, box.Height + 2 * mg).Intersect(new Rect(0, 0, g.Width, g.Height));
            int W = rc.Width, H = rc.Height;
            using (var src = new Mat(g.Channels[0], rc)) using (var f = new Mat()) using (var dx = new Mat()) using (var dy = new Mat()) using (var amp = new Mat())
            using (var ix = new Mat()) using (var iy = new Mat()) using (var edges = new Mat())
            {
                src.ConvertTo(f, MatType.CV_32F);
                if (alpha > 0) Cv2.GaussianBlur(f, f, new Size(0, 0), alpha, alpha, BorderTypes.Reflect101);
                double k = Math.Sqrt(2 * Math.PI) * Math.Max(alpha, 0.5) / 8;
                Cv2.Sobel(f, dx, MatType.CV_32F, 1, 0, 3, k, 0, BorderTypes.Reflect101);
                Cv2.Sobel(f, dy, MatType.CV_32F, 0, 1, 3, k, 0, BorderTypes.Reflect101);
                Cv2.Magnitude(dx, dy, amp);
                Cv2.MinMaxLoc(amp, out double _, out double max);
                double s = Math.Min(64, 32000 / Math.Max(max, 1e-9));
                dx.ConvertTo(ix, MatType.CV_16S, s); dy.ConvertTo(iy, MatType.CV_16S, s);
                Cv2.Canny(ix, iy, edges, low * s, high * s, true);
                if (g.Domain != null) using (var dm = MaskIn(dom, rc)) Cv2.BitwiseAnd(edges, dm, edges);
                edges.GetArray(out byte[] e);
                var chains = Link(e, W, H);
                float* pa = (float*)amp.Data, px = (float*)dx.Data, py = (float*)dy.Data; long st = amp.Step() / sizeof(float);
                foreach (var ch in chains)
                {
                    var rr = new double[ch.Count]; var cc = new double[ch.Count];
                    for (int i = 0; i < ch.Count; i++)
                    {
                        int y = ch[i] / W, x = ch[i] % W; long o = y * st + x;
                        double gx = px[o], gy = py[o], gn = Math.Sqrt(gx * gx + gy * gy), t = 0, ny = 0, nx = 0;
                        if (gn > 0)
                        {
                            ny = gy / gn; nx = gx / gn;
                            double am = Bilinear(pa, st, W, H, y - ny, x - nx), ap = Bilinear(pa, st, W, H, y + ny, x + nx), den = am - 2 * pa[o] + ap;
                            if (den < 0) t = Math.Max(-0.5, Math.Min(0.5, 0.5 * (am - ap) / den));
                        }
                        rr[i] = rc.Y + y + t * ny; cc[i] = rc.X + x + t * nx;
                    }
                    res.Add(new XldItem(rr, cc));
                }
            }
            return res;
        }
        static unsafe double Bilinear(float* a, long st, int w, int h, double y, double x)
        {
            y = Math.Max(0, Math.Min(h - 1, y)); x = Math.Max(0, Math.Min(w - 1, x));
            int y0 = Math.Min((int)y, h - 2 < 0 ? 0 : h - 2), x0 = Math.Min((int)x, w - 2 < 0 ? 0 : w - 2), y1 = Math.Min(y0 + 1, h - 1), x1 = Math.Min(x0 + 1, w - 1);
            double fy = y - y0, fx = x - x0;
            return (1 - fy) * ((1 - fx) * a[y0 * st + x0] + fx * a[y0 * st + x1]) + fy * ((1 - fx) * a[y1 * st + x0] + fx * a[y1 * st + x1]);
        }
        /// <summary>Chains of 8-connected edge pixels (indices y * w + x), 4-neighbours followed first; a chain whose ends touch is closed by repeating its first pixel.</summary>
        static List<List<int>> Link(byte[] e, int w, int h)
        {
            var seen = new bool[e.Length]; var chains = new List<List<int>>();
            int[] oy = { 0, 1, 0, -1, 1, 1, -1, -1 }, ox = { 1, 0, -1, 0, 1, -1, 1, -1 };
            int Next(int p)
            {
                int y = p / w, x = p % w;
                for (int k = 0; k < 8; k++)
                {
                    int ny = y + oy[k], nx = x + ox[k];
                    if (ny >= 0 && ny < h && nx >= 0 && nx < w && e[ny * w + nx] != 0 && !seen[ny * w + nx]) return ny * w + nx;
                }
                return -1;
            }
            for (int p0 = 0; p0 < e.Length; p0++)
            {
                if (e[p0] == 0 || seen[p0]) continue;
                seen[p0] = true;
                var fwd = new List<int> { p0 }; var back = new List<int>();
                for (int q = Next(p0); q >= 0; q = Next(q)) { seen[q] = true; fwd.Add(q); }
                for (int q = Next(p0); q >= 0; q = Next(q)) { seen[q] = true; back.Add(q); }
                back.Reverse(); back.AddRange(fwd);
                int a = back[0], b = back[back.Count - 1];
                if (back.Count >= 4 && Math.Abs(a / w - b / w) <= 1 && Math.Abs(a % w - b % w) <= 1) back.Add(a);
                if (back.Count >= 2) chains.Add(back);
            }
            return chains;
        }
    }

    /// <summary>Raw pixel access to a single-channel Mat, valid while the Mat lives; writes round and clip to the pixel type.</summary>
    internal unsafe readonly struct Px
    {
        readonly byte* d; readonly long step; readonly int depth;
        internal Px(Mat m) { d = (byte*)m.Data; step = m.Step(); depth = m.Depth(); }
        internal double this[int r, int c]
        {
            get
            {
                byte* p = d + r * step;
                switch (depth)
                {
                    case MatType.CV_8U: return p[c];
                    case MatType.CV_16S: return ((short*)p)[c];
                    case MatType.CV_16U: return ((ushort*)p)[c];
                    case MatType.CV_32S: return ((int*)p)[c];
                    case MatType.CV_32F: return ((float*)p)[c];
                    default: return ((double*)p)[c];
                }
            }
            set
            {
                byte* p = d + r * step;
                double v = depth == MatType.CV_32F || depth == MatType.CV_64F ? value : Math.Round(value, MidpointRounding.AwayFromZero);
                switch (depth)
                {
                    case MatType.CV_8U: p[c] = (byte)Math.Max(0, Math.Min(255, v)); break;
                    case MatType.CV_16S: ((short*)p)[c] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, v)); break;
                    case MatType.CV_16U: ((ushort*)p)[c] = (ushort)Math.Max(0, Math.Min(ushort.MaxValue, v)); break;
                    case MatType.CV_32S: ((int*)p)[c] = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, v)); break;
                    case MatType.CV_32F: ((float*)p)[c] = (float)v; break;
                    default: ((double*)p)[c] = v; break;
                }
            }
        }
    }
}
