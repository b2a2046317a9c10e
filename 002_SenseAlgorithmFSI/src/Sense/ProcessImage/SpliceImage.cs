/*
 * Builds one die image from nine camera tiles laid out 3 × 3, numbered 1 to 9 row by row with tile
 * 5 in the middle, using HALCON shape matching. For each neighbouring tile pair in the from/to
 * table, a template is either read from .shm/.tup files or created from the crop images on disk.
 * At splice time the template is found in both tiles, its stored contour points are mapped into
 * each tile, and a projective matrix between the two point sets is estimated. GenProjectiveMosaic
 * then merges the tiles in tile 5's frame. Everything is static and shared, so spliceModelParms
 * must be filled by init, ReadSpliceModelParms or CreateSpliceModels before SpliceImages runs, and
 * CropFullDie dereferences cropModelParm. Raw tiles are cut, spliced and cropped to die size, then
 * optionally saved as bmp or returned as bytes.
 */
using HalconDotNet;
using Sense.Client.SDK;
using Sense.Algorithm.FSI;
using System;
using System.Collections.Generic;
using System.IO;

namespace Sense.ProcessImage
{
    /// <summary>
    /// All fields and properties are static, so every instance shares the same paths, sizes and
    /// templates; templates loaded through one instance are the ones every other instance splices
    /// with.
    /// </summary>
    public class SpliceImage 
    {
        #region 字段及属性
        /// <summary>
        /// Used as a folder name in modelParmPath, modelImagePath, dieSavePath and meanImagePath.
        /// Those paths are built once by the static initializers, so assigning LedType or WaferID
        /// later does not change them.
        /// </summary>
        public static string LedType = "3a09fa8a-b688-8a1d-f4e2-ea5b339dd0cc";
        public static string WaferID = "Wafer01";

        /// <summary>
        /// Depends on AppCfg.BasePath as it stands when the type is first initialised; the Crop and
        /// Splice model folders below are derived from it.
        /// </summary>
        public static string modelParmPath = Path.Combine(AppCfg.BasePath, LedType, "Splice");
        public static string modelImagePath = $@"D:\AOI\Jobs\{LedType}\ModelImages\SpliceImage";
        public static string nineRawImagesPath = modelImagePath + @"//Raw";
        public static string nineCropedImagesPath = modelImagePath + @"//Crop";

        public static string cropModelPath = modelParmPath + @"//Crop";
        public static string spliceModelPath = modelParmPath + @"//Splice";

        public static string testPath = @"D:\AOI\test";
        /// <summary>
        /// Per-wafer output folder; WriteFullDieImage creates it on demand and stores one bmp per
        /// die there.
        /// </summary>
        public static string dieSavePath = @"D:\AOI\Images\" + LedType + @"\" + WaferID + @"\FullDie";
        public static string meanImagePath = $@"D:\AOI\Jobs\{LedType}\ModelImages\GoldenSample\mean.bmp";

        public static ModelParms cropModelParm { get; set; }
        public static ModelParms[] spliceModelParms { get; set; }

        /// <summary>
        /// Size of one raw camera frame; SpliceNineImagesOnline converts each incoming byte array
        /// at this size, and the raw crop in SpliceNineImages reaches imageHeight × imageWidth.
        /// </summary>
        public static int imageWidth = 4096;
        public static int imageHeight = 3072;

        /// <summary>
        /// Expected size of each crop tile; GetFindSpliceModelRegionSize places its search windows
        /// with these numbers, e.g. half of 3400 is the 1700 column edge used for pairs 1→2, 4→5
        /// and 7→8.
        /// </summary>
        public static int cropWidth = 3400;
        public static int cropHeight = 3040;
        /// <summary>
        /// Top-left corner of the raw-tile crop; with both at zero the crop starts at the frame
        /// origin.
        /// </summary>
        public static int cropEdgeRow = 0;
        public static int cropEdgeCol = 0;  //全图开始的相对坐标

        /// <summary>
        /// Margin kept away from a tile's border when cutting template strips. Five times it (100
        /// px) is the extra depth added to each search window in GetFindSpliceModelRegionSize.
        /// </summary>
        public static int offsetRow = 20;
        public static int offsetCol = 20;
        /// <summary>
        /// Assumed overlap between neighbouring tiles, in rows for vertical pairs and columns for
        /// horizontal ones. It sets the template strip depth and the search window depth, and half
        /// of it is the minimum contour length accepted when building a template.
        /// </summary>
        public static int overlapRow = 200;
        public static int overlapCol = 700;  //重叠

        /// <summary>
        /// Final die size. CropFullDie keeps dieHeight / 2 and dieWidth / 2 around the found
        /// centre, and the default byte buffer in SpliceNineImagesOnline is 5520 × 5200 =
        /// 28,704,000 bytes.
        /// </summary>
        public static int dieWidth = 5520;
        public static int dieHeight = 5200;  //裁剪拼接后，芯片图像大小

        public static int cropOffsetRow = 7;
        public static int cropOffsetCol = 5; //crop后的图像，相对全局开始坐标

