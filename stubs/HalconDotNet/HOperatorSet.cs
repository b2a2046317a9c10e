// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: the procedural operator class (HOperatorSet).
using System.IO;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        /// <summary>set_system: accepted and ignored (parallelization, memory cache, maximum image size).</summary>
        public static void SetSystem(HTuple systemParameter, HTuple value) { }

        public static void GetImageSize(HObject image, out HTuple width, out HTuple height)
        {
            var w = new List<object>(); var h = new List<object>();
            foreach (var g in image.All<ImageItem>()) { w.Add((long)g.Width); h.Add((long)g.Height); }
            width = new HTuple(w); height = new HTuple(h);
        }
        public static void GetImagePointer1(HObject image, out HTuple pointer, out HTuple type, out HTuple width, out HTuple height)
        {
            var g = image.Item<ImageItem>();
            pointer = new HTuple(g.Channels[0].Data); type = g.Type; width = g.Width; height = g.Height;
        }
        public static void GetImagePointer3(HObject imageRGB, out HTuple pointerRed, out HTuple pointerGreen, out HTuple pointerBlue, out HTuple type, out HTuple width, out HTuple height)
        {
            var g = imageRGB.Item<ImageItem>();
            if (g.Channels.Count < 3) throw new InvalidOperationException("stand-in GetImagePointer3: image has " + g.Channels.Count + " channel(s)");
            pointerRed = new HTuple(g.Channels[0].Data); pointerGreen = new HTuple(g.Channels[1].Data); pointerBlue = new HTuple(g.Channels[2].Data);
            type = g.Type; width = g.Width; height = g.Height;
        }
        public static void ReadImage(out HObject image, HTuple fileName)
        {
            var items = new List<object>();
            foreach (var f in fileName.ToSArr()) items.AddRange(new HImage(f).Items);
            image = new HImage { Items = items };
        }
        public static void ReadRegion(out HObject regions, HTuple fileName)
        {
            var items = new List<object>();
            // Each file is read through HRegion.ReadRegion, which takes TIFF masks, whereas
            // HALCON's read_region reads its own region file format.
            foreach (var f in fileName.ToSArr()) { var r = new HRegion(); r.ReadRegion(f); items.AddRange(r.Items); }
            regions = new HRegion { Items = items };
        }
        public static void CropRectangle1(HObject image, out HObject imagePart, HTuple row1, HTuple column1, HTuple row2, HTuple column2) =>
            imagePart = new HImage(image).CropRectangle1(row1, column1, row2, column2);
        public static void AffineTransPoint2d(HTuple homMat2D, HTuple px, HTuple py, out HTuple qx, out HTuple qy) =>
            new HHomMat2D(homMat2D).AffineTransPoint2d(px, py, out qx, out qy);
        public static void TupleRegexpSelect(HTuple data, HTuple expression, out HTuple selection) => selection = data.TupleRegexpSelect(expression);
    }
}
