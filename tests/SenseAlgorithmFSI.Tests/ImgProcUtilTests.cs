/*
 * Checks ImgProcUtil's circle fit: 36 rounded points on a ring of radius 45 about (120, 80) plus
 * three outliers must give that circle, while only two points give a zero circle.
 */
using Sense.Algorithm.FSI;
using Xunit;
using CvPoint = OpenCvSharp.Point;

namespace SenseAlgorithmFSI.Tests
{
    public class ImgProcUtilTests
    {
        [Fact]
        public void GetCircleByPoints_FitsRingPoints_IgnoringOutliers()
        {
            var points = Enumerable.Range(0, 36).Select(i => i * Math.PI / 18)
                .Select(a => new CvPoint((int)Math.Round(120 + 45 * Math.Cos(a)), (int)Math.Round(80 + 45 * Math.Sin(a)))).ToList();
            // Three outliers: one at the centre, one far outside the ring and one just inside it.
            // The fit is still expected within 0.1 px of the centre.
            points.AddRange(new[] { new CvPoint(120, 80), new CvPoint(200, 10), new CvPoint(130, 95) });

            Circle c = ImgProcUtil.GetCircleByPoints(points);

            Assert.Equal(120, c.CenterX, 0.1);
            Assert.Equal(80, c.CenterY, 0.1);
            Assert.Equal(45, c.Radius, 0.5); // the ring points are whole pixels
        }

        [Fact]
        public void GetCircleByPoints_TooFewPoints_GivesEmptyCircle()
        {
            Circle c = ImgProcUtil.GetCircleByPoints(new List<CvPoint> { new CvPoint(1, 2), new CvPoint(5, 9) });

            Assert.Equal(0, c.Radius);
            Assert.Equal(0, c.CenterX);
        }
    }
}