        /// <summary>
        /// 5530 × 5210; SpliceNineImages cuts the mosaic from (1,1) to (5210,5530), which is ten
        /// pixels more each way than the die size.
        /// </summary>
        public static int cropDieWidth = dieWidth + 10;
        public static int cropDieHeight = dieHeight + 10;

        /// <summary>
        /// Pair table for the mosaic, using 1-based tile numbers: the horizontal neighbours of each
        /// tile row (1→2, 2→3, 4→5, 5→6, 7→8, 8→9), then the middle column's vertical ones (2→5,
        /// 5→8), which link the three rows through the start tile 5. These are the eight pairs
        /// CreateSpliceModels builds templates for.
        /// Entry i must line up with spliceModelParms[i] and with homMatsNoWarp[i].
        /// </summary>
        public static int[] from = { 1, 2, 4, 5, 7, 8, 2, 5 };
        public static int[] to = { 2, 3, 5, 6, 8, 9, 5, 8 };
        /// <summary>
        /// Eight, the number of pairs; spliceModelParms and the homography arrays are sized by it.
        /// </summary>
        public static int modelNum = from.Length;
        /// <summary>
        /// While false, CropFullDie searches a fixed rectangle at the centre of the mosaic.
        /// </summary>
        public static bool isFindModelRegionDynamic = false;

        /// <summary>
        /// Template data for one tile pair. ModelCenter is the row, column and angle of the
        /// template found again in the tile it was cut from. ContourPointsRows and
        /// ContourPointsCols are points sampled from the template contours in that same tile's
        /// coordinates, so a rigid transform from ModelCenter to any later match moves them onto
        /// that match.
        /// </summary>
        public class ModelParms
        {
            public HTuple ModelCenter { get; set; }
            public HXLDCont ModelCont { get; set; }
            public HTuple ContourPointsRows { get; set; }
            public HTuple ContourPointsCols { get; set; }
            public HShapeModel ModelID { get; set; } = new HShapeModel();
        }

        /// <summary>
        /// Search range for splicing and die cropping, ±0.003 rad, far narrower than the roughly
        /// -0.39 to +0.40 rad range the templates are created and first matched with.
        /// </summary>
        public static double angle = 0.003;
        public static double angleStart = -angle;
        public static double angleExtent = 2 * angle;
        #endregion

        #region Init
        // 1、1_2 和 2_3 需要保证正确(shm、tup)
        public bool init(string ledType,out string info)
        {
            // Only the presence of 1_2shape.shm decides between reading and creating. The other
            // seven pairs are checked one by one in ReadSpliceModelParm, which logs each missing
            // set and returns a ModelParms without template data for it.
            bool result = false;
            info = string.Empty;
            try
            {
                if (File.Exists(spliceModelPath + @"//1_2shape.shm"))
                {
                    spliceModelParms = ReadSpliceModelParms();
                    info = $"图像拼接初始化，完成：读取 SpliceModel";
                    Console.WriteLine(info);
                    Logger.LogInfo(info);
                }
                else
                {
                    // With an empty array the raw-crop loop in CreateSpliceModels does nothing,
                    // and the templates come only from the crop images in nineCropedImagesPath.
                    HImage[] images = new HImage[0];
                    spliceModelParms = CreateSpliceModels(images);
                    info = $"图像拼接初始化：创建：读取 SpliceModel";
                    Console.WriteLine(info);
                    Logger.LogInfo(info);
                }

                // True means no exception escaped; it does not mean all eight templates were found
                // or read.
                result = true;
            }
            catch (Exception ex)
            {
                // Any exception from reading or creating lands here; spliceModelParms then keeps
                // whatever was assigned before the throw.
                info = $"图像拼接初始化：失败:{ex.ToString()}";
                Logger.LogError(info);
                Console.WriteLine(info);
            } 
            return result;
        }

        #endregion

