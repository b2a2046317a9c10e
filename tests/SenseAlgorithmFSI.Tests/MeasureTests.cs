/*
 * Checks Measure2d, MeasureToolViewModel and ImgProcUtil.FindCircle on synthetic images.
 * TeachProduct must run first. It points AppCfg at a new temp root and teaches a shape model on
 * Draw(R, C). It stores the found model pose in each of the three measurements, registers product
 * "P" and writes the model file that Measure2d.Init reads. The tests then move the drawing, remove
 * the model file, or pick one measurement, and compare the results against the known pixel sizes.
 * Dispose restores the root directory.
 */
using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Sense.Algorithm.FSI.Measure2d;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>Measure2d reads its product from the AppCfg singleton, so these tests share the AppCfg collection.</summary>
    [Collection("AppCfg")]
    public class MeasureTests : IDisposable
    {
        /// <summary>
        /// Centre of the ring in the teaching image; the bar's columns and the edge tools are
        /// placed relative to it.
        /// </summary>
        const int R = 120, C = 150;
        /// <summary>
        /// Captured when the test class is constructed, because TeachProduct repoints the
        /// process-wide root and Dispose must put it back.
        /// </summary>
        readonly string oldRoot = AppCfg.RootDir;

        public void Dispose() => AppCfg.RootDir = oldRoot;

        /// <summary>Gray 20 image, a 200 ring (radius 30..60, diameter 120) centred at (r, c) and a 200 bar 40 px wide, columns c+100..c+139.</summary>
        static HImage Draw(int r, int c, int w = 400, int h = 300)
        {
            using var m = new Mat(h, w, MatType.CV_8UC1, Scalar.All(20));
            // Scans only the square that bounds the outer radius; a pixel becomes 200 when its
            // distance from (r, c) is from 30 to 60 inclusive.
            for (int y = r - 60; y <= r + 60; y++)
                for (int x = c - 60; x <= c + 60; x++) { double d = Math.Sqrt((y - r) * (y - r) + (x - c) * (x - c)); if (d >= 30 && d <= 60) m.Set(y, x, (byte)200); }
            // Rect takes x, y, width, height: columns c+100..c+139 and rows r-50..r+50.
            Cv2.Rectangle(m, new Rect(c + 100, r - 50, 40, 101), Scalar.All(200), -1);
            // The Mat's bytes are copied row by row, so Bytes2HImage must get the same width and
            // height.
            m.GetArray(out byte[] b);
            return HalconTypeHelper.Bytes2HImage(b, w, h);
        }

        /// <summary>Product "P" with point 1: the ring by edge scan and by threshold, and the bar's width; its shape model taught on Draw(R, C).</summary>
        static void TeachProduct(bool writeModel = true)
        {
            // A fresh folder on each call keeps one test's product files out of the next.
            AppCfg.RootDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            HImage img = Draw(R, C);
            var roi = new HRegion();
            // Rows 40..200 and columns 60..320 cover both shapes around (120, 150): ring rows
            // 60..180 and columns 90..210, bar rows 70..170 and columns 250..289.
            roi.GenRectangle1(40.0, 60.0, 200.0, 320.0);
            HShapeModel model = img.ReduceDomain(roi).CreateShapeModel("auto", -0.2, 0.4, "auto", "auto", "use_polarity", "auto", "auto");
            // Searching the teaching image gives the reference pose; the later measurements are
            // compared against this pose.
            img.FindShapeModel(model, -0.2, 0.4, 0.7, 1, 0.5, "least_squares", 0, 0.9, out HTuple mr, out HTuple mc, out HTuple ma, out _);
            var tool = new PointTools { Id = 1 };
            tool.MeasureInfos.Add(new DiameterInfo { Id = 1, Row1 = R, Column1 = C, Radius1 = 45, Radius2 = 75, PolarityType = PolarityType.白到黑, ThreEdge = 30, ValueDown = 110, ValueUp = 130 });
            tool.MeasureInfos.Add(new DiameterInfo { Id = 2, DiaType = DiameterType.阈值分割区域, Row1 = R, Column1 = C, Radius1 = 70, ThreDown = 100, ThreUp = 255, OpenValue = 0, CloseValue = 0, ValueDown = 0, ValueUp = 100 });
            // Two edge tools sit on the bar's left edge at c+100 and its right edge at c+140;
            // limits 35..45 surround the 40 px width.
            tool.MeasureInfos.Add(new EdgeDistanceInfo { Id = 3, Row1 = R, Column1 = C + 100, Phi1 = Math.PI / 2, Length11 = 30, Length12 = 15, PolarityType1 = PolarityType.黑到白, ThreEdge1 = 30,
                Row2 = R, Column2 = C + 140, Phi2 = Math.PI / 2, Length22 = 15, PolarityType2 = PolarityType.白到黑, ThreEdge2 = 30, ValueDown = 35, ValueUp = 45 });
            foreach (var mi in tool.MeasureInfos) { mi.ModelRow = mr[0].D; mi.ModelColumn = mc[0].D; mi.ModelAngle = ma[0].D; }
            AppCfg.Instance.Cfg.products.Add(new ProductInfo { id = "P", PointInfos = { tool } });
            Directory.CreateDirectory(Path.Combine(AppCfg.BasePath, "P"));
            // With writeModel false the model file is never written, which
            // MissingPointModel_FailsInitAndEveryMeasure relies on.
            if (writeModel) model.WriteShapeModel(Path.Combine(AppCfg.BasePath, "P", "point_model_1.shm"));
        }

        [OpenCvFact]
        public void GetMeasures_RingDiameterAndBarWidthInAShiftedImage()
        {
            TeachProduct();
            var measure = new Measure2d();
            Assert.True(measure.Init("P"));

            // The drawing moves 13 rows down and 21 columns left (ring centre at 133, 129). The
            // sizes must stay the same, so the measurements have to follow the found model.
            List<MeasureData> mds = measure.GetMeasures(Draw(R + 13, C - 21), 1);

            Assert.All(mds, md => Assert.True(md.Success, md.ErrMsg));
            Assert.Equal(120, mds[0].Data, 1.0);
            Assert.True(mds[0].Passed);
            Assert.Equal(120, mds[1].Data, 1.0);
            Assert.False(mds[1].Passed); // above its limit 100
            Assert.Equal("尺寸错误", mds[1].ErrMsg);
            Assert.Equal(40, mds[2].Data, 1.0);
            Assert.True(mds[2].Passed);
            // An unknown product makes Init return false and clears IsInited, even after a
            // successful Init.
            Assert.False(measure.Init("Q")); // no such product
            Assert.False(measure.IsInited);
        }

        [OpenCvFact]
        public void MeasureSingleCommand_ShowsTheSelectedMeasurement()
        {
            TeachProduct();
            var vm = new MeasureToolViewModel("P", 1) { CurrImage = Draw(R, C), CurrIndex = 2 };
            // The index is set to 2 (the bar) and then to -1; the test expects a single result of
            // 40, the bar width.
            vm.CurrIndex = -1; // the bound list cleared its selection

            vm.MeasureSingleCommand.Execute(null);

            Assert.Equal(40, Assert.Single(vm.MeasureDatas).Data, 1.0);
        }

        [OpenCvFact]
        public void MissingPointModel_FailsInitAndEveryMeasure()
        {
            TeachProduct(writeModel: false);
            var measure = new Measure2d();
            Assert.False(measure.Init("P"));
            // Every measurement carries the same error message when the model file is missing.
            Assert.All(measure.GetMeasures(Draw(R, C), 1), md => Assert.Equal("模板文件不存在!", md.ErrMsg));
        }

        [OpenCvFact]
        public void FindCircle_FitsAWaferOutlineInStageUnits()
        {
            using var m = new Mat(1500, 2000, MatType.CV_8UC1, Scalar.All(20));
            Cv2.Circle(m, new Point(1100, 700), 500, Scalar.All(200), -1);
            // 20 stage units across 2000 px and 15 across 1500 px give 0.01 per pixel. The centre
            // is x = -10 + 1100·0.01 = 1 and y = -7.5 + 700·0.01 = -0.5, and the radius is
            // 500·0.01 = 5.
            var data = new InPtrDataInfo { Image = m.Data, Width = 2000, Height = 1500, topLeft = new Point2d(-10, -7.5), bottomRight = new Point2d(10, 7.5) };

            Assert.True(ImgProcUtil.FindCircle(data, out Point2d center, out double radius));

            Assert.Equal(1, center.X, 0.01); // 0.01 per pixel
            Assert.Equal(-0.5, center.Y, 0.01);
            Assert.Equal(5, radius, 0.01);
        }
    }
}
