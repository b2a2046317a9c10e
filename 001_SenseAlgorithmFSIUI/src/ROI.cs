using HalconDotNet;
using System;
using System.Linq;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Shape the user drags out in FormSuperRender after SetROI: the press point and the current point
    /// (image coordinates) define it; GetRegion gives its region, Outline its border for display.
    /// </summary>
    public abstract class ROI
    {
        protected double Row1, Col1, Row2, Col2;

        public void Start(double row, double col) { Row1 = Row2 = row; Col1 = Col2 = col; }
        public void Move(double row, double col) { Row2 = row; Col2 = col; }
        public abstract HRegion GetRegion();
        public abstract (double[] rows, double[] cols) Outline();

        protected double Length => Math.Sqrt((Row2 - Row1) * (Row2 - Row1) + (Col2 - Col1) * (Col2 - Col1));
        protected double Phi => Math.Atan2(-(Row2 - Row1), Col2 - Col1);

        /// <summary>Border points of an ellipse / rotated rectangle centred on the press point (a along Phi, b across).</summary>
        protected (double[], double[]) Around(double a, double b, bool rect)
        {
            var t = rect ? new[] { (1.0, 1.0), (1, -1), (-1, -1), (-1, 1), (1, 1) }
                         : Enumerable.Range(0, 65).Select(k => (Math.Cos(k * Math.PI / 32), Math.Sin(k * Math.PI / 32))).ToArray();
            double s = Math.Sin(Phi), c = Math.Cos(Phi);
            return (t.Select(p => Row1 - p.Item1 * a * s - p.Item2 * b * c).ToArray(), t.Select(p => Col1 + p.Item1 * a * c - p.Item2 * b * s).ToArray());
        }

        protected static HRegion Region(Action<HRegion> gen) { var r = new HRegion(); gen(r); return r; }
    }

    /// <summary>Axis-parallel rectangle between the press point and the release point.</summary>
    public class ROIRectangle1 : ROI
    {
        public override HRegion GetRegion() =>
            Region(r => r.GenRectangle1(Math.Min(Row1, Row2), Math.Min(Col1, Col2), Math.Max(Row1, Row2), Math.Max(Col1, Col2)));
        public override (double[] rows, double[] cols) Outline() =>
            (new[] { Row1, Row1, Row2, Row2, Row1 }, new[] { Col1, Col2, Col2, Col1, Col1 });
    }

    /// <summary>Rotated rectangle centred on the press point: the drag gives its direction and half length; half width is half of that.</summary>
    public class ROIRectangle2 : ROI
    {
        public override HRegion GetRegion() => Region(r => r.GenRectangle2(Row1, Col1, Phi, Length, Length / 2));
        public override (double[] rows, double[] cols) Outline() => Around(Length, Length / 2, true);
    }

    /// <summary>Circle centred on the press point through the release point.</summary>
    public class ROICircle : ROI
    {
        public override HRegion GetRegion() => Region(r => r.GenCircle(Row1, Col1, Length));
        public override (double[] rows, double[] cols) Outline() => Around(Length, Length, false);
    }

    /// <summary>Line from the press point to the release point.</summary>
    public class ROILine : ROI
    {
        public override HRegion GetRegion() => Region(r => r.GenRegionLine(Row1, Col1, Row2, Col2));
        public override (double[] rows, double[] cols) Outline() => (new[] { Row1, Row2 }, new[] { Col1, Col2 });
    }
}
