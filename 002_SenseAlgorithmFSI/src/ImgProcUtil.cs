/*
 * Locates a circle in a raw image buffer in two passes and reports it in the buffer's physical
 * units. The coarse pass shrinks the gray image to 5 percent, thresholds and cleans it, and fits a
 * circle to the border of the largest region's convex hull. The fine pass lays 1800 measure
 * rectangles around that circle at full resolution, takes the last falling edge in each one, and
 * refits a circle to those edge points. Any exception becomes a false return, and the outputs keep
 * whatever was assigned before the failure.
 */
using System;
using System.Linq;
using HalconDotNet;
using OpenCvSharp;

namespace Sense.Algorithm.FSI
{
    public static partial class ImgProcUtil
    {
        /// <summary>
        /// 查找内环
        /// </summary>
        public static bool FindCircle(InPtrDataInfo data, out OpenCvSharp.Point2d center, out double radius, int threDown = 70, int threUp = 255, int closingLength = 9)
        {
            center = new OpenCvSharp.Point2d();
            radius = 0;
            HImage Image = new HImage();
            bool flag = true;
            try
            {
                if (data.channels == ImageType.Gray)
                {                   
                    // The buffer is wrapped as a single-channel byte image of Width by Height
                    // pixels.
                    Image.GenImage1("byte", data.Width, data.Height, data.Image);
                }
                else if (data.channels == ImageType.RGB)
                {
                    Mat src = Mat.FromPixelData(data.Height, data.Width, MatType.CV_8UC3, data.Image);
                    // RGB buffers are read as interleaved BGR and converted to gray, because the
                    // thresholding and edge measurement below expect one channel.
                    Image.GenImageInterleaved(src.Data, "bgr", data.Width, data.Height, -1, "byte", data.Width, data.Height, 0, 0, -1, 0);
                    HImage gray = Image.Rgb1ToGray();
                    Image.Dispose();
                    Image = gray;
                    src.Dispose();
                }

                double scale = 0.05;
                HImage ImageDownSample = Image.ZoomImageFactor(scale, scale, "constant");
                HRegion Region = ImageDownSample.Threshold(threDown, threUp);
                // The opening radius is a third of the closing radius, in downsampled pixels. For
                // example, closingLength 9 gives an opening of 3 and a closing of 9.
                Region = Region.OpeningCircle(closingLength / 3.0);
                Region = Region.ClosingCircle((double)closingLength);
                Region = Region.Connection();
                Region = Region.SelectShapeStd("max_area", 70);
                Region = Region.ShapeTrans("convex");
                HXLDCont XLD = Region.GenContourRegionXld("border");
                XLD.FitCircleContourXld("atukey", -1, 0, 0, 3, 2, out double row0, out double col0, out radius, out double StartPhi, out double EndPhi, out string PointOrder);
                // Dividing by the scale maps the coarse fit back to full resolution. For example,
                // a radius of 20 at scale 0.05 becomes 400 pixels.
                col0 = col0 / scale;
                row0 = row0 / scale;
                radius = radius / scale;
                HTuple cols = new HTuple();
                HTuple rows = new HTuple();
                for (int i = 0; i < 1800; i++)
                {
                    HMeasure MeasureHandle = new HMeasure();
                    // i/5 steps the angle in 0.2 degree increments over 0 to 359.8 degrees. The
                    // value is then converted to radians.
                    double phi = i / 5.0;
                    phi = phi / 180 * Math.PI;
                    // Each rectangle is centered on the coarse circle and oriented along its
                    // radius, with half-lengths of 100 and 15 pixels. The row term uses minus sin
                    // because image rows grow downward.
                    MeasureHandle.GenMeasureRectangle2(row0 - radius * Math.Sin(phi), col0 + radius * Math.Cos(phi), phi, 100, 15, data.Width, data.Height, "nearest_neighbor");
                    // The measurement uses sigma 1 and amplitude threshold 30, keeping only the
                    // last negative (bright-to-dark) edge along the rectangle.
                    MeasureHandle.MeasurePos(Image, 1, 30, "negative", "last", out HTuple point_row, out HTuple point_col, out HTuple amplitude, out HTuple distance);
                    if (point_row.TupleLength() > 0)
                    {
                        rows.Append(point_row[0]);
                        cols.Append(point_col[0]);
                    }
                    MeasureHandle.Dispose();
                }
                HXLDCont XLD_result = new HXLDCont();
                XLD_result.GenContourPolygonXld(rows, cols);
                XLD_result.FitCircleContourXld("atukey", -1, 0, 0, 3, 2, out row0, out col0, out radius, out StartPhi, out EndPhi, out PointOrder);
                // The scale comes from the horizontal extent only and is applied to Y and to the
                // radius too, which assumes square pixels. For example, X from 0 to 1000 over 2000
                // pixels gives 0.5 per pixel.
                var unitsPerPixel = (data.bottomRight.X - data.topLeft.X) / data.Width;
                center.X = col0 * unitsPerPixel + data.topLeft.X;
                center.Y = row0 * unitsPerPixel + data.topLeft.Y;
                radius = radius * unitsPerPixel;
            }
            catch(Exception)
            {
                flag = false;
            }
            Image.Dispose();
            return flag;
        }
    }
}
