/*
 * Fits a circle to a list of OpenCV pixel points. It builds a HALCON polygon contour from the
 * points and runs a robust circle fit on that contour. Any exception is logged and swallowed, so
 * on failure the caller gets a Circle whose radius and center are still zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HalconDotNet;
using OpenCvSharp;

namespace Sense.Algorithm.FSI
{
    public class Circle
    {
        public double Radius { get; set; }

        public double CenterX { get; set; }

        public double CenterY { get; set; }
    }

    public static partial class ImgProcUtil
    {

        public static Circle GetCircleByPoints(List<OpenCvSharp.Point> points)
        {
            var res = new Circle();
            HTuple rows = new HTuple();
            HTuple columns = new HTuple();
            HXLDCont hXLDCont = new HXLDCont();
            try
            {
                for(int i=0;i<points.Count;i++)
                {
                    // HALCON orders coordinates row first, so Y goes into rows and X goes into
                    // columns.
                    rows.Append(points[i].Y);
                    columns.Append(points[i].X);
                }
                hXLDCont.GenContourPolygonXld(rows, columns);
                // "atukey" uses Tukey weighting over 3 iterations with clipping factor 2, which
                // lowers the influence of outlying points. A value of -1 uses every contour point.
                hXLDCont.FitCircleContourXld("atukey", -1, 0, 0, 3, 2, out double row, out double column, out double radius, out double Start, out double End, out string point_order);
                res.CenterX = column;
                res.CenterY = row;
                res.Radius = radius;
            }
            catch (Exception)
            {
                AppLog.Error("GetCircleByPoints error");
            }
            finally
            {
                rows?.Dispose();
                columns?.Dispose();
                hXLDCont?.Dispose();
            }
            return res;
        }

    }
}
