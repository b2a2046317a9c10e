// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: 1D edge measuring (HMeasure, issue 8).
namespace HalconDotNet
{
    public class HMeasure : HHandle
    {
        static Exception Todo() => new NotImplementedException("stand-in: issue 8");
        public HMeasure() { }
        public void GenMeasureRectangle2(double row, double column, double phi, double length1, double length2, int width, int height, string interpolation) => throw Todo();
        public void MeasurePos(HImage image, double sigma, double threshold, string transition, string select,
            out HTuple rowEdge, out HTuple columnEdge, out HTuple amplitude, out HTuple distance) => throw Todo();
    }
}
