/*
 * Joins a sequence of overlapping HALCON images into one mosaic, either left to right or top to
 * bottom. For each neighbouring pair it builds a shape model from long edge contours near the
 * overlapping border of the first image, finds that model in both images, turns the two poses into
 * a rigid transform and refits it as a projective matrix from sampled contour points. Once every
 * pair has added a matrix, the stack is mosaicked, cropped and stored in LineImage. Callers set
 * the inputs, run SpliceImage, then read SpliceDone, SpliceSuccess and SpliceMsg.
 */
using HalconDotNet;
using Sense.Algorithm.FSI;
using Sense.ProcessImage;
using System;

namespace Sense.ProcessImage
{
    public class LineSpliceMgr : IDisposable
    {
        /// <summary>
        /// Input stack of ImageNum images in splice order; SelectObj below addresses them 1-based.
        /// </summary>
        public HImage LineImages { get; set; }
        public HImage LineImage { get; set; }
        /// <summary>
        /// Width of the matching strip taken from the right side of each image in horizontal mode;
        /// ModelSizeHeight is the strip height at the bottom in vertical mode.
        /// </summary>
        public double ModelSizeWidth { get; set; } = 500;
        public double ModelSizeHeight { get; set; } = 250;
        /// <summary>
        /// Margin in pixels kept between the matching strip and the image borders.
        /// </summary>
        public double ModelSizeEdge { get; set; } = 20;
        /// <summary>
        /// Pixels trimmed from every side of the finished mosaic.
        /// </summary>
        public double CropSize { get; set; } = 5;
        /// <summary>
        /// Used in log lines and in the names of the model and result files, so managers writing at
        /// the same time keep separate files only when their values differ.
        /// </summary>
        public int RowIndex { get; set; } = 0;
        public int ImageNum { get; set; } = 2;
        public int LineImageWidth { get; set; }
        public int LineImageHeight { get; set; }
        public Boolean IsHorizontal { get; set; } = true;
        /// <summary>
        /// Set in the finally block on every path, including exceptions; SpliceSuccess turns true
        /// only when the mosaic is produced.
        /// </summary>
        public Boolean SpliceDone { get; set; } = false;
        public Boolean SpliceSuccess { get; set; } = false;
        /// <summary>
        /// Keeps this default text when no branch below records a reason.
        /// </summary>
        public String SpliceMsg { get; set; } = "其他";

