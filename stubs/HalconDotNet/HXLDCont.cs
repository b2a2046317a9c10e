// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: XLD contours (HXLD, HXLDCont).
namespace HalconDotNet
{
    /// <summary>XLD contour = sub-pixel polyline, point i at (Rows[i], Cols[i]).</summary>
    internal sealed class XldItem : IIconicItem
    {
        internal double[] Rows, Cols;
        internal XldItem(double[] rows, double[] cols) { Rows = rows; Cols = cols; }
        public object Copy() => new XldItem((double[])Rows.Clone(), (double[])Cols.Clone());
    }

    public class HXLD : HObject
    {
        public HXLD() { }
        public HXLD(HObject obj) : base(obj) { }
        internal IEnumerable<XldItem> Xlds => All<XldItem>();
        public double AreaCenterXld(out double row, out double column, out string pointOrder) => throw new NotImplementedException("stand-in: issue 4");
        public HTuple LengthXld() => new HTuple(Xlds.Select(x =>
        {
            double l = 0;
            for (int i = 1; i < x.Rows.Length; i++) l += Math.Sqrt(Math.Pow(x.Rows[i] - x.Rows[i - 1], 2) + Math.Pow(x.Cols[i] - x.Cols[i - 1], 2));
            return (object)l;
        }));
    }

    public partial class HXLDCont : HXLD
    {
        public HXLDCont() { }
        public HXLDCont(HObject obj) : base(obj) { }
        static Exception Todo() => new NotImplementedException("stand-in: issue 4");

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
        public HXLDCont SelectContoursXld(string featureType, double min1, double max1, double min2, double max2) => throw Todo();
        public HRegion GenRegionContourXld(string mode) => throw Todo();
        public void DistancePc(HTuple row, HTuple column, out HTuple distanceMin, out HTuple distanceMax) => throw Todo();
        public double DistanceCcMinPoints(HXLDCont contour2, string mode, out double row1, out double column1, out double row2, out double column2) => throw Todo();
        public void FitCircleContourXld(string algorithm, int maxNumPoints, double maxClosureDist, int clippingEndPoints, int iterations, double clippingFactor,
            out double row, out double column, out double radius, out double startPhi, out double endPhi, out string pointOrder) => throw Todo();
        public void FitLineContourXld(string algorithm, int maxNumPoints, int clippingEndPoints, int iterations, double clippingFactor,
            out double rowBegin, out double colBegin, out double rowEnd, out double colEnd, out double nr, out double nc, out double dist) => throw Todo();
    }
}
