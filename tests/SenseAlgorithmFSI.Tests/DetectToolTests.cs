using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Sense.Algorithm.FSI.Tool;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    public class DetectToolTests
    {
        /// <summary>Gray 200x200 image with dark blobs: a disc (radius 10 at 60,60), a bar (rows 140..145, columns 40..79) and a 3x3 speck at 150,150.</summary>
        static HImage DrawImage()
        {
            using (var m = new Mat(200, 200, MatType.CV_8UC1, Scalar.All(128)))
            {
                Cv2.Circle(m, new Point(60, 60), 10, Scalar.All(30), -1);
                Cv2.Rectangle(m, new Rect(40, 140, 40, 6), Scalar.All(30), -1);
                Cv2.Rectangle(m, new Rect(149, 149, 3, 3), Scalar.All(30), -1);
                var img = new HImage();
                img.GenImage1("byte", 200, 200, m.Data);
                return img;
            }
        }

        static HRegion Roi()
        {
            var r = new HRegion();
            r.GenRectangle1(10, 10, 189, 189);
            return r;
        }

        /// <summary>Dark defects of gray 0..60; the area screen from 100 px drops the speck, the circularity screen the bar.</summary>
        static RegionInfo Rules() => new RegionInfo { enabled = true, thresholddown = 0, thresholdup = 60, area = 100, Condition = ConditionType.满足所有, CircularityDown = 0.8 };

        [OpenCvFact]
        public void FindBlobDefect_ReportsTheBlobsPassingTheAreaAndShapeScreens()
        {
            Assert.True(new DetectTool().FindBlobDefect(Rules(), Roi(), DrawImage(), out HRegion defect));

            Assert.Equal(1, defect.CountObj());
            defect.AreaCenter(out double row, out double col);
            Assert.Equal((60.0, 60.0), (Math.Round(row, 3), Math.Round(col, 3)));
        }

        [OpenCvFact]
        public void FindBlobDefect_CountRule_FiresAboveNum1_AfterTheRoiErosionClipsEdgeBlobs()
        {
            var rules = new RegionInfo { enabled = true, thresholddown = 0, thresholdup = 60, num1 = 2, num1area = 5, areaAdd = 0 };
            var roi = new HRegion();
            roi.GenRectangle1(10, 10, 153, 153); // the speck (149..151) lies 2 px inside the roi's edge

            Assert.True(new DetectTool().FindBlobDefect(rules, roi, DrawImage(), out HRegion defect));
            Assert.Equal(3, defect.Connection().CountObj());
            rules.erovalue1 = 3; // the eroded roi leaves 4 px of the speck, under num1area
            Assert.False(new DetectTool().FindBlobDefect(rules, roi, DrawImage(), out defect));
            Assert.Equal(0, defect.Area.D);
        }

        [OpenCvFact]
        public void FindBlobDefect_AreaReverse_ReportsWhenNoBlobPasses()
        {
            var rules = Rules();
            rules.areaReverse = true; rules.area = 1000;

            Assert.True(new DetectTool().FindBlobDefect(rules, Roi(), DrawImage(), out HRegion defect));
            Assert.Equal(0, defect.Area.D);
        }

        [OpenCvFact]
        public void FindBlobDefect_GrayFilter_FindsDefectsOfTheChosenContrast()
        {
            // a 3 px wide, 25 px high background: fills the disc and the bar (6 px high), not the bar's 40 px length
            var rules = new RegionInfo { funenable = true, funtype = FunType.Gray, matrixwidth = 3, matrixheight = 25, threfun = 30, areafun = 100 };

            Assert.True(new DetectTool().FindBlobDefect(rules, Roi(), DrawImage(), out HRegion defect));
            Assert.Equal(2, defect.Connection().CountObj());
            rules.contrast = DefectContrast.亮瑕疵;
            Assert.False(new DetectTool().FindBlobDefect(rules, Roi(), DrawImage(), out _));
        }

        [OpenCvFact]
        public void FindBlobDefect_FilterBorder_KeepsOnlyBlobsTouchingTheRoiEdge()
        {
            var rules = new RegionInfo { enabled = true, thresholddown = 0, thresholdup = 60, filterBorder = true, area = 1 };
            var roi = new HRegion();
            roi.GenRectangle1(55, 10, 189, 189); // its top edge cuts through the disc

            Assert.True(new DetectTool().FindBlobDefect(rules, roi, DrawImage(), out HRegion defect));
            Assert.Equal(1, defect.CountObj());
            defect.AreaCenter(out double row, out double col);
            Assert.InRange(row, 55, 70);
            Assert.Equal(60, col, 3);
        }
    }
}
