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
        static Exception Todo() => new NotImplementedException("stand-in: issue 4");

        // object tuple
        public new HImage SelectObj(int index) => SelectAs<HImage>(index);
        public new HImage SelectObj(HTuple index) => SelectAs<HImage>(index);
        public HImage ConcatObj(HImage objects2) => ConcatAs<HImage>(objects2);
        public new HImage Clone() => CloneAs<HImage>();

        // creation, files, pointers
        public void ReadImage(string fileName)
        {
            string f = fileName;
            if (!File.Exists(f)) foreach (var ext in new[] { ".bmp", ".png", ".tif", ".tiff", ".jpg" }) if (File.Exists(fileName + ext)) { f = fileName + ext; break; }
            if (!File.Exists(f)) throw new FileNotFoundException("stand-in ReadImage: file not found", fileName);
            using (var m = Cv2.ImRead(f, ImreadModes.Unchanged))
            {
                if (m.Empty()) throw new IOException("stand-in ReadImage: cannot decode " + f);
                Items = new List<object> { ImageItem.FromCv(m) };
            }
        }
        public void WriteImage(string format, int fillColor, string fileName)
        {
            string f = Path.GetExtension(fileName).Length == 0 ? fileName + "." + format.Split(' ')[0] : fileName;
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
            if (type != "byte" || (colorFormat != "bgr" && colorFormat != "rgb")) throw Todo();
            long step = alignment > 1 ? (originalWidth * 3 + alignment - 1) / alignment * alignment : originalWidth * 3;
            using (var m = Mat.FromPixelData(originalHeight, originalWidth, MatType.CV_8UC3, pixelPointer, step))
            using (var roi = new Mat(m, new Rect(startColumn, startRow, imageWidth > 0 ? imageWidth : originalWidth, imageHeight > 0 ? imageHeight : originalHeight)))
            {
                var ch = Cv2.Split(roi);
                Items = new List<object> { new ImageItem(colorFormat == "bgr" ? new[] { ch[2], ch[1], ch[0] } : ch) };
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
        public HImage Rgb1ToGray() => throw Todo();
        public HImage Rgb3ToGray(HImage imageGreen, HImage imageBlue) => throw Todo();
        public HImage TransFromRgb(HImage imageGreen, HImage imageBlue, out HImage imageResult2, out HImage imageResult3, string colorSpace) => throw Todo();
        public HImage ConvertImageType(string newType) => throw Todo();
        public HImage ScaleImage(double mult, double add) => throw Todo();
        public HImage SubImage(HImage imageSubtrahend, double mult, double add) => throw Todo();

        // gray values
        public HTuple GetGrayval(HTuple row, HTuple column) => throw Todo();
        public void SetGrayval(HTuple row, HTuple column, HTuple grayval) => throw Todo();
        public double Intensity(HRegion regions, out double deviation) => throw Todo();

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
        public HRegion DynThreshold(HImage thresholdImage, double offset, string lightDark) => throw Todo();
        public HRegion VarThreshold(int maskWidth, int maskHeight, double stdDevScale, double absThreshold, string lightDark) => throw Todo();
        public HRegion AutoThreshold(double sigma) => throw Todo();
        public HRegion RegiongrowingMean(int startRows, int startColumns, double tolerance, int minSize) => throw Todo();

        // filters
        public HImage MeanImage(int maskWidth, int maskHeight) => throw Todo();
        public HImage MedianRect(int maskWidth, int maskHeight) => throw Todo();
        public HImage GrayDilationRect(int maskHeight, int maskWidth) => throw Todo();
        public HImage GrayErosionRect(int maskHeight, int maskWidth) => throw Todo();
        public HImage SobelAmp(string filterType, int size) => throw Todo();
        public HXLDCont EdgesSubPix(string filter, double alpha, double low, double high) => throw Todo();

        // geometry
        public HImage ZoomImageFactor(double scaleWidth, double scaleHeight, string interpolation) => throw Todo();
    }
}
