/*
 * Measures one feature in an image by first locating a trained shape model, then working in
 * coordinates carried from the training pose to the found pose. FindModel returns the single best
 * match. Each measuring method builds a rigid transform from the stored model pose to that match
 * and maps its trained points through it. It then either fits a circle for a diameter or fits two
 * lines and averages their distance. Results go into a fresh MeasureData handed back through an
 * out parameter, and the returned bool is its Success flag, so a value out of tolerance still
 * returns true. Exceptions are logged, and the MeasureData keeps whatever was filled in before the
 * failure.
 */
using HalconDotNet;
using System;

namespace Sense.Algorithm.FSI.Measure2d
{
    public class MeasureTool
    {
        /// <summary>
        /// Returns measureData.Success; the error text is in measureData.ErrMsg.
        /// </summary>
        public bool MeasureDiameter(HImage image,HShapeModel shape, MeasureInfoBase measureInfo, out MeasureData measureData)
        {
            // Created before the try so the out value exists on every path. With a null image,
            // model or info, it comes back with Success false and ErrMsg "其他".
            measureData = new MeasureData();            
            try
            {               
                if (image != null && shape != null && measureInfo != null)
                { 
                    /* 查找matchChip模板 */
                    HTuple row, column, angle;

                    if (FindModel(image, shape, measureInfo, out row, out column, out angle))
                    { 
                        HHomMat2D affineTransform = new HHomMat2D();
                        // Builds the transform that moves the trained pose (ModelRow, ModelColumn,
                        // ModelAngle) onto the first match. Example: model at (100,200,0) found at
                        // (110,190,0) gives a shift of +10 rows and −10 columns, so a trained
                        // point at (120,220) maps to (130,210). ModelAngle must be in radians,
                        // like the angle the match returns.
                        affineTransform.VectorAngleToRigid(
                            measureInfo.ModelRow,
                            measureInfo.ModelColumn,
                            measureInfo.ModelAngle,
                            row[0].D,
                            column[0].D,
                            angle[0].D);

                        // Null for any other info type, in which case the first access to info
                        // throws, is logged, and the call returns false. Measure2d.GetMeasure only
                        // calls this method with a DiameterInfo.
                        var info = measureInfo as DiameterInfo;
                        
                        int width, height;
                        // The image size is only needed by the caliper rectangles in the edge-scan
                        // branch.
                        image.GetImageSize(out width, out height);

                        // The trained circle centre is moved into the current image, so the search
                        // follows the part's position and rotation.
                        affineTransform.AffineTransPixel(info.Row1, info.Column1, out double newR, out double newC);
                        // Any other DiaType matches neither branch, leaving ErrMsg at "其他" and
                        // returning false.
                        if (info.DiaType == DiameterType.阈值分割区域)
                        {
                            HRegion reg = new HRegion();
                            reg.GenEmptyRegion();
                            // GenCircle replaces the empty region with a circle of Radius1 around
                            // the mapped centre. The threshold then looks only inside this circle.
                            reg.GenCircle(newR, newC, info.Radius1);

                            HImage reduceIma = image.ReduceDomain(reg);

                            // Keeps the pixels whose gray value lies within [ThreDown, ThreUp].
                            HRegion thresholdRegion = reduceIma.Threshold(info.ThreDown, info.ThreUp);
                            // OpenFirst sets the order: opening first removes small specks before
                            // closing fills gaps, and the reverse fills gaps before specks are
                            // removed. Each step is skipped when its radius is 0 or less. The
                            // region it replaces is disposed, so only one thresholded region stays
                            // alive.
                            if (info.OpenFirst)
                            {
                                if (info.OpenValue > 0)
                                {
                                    var tmp = thresholdRegion.OpeningCircle(info.OpenValue);
                                    thresholdRegion.Dispose();
                                    thresholdRegion = tmp;
                                }
                                if (info.CloseValue > 0)
                                {
                                    var tmp = thresholdRegion.ClosingCircle(info.CloseValue);
                                    thresholdRegion.Dispose();
                                    thresholdRegion = tmp;
                                }
                            }
                            else
                            {
                                if (info.CloseValue > 0)
                                {
                                    var tmp = thresholdRegion.ClosingCircle(info.CloseValue);
                                    thresholdRegion.Dispose();
                                    thresholdRegion = tmp;
                                }
                                if (info.OpenValue > 0)
                                {
                                    var tmp = thresholdRegion.OpeningCircle(info.OpenValue);
                                    thresholdRegion.Dispose();
                                    thresholdRegion = tmp;
                                }
                            }
                            HRegion regionConnected = thresholdRegion.Connection();
                            // Splits the result into connected parts and keeps only the largest by
                            // area, so stray blobs cannot pull the circle fit.
                            HRegion maxRegion = regionConnected.SelectShapeStd("max_area", 70);

                            HXLDCont SelectedXLD = maxRegion.GenContourRegionXld("border");

                            // Fits a circle to the region's border using all contour points, no
                            // closure distance and no clipped end points, with 3 robust iterations
                            // and clipping factor 2 to discount outliers.
                            SelectedXLD.FitCircleContourXld(
                                "geotukey",
                                -1,
                                0,
                                0,
                                3,
                                2,
                                out double rowT,
                                out double colT,
                                out double radiusT,
                                out double StartPhi,
                                out double EndPhi,
                                out string PointOrder);

                            /* 测量信息存储 */
                            measureData.Id = measureInfo.Id;
                            measureData.Name = measureInfo.DefectName;
                            // The diameter is twice the fitted radius, rounded to two decimals.
                            // For example, a radius of 12.3456 gives 24.69.
                            measureData.Data = Math.Round(radiusT * 2, 2);

                            measureData.ValueDown = measureInfo.ValueDown;
                            measureData.ValueUp = measureInfo.ValueUp;                           

                            measureData.Passed = measureData.Data >= measureData.ValueDown && measureData.Data <= measureData.ValueUp;

                            // Success requires a positive radius. Passed is computed either way,
                            // so with ValueDown 0 a zero radius shows Passed true but Success
                            // false.
                            if (radiusT > 0)
                            {
                                measureData.Success = true;
                                
                                if (!measureData.Passed)
                                {
                                    measureData.ErrMsg = "尺寸错误";
                                }
                            }
                            else
                            {
                                  
                                measureData.ErrMsg = "拟合圆失败!";
                            }

                            // Temporary objects are released here. This branch adds nothing to
                            // HObjects, so it leaves no overlay to draw.
                            reg.Dispose();
                            reduceIma.Dispose();
                            thresholdRegion.Dispose();
                            SelectedXLD.Dispose();
                        }
                        //在电直径
                        else if (info.DiaType == DiameterType.扫描边界点)
                        {
                            // The scan ring lies halfway between the two trained radii. For
                            // example, Radius1 40 and Radius2 60 give r = 50.
                            double r = (info.Radius1 + info.Radius2) / 2;
                            HTuple resultRows = new HTuple();
                            HTuple resultCols = new HTuple();
                            // Counts the calipers that found an edge. It is also the next free
                            // slot in resultRows and resultCols.
                            int index = 0;

                            // Dark-to-light maps to "positive" and anything else to "negative", in
                            // the caliper's direction, which points outward from the centre.
                            string Polarity = info.PolarityType == PolarityType.黑到白 ? "positive" : "negative";

                            string _SelectType = info.SelectType == SelectType.第一个 ? "first" : "last";
                            // Places 72 calipers, one every 5 degrees around the full circle.
                            for (int i = 0; i < 360; i += 5)
                            {                                
                                // Row uses minus sine because image rows grow downward. At i = 90
                                // with r = 50, the caliper centre is (newR − 50, newC), straight
                                // above the centre.
                                double rr = (newR - r * new HTuple(i).TupleRad().TupleSin()).D;
                                double rc = (newC + r * new HTuple(i).TupleRad().TupleCos()).D;

                                HMeasure measure = new HMeasure();
                                /* 创建矩形测量对象 */
                                measure.GenMeasureRectangle2(rr, rc, new HTuple(i).TupleRad().D, (info.Radius2 - info.Radius1) / 2, 5, width,height, "nearest_neighbor");
                                HTuple rows, cols, amps, intraDist;
                                /* 精确查找相应卡尺边缘点坐标 */
                                measure.MeasurePos(image,
                                    1,           // 图像平滑参数1
                                    info.ThreEdge,          // 边缘灰度值阈值
                                    Polarity,    // 边缘变化方式
                                    _SelectType,        // 卡尺内包含多个边缘点时,提取最终的边缘点
                                    out rows,           // 返回找到的符合条件的边缘点行坐标
                                    out cols,           // 返回找到的符合条件的边缘点列坐标
                                    out amps,           // 返回找到的符合条件的边缘点灰度梯度
                                    out intraDist);     // 返回找到的符合条件的边缘点残差


                                // Only the first edge a caliper returns is kept. Calipers without
                                // an edge add nothing, so the points stay in angle order with
                                // gaps.
                                if (rows.TupleLength() > 0)
                                {
                                    resultRows[index] = rows[0];
                                    resultCols[index] = cols[0];
                                    index++;
                                }

                                // Each caliper and its result tuples are released inside the loop,
                                // so handles do not build up over the 72 passes.
                                measure.Dispose();

                                rows.Dispose();
                                cols.Dispose();
                                amps.Dispose();
                                intraDist.Dispose();
                            }
                            // At least 11 of the 72 calipers must have found an edge before a
                            // circle is fitted.
                            if (index > 10)
                            {
                                HXLDCont measureXld = new HXLDCont();
                                // The edge points become a polygon contour so the same circle fit
                                // used in the threshold branch can run on them.
                                measureXld.GenContourPolygonXld(resultRows, resultCols);

                                measureXld.FitCircleContourXld(
                                    "geotukey",
                                    -1,
                                    0,
                                    0,
                                    3,
                                    2,
                                    out double rowT,
                                    out double colT,
                                    out double radiusT,
                                    out double StartPhi,
                                    out double EndPhi,
                                    out string PointOrder);

                                // The fitted circle is handed to measureData for display, and
                                // measureData's Dispose releases it.
                                var Reg = new HRegion();
                                Reg.GenCircle(rowT, colT, radiusT);
                                measureData.HObjects.Add(Reg);
                               
                                /* 测量信息存储 */
                                measureData.Id = measureInfo.Id;
                                measureData.Name = measureInfo.DefectName;
                                measureData.Data = Math.Round(radiusT * 2, 2);

                                measureData.ValueDown = measureInfo.ValueDown;
                                measureData.ValueUp = measureInfo.ValueUp;

                                measureData.Passed = measureData.Data >= measureData.ValueDown && measureData.Data <= measureData.ValueUp;

                                if (radiusT > 0)
                                {
                                    measureData.Success = true;

                                    if (!measureData.Passed)
                                    {
                                        measureData.ErrMsg = "尺寸错误";
                                    }
                                }
                                else
                                {
                                    measureData.ErrMsg = "拟合圆失败!";
                                }

                                measureXld.Dispose();
                                resultRows.Dispose();
                                resultCols.Dispose();
                            }
                            else
                            {
                                // The message carries the count found. On this path, and when no
                                // match was found, Id, Name and the bounds stay unset.
                                measureData.ErrMsg = $"查找到边界点太少！ {index}";
                            }
                        }
                    }
                    else
                    {
                        measureData.ErrMsg = "未匹配到模板!";
                    }
                }
            }
            catch (Exception ex)
            {
                // The method name is prefixed to the log entry. The caller receives measureData as
                // far as it was filled.
                Client.SDK.Logger.LogError("MeasureDiameter:" + ex.ToString());
            }
            return measureData.Success;
        }