        #region 创建拼接模板
        //读取同一个产品 9张原图，并裁剪后，得到 ModelParms 参数
        public ModelParms[] CreateSpliceModels(HImage[] originImages)
        {
            // One slot per entry of the from/to pair table; each result is stored in the slot of
            // its pair, whose name (from `number`) is also the one written to disk.
            spliceModelParms = new ModelParms[modelNum];
            for (int i = 0; i < originImages.Length; i++)
                originImages[i] = originImages[i].CropRectangle1(cropEdgeRow, cropEdgeCol, imageHeight - cropEdgeRow, imageWidth - cropEdgeCol);
            // Tile number k + 1 is taken to be array index k. Within a tile row i, the middle
            // tile, index i * 3 + 1 (tiles 2, 5, 8), is the only image templates are cut from.
            HImage[] nineImages = HalconTypeHelper.ImagesFile2HImages(nineCropedImagesPath);
            // Row i yields the pairs (i*3+1)_(i*3+2) from the middle tile's left strip and
            // (i*3+2)_(i*3+3) from its right strip. For example, row 0 gives 1_2 from tile 2's
            // left edge and 2_3 from its right edge.
            for (int i = 0; i < 3; i++)
            {
                HImage findModelImage = nineImages[i * 3 + 1];//原图尺寸：cropWidth * cropHeight 3400 3040
                findModelImage.GetImageSize(out int findModelImageW, out int findModelImageH);
                // Corners (row1, col1, row2, col2) of four strips in a 3400 × 3040 tile. Rows:
                // 20,20,20,2820 to 3020,3020,220,3020. Columns: 20,2680,20,20 to
                // 720,3380,3380,3380. These are the left, right, top and bottom strips, each 700
                // or 200 deep and kept 20 px from the border.
                int[] cropTableRow = { offsetRow, offsetRow, offsetRow, findModelImageH - offsetRow - overlapRow };
                int[] cropHeightRow = { findModelImageH - offsetRow, findModelImageH - offsetRow, offsetRow + overlapRow, findModelImageH - offsetRow };
                int[] cropTableCol = { offsetCol, findModelImageW - offsetCol - overlapCol, offsetCol, offsetCol };
                int[] cropWidthCol = { offsetCol + overlapCol, findModelImageW - offsetCol, findModelImageW - offsetCol, findModelImageW - offsetCol };

                // Rows 0 and 2 use only the left and right strips. Row 1 adds the top and bottom
                // strips for the vertical pairs, giving 2 + 4 + 2 = 8 = modelNum templates.
                int cropNum = 2;
                if (i == 1) cropNum = 4;
                for (int j = 0; j < cropNum; j++)
                {
                    string number;
                    int overlap;

                    if (i == 1 && j > 1)
                    {
                        // j = 2 gives "2_5" (top strip of tile 5) and j = 3 gives "5_8" (bottom
                        // strip), both with the 200-row overlap.
                        number = $"{2 + (j - 2) * 3}_{5 + (j - 2) * 3}";
                        overlap = overlapRow;
                    }
                    else
                    {
                        // For example, i = 2 and j = 1 gives "8_9"; the horizontal pairs use the
                        // 700-column overlap.
                        number = (i * 3 + 1 + j).ToString() + "_" + (i * 3 + 2 + j).ToString(); //i=0、j=0 --> 1_2.shm
                        overlap = overlapCol;
                        // For the middle row's horizontal pairs the overlap drops to 70, so
                        // contours need only 35 px length instead of 350 to be kept.
                        if (i == 1 && j < 2)
                            overlap = overlapCol / 10;
                    }

                    //限定重叠区域的图像域
                    HImage imageCrop1 = findModelImage.Rectangle1Domain(cropTableRow[j], cropTableCol[j], cropHeightRow[j], cropWidthCol[j]);

                    //提取轮廓
                    HXLDCont imageCropCont1 = imageCrop1.EdgesSubPix("canny", 1, 20, 40);
                    //对轮廓进一步筛选，长度超过重叠区的一半即可
                    HXLDCont halfContours = imageCropCont1.SelectContoursXld("contour_length", overlap / 2, 10000000, -0.5, 0.5);
                    //获取轮廓的数量
                    int halfContoursNum = halfContours.CountObj();
                    // Starts as an empty object so each kept contour can be appended with
                    // ConcatObj.
                    HXLDCont ContoursConCat = new HXLDCont();
                    ContoursConCat.GenEmptyObj();
                    HXLDCont ContoursSplit = new HXLDCont();
                    HTuple ContourPointsRows = new HTuple();
                    HTuple ContourPointsCols = new HTuple();
                    // Only odd positions 1, 3, 5 … are kept, so every second selected contour is
                    // dropped. Each kept contour adds ten points, giving 10 × n sample points for
                    // n kept contours, in the same order as the contours in ContoursConCat.
                    for (int m = 1; m <= halfContoursNum; m++)
                    {
                        //取上下两个轮廓
                        if (m % 2 == 1)
                        {
                            ContoursSplit = halfContours.SelectObj(m);  //SelectObj，取轮廓，下标从 1 开始

                            //获取轮廓点的坐标
                            ContoursSplit.GetContourXld(out HTuple Rows, out HTuple Cols);

                            //从轮廓中取10个点，用于find模板的轮廓点的坐标
                            int pointNum = 10;
                            // Integer division sets the step. A contour of 57 points gives
                            // interval 5 and indices 0, 5, …, 45; one with fewer than ten points
                            // gives interval 0 and repeats its first point.
                            int interval = Rows.Length / pointNum;
                            for (int k = 0; k <= pointNum - 1; k++)
                            {
                                ContourPointsRows = ContourPointsRows.TupleConcat(Rows[interval * k]);
                                ContourPointsCols = ContourPointsCols.TupleConcat(Cols[interval * k]);
                            }

                            //将两个轮廓concat起来
                            ContoursConCat = ContoursConCat.ConcatObj(ContoursSplit);
                        }

                    }

                    //利用轮廓创建find模板
                    HTuple autoParam = new HTuple("auto");
                    // The template is built from the kept contours only, with automatic pyramid
                    // levels, angle step and optimisation, local polarity ignored and minimum
                    // contrast 5.
                    HShapeModel shapeModel = ContoursConCat
                        .CreateShapeModelXld(autoParam, -0.39,//AngleStart: 约 -22°
                                                    0.79,//AngleExtent: 约 45度
                                                    autoParam,//AngleStep
                                                    autoParam,//Optimization
                                                    "ignore_local_polarity", 5
                        );

                    //加大范围，限定拼接区域的图像域
                    HImage imageFineCrop1 = findModelImage.Rectangle1Domain(cropTableRow[j] - offsetRow, cropTableCol[j] - offsetCol,
                            cropHeightRow[j] + offsetRow, cropWidthCol[j] + offsetCol);

                    //寻找拼接图像的模板，得到模板中心 row 和 column
                    double cLevel = 0.5;//图像上模板与原图的相似度
                    // The template is searched in the same tile, inside its strip widened by the
                    // margin on each side; strip 0, for example, becomes rows 0 to 3040 and
                    // columns 0 to 740. At most one match is accepted, at score 0.5 or better, and
                    // its pose becomes the reference stored in ModelCenter. The local angle here
                    // hides the static field of the same name.
                    imageFineCrop1.FindShapeModel(shapeModel
                                                , -0.39, 0.79
                                                , cLevel, 1, 0.5, "least_squares_very_high", 0, 0.9
                                                , out HTuple row, out HTuple column, out HTuple angle, out HTuple score);

                    // If no match is found, that pair's slot stays null and no files are written
                    // for it.
                    if (score.Length == 1)
                    {
                        ModelParms model = new ModelParms();
                        model.ModelID = shapeModel;
                        // Stored as [row, column, angle]; GenSpliceHomMat2D reads entries 0, 1 and
                        // 2 in this order.
                        model.ModelCenter = row.TupleConcat(column).TupleConcat(angle);
                        model.ContourPointsRows = ContourPointsRows;
                        model.ContourPointsCols = ContourPointsCols;

                        // The slot of this pair in the from/to table: 1_2..8_9 are 0..5, 2_5 and 5_8 are 6 and 7.
                        spliceModelParms[i == 1 && j > 1 ? j + 4 : i * 2 + j] = model;
                        // 保持到文件：.shm 、tup
                        if (!Directory.Exists(spliceModelPath))
                            Directory.CreateDirectory(spliceModelPath);
                        // Writes "<from>_<to>shape.shm", "center.tup", "row.tup" and "col.tup",
                        // the names ReadSpliceModelParm looks for; "1_2shape.shm" is the file init
                        // tests.
                        string savepath = spliceModelPath + @"//" + number;
                        model.ModelID.WriteShapeModel(savepath + "shape.shm");
                        model.ModelCenter.WriteTuple(savepath + "center.tup");
                        model.ContourPointsRows.WriteTuple(savepath + "row.tup");
                        model.ContourPointsCols.WriteTuple(savepath + "col.tup");
                    }
                }   //循环 crop 需要拼接的位置

            }     //循环 9张原图 [i * 3 + j]
            return spliceModelParms;
        }