        public void SpliceImage()
        {
            AppLog.Info($"单行拼接开始，RowIndex:{RowIndex}");
            try
            {
                // Any count other than ImageNum skips splicing and reports the mismatch.
                if (this.LineImages != null && this.LineImages.CountObj() == ImageNum)
                {
                    HTuple TupleF = new HTuple();
                    HTuple TupleT = new HTuple();

                    // Pairs neighbours as 1-based indices: with ImageNum = 3, TupleF = [1, 2] and
                    // TupleT = [2, 3], so iLength is 2. ImageNum of 1 yields no pairs, so nothing
                    // is spliced and SpliceSuccess stays false.
                    for (int i = 0; i < ImageNum; i++)
                    {
                        if (i < ImageNum - 1)
                        {
                            TupleF[i] = i + 1;
                            TupleT[i] = i + 2;
                        }
                    }

                    var iLength = TupleF.TupleLength();

                    HTuple homMatrices2D = new HTuple();
                    HTuple mosaicMatrices2D = new HTuple();
                    for (int i = 0; i < iLength; i++)
                    {
                        Int32 F = (Int32)(TupleF[i]);
                        Int32 T = (Int32)(TupleT[i]);

                        HImage ImageF = LineImages.SelectObj(F);
                        HImage ImageT = LineImages.SelectObj(T);

                        ImageF.GetImageSize(out var width, out var height);//获取图像长宽
                        double t1 = 0.0;
                        double t2 = 0.0;
                        double t3 = width;
                        double t4 = height;
                        // GenRectangle1 takes row1, col1, row2, col2. Horizontal mode uses a strip
                        // on the right of ImageF: for a 4096-wide image and the defaults, columns
                        // 3596 to 4076 and rows 20 to height-20. Vertical mode uses a strip at the
                        // bottom: for a 3072-high image, rows 2822 to 3052 across the width minus
                        // the margins.
                        if (IsHorizontal)
                        {
                            t1 = ModelSizeEdge;
                            t2 = width - ModelSizeWidth;
                            t3 = height - ModelSizeEdge;
                            t4 = width - ModelSizeEdge;
                        }
                        else
                        {
                            t1 = height - ModelSizeHeight;
                            t2 = ModelSizeEdge;
                            t3 = height - ModelSizeEdge;
                            t4 = width - ModelSizeEdge;
                        }
                        HRegion regionObj = new HRegion();
                        regionObj.GenEmptyRegion();
                        regionObj.GenRectangle1(t1, t2, t3, t4);
                        var reduceDomain = ImageF.ReduceDomain(regionObj);//将图像放入到选定区域

                        //创建ShapeModel
                        HXLDCont hxldContour = reduceDomain.EdgesSubPix("canny", 1, 10, 20);
                        // Only contours between 100 and 9999999 in length are kept as model
                        // material, so short edge fragments are dropped.
                        HXLDCont hxldContourSelect = hxldContour.SelectContoursXld("contour_length", 100, 9999999, -0.5, 0.5);

                        var count = hxldContourSelect.CountObj();
                        // Fewer than three long contours is too little structure for a model, and
                        // the pair is skipped with a message.
                        if (count > 2)
                        {
                            HShapeModel models = hxldContourSelect.CreateShapeModelXld("auto", -0.39, 0.79, "auto", "auto", "ignore_local_polarity", 5);

                            //保存Shape模板
                            models.WriteShapeModel(@"shapeModel" + RowIndex.ToString() + ".shm");
                            //匹配出图片中创建的模板
                            ImageF.FindShapeModel(models, -0.39, 0.79, 0.7, 1, 0.5, "least_squares", 0, 0.9, out var rowM, out var colM, out var angle, out var score);
                            // The pose found in ImageF (minimum score 0.7) is the source side of
                            // the rigid transform built below; with no match the pair is
                            // abandoned.
                            if (rowM.TupleLength() > 0)
                            {
                                HTuple pointFRow = new HTuple();
                                HTuple pointFCol = new HTuple();
                                // Samples every 30th point of each selected contour to build the
                                // correspondence set. Integer division drives the count: a
                                // 95-point contour gives time = 3, so j runs 0 and 1 and points 0
                                // and 30 are taken.
                                for (int num = 1; num <= count; num++)
                                {
                                    HXLDCont items = hxldContourSelect.SelectObj(num);
                                    items.GetContourXld(out var rowGet, out var colGet);
                                    var getTupleLength = rowGet.TupleLength();
                                    var maxNum = 30;
                                    var time = getTupleLength / maxNum;
                                    for (int j = 0; j < time - 1; j++)
                                    {
                                        // Each concatenation creates a new tuple, so the old one
                                        // is disposed and replaced.
                                        using (HDevDisposeHelper dh = new HDevDisposeHelper())
                                        {
                                            var pointFRow1 = pointFRow.TupleConcat(rowGet.TupleSelect(j * maxNum));
                                            pointFRow.Dispose();
                                            pointFRow = pointFRow1;
                                        }
                                        using (HDevDisposeHelper dh = new HDevDisposeHelper())
                                        {
                                            var pointFCol1 = pointFCol.TupleConcat(colGet.TupleSelect(j * maxNum));
                                            pointFCol.Dispose();
                                            pointFCol = pointFCol1;
                                        }
                                    }
                                    items.Dispose();
                                    rowGet.Dispose();
                                    colGet.Dispose();
                                }

                                // ImageT is searched with the looser minimum score 0.5.
                                ImageT.FindShapeModel(models, -0.39, 0.79, 0.5, 1, 0.5, "least_squares", 0, 0.9, out var rowM_1, out var colM_1, out var angle_1, out var score_1);
                                if (rowM_1.TupleLength() > 0)
                                {
                                    //获取匹配到的两个图像间的变换矩阵
                                    HHomMat2D hHomMat2D = new HHomMat2D();
                                    // Maps the ImageF match pose onto the ImageT match pose.
                                    hHomMat2D.VectorAngleToRigid(rowM, colM, angle, rowM_1, colM_1, angle_1);

                                    //将imageF内识别出来的轮廓点转换到ImageT内，以这两组坐标点构成Vector
                                    HTuple rowTransPointsF = new HTuple();
                                    HTuple colTransPointsF = new HTuple();
                                    HOperatorSet.AffineTransPoint2d(hHomMat2D, pointFRow, pointFCol, out rowTransPointsF, out colTransPointsF);

                                    //计算投影转换矩阵
                                    HTuple homMat2D = new HTuple();
                                    HTuple estimationError = new HTuple();
                                    homMat2D.Dispose();
                                    estimationError.Dispose();
                                    // The point pairs are related by the rigid transform, and the
                                    // projective fit turns them into the 3x3 form that
                                    // GenProjectiveMosaic takes.
                                    HOperatorSet.VectorToProjHomMat2d(pointFRow, pointFCol, rowTransPointsF, colTransPointsF, "normalized_dlt", new HTuple(), new HTuple(), new HTuple(), new HTuple(), new HTuple(), new HTuple(), out homMat2D, out estimationError);

                                    using (HDevDisposeHelper dh = new HDevDisposeHelper())
                                    {
                                        // Appends this pair's 9 values; matrices stay in pair
                                        // order so they line up with TupleF and TupleT.
                                        var homMatrices2DNew = homMatrices2D.TupleConcat(homMat2D);
                                        homMatrices2D.Dispose();
                                        homMatrices2D = homMatrices2DNew;
                                    }

                                    // True only after every pair has appended its matrix, so the
                                    // mosaic is built once, in the last iteration; with ImageNum =
                                    // 3 it needs 18 values. A pair that failed earlier leaves the
                                    // count short and SpliceSuccess false.
                                    if (homMatrices2D.TupleLength() == iLength * 9)
                                    {
                                        HObject imageMosaic = new HObject();
                                        imageMosaic.Dispose();
                                        // Uses image 2 as the reference frame of the mosaic and
                                        // returns the per-image mosaic matrices in
                                        // mosaicMatrices2D.
                                        HOperatorSet.GenProjectiveMosaic(LineImages, out imageMosaic, 2, TupleF, TupleT, homMatrices2D, "default", "false", out mosaicMatrices2D);
                                        HOperatorSet.GetImageSize(imageMosaic, out var mosaicWidth, out var mosaicHeight);
                                        HObject imageCrop = null;
                                        // Trims CropSize from every side: with an 8000 x 3072
                                        // mosaic and CropSize 5, rows 5 to 3067 and columns 5 to
                                        // 7995 remain.
                                        HOperatorSet.CropRectangle1(imageMosaic, out imageCrop, CropSize, CropSize, mosaicHeight[0] - CropSize, mosaicWidth[0] - CropSize);

                                        LineImage = new HImage(imageCrop);
                                        LineImage.GetImageSize(out var width1, out var height1);
                                        // Records the mosaic size before cropping, not the size of
                                        // LineImage.
                                        LineImageWidth = (Int32)mosaicWidth;
                                        LineImageHeight = (Int32)mosaicHeight;
                                        SpliceSuccess = true;
                                        // Writes the row result into the working directory, named
                                        // by RowIndex.
                                        LineImage.WriteImage("bmp", 0, $"LineImage_{RowIndex}.bmp");
                                        imageMosaic.Dispose();
                                    }
                                }
                                else
                                {
                                    SpliceMsg = $"ImageT内未匹配到创建的模板! T = {T}";
                                }
                            }
                            else
                            {
                                SpliceMsg = $"ImageF内未匹配到创建的模板! F = {F}";
                            }
                            models.Dispose();
                        }
                        else
                        {
                            SpliceMsg = $"在ImageF中未获取到可作为模板的轮廓! F = {F}";
                        }
                        // Releases the per-pair images, region and contours whatever the match
                        // outcome.
                        ImageF.Dispose();
                        ImageT.Dispose();
                        regionObj.Dispose();
                        reduceDomain.Dispose();
                        hxldContour.Dispose();
                        hxldContourSelect.Dispose();
                    }
                }
                else
                {
                    SpliceDone = true;
                    SpliceMsg = $"单行图片集为空或数量不匹配,ImageNum={ImageNum}";
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
                // Any error stops the remaining pairs, and its message becomes SpliceMsg.
                SpliceMsg = ex.Message;
            }
            finally
            {
                // Pollers waiting on SpliceDone, such as SpliceImagePlus.SpliceAll, stop waiting
                // even after an exception.
                SpliceDone = true;
            }
            AppLog.Info($"单行拼接结束，RowIndex:{RowIndex},SpliceSuccess:{SpliceSuccess},SpliceMsg:{SpliceMsg}");
        }

        /// <summary>
        /// Releases both the input stack and the spliced result, so LineImage must not be used
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            LineImage?.Dispose();
            LineImage = null;
            LineImages?.Dispose();
            LineImages = null;
        }
    }
}