        /// <summary>
        /// Returns measureData.Success. Fits a line to edge points along each of two trained segments and
        /// reports the mean distance between the two lines.
        /// </summary>
        public bool MeasureEdgeDis(HImage image, HShapeModel shape, MeasureInfoBase measureInfo, out MeasureData measureData)
        {
            // Created up front so every path, including null input and exceptions, returns an
            // object.
            measureData = new MeasureData();
            try
            {
                if (image != null && shape != null && measureInfo != null)
                {
                    // Identity and bounds are filled before matching, so failed results still name
                    // their measurement. MeasureDiameter sets them only on its fit paths.
                    measureData.Id = measureInfo.Id;
                    measureData.Name = measureInfo.DefectName;

                    measureData.ValueDown = measureInfo.ValueDown;
                    measureData.ValueUp = measureInfo.ValueUp;

                    // The image size bounds the caliper rectangles built below.
                    image.GetImageSize(out int width, out int height);

                    HTuple row, column, angle;
                    //查找模板
                    if (FindModel(image, shape, measureInfo, out row, out column, out angle))
                    {

                        HHomMat2D affineTransform = new HHomMat2D();
                        affineTransform.VectorAngleToRigid(
                            measureInfo.ModelRow,
                            measureInfo.ModelColumn,
                            measureInfo.ModelAngle,
                            row[0].D,
                            column[0].D,
                            angle[0].D);

                        // Same pattern as MeasureDiameter: any other info type gives null and
                        // throws at first use, and the exception is logged.
                        var info = measureInfo as EdgeDistanceInfo;

                        // Each of the two edges collects its own points and count.
                        HTuple resultRowDis1 = new HTuple();
                        HTuple resultColDis1 = new HTuple();
                        int index1 = 0;

                        HTuple resultRowDis2 = new HTuple();
                        HTuple resultColDis2 = new HTuple();
                        int index2 = 0;

                        string Polarity1 = info.PolarityType1 == PolarityType.黑到白 ? "positive" : "negative";
                        string _SelectType1 = info.SelectType1 == SelectType.第一个 ? "first" : "last";

                        // The first trained segment centre is moved into the current image.
                        affineTransform.AffineTransPixel(info.Row1, info.Column1, out double newR, out double newC);

                        double a = Math.Sin(info.Phi1);
                        double b = Math.Cos(info.Phi1);
                        // The segment runs Length11 to each side of the centre along (−sin Phi1,
                        // cos Phi1) in row and column. For example, centre (100,200), Phi1 = 0 and
                        // Length11 = 50 give the endpoints (100,250) and (100,150), a line of 101
                        // pixels.
                        double r1 = newR - a * info.Length11;
                        double c1 = newC + b * info.Length11;
                        double r2 = newR + a * info.Length11;
                        double c2 = newC - b * info.Length11;
                        HRegion measureReg = new HRegion();
                        measureReg.GenEmptyRegion();
                        measureReg.GenRegionLine(r1, c1, r2, c2);

                        HTuple mRows, mCols;
                        // Every pixel of that line becomes a candidate caliper centre.
                        measureReg.GetRegionPoints(out mRows, out mCols);

                        // The caliper turns 90 degrees across the segment, adding or subtracting
                        // π/2 so that, for Phi1 in (−π, π], the result lies in (−π/2, π/2]. For
                        // example, Phi1 = 0 gives π/2, and Phi1 = π/3 gives −π/6.
                        double p = info.Phi1;
                        if (info.Phi1 <= 0)
                            p += Math.PI / 2;
                        else
                            p -= Math.PI / 2;

                        int rowLeng = mRows.TupleLength();
                        // Only every fifth line pixel gets a caliper. A 101-pixel line uses
                        // indices 0, 5, …, 100, which makes 21 calipers.
                        for (int i = 0; i < rowLeng; i += 5)
                        {
                            //创建矩形测量对象
                            HMeasure measure = new HMeasure();
                            // Each caliper is Length12 long to each side, measured across the
                            // segment, and 5 pixels wide to each side.
                            measure.GenMeasureRectangle2(
                                mRows[i].D, // CenterR
                                mCols[i].D, // CenterC
                                p,  // Phi
                                info.Length12, // Length1
                                5, // Length2
                                width,
                                height,
                                "nearest_neighbor");

                            HTuple rows, cols, amps, intraDist;
                            //精确查找相应卡尺边缘点坐标
                            measure.MeasurePos(image,
                                1,           // 图像平滑参数1
                                info.ThreEdge1,          // 边缘灰度值阈值
                                Polarity1,    // 边缘变化方式
                                _SelectType1,        // 卡尺内包含多个边缘点时,提取最终的边缘点
                                out rows,           // 返回找到的符合条件的边缘点行坐标
                                out cols,           // 返回找到的符合条件的边缘点列坐标
                                out amps,           // 返回找到的符合条件的边缘点灰度梯度
                                out intraDist);     // 返回找到的符合条件的边缘点残差


                            // Only the first edge per caliper is kept. Calipers without an edge
                            // are skipped.
                            if (rows.TupleLength() > 0)
                            {
                                resultRowDis1[index1] = rows[0];
                                resultColDis1[index1] = cols[0];
                                index1++;
                            }

                            // The caliper is disposed each pass. The rows, cols, amps and
                            // intraDist tuples are not.
                            measure.Dispose();
                        }

                        measureReg.Dispose();


                        // The second edge uses its own polarity and edge-choice settings.
                        string Polarity2 = info.PolarityType2 == PolarityType.黑到白 ? "positive" : "negative";
                        string _SelectType2 = info.SelectType2 == SelectType.第一个 ? "first" : "last";

                        // The second segment is built the same way around the mapped (Row2,
                        // Column2), with angle Phi2 and half-length Length11. Its calipers are
                        // Length22 long to each side.
                        affineTransform.AffineTransPixel(info.Row2, info.Column2, out double newR2, out double newC2);

                        double a2 = Math.Sin(info.Phi2);
                        double b2 = Math.Cos(info.Phi2);
                        double r21 = newR2 - a2 * info.Length11;
                        double c21 = newC2 + b2 * info.Length11;
                        double r22 = newR2 + a2 * info.Length11;
                        double c22 = newC2 - b2 * info.Length11;
                        HRegion measure2Reg = new HRegion();
                        measure2Reg.GenEmptyRegion();
                        measure2Reg.GenRegionLine(r21, c21, r22, c22);

                        HTuple m2Rows, m2Cols;
                        measure2Reg.GetRegionPoints(out m2Rows, out m2Cols);

                        // Same perpendicular rule as for the first segment, applied to Phi2.
                        double p2 = info.Phi2;
                        if (info.Phi2 <= 0)
                            p2 += Math.PI / 2;
                        else
                            p2 -= Math.PI / 2;

                        int row2Leng = m2Rows.TupleLength();
                        for (int i = 0; i < row2Leng; i += 5)
                        {
                            //创建矩形测量对象
                            HMeasure measure = new HMeasure();
                            measure.GenMeasureRectangle2(
                                m2Rows[i].D, // CenterR
                                m2Cols[i].D, // CenterC
                                p2,  // Phi
                                info.Length22, // Length1
                                5, // Length2
                                width,
                                height,
                                "nearest_neighbor");

                            HTuple rows, cols, amps, intraDist;
                            //精确查找相应卡尺边缘点坐标
                            measure.MeasurePos(image,
                                1,           // 图像平滑参数1
                                info.ThreEdge2,          // 边缘灰度值阈值
                                Polarity2,    // 边缘变化方式
                                _SelectType2,        // 卡尺内包含多个边缘点时,提取最终的边缘点
                                out rows,           // 返回找到的符合条件的边缘点行坐标
                                out cols,           // 返回找到的符合条件的边缘点列坐标
                                out amps,           // 返回找到的符合条件的边缘点灰度梯度
                                out intraDist);     // 返回找到的符合条件的边缘点残差


                            if (rows.TupleLength() > 0)
                            {
                                resultRowDis2[index2] = rows[0];
                                resultColDis2[index2] = cols[0];
                                index2++;
                            }

                            measure.Dispose();
                        }

                        measure2Reg.Dispose();


                        // A line needs at least two points, so each side must have found two or
                        // more edges.
                        if (index1 >= 2 && index2 >= 2)
                        {
                            HXLDCont measureXld1 = new HXLDCont();
                            measureXld1.GenContourPolygonXld(resultRowDis1, resultColDis1);

                            HXLDCont measureXld2 = new HXLDCont();
                            measureXld2.GenContourPolygonXld(resultRowDis2, resultColDis2);

                            // Fits each point set with Tukey weighting, using all points and no
                            // clipped end points, with 5 iterations and clipping factor 2. The
                            // outputs are the segment endpoints and the line's normal and
                            // distance.
                            measureXld1.FitLineContourXld("tukey",
                                -1, 0, 5, 2,
                                out double rowBegin1, out double colBegin1,
                                out double rowEnd1, out double colEnd1,
                                out double Nr1, out double Nc1, out double Dist1);
                            measureXld2.FitLineContourXld("tukey",
                                -1, 0, 5, 2,
                                out double rowBegin2, out double colBegin2,
                                out double rowEnd2, out double colEnd2,
                                out double Nr2, out double Nc2, out double Dist2);

                            // Both fitted segments are stored as line regions for display, and
                            // measureData releases them in its Dispose.
                            HRegion Reg1 = new HRegion();
                            HRegion Reg2 = new HRegion();
                            Reg1.GenRegionLine(rowBegin1, colBegin1, rowEnd1, colEnd1);
                            Reg2.GenRegionLine(rowBegin2, colBegin2, rowEnd2, colEnd2);

                            measureData.HObjects.Add(Reg1);
                            measureData.HObjects.Add(Reg2);


                            // Returns the smallest and largest distance between the two fitted
                            // segments. The smallest is 0 if the segments cross.
                            HMisc.DistanceSl(rowBegin1, colBegin1,
                                rowEnd1, colEnd1,
                                rowBegin2, colBegin2,
                                rowEnd2, colEnd2,
                                out double MinDist,
                                out double MaxDist);


                            // The reported distance is the mean of the two, rounded to two
                            // decimals. For example, 10.2 and 10.6 give 10.4. For exactly parallel
                            // segments both values are equal.
                            double dis = Math.Round((MinDist + MaxDist) / 2, 2);

                            measureData.Data = dis;
                            measureData.Passed = measureData.Data >= measureData.ValueDown && measureData.Data <= measureData.ValueUp;

                            // Success is true as soon as both lines exist. The tolerance outcome
                            // is carried only by Passed and ErrMsg.
                            measureData.Success = true;
                            if (!measureData.Passed)
                            {
                                measureData.ErrMsg = "尺寸错误！";
                            }
                        }
                        else
                        {
                            // At least one side found fewer than two edge points.
                            measureData.ErrMsg = "边界未找到！";
                        }
                    }
                    else
                    {
                        measureData.ErrMsg = "模板未匹配到！";
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with a method prefix. The caller still receives the object with Id, Name
                // and bounds filled if the failure came after them.
                Client.SDK.Logger.LogError("MeasureEdgeDis:" + ex.ToString());
            }
            return measureData.Success;
        }

        /// <summary>
        /// Searches the image for one instance of the shape model, using the search settings in
        /// measureInfo.MatchData. It returns true when a match was found, with its row, column and
        /// angle (in radians) in single-element tuples.
        /// </summary>
        public bool FindModel(HImage image, HShapeModel shape, MeasureInfoBase measureInfo, out HTuple row, out HTuple column, out HTuple angle)
        {
            bool result = false;
            // The out tuples start empty, so they are valid even when the search throws or the
            // inputs are null.
            row = new HTuple();
            column = new HTuple();
            angle = new HTuple();
            HTuple score = new HTuple();
            try
            {
                if (image != null && shape != null)
                {
                    // A null measureInfo throws here, because only the image and the model are
                    // checked. The exception is logged and the result is false.
                    MatchInfo info = measureInfo.MatchData;                  

                    // Start and end angles are converted from degrees to radians, and MinScore is
                    // divided by 100. At most one match is returned, with least-squares subpixel
                    // refinement. NumLevels and Greediness are passed through unchanged.
                    image.FindShapeModel(shape
                        ,
                        new HTuple(info.AngleStart).TupleRad().D,
                        new HTuple(info.AngleEnd).TupleRad().D,
                        info.MinScore / 100,
                        1,            // 最大匹配1个目标
                        info.OverLap,           // 目标之间不重合
                        "least_squares",    // 亚像素匹配算法
                        info.NumLevels,          // 图像金字塔层数
                        info.Greediness,         // 匹配系数
                        out row,           // 返回匹配目标行坐标
                        out  column,           // 返回匹配目标列坐标
                        out angle,             // 返回匹配目标的角度
                        out score);            // 返回匹配得分

                    //当圆心行列坐标为空值时,说明模板匹配失败
                    if (row.TupleLength() > 0)
                    {
                        // An empty row tuple means no instance reached the minimum score.
                        result = true;
                    }

                    // Each call with non-null inputs writes the current image to image.bmp and the
                    // model to shape.shm in the working directory, overwriting the previous files.
                    image.WriteImage("bmp", 0, "image.bmp");
                    shape.WriteShapeModel("shape.shm");
                     
                    // Only the pose is used, so the score tuple is released here.
                    score.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The log prefix here reads MeasureEdgeDis even though the message comes from this
                // method.
                Client.SDK.Logger.LogError("MeasureEdgeDis:" + ex.ToString());
            }
            return result;
        }
    }
}