        /// <summary>
        /// All four files must exist. Otherwise the pair is logged and a ModelParms comes back with
        /// a fresh, unread ModelID and null tuples. An exception after some assignments returns the
        /// partly filled object.
        /// </summary>
        public ModelParms ReadSpliceModelParm(int from, int to)
        {
            ModelParms model = new ModelParms();
            try
            {
                string path = spliceModelPath + @"//" + from.ToString() + "_" + to.ToString();
                if (File.Exists(path + "shape.shm") && File.Exists(path + "center.tup") && File.Exists(path + "row.tup") && File.Exists(path + "col.tup"))
                {
                    HShapeModel hShapeModel = new HShapeModel();
                    hShapeModel.ReadShapeModel(path + "shape.shm");
                    model.ModelID=  hShapeModel;
                    model.ModelCenter = HMisc.ReadTuple(path + "center.tup");
                    model.ContourPointsRows = HMisc.ReadTuple(path + "row.tup");
                    model.ContourPointsCols = HMisc.ReadTuple(path + "col.tup");
                }
                else
                {
                    Logger.LogInfo($"SpliceImage 读取拼接模板参数 错误：{from},{to} 个模板文件不存在");
                    Console.WriteLine( $"SpliceImage 读取拼接模板参数 错误：{from},{to} 个模板文件不存在");
                }
            }

            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                Console.WriteLine($"SpliceImage 读取拼接模板参数 异常"+ex.ToString());
            }
            return model;
        }
        /// <summary>
        /// Slot i is read from the files of pair from[i]_to[i], which keeps the array aligned with
        /// the pair table. An exception stops the loop, leaving later slots null.
        /// </summary>
        public ModelParms[] ReadSpliceModelParms()
        {
            spliceModelParms = new ModelParms[modelNum];
            try
            {
                for (int i = 0; i < modelNum; i++)
                {
                    int from = SpliceImage.from[i];
                    int to = SpliceImage.to[i];
                    spliceModelParms[i] = ReadSpliceModelParm(from,to);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                Console.WriteLine( $"SpliceImage 读取所有图像拼接模板参数 异常" );
            }
            return spliceModelParms;
        }

        #endregion

        #region 9张crop图，拼接成 imageSpliced
        /// <summary>
        /// Expects the nine crop tiles in tile order, index k holding tile k + 1. For each pair i
        /// it computes a matrix from the from-tile to the to-tile with spliceModelParms[i], then
        /// builds the mosaic in tile 5's frame. On an exception the returned HImage is the empty
        /// one created at the start.
        /// </summary>
        public HImage SpliceImages(HImage[] nineCropedImages)
        {
            HImage imageProjectiveMosaic = new HImage();
            HImage nineImages = new HImage();
            HHomMat2D spliceHomMat2D = new HHomMat2D();
            HHomMat2D[] homMatsNoWarp = new HHomMat2D[modelNum];
            HHomMat2D[] homMats2DSplice = new HHomMat2D[modelNum];
            HTuple from = new HTuple(SpliceImage.from);
            HTuple to = new HTuple(SpliceImage.to);

            try
            {
                // Joins the tiles into one image object; the 1-based numbers in from and to
                // address positions in this object.
                nineImages = HalconTypeHelper.HImages2HImage(nineCropedImages);
                for (int i = 0; i < modelNum; i++)
                {
                    int fromIndex = (int)from[i];
                    int toIndex = (int)to[i];

                    // The 1-based tile numbers are turned into array indices here. Slot i of
                    // spliceModelParms must belong to pair i, or the wrong template is searched.
                    spliceHomMat2D = GenSpliceHomMat2D(nineCropedImages[fromIndex - 1], nineCropedImages[toIndex - 1],
                        fromIndex, toIndex, spliceModelParms[i]);
                    homMatsNoWarp[i] = spliceHomMat2D;
                }
                // Start image 5, default stacking order, and image domains not transformed; the
                // output matrices relative to tile 5 are dropped in the finally block.
                imageProjectiveMosaic = nineImages.GenProjectiveMosaic(5, from, to, homMatsNoWarp,
                                                                        "default", "false", out homMats2DSplice);//归一化的累积单应矩阵
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                Console.WriteLine($"SpliceImage N张裁剪图拼接 异常：" +ex.ToString());
            }
            finally
            {

                spliceHomMat2D = null;
                homMatsNoWarp = null;
                homMats2DSplice = null;

                nineImages.Dispose();
                from.Dispose();
                to.Dispose();
            }
            return imageProjectiveMosaic;
        }

        //获取拼接的仿射变换矩阵
        public HHomMat2D GenSpliceHomMat2D(HImage imageF,HImage imageT,int fromIndex, int toIndex,ModelParms modelParms)
        {
            // Returned even when a match fails or an exception occurs, in which case no
            // point-based estimate has been written into it.
            HHomMat2D projMatrix = new HHomMat2D();
            HHomMat2D centerToSourceMatrix = new HHomMat2D();
            HHomMat2D centerToTargetMatrix = new HHomMat2D();
            HTuple emptyCovariance = new HTuple();

            //find模板结果
            HTuple row1 = new HTuple();
            HTuple column1 = new HTuple();
            HTuple angle1 = new HTuple();
            HTuple score1 = new HTuple();
            //find模板结果
            HTuple row2 = new HTuple();
            HTuple column2 = new HTuple();
            HTuple angle2 = new HTuple();
            HTuple score2 = new HTuple();

            HTuple spliceTransformRow1 = new HTuple();
            HTuple spliceTransformColumn1 = new HTuple();
            HTuple spliceTransformRow2 = new HTuple();
            HTuple spliceTransformColumn2 = new HTuple();

            List<HTuple> regionSizes = new List<HTuple>(4);
            HImage imageModel1 = new HImage();
            HImage imageModel2 = new HImage();
            try
            {
                // Four tuples, row1, col1, row2 and col2, each with two entries: [0] for the
                // search window in the from-tile and [1] for the window in the to-tile.
                regionSizes = GetFindSpliceModelRegionSize(fromIndex, toIndex);
                imageModel1 = imageF.Rectangle1Domain(regionSizes[0][0].I, regionSizes[1][0].I, regionSizes[2][0].I, regionSizes[3][0].I);
                imageModel1.FindShapeModel(modelParms.ModelID,
                    angleStart, angleExtent, 0.5, 1, 0.5, "least_squares_very_high", 0, 0.9,
                    out row1, out column1, out angle1, out score1);

                imageModel2 = imageT.Rectangle1Domain(regionSizes[0][1].I, regionSizes[1][1].I, regionSizes[2][1].I, regionSizes[3][1].I);
                imageModel2.FindShapeModel(modelParms.ModelID,
                    angleStart, angleExtent, 0.5, 1, 0.5, "least_squares_very_high", 0, 0.9,
                    out row2, out column2, out angle2, out score2);


                //计算ModelMat2d
                if (score1.Length == 1 && score2.Length == 1)
                {
                    // Rigid transform from the reference pose to the match in the from-tile.
                    // Applying it to the stored contour points gives their positions in that tile,
                    // point k in both tiles being the same template point.
                    centerToSourceMatrix.VectorAngleToRigid(modelParms.ModelCenter[0], modelParms.ModelCenter[1]
                        , modelParms.ModelCenter[2], row1, column1, angle1);
                    centerToSourceMatrix.AffineTransPixel(modelParms.ContourPointsRows, modelParms.ContourPointsCols
                        , out spliceTransformRow1, out spliceTransformColumn1);

                    centerToTargetMatrix.VectorAngleToRigid(modelParms.ModelCenter[0], modelParms.ModelCenter[1]
                        , modelParms.ModelCenter[2], row2, column2, angle2);

                    centerToTargetMatrix.AffineTransPixel(modelParms.ContourPointsRows, modelParms.ContourPointsCols
                        , out spliceTransformRow2, out spliceTransformColumn2);

                    // Projective estimate from the matched point pairs with the normalized DLT
                    // method and no covariance data; it needs at least four pairs, and each kept
                    // contour supplies ten. The result maps from-tile coordinates to to-tile
                    // coordinates.
                    projMatrix.VectorToProjHomMat2d(spliceTransformRow1, spliceTransformColumn1, spliceTransformRow2, spliceTransformColumn2
                        , "normalized_dlt", emptyCovariance, emptyCovariance, emptyCovariance, emptyCovariance, emptyCovariance, emptyCovariance);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                Console.WriteLine($"SpliceImage 计算两张图拼接的仿射变换矩阵{fromIndex},{toIndex} 异常：" + ex.ToString());
            }
            finally
            {
                centerToSourceMatrix = null;
                centerToTargetMatrix = null;

                emptyCovariance.Dispose();

                row1.Dispose();
                column1.Dispose();
                angle1.Dispose();
                score1.Dispose();

                row2.Dispose();
                column2.Dispose();
                angle2.Dispose();
                score2.Dispose();

                spliceTransformRow1.Dispose();
                spliceTransformColumn1.Dispose();
                spliceTransformRow2.Dispose();
                spliceTransformColumn2.Dispose();

                regionSizes.Clear();
                imageModel1.Dispose();
                imageModel2.Dispose();
            }

            return projMatrix;
        }

        /// <summary>
        /// Horizontal pairs differ by 1 and vertical pairs by 3; any other difference leaves all
        /// four tuples empty. The returned windows use the crop size, not the actual image size.
        /// </summary>
        public List<HTuple> GetFindSpliceModelRegionSize(int fromIndex, int toIndex)
        {
            List<HTuple> regionSizes = new List<HTuple>(4);
            HTuple cropTableRow = new HTuple();
            HTuple cropTableCol = new HTuple();
            HTuple cropHeightRow = new HTuple();
            HTuple cropWidthCol = new HTuple();
            try
            {

                int colEnd, rowEnd;
                // Horizontal neighbours. By default colEnd = 1700, so the source search columns run
                // 900..1700 (1700 - 700 - 100), and the target columns run 0..800. Both tiles of a
                // row lie at the same height and the templates' strips span it, so every row is
                // searched over the full height of 3040.
                if (toIndex - fromIndex == 1)
                {
                    colEnd = cropWidth / 2;
                    rowEnd = cropHeight;

                    // Pairs starting at tiles 2, 5 or 8 move the from-tile window to the right
                    // edge, columns 2600 to 3400, while pairs starting at 1, 4 or 7 keep 1700 as
                    // the window's right edge.
                    if (fromIndex % 3 == 2)
                        colEnd = cropWidth;

                    cropTableRow = new HTuple(new int[] { 0, 0 });
                    cropHeightRow = new HTuple(new int[] { rowEnd, rowEnd });
                    cropTableCol = new HTuple(new int[] { colEnd - overlapCol - offsetCol * 5, 0 });
                    cropWidthCol = new HTuple(new int[] { colEnd, overlapCol + offsetCol * 5 });
                }

                // Vertical pairs search full-width windows. For 5→8 the from-tile rows run 2740 to
                // 3040 (3040 − 200 − 100) and the to-tile rows run 0 to 300.
                if (toIndex - fromIndex == 3)
                {
                    colEnd = cropWidth;
                    rowEnd = cropHeight;

                    // For 2→5 the from-tile window ends at row 1520, giving rows 1220 to 1520 in
                    // tile 2.
                    if (fromIndex == 2)
                        rowEnd = cropHeight / 2;

                    cropTableRow = new HTuple(new int[] { rowEnd - overlapRow - offsetRow * 5, 0 });
                    cropHeightRow = new HTuple(new int[] { rowEnd, overlapRow + offsetRow * 5 });
                    cropTableCol = new HTuple(new int[] { 0, 0 });
                    cropWidthCol = new HTuple(new int[] { colEnd, colEnd });
                }

                regionSizes.Add(cropTableRow);
                regionSizes.Add(cropTableCol);
                regionSizes.Add(cropHeightRow);
                regionSizes.Add(cropWidthCol);

            }
            catch (Exception Ex)
            {
                Logger.LogError(Ex.ToString());
                Console.WriteLine("SpliceImage 本地：9张图像裁剪 异常："+ Ex.ToString());
            }
            finally
            {
                cropTableRow.Dispose();
                cropHeightRow.Dispose();
                cropTableCol.Dispose();
                cropWidthCol.Dispose();
            }
            return regionSizes;

        }

        //通过read模板裁剪还原尺寸
        public HImage CropFullDie(HImage fullImage)
        {
            HImage resultImage = new HImage();
            HRegion ReadModelRegion = new HRegion();
            HImage readModelImage = new HImage();
            HTuple readModelCenterRow = new HTuple();
            HTuple readModelCenterCol = new HTuple();
            HTuple readModelCenterAngle = new HTuple();
            HTuple readModelCenterScore = new HTuple();
            try
            {
                fullImage.GetImageSize(out int fullImageW, out int fullImageH);
                // Here the search area is an axis-parallel rectangle centred on the mosaic with
                // half-lengths 1520 rows and 320 columns, about 3040 × 640 px.
                if (isFindModelRegionDynamic)
                {
                }
                else
                    ReadModelRegion.GenRectangle2(fullImageH / 2, fullImageW / 2, 0, 1520, 320);  // 1520 320

                readModelImage = fullImage.ReduceDomain(ReadModelRegion);

                // Uses cropModelParm.ModelID, which must have been assigned before this call,
                // searched within ±0.003 rad.
                readModelImage.FindShapeModel(cropModelParm.ModelID
                    , angleStart, angleExtent
                    , 0.5, 1, 0.5, "least_squares_very_high", 0, 0.9
                    , out readModelCenterRow, out readModelCenterCol, out readModelCenterAngle, out readModelCenterScore);

                // Cuts a dieHeight × dieWidth block centred on the match. A centre at (3000, 3200)
                // gives rows 401 to 5600 and columns 441 to 5960, i.e. 5200 × 5520 px. With no
                // match the empty HImage is returned.
                if (readModelCenterScore.Length == 1)
                    resultImage = fullImage.CropRectangle1(readModelCenterRow - dieHeight / 2 + 1
                        , readModelCenterCol - dieWidth / 2 + 1
                        , (readModelCenterRow + dieHeight / 2)
                        , (readModelCenterCol + dieWidth / 2));
                else
                {
                    Logger.LogInfo("SpliceImage 裁剪拼接后的图 错误：未匹配到裁剪模板");
                    Console.WriteLine("SpliceImage 裁剪拼接后的图 错误：未匹配到裁剪模板");
                }
            }
            catch (Exception Ex)
            {
                Logger.LogError(Ex.ToString());
                Console.WriteLine("SpliceImage 裁剪拼接后的图 异常："+ Ex.ToString());
            }
            finally
            {
                ReadModelRegion.Dispose();
                readModelImage.Dispose();
                readModelCenterRow.Dispose();
                readModelCenterCol.Dispose();
                readModelCenterAngle.Dispose();
                readModelCenterScore.Dispose();
            }
            return resultImage;
        }

        #endregion

        #region 9张crop拼接的方法用例说明

        //拼接后的图像
        public void SpliceImagesLocal()
        {
            // Splices the crop images read from nineCropedImagesPath, crops the die around the
            // template and saves the result as a bmp at meanImagePath.
            HImage[] nineCropedImages = new HImage[9];
            HImage splicedImage = new HImage();
            HImage fullDieImage = new HImage();
            try
            {
                nineCropedImages = HalconTypeHelper.ImagesFile2HImages(nineCropedImagesPath);
                splicedImage = SpliceImages(nineCropedImages);
                fullDieImage = CropFullDie(splicedImage);

                if (!Directory.Exists(testPath))
                    Directory.CreateDirectory(testPath);
                fullDieImage.WriteImage("bmp", 0, meanImagePath);
            }
            catch (Exception Ex)
            {
                Logger.LogError(Ex.ToString());
                Console.WriteLine( "SpliceImage 9张模板裁剪图拼接 异常："+Ex.ToString());
            }
            finally
            {
                splicedImage.Dispose();
                fullDieImage.Dispose();
                // The null check covers slots the image loader left empty.
                for (int i = 0; i < nineCropedImages.Length; i++)
                    nineCropedImages[i]?.Dispose();
            }
            Console.WriteLine( "SpliceImage 本地：9张模板裁剪图拼接 完成");
        }

        #endregion

        #region 9张原图拼接 方法用例说明
        //拼接后的图像  参数一：拼接后的图像
        public HImage SpliceNineImages(HImage[] dieRawImages)
        {
            // Each raw tile is cut to the crop rectangle and spliced. The die is then taken as a
            // fixed block from (1,1) to (5210,5530) of the mosaic, without any template search, so
            // its position does not depend on image content.
            HImage fullDieImage = new HImage();
            HImage splicedImage = new HImage();
            HImage[] spliceInputImages = new HImage[dieRawImages.Length];
            try
            {
                for (int i = 0; i < dieRawImages.Length; i++)
                    spliceInputImages[i] = dieRawImages[i].CropRectangle1(cropEdgeRow, cropEdgeCol, imageHeight - cropEdgeRow, imageWidth - cropEdgeCol);
                splicedImage = SpliceImages(spliceInputImages);
                fullDieImage = splicedImage.CropRectangle1(1, 1, cropDieHeight, cropDieWidth);
            }
            catch (Exception Ex)
            {
                Logger.LogError(Ex.ToString());
                Console.WriteLine("SpliceImage 标准：9张原图拼接 异常："+Ex.ToString());
            }
            finally
            {
                splicedImage.Dispose();
                // Only the intermediate cropped tiles are disposed; the caller's raw images stay
                // owned by the caller.
                for (int i = 0; i < dieRawImages.Length; i++)
                    spliceInputImages[i].Dispose();
            }
            return fullDieImage;
        }

        /// <summary>
        /// The file name is "&lt;index&gt;_&lt;X&gt;_&lt;Y&gt;.bmp" with index (4 − X) × 9 + (4 −
        /// Y). For example, X = 1 and Y = 2 give 3 × 9 + 2 = 29 and "29_1_2.bmp". Errors are logged
        /// and not rethrown.
        /// </summary>
        public void WriteFullDieImage(HImage dieImage, int X, int Y)
        {
            try
            {
                int nineIndex = 4 - X;
                int dieIndex = 4 - Y;
                int SpliceIndex = nineIndex * 9 + dieIndex;
                var fileName = dieSavePath + @"\" + SpliceIndex.ToString() + @"_" + X.ToString() + @"_" + Y.ToString() + ".bmp";
                if (!Directory.Exists(dieSavePath))
                    Directory.CreateDirectory(dieSavePath);
                dieImage.WriteImage("bmp", 0, fileName);
                Logger.LogInfo($"SpliceImage [{X},{Y}] 保存完成");
                Console.WriteLine($"SpliceImage [{X},{Y}] 保存完成");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                Console.WriteLine($"SpliceImage [{X},{Y}]完整die图像保存 异常："+ex.ToString());
            }
        }

        /// <summary>
        /// Returns the saved file's path, or an empty string when the folder does not hold exactly
        /// nine images or an exception occurs before the path is set.
        /// </summary>
        public string SpliceNineImagesLocal(string diePath,int X,int Y)
        {
            string path = "";
            int count = HalconTypeHelper.CountImageFileNum(diePath);
            HImage[] nineImages = new HImage[count];
            HImage fullDieImage = new HImage();
            try
            {
                if (count == 9)
                {
                    nineImages = HalconTypeHelper.ImagesFile2HImages(diePath);
                    fullDieImage = SpliceNineImages(nineImages);
                    // The same "<index>_<X>_<Y>.bmp" that WriteFullDieImage saves under.
                    path = dieSavePath + @"\" + ((4 - X) * 9 + 4 - Y).ToString() + "_" + X.ToString() + "_"+Y.ToString() + ".bmp";
                    // The path is set before writing, and WriteFullDieImage catches its own
                    // errors, so a failed write still returns the path.
                    WriteFullDieImage(fullDieImage, X, Y);
                }
                else
                {
                    Logger.LogError($"SpliceImage 本地：9张原图拼接[{X},{Y}] 错误：图片数量不是9张");
                    Console.WriteLine($"SpliceImage 本地：9张原图拼接[{X},{Y}]错误：图片数量不是9张");
                }
            }
            catch (Exception Ex)
            {
                Logger.LogError(Ex.ToString());
                Console.WriteLine($"SpliceImage 本地：9张原图拼接[{X},{Y}] 异常："+Ex.ToString());
            }
            finally
            {
                fullDieImage.Dispose();
                for (int i = 0; i < nineImages.Length; i++)
                    nineImages[i]?.Dispose();
            }
            return path;
        }

        /// <summary>
        /// The nine byte arrays in the list order become tiles 1 to 9. Unless splicing and
        /// conversion succeed, the zero-filled buffer of dieWidth × dieHeight bytes is returned.
        /// </summary>
        public byte[] SpliceNineImagesOnline(List<byte[]> imageData ,int X,int Y)
        {
            byte[] resultData = new byte[dieWidth * dieHeight];
            int count = imageData.Count;
            HImage[] nineImages = new HImage[count];
            HImage fullDieImage = new HImage();
            try
            {
                if (count == 9)
                {
                    // 将通讯传过来的字节集转化为图像 4096,3072为一张原始图尺寸
                    nineImages = HalconTypeHelper.Bytes2HImages(imageData , imageWidth, imageHeight);

                    //图像拼接
                    fullDieImage = SpliceNineImages(nineImages);
                    // The returned bytes come from the spliced die image, which SpliceNineImages
                    // cuts to 5530 × 5210.
                    resultData = HalconTypeHelper.HImage2Bytes(fullDieImage);

                    //保存图片
                    WriteFullDieImage(fullDieImage, X, Y);
                }
                else
                {
                    Logger.LogError( $"SpliceImage 线上：9张原图拼接[{X},{Y}] 错误：图片数量不是9张");
                    Console.WriteLine($"SpliceImage 线上：9张原图拼接[{X},{Y}] 错误：图片数量不是9张");
                }
            }
            catch (Exception Ex)
            {
                Logger.LogError(Ex.ToString());
                Console.WriteLine($"SpliceImage 线上：9张原图拼接[{X},{Y}] 异常：" + Ex.ToString());
            }
            finally
            {
                // The die image is disposed after its bytes are copied out and saved; only the
                // byte array leaves the method.
                fullDieImage.Dispose();
                for (int i = 0; i < nineImages.Length; i++)
                    nineImages[i]?.Dispose();
            }
            return resultData;
        }

        #endregion
    }
}
