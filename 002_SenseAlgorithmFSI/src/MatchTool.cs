/*
 * Loads one product's matching models from disk and runs HALCON searches with them, while a worker
 * class feeds queued images to a defect inspector. InitProduct must run first: under a writer lock
 * it stores the product name in ledType, reads the shot NCC model and the per-die NCC class
 * models, and reads one shape model per die position into hShapes. FindShapeModel turns a raw
 * buffer into a gray HImage and passes it to FindShapeModelHimage, which takes a reader lock.
 * GetDieTypes, GetShot and GetDieSize read the NCC tuples without taking the lock. MThread drains
 * a locked queue of InspectData on its own thread and reports each result through ProcDone.
 */
using HalconDotNet;
using Sense.Client.SDK;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 匹配类
    /// </summary>
    public class MatchTool : IDisposable
    {
        #region 私有变量
        /// <summary>
        /// 超时
        /// </summary>
        private const int TIMEOUT = 3000;
        #endregion

        #region 属性
        /// <summary>
        /// 算法是否初始化
        /// </summary>
        public bool isInit { get; private set; } = false;
        /// <summary>
        /// 算法是否正在初始化
        /// </summary>
        public bool isIniting { get; private set; } = false;
        /// <summary>
        /// 读写锁
        /// </summary>
        private ReaderWriterLock _rwlock = new ReaderWriterLock();

        /// <summary>
        /// key:Die的序号
        /// value:List<HShapeModel>对应Site细匹配模板
        /// </summary>
        public Dictionary<int, List<HShapeModel>> hShapes;

        /// <summary>
        /// Handle tuple read from shotModel.ncm in the product folder. GetDieSize and GetShot
        /// search with it, and SetFeature replaces it. It is left as an empty tuple when the file
        /// is missing.
        /// </summary>
        public HTuple shotModels;
        /// <summary>
        /// One NCC model handle per die, concatenated in die order by InitProduct. FindNccModels
        /// reports which tuple element matched, and GetDieTypes uses that index as the die type.
        /// The index equals the die number only when every die file was present, so GetDieTypes
        /// demands Length == DieNum.
        /// </summary>
        public HTuple dieTypeModels;


        /// <summary>
        /// 当前产品参数
        /// </summary>
        public ProductInfo curProduct;

        #endregion

        #region 构造函数

        /// <summary>
        /// Leaves the tool uninitialised: isInit is false, so every matching call returns ErrCode 1
        /// or a lookup failure until InitProduct succeeds.
        /// </summary>
        public MatchTool()
        {
            // Placeholder product. InitProduct overwrites it with the configured entry for the
            // chosen product name.
            curProduct = new ProductInfo();
            hShapes = new Dictionary<int, List<HShapeModel>>();
            isInit = false;
            dieTypeModels = new HTuple();
            dieTypeModels.Dispose();

            shotModels = new HTuple();
            shotModels.Dispose();
        }
        #endregion


        #region 方法
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Releases every site shape model, then both NCC tuples, and clears isInit so later
            // FindShapeModel calls stop at ErrCode 1. The ?. is needed because InitProduct stores
            // null for positions whose model file is missing.
            if (hShapes != null)
            {
                foreach (var item in hShapes.Keys)
                {
                    for (int i = 0; i < hShapes[item].Count; i++)
                    {
                        hShapes[item][i]?.Dispose();
                    }
                    hShapes[item].Clear();
                }
                hShapes.Clear();
            }

            dieTypeModels?.Dispose();
            shotModels?.Dispose();
            isInit = false;
        }

        /// <summary>
        /// Product name from the last InitProduct call. GetDieTypes and GetShot look the product up
        /// again with it, and SetFeature builds its save path from it. It is empty until
        /// InitProduct runs.
        /// </summary>
        private string ledType = "";

        /// <summary>
        /// 设置产品类型并初始化细匹配模板
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool InitProduct(string product)
        {
            // Stays false when an exception is thrown, because ret is only assigned from isInit at
            // the end of the try block.
            bool ret = false;
            string thread = Thread.CurrentThread.ManagedThreadId.ToString();
            try
            {
                // Blocks new readers and waits up to TIMEOUT ms for running FindShapeModelHimage
                // calls to leave. On timeout ReaderWriterLock throws ApplicationException; the
                // catch logs it, the method returns false, and the finally skips the release
                // because the lock is not held.
                _rwlock.AcquireWriterLock(TIMEOUT);
                // Lets callers see that models are being replaced; it is reset in the finally on
                // every path.
                isIniting = true;

                ledType = product;
                Logger.LogInfo("Thread " + thread + " MatchTool Init Start");
                AppLog.Info("Thread " + thread + " MatchTool Init Start");
                Logger.LogInfo("Thread " + thread + " MatchTool get products: " + AppCfg.Instance.Cfg.products.Count.ToString() + " produce name：" + product);
                AppLog.Info("Thread " + thread + "MatchTool get products: " + AppCfg.Instance.Cfg.products.Count.ToString() + " produce name：" + product);


                // GetProduct can return null for an unknown name; the branch below handles that
                // case.
                curProduct = AppCfg.Instance.Cfg.GetProduct(product);
                // Folder layout read below: shotModel.ncm at the top, then Die_<i>/dieModel.ncm,
                // then Die_<i>/Pos<id>/model.shm for each position.
                string shapeModelPath = Path.Combine(AppCfg.BasePath, product);
                // An unknown product leaves the loaded models in place but clears isInit, so
                // matching refuses to run and the method returns false.
                if (curProduct != null)
                {
                    // The old handles are disposed before the new ones are read, so a reload does
                    // not keep two sets of HALCON models alive.
                    if (hShapes != null)
                    {
                        foreach (var item in hShapes.Keys)
                        {
                            foreach (var item1 in hShapes[item])
                            {
                                item1?.Dispose();
                            }
                            hShapes[item].Clear();
                        }

                        hShapes.Clear();
                    }

                    dieTypeModels?.Dispose();
                    // A fresh empty tuple is needed because the die loop grows this tuple by
                    // concatenation.
                    dieTypeModels = new HTuple();

                    shotModels?.Dispose();
                    shotModels = new HTuple();


                    string fileShot = "shotModel.ncm";
                    // A missing shot file is only logged. shotModels stays an empty tuple, and
                    // GetShot then refuses with ErrCode 1 because its Length is 0.
                    if (File.Exists(Path.Combine(shapeModelPath, fileShot)))
                    {
                        AppLog.Info("MatchTool 读取Shot模板");

                        HOperatorSet.ReadNccModel(Path.Combine(shapeModelPath, fileShot), out shotModels);
                    }
                    else
                    {
                        string errmsg = "MatchTool Shot模板文件不存在，不可进行Shot识别！";
                        AppLog.Error(errmsg);
                    }

                    hShapes = new Dictionary<int, List<HShapeModel>>();
                    // Each die index from 0 to DieNum-1 gets a class model attempt and, when
                    // configured, its list of position shape models.
                    for (int i = 0; i < curProduct.DieNum; i++)
                    {
                        string dieModelPath = Path.Combine(shapeModelPath, "Die_" + i.ToString());
                        string fileDieModel = "dieModel.ncm";
                        // A missing file here only logs an error, so the die adds nothing to
                        // dieTypeModels. For example, with DieNum 3 and Die_1 missing, the length
                        // is 2 and GetDieTypes rejects the whole product.
                        if (File.Exists(Path.Combine(dieModelPath, fileDieModel)))
                        {
                            AppLog.Info($"MatchTool Die{i}读取类别模板");

                            HTuple dieTypeModel;
                            HOperatorSet.ReadNccModel(Path.Combine(dieModelPath, fileDieModel), out dieTypeModel);
                            using (HDevDisposeHelper dh = new HDevDisposeHelper())
                            {
                                // Builds a new tuple with the new handle appended, then disposes
                                // the old one. After dies 0 and 1 are read, the length is 2 and
                                // index 1 belongs to Die_1.
                                HTuple concatModels = dieTypeModels.TupleConcat(dieTypeModel);
                                dieTypeModels.Dispose();
                                dieTypeModels = concatModels;
                            }
                        }
                        else
                        {
                            string errmsg = $"MatchTool Die_{i}类别模板文件不存在，不可进行类别识别！";
                            AppLog.Error(errmsg);
                        }

                        // Only dies that have a DiePositions entry get an hShapes key.
                        // FindShapeModelHimage answers any other die index with ErrCode 2.
                        if (curProduct.DiePositions.Count > i)
                        {
                            List<HShapeModel> hmodels = new List<HShapeModel>();
                            for (int j = 0; j < curProduct.DiePositions[i].Count; j++)
                            {
                                // The folder is named from the position's configured id, not from
                                // the loop index j, although the model is stored at list slot j.
                                string modelPath = Path.Combine(shapeModelPath, "Die_" + i.ToString(), "Pos" + curProduct.DiePositions[i][j].id.ToString(), "model.shm");
                                HShapeModel model = null;
                                // GetPos is called with a 1-based position index (j + 1);
                                // FindShapeModelHimage uses the same +1 when it reads match
                                // settings. The settings are fetched even when the model file is
                                // absent.
                                MatchInfo matchInfo = curProduct.GetPos(j + 1, i).FineMatchs;
                                if (File.Exists(modelPath))
                                {
                                    AppLog.Info($"MatchTool Die:{i}读取Site:{j}模板");


                                    model = new HShapeModel();

                                    model.ReadShapeModel(modelPath);
                                    // min_contrast comes from the position's fine-match settings.
                                    // The 6000 ms timeout caps how long one FindShapeModel search
                                    // may run on this model.
                                    model.SetShapeModelParam("min_contrast", matchInfo.Contrast);
                                    model.SetShapeModelParam("timeout", 6000);
                                    hmodels.Add(model);
                                }
                                else
                                {
                                    // A null entry keeps the list index aligned with position j,
                                    // so a Pos value still selects the right slot.
                                    // FindShapeModelHimage treats a null slot as a model-file
                                    // error.
                                    hmodels.Add(model);
                                }
                            }
                            hShapes.Add(i, hmodels);
                        }
                    }

                    // Set even when some model files were missing; those gaps only show up later
                    // as per-call errors.
                    isInit = true;
                }
                else
                {
                    isInit = false;
                }

                ret = isInit;
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, so the method returns false, and hShapes may be
                // partly rebuilt.
                Console.WriteLine("MatchTool init:" + ex.ToString());
                Logger.LogError("MatchTool init:" + ex.ToString());
            }
            finally
            {
                Logger.LogInfo("Thread " + thread + "MatchTool Init end");
                // Runs on every path, including a lock timeout, so isIniting cannot stay stuck at
                // true.
                isIniting = false;
                if (_rwlock.IsWriterLockHeld)
                    _rwlock.ReleaseWriterLock();
            }
            return ret;
        }
        /// <summary>
        /// 匹配图片
        /// </summary>
        /// <param name="image"></param>
        /// <param name="posIndex"></param>
        /// <param name="dieIndex"></param>
        /// <param name="onlyOneTarget">true则返回分数最高的一个结果，false返回多个结果</param>
        /// <returns></returns>
        public MatchResult FindShapeModelHimage(HImage image, Pos posIndex, bool onlyOneTarget, int dieIndex = 0)
        {
            // Error codes: 1 means not initialised, 2 means bad input or no model for this die and
            // position, and 3 means an exception during the search.
            MatchResult ret = new MatchResult();
            if (!isInit)
            {
                ret.IsSuccess = false;
                ret.ErrCode = 1;
                ret.ErrMsg = "The MatchTool is not initialized!";
                return ret;
            }
            if (image == null)
            {
                ret.IsSuccess = false;
                ret.ErrCode = 2;
                ret.ErrMsg = "InputData error!";
                return ret;
            }

            try
            {
                // A reader lock lets several matches run at once but waits while InitProduct holds
                // the writer lock. A timeout throws into the catch below and yields ErrCode 3.
                _rwlock.AcquireReaderLock(TIMEOUT);
                TimeCount stopwatch = new TimeCount();
                stopwatch.Reset();

                // The Pos value cast to int is the 0-based slot in the die's list. It must exist
                // and hold a loaded model.
                if (!hShapes.ContainsKey(dieIndex)
                    || hShapes[dieIndex].Count <= (int)posIndex
                    || hShapes[dieIndex][(int)posIndex] == null)
                {
                    ret.IsSuccess = false;
                    ret.ErrCode = 2;
                    ret.ErrMsg = "The Match File error!";
                    return ret;
                }

                MatchInfo info = curProduct.GetPos((int)posIndex + 1, dieIndex).FineMatchs;

                HTuple row, column, angle, score;
                double minScore = info.MinScore;

                // Configured angles are in degrees and converted to radians, and MinScore is a
                // percentage scaled to 0–1. NumMatches 0 asks for every instance, with
                // least-squares subpixel refinement.
                image.FindShapeModel(hShapes[dieIndex][(int)posIndex], new HTuple(info.AngleStart).TupleRad(), new HTuple(info.AngleEnd).TupleRad(), minScore / 100.0, 0, info.OverLap, "least_squares_very_high", info.NumLevels, info.Greediness, out row, out column, out angle, out score);
                ret.centers.Clear();
                if (row.TupleLength() > 0)
                {
                    // Model contours sit in model coordinates around the origin. Each accepted
                    // match moves a copy to its pose with a rigid transform.
                    HXLDCont model = hShapes[dieIndex][(int)posIndex].GetShapeModelContours(1);
                    if (onlyOneTarget)
                    {
                        // Picks the match closest to the configured model position. Example:
                        // ModelRow/ModelCol at (100,200) with matches at (110,200) and (300,400)
                        // gives distances 10 and about 283, so index 0 wins. If no score passes
                        // the test below, index 0 is still used.
                        int nearestIndex = 0;
                        double mindis = double.MaxValue;
                        for (int i = 0; i < row.TupleLength(); i++)
                        {
                            double dis = Math.Sqrt(Math.Pow(row[i] - curProduct.GetPos((int)posIndex + 1, dieIndex).ModelRow, 2) + Math.Pow(column[i] - curProduct.GetPos((int)posIndex + 1, dieIndex).ModelCol, 2));
                            // The strict > drops a match whose score equals MinScore/100 exactly,
                            // even though the search itself returned it.
                            if (score[i] > info.MinScore / 100.0 && dis < mindis)
                            {
                                mindis = dis;
                                nearestIndex = i;
                            }
                        }
                        HHomMat2D hv_HomMat = new HHomMat2D();

                        // Maps the model origin (0,0) at angle 0 onto the match's row, column and
                        // angle.
                        hv_HomMat.VectorAngleToRigid(0, 0, 0, row[nearestIndex], column[nearestIndex], angle[nearestIndex]);
                        HXLDCont matchContour = hv_HomMat.AffineTransContourXld(model);
                        MatchCenter match = new MatchCenter()
                        {
                            X = column[nearestIndex],
                            Y = row[nearestIndex],
                            Angle = angle[nearestIndex],
                            Score = score[nearestIndex],
                            MatchContour = matchContour
                        };
                        ret.centers.Add(match);
                    }
                    else
                    {
                        for (int i = 0; i < row.TupleLength(); i++)
                        {
                            // Same strict score test as the single-target branch; every other
                            // passing match is kept.
                            if (score[i] > info.MinScore / 100.0)
                            {
                                HHomMat2D hv_HomMat = new HHomMat2D();

                                hv_HomMat.VectorAngleToRigid(0, 0, 0, row[i], column[i], angle[i]);
                                HXLDCont matchContour = hv_HomMat.AffineTransContourXld(model);
                                MatchCenter match = new MatchCenter()
                                {
                                    X = column[i],
                                    Y = row[i],
                                    Angle = angle[i],
                                    Score = score[i],
                                    MatchContour = matchContour
                                };
                                ret.centers.Add(match);
                            }
                        }

                    }
                    // Only the template contour is disposed; each transformed contour stays owned
                    // by its MatchCenter.
                    model?.Dispose();
                }

                // Success means at least one center survived the score filter, not merely that the
                // search returned rows.
                ret.IsSuccess = ret.centers.Count > 0;
                ret.SearchTime = stopwatch.GetTime();
                row.Dispose();
                column.Dispose();
                angle.Dispose();
                score.Dispose();
            }
            catch (Exception ex)
            {
                ret.IsSuccess = false;
                ret.ErrCode = 3;
                ret.ErrMsg = ex.ToString();
                Console.WriteLine("MatchTool FindShapeModelHimage:" + ex.ToString());
                Logger.LogError("MatchTool FindShapeModelHimage" + ex.ToString());
            }
            finally
            {
                
                // The finally also runs for the early return inside the try block, so the reader
                // lock is released there too.
                Console.WriteLine($"匹配耗时:{ret.SearchTime}");
                if (_rwlock.IsReaderLockHeld)
                    _rwlock.ReleaseReaderLock();
            }

            return ret;
        }
        /// <summary>
        /// 开始匹配
        /// </summary>
        public MatchResult FindShapeModel(DataInfo inputData, Pos posIndex, bool onlyOneTarget, int dieIndex = 0)
        {
            // Wraps a raw buffer as a HALCON image and delegates to FindShapeModelHimage, whose
            // result and error codes are returned unchanged.
            MatchResult ret = new MatchResult();
            if (!isInit)
            {
                ret.IsSuccess = false;
                ret.ErrCode = 1;
                ret.ErrMsg = "The MatchTool is not initialized!";
                return ret;
            }

            // Only the dimensions are checked; the buffer must still hold Width*Height bytes for
            // gray or three times that for RGB.
            if (inputData.Width <= 0 || inputData.Height <= 0)
            {
                ret.IsSuccess = false;
                ret.ErrCode = 2;
                ret.ErrMsg = "InputData error!";
                return ret;
            }
            // Pinning keeps the managed array at a fixed address while HALCON reads it through the
            // raw pointer. The handle is freed in the finally.
            GCHandle imageHandle = GCHandle.Alloc(inputData.Image, GCHandleType.Pinned);

            HImage image = new HImage();
            try
            {
                IntPtr ptr = imageHandle.AddrOfPinnedObject();
                if (inputData.channels == ImageType.Gray)
                {
                    // One byte per pixel, row-major, with no row padding.
                    image.GenImage1("byte", inputData.Width, inputData.Height, ptr);
                }
                else if (inputData.channels == ImageType.RGB)
                {
                    // Wraps the pinned buffer as a 3-channel 8-bit Mat, so its Data points to the
                    // same pixels.
                    OpenCvSharp.Mat imageRGB = OpenCvSharp.Mat.FromPixelData(inputData.Height, inputData.Width, OpenCvSharp.MatType.CV_8UC3, ptr, 0);
                    // Reads the buffer as interleaved BGR bytes, then converts to gray, because
                    // matching runs on a single-channel image.
                    image.GenImageInterleaved(imageRGB.Data, "bgr", inputData.Width, inputData.Height, -1, "byte", inputData.Width, inputData.Height, 0, 0, -1, 0);
                    HImage grayImage = image.Rgb1ToGray();
                    image.Dispose();
                    image = grayImage;
                    imageRGB.Dispose();
                }
                else
                {
                    ret.IsSuccess = false;
                    ret.ErrCode = 2;
                    ret.ErrMsg = "InputData error!";
                    return ret;
                }


                // The early return still reaches the finally, which frees the pin and disposes the
                // local image.
                ret = FindShapeModelHimage(image, posIndex, onlyOneTarget, dieIndex);
                return ret;

            }
            catch (Exception ex)
            {
                ret.IsSuccess = false;
                ret.ErrCode = 3;
                ret.ErrMsg = "parameter error!";
                Console.WriteLine("MatchTool FindShapeModel:" + ex.ToString());
                Logger.LogError("MatchTool FindShapeModel" + ex.ToString());
                return ret;
            }
            finally
            {
                imageHandle.Free();
                image.Dispose();
            }
        }

        /// <summary>
        /// 获取DIE类别
        /// </summary>
        /// <returns></returns>
        public MatchResult GetDieTypes(HImage image, List<SiteInfoInCameraView> dieInfos)
        {
            MatchResult ret = new MatchResult();
            try
            {
                // Looks the product up again by name instead of using curProduct, so configuration
                // edits after InitProduct are seen here.
                ProductInfo productInfo = AppCfg.Instance.Cfg.GetProduct(ledType);
                // Requires one class model per die. Example: DieNum 3 but only two dieModel.ncm
                // files read gives Length 2, and the result is ErrCode 1.
                if (productInfo != null && dieTypeModels != null && dieTypeModels.Length == productInfo.DieNum)
                {
                    // Die boxes are scaled into this zoomed image, and found positions are divided
                    // by DieRate to get back to input pixels.
                    HImage iZoom = image.ZoomImageFactor(productInfo.DieRate, productInfo.DieRate, "constant");

                    // With a die list, each die's box is searched separately and reported with its
                    // row and column; without one, the whole image is searched once.
                    if (dieInfos != null && dieInfos.Count > 0)
                    {

                        for (int i = 0; i < dieInfos.Count; i++)
                        {
                            // Margin in zoomed pixels added on every side of the die box, so a
                            // slightly shifted die is still inside the search region.
                            double offset = 20;
                            HTuple row, column, angle, score, dieType;

                            HRegion r = new HRegion();
                            // Example: LeftTop X=100, Y=50, width 40, height 30, DieRate 0.5 gives
                            // rows 25-20=5 to 25+15+20=60 and columns 50-20=30 to 50+20+20=90.
                            r.GenRectangle1(dieInfos[i].LeftTopPixelY * productInfo.DieRate - offset, dieInfos[i].LeftTopPixelX * productInfo.DieRate - offset,
                                      dieInfos[i].LeftTopPixelY * productInfo.DieRate + dieInfos[i].PixelHeight * productInfo.DieRate + offset, dieInfos[i].LeftTopPixelX * productInfo.DieRate + dieInfos[i].PixelWidth * productInfo.DieRate + offset);
                            // ReduceDomain keeps full-image coordinates, so results below are
                            // positions in the zoomed image, not offsets in the box.
                            HImage isub = iZoom.ReduceDomain(r);
                            // All class models are searched together with NumMatches 1, MaxOverlap
                            // 0.5, subpixel on and NumLevels 0. The last output is the index of
                            // the model that matched.
                            HOperatorSet.FindNccModels(isub,
                                                      dieTypeModels,
                                                      new HTuple(productInfo.DieTypeMatch.AngleStart).TupleRad(),
                                                      new HTuple(productInfo.DieTypeMatch.AngleEnd).TupleRad(),
                                                      productInfo.DieTypeMatch.MinScore / 100.0,
                                                      1,
                                                      0.5,
                                                      "true",
                                                      0,
                                                      out row, out column, out angle, out score, out dieType);


                            // Success is set as soon as any die matches; the check after the loop
                            // decides the final outcome.
                            if (row.TupleLength() > 0)
                            {
                                ret.IsSuccess = true;
                                ret.ErrCode = 0;


                                for (int j = 0; j < row.TupleLength(); j++)
                                {
                                    MatchCenter find = new MatchCenter()
                                    {
                                        X = Math.Round(column[j].D / productInfo.DieRate, 2),
                                        Y = Math.Round(row[j].D / productInfo.DieRate, 2),
                                        Angle = angle[j],
                                        Score = score[j],
                                        DieType = (int)dieType[j],
                                        DieRow = dieInfos[i].DieRow,
                                        DieCol = dieInfos[i].DieCol

                                    };
                                    ret.centers.Add(find);

                                }
                            }
                            else
                            {

                                // Each unmatched die still gets one entry, with DieType -1 and
                                // zero pose, so callers can see which die failed.
                                MatchCenter find = new MatchCenter()
                                {
                                    X = 0,
                                    Y = 0,
                                    Angle = 0,
                                    Score = 0,
                                    DieType = -1,
                                    DieRow = dieInfos[i].DieRow,
                                    DieCol = dieInfos[i].DieCol

                                };
                                ret.centers.Add(find);



                            }


                        }

                        // A partial result counts as success; only when every die has DieType -1
                        // is the call a failure with ErrCode 2.
                        bool anyClassified = ret.centers.Any(it => it.DieType >= 0);
                        if (!anyClassified)
                        {
                            ret.ErrCode = 2;
                            ret.ErrMsg = "所有die类别识别失败!";
                            ret.IsSuccess = false;
                        }



                    }
                    else
                    {
                        // Whole-image search: results carry no DieRow or DieCol.
                        HTuple row, column, angle, score, dieType;
                        HOperatorSet.FindNccModels(iZoom,
                                                dieTypeModels,
                                                new HTuple(productInfo.DieTypeMatch.AngleStart).TupleRad(),
                                                new HTuple(productInfo.DieTypeMatch.AngleEnd).TupleRad(),
                                                productInfo.DieTypeMatch.MinScore / 100.0,
                                                1,
                                                0.5,
                                                "true",
                                                0,
                                                out row, out column, out angle, out score, out dieType);


                        if (row.TupleLength() > 0)
                        {
                            ret.IsSuccess = true;
                            ret.ErrCode = 0;

                            for (int i = 0; i < row.TupleLength(); i++)
                            {
                                MatchCenter find = new MatchCenter()
                                {
                                    X = Math.Round(column[i].D / productInfo.DieRate, 2),
                                    Y = Math.Round(row[i].D / productInfo.DieRate, 2),
                                    Angle = angle[i],
                                    Score = score[i],
                                    DieType = (int)dieType[i]

                                };
                                ret.centers.Add(find);
                            }
                        }
                        else
                        {
                            ret.ErrCode = 2;
                            ret.ErrMsg = "未找到die模板!";
                            ret.IsSuccess = false;
                        }
                    }
                    iZoom.Dispose();

                }
                else
                {

                    ret.ErrCode = 1;
                    ret.ErrMsg = "产品信息不存在或模板文件缺失!";
                    ret.IsSuccess = false;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "GetDieTypes,获取die类别出错:" + ex.ToString();
                Logger.LogError(errmsg);
                Console.WriteLine(errmsg);

                ret.IsSuccess = false;
                // Exceptions use ErrCode -1 and the short message; the full text goes only to the
                // log.
                ret.ErrCode = -1;
                ret.ErrMsg = ex.Message;
            }

            return ret;
        }



        /// <summary>
        /// 获取DIE类别
        /// </summary>
        /// <returns></returns>
        public MatchResult GetDieTypes(Byte[] imageData, int width, int height, List<SiteInfoInCameraView> dieInfos)
        {
            // The byte overload converts the buffer and reuses the HImage overload; the temporary
            // image is disposed after classification.
            MatchResult ret = new MatchResult();

            try
            {
                HImage image = HalconTypeHelper.Bytes2HImage(imageData, width, height);
                ret = GetDieTypes(image, dieInfos);
                image.Dispose();

            }
            catch (Exception ex)
            {
                string errmsg = "GetDieTypes,获取die类别出错:" + ex.ToString();
                Logger.LogError(errmsg);
                Console.WriteLine(errmsg);

                ret.IsSuccess = false;
                ret.ErrCode = -1;
                ret.ErrMsg = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// 设置Shot特征模板
        /// </summary>
        /// <returns></returns>
        public Boolean SetFeature(Byte[] imageData, int width, int height, Rectangle rect)
        {
            // Stays true unless an exception is thrown. A template that is never found again still
            // returns true, with nothing saved.
            bool ret = true;

            try
            {



                HImage image = HalconTypeHelper.Bytes2HImage(imageData, width, height);

                HRegion hRegion = new HRegion();

                // Converts the rectangle to HALCON's row1, col1, row2, col2 corner order.
                hRegion.GenRectangle1(rect.Location.Y, rect.Location.X, rect.Location.Y + rect.Height, rect.Location.X + rect.Width);
                HImage imageReduced = image.ReduceDomain(hRegion);
                // Builds an NCC template from the selected area with an angle range of 0 to π.
                // ignore_global_polarity lets inverted brightness still match.
                HNCCModel hNCCModel = imageReduced.CreateNccModel("auto", 0, Math.PI, "auto", "ignore_global_polarity");


                HTuple row, column, angle, score;

                // Checks the new template on the full image with minimum score 0.60 and one match.
                // Only when a match is found is the template written.
                hNCCModel.FindNccModel(image, 0, Math.PI, 0.60, 1, 0.5, "true", 0, out row, out column, out angle, out score);

                if (row.TupleLength() > 0)
                {
                    string shotfile = "shotModel.ncm";

                    // Overwrites shotModel.ncm in the current product folder, then reads it back
                    // so shotModels uses the saved file. The path depends on ledType, which
                    // InitProduct sets.
                    hNCCModel.WriteNccModel(Path.Combine(AppCfg.BasePath, ledType, shotfile));
                    shotModels?.Dispose();
                    HOperatorSet.ReadNccModel(Path.Combine(AppCfg.BasePath, ledType, shotfile), out shotModels);

                }
                hNCCModel?.Dispose();

            }
            catch (Exception)
            {


                ret = false;

            }

            return ret;
        }




        /// <summary>
        /// 获取sot的大小
        /// </summary>
        /// <returns></returns>
        public DieSize GetDieSize(Byte[] imageData, int width, int height, double start, double end, double score, double rate = 1.0)
        {
            // On an exception this logs the error and returns a DieSize left at its defaults.
            DieSize dieSize = new DieSize();

            try
            {
                HImage image = HalconTypeHelper.Bytes2HImage(imageData, width, height);
                dieSize = GetDieSize(image, start, end, score, rate);
                image.Dispose();

            }
            catch (Exception ex)
            {
                string errmsg = "获取Shot出错:" + ex.ToString();
                Logger.LogError(errmsg);
                Console.WriteLine(errmsg);
            }

            return dieSize;
        }




        /// <summary>
        /// start and end are degrees, score is a percentage, and rate is a zoom factor; a
        /// non-positive rate becomes 1.0.
        /// </summary>
        public DieSize GetDieSize(HImage image, double start, double end, double score, double rate)
        {
            DieSize dieSize = new DieSize();
            try
            {
                // Passes for the empty tuple made when shotModel.ncm is missing; a search with it
                // then ends in the catch.
                if (shotModels != null)
                {
                    if (rate <= 0)
                    {
                        rate = 1.0;
                    }
                    HImage iZoom = image.ZoomImageFactor(rate, rate, "constant");


                    HTuple row, column, angle, scores;


                    // NumMatches 0 returns every instance above the score threshold.
                    HOperatorSet.FindNccModel(iZoom,
                                             shotModels,
                                             new HTuple(start).TupleRad(),
                                             new HTuple(end).TupleRad(),
                                             new HTuple(score / 100.0),
                                             0,
                                             0.5,
                                             "true",
                                             0,
                                             out row, out column, out angle, out scores);


                    // Rows and columns are sorted independently, so r1 and c1 are ordered values,
                    // not paired points.
                    HTuple r_index = row.TupleSortIndex();
                    HTuple c_index = column.TupleSortIndex();

                    HTuple r1 = row.TupleSelect(r_index);
                    HTuple c1 = column.TupleSelect(c_index);

                    // Exactly four matches are expected, one per corner. Example: rows 100, 102,
                    // 500, 503 give (503+500-100-102)/2 = 400.5 as Height. Values stay in
                    // zoomed-image pixels because they are not divided by rate.
                    if (row.TupleLength() == 4)
                    {
                        double rowD = (r1[3].D + r1[2].D - r1[0].D - r1[1].D) / 2;
                        double colD = (c1[3].D + c1[2].D - c1[0].D - c1[1].D) / 2;

                        dieSize.Height = rowD;
                        dieSize.Width = colD;

                    }
                    else
                    {
                        // Any other count only logs, and Width and Height keep their DieSize
                        // defaults.
                        string errmsg = "匹配个数不对";
                        Logger.LogError(errmsg);
                        Console.WriteLine(errmsg);
                    }
                    iZoom?.Dispose();
                    row?.Dispose();
                    column?.Dispose();
                    angle?.Dispose();
                    scores?.Dispose();
                    r_index?.Dispose();
                    r1?.Dispose();
                    c_index?.Dispose();
                    c1?.Dispose();
                }
                else
                {
                    string errmsg = "产品信息不存在或模板文件缺失";
                    Logger.LogError(errmsg);
                    Console.WriteLine(errmsg);
                }
            }
            catch (Exception ex)
            {
                string errmsg = "获取Shot出错:" + ex.ToString();
                Logger.LogError(errmsg);
                Console.WriteLine(errmsg);
            }

            return dieSize;
        }

        /// <summary>
        /// 获取Shot: finds the shot feature with the shot models (the product's die-type match
        /// settings), at the given zoom factor (0 = original size); centres are in image pixels.
        /// </summary>
        public MatchResult GetShot(HImage image, double rate)
        {
            MatchResult ret = new MatchResult();
            try
            {
                ProductInfo productInfo = AppCfg.Instance.Cfg.GetProduct(ledType);
                // Length > 0 rejects the empty tuple left by a missing shot file, so the search is
                // not attempted.
                if (productInfo != null && shotModels != null && shotModels.Length > 0)
                {
                    if (rate <= 0)
                    {
                        rate = 1.0;
                    }
                    MatchInfo matchInfo = productInfo.DieTypeMatch;
                    HImage iZoom = image.ZoomImageFactor(rate, rate, "constant");
                    HOperatorSet.FindNccModel(iZoom, shotModels, new HTuple(matchInfo.AngleStart).TupleRad(), new HTuple(matchInfo.AngleEnd).TupleRad(),
                                             new HTuple(matchInfo.MinScore / 100.0), 0, 0.5, "true", 0, out HTuple row, out HTuple column, out HTuple angle, out HTuple score);
                    for (int j = 0; j < row.TupleLength(); j++)
                    {
                        // Divides by rate to return input-image pixels; for example, column 300 at
                        // rate 0.5 gives X=600.
                        ret.centers.Add(new MatchCenter() { X = Math.Round(column[j].D / rate, 2), Y = Math.Round(row[j].D / rate, 2), Angle = angle[j], Score = score[j] });
                    }
                    ret.IsSuccess = ret.centers.Count > 0;
                    // ErrCode stays 0 when nothing is found; only ErrMsg and IsSuccess report the
                    // miss.
                    ret.ErrMsg = ret.IsSuccess ? "" : "未找到Shot";
                    iZoom.Dispose();
                }
                else
                {
                    ret.ErrCode = 1;
                    ret.ErrMsg = "产品信息不存在或模板文件缺失";
                }
            }
            catch (Exception ex)
            {
                // Exceptions use ErrCode 2 here, unlike the -1 used by GetDieTypes.
                ret.ErrCode = 2;
                ret.ErrMsg = "获取Shot出错:" + ex.ToString();
                Logger.LogError(ret.ErrMsg);
            }
            return ret;
        }

        #endregion
    }



    /// <summary>
    /// 检测数据
    /// </summary>
    public class InspectData
    {
        /// <summary>
        /// Raw image bytes passed unchanged to InspectDefectPro.GetImageResultPro by ProcRun.
        /// </summary>
        public byte[] imageData;
        public int imageIndex;
        public int sitesNum;
        public int siteIndex;
        public string waferId;
        public int dieRow;
        public int dieCol;

        public int dieNo;

        /// <summary>
        /// Default size sent with each request unless the producer sets it.
        /// </summary>
        public int imageWidth { get; set; } = 4096;

        public int imageHeight { get; set; } = 3072;



        /// <summary>
        /// Die boxes for this image, passed through to the inspector.
        /// </summary>
        public List<SiteInfoInCameraView> DieInfos = new List<SiteInfoInCameraView>();
    }



    /// <summary>
    /// 单个Die的信息
    /// </summary>
    public struct SiteInfoInCameraView : ISiteInfo
    {
        /// <summary>
        /// 该DIE的列数
        /// </summary>
        public ushort DieCol { get; set; }
        /// <summary>
        /// 该DIE的行数
        /// </summary>
        public ushort DieRow { get; set; }
        /// <summary>
        /// 该DIE的左上角像素坐标X
        /// </summary>
        public ushort LeftTopPixelX { get; set; }
        /// <summary>
        /// 该DIE的左上角像素坐标Y
        /// </summary>
        public ushort LeftTopPixelY { get; set; }


        /// <summary>
        /// 该DIE的类型
        /// </summary>
        public ushort DieType { get; set; }
        /// <summary>
        /// 该DIE的宽
        /// </summary>
        public ushort PixelWidth { get; set; }

        /// <summary>
        /// 该DIE的高
        /// </summary>
        public ushort PixelHeight { get; set; }

        public NeedleMarks NeedleType { get; set; }
    }


    /// <summary>
    /// Runs one background thread that takes InspectData from a queue in arrival order, inspects
    /// each item with defectTool, and hands the ImageResult to ProcDone.
    /// </summary>
    public class MThread
    {
        private Thread _threadRun;
        private bool _StopFlag;
        private bool _IsRuning;

        /// <summary>
        /// 纹理查找算法实现工具
        /// </summary>
        public InspectDefectPro defectTool { get; set; }

        private int MAX_Array = 200;


        public MThread()
        {
            // Start replaces this queue, so items added before Start are dropped.
            InspectDataQueue = new Queue<InspectData>();
            _threadRun = null;
            TName = "";
            _StopFlag = false;
            _IsRuning = false;

            defectTool = new InspectDefectPro();

        }

        /// <summary>
        ///线程是否正在运行
        /// </summary>
        public bool IsRuning
        {
            get { return _IsRuning; }
        }
        /// <summary>
        /// 线程名称
        /// </summary>
        public string TName { get; set; }


        /// <summary>
        /// 线程序号
        /// </summary>
        public int TIndex { get; set; }

        /// <summary>
        /// Guards the queue between AddInspectData callers and the worker in ProcRun.
        /// </summary>
        private object locker = new object();

        private Queue<InspectData> InspectDataQueue = null;




        /// <summary>
        /// 初始化
        /// </summary>
        public bool InitInspect(string ledType, int sitesNum, out string sMsge)
        {
            // Must succeed before queued images are processed, since ProcRun relies on defectTool
            // being ready.
            return defectTool.Init(ledType, sitesNum, out sMsge, "", false);
        }


        /// <summary>
        /// 添加检测请求到队列
        /// </summary>
        /// <param name="data"></param>
        public void AddInspectData(InspectData data)
        {
            // Only the enqueue runs under the lock; the worker dequeues under the same lock.
            lock (locker)
            {
                InspectDataQueue.Enqueue(data);
            }

        }


        /// <summary>
        /// 处理完的回调，每处理完成一张Site图片都会回调
        /// </summary>
        public ImageProcDoneHandler ProcDone;



        /// <summary>
        /// 启动线程
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            bool ret = false;
            try
            {
                // Does nothing while a thread exists; Stop clears _threadRun so that Start can run
                // again.
                if (!_IsRuning && _threadRun == null)
                {
                    _StopFlag = false;
                    InspectDataQueue = new Queue<InspectData>();
                    _threadRun = new Thread(new ThreadStart(ProcRun));
                    // Raised priority so queued inspections are scheduled ahead of normal-priority
                    // work.
                    _threadRun.Priority = ThreadPriority.AboveNormal;
                    if (TName != null && TName.Length > 0)
                    {
                        _threadRun.Name = TName;
                    }
                    _threadRun.Start();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("MThread Start Error:" + ex.ToString());
                Logger.LogInfo("MThread Start Error:" + ex.ToString());

            }
            return ret;


        }

        /// <summary>
        /// 停止线程
        /// </summary>
        /// <param name="nWait">最多等待毫秒数</param>
        public void Stop(long nWait = 100)
        {
            // ProcRun checks this flag only at the top of its loop, so an inspection already
            // running finishes first.
            _StopFlag = true;
            //等待线程退出

            try
            {
                if (_threadRun != null)
                {
                    // Polls Join(1) until the thread ends or nWait has passed. With nWait 0 there
                    // is no wait and no abort, but the queue is still cleared.
                    if (nWait > 0)
                    {
                        TimeCount stopwatch = new TimeCount();
                        bool ret = true;
                        while (true)
                        {


                            if (stopwatch.GetTime() > nWait)
                            {

                                break;
                            }
                            ret = _threadRun.Join(1);
                            if (_threadRun != null)
                            {
                                ret = ret && _threadRun.Join(1);
                            }
                            Thread.Sleep(1);
                            if (ret)
                            {

                                break;
                            }

                        }

                        // A thread still alive after the wait is aborted.
                        if (_threadRun.IsAlive)
                            _threadRun.Abort();

                    }
                }
                // Requests not yet dequeued are discarded.
                InspectDataQueue.Clear();
                InspectDataQueue = new Queue<InspectData>();


                GC.Collect();
            }
            catch (Exception ex)
            {
                Console.WriteLine("MThread stop Error:" + ex.ToString());
                Logger.LogInfo("MThread stop Error:" + ex.ToString());
            }
            finally
            {

                // Reset even after an error, so a later Start creates a new thread.
                _threadRun = null;
                _IsRuning = false;
            }
        }




        /// <summary>
        /// 巡检线程主体函数
        /// </summary>
        public void ProcRun()
        {
            // Worker loop: it checks the stop flag, takes at most one item under the lock,
            // processes it outside the lock and reports the result.
            Console.WriteLine("处理线程(" + TName + ")启动");
            Logger.LogInfo("处理线程(" + TName + ")启动");
            _IsRuning = true;
            TimeCount stopwatch = new TimeCount();

            while (true)
            {
                if (_StopFlag)
                {
                    Console.WriteLine("处理线程(" + TName + ")请求停止:" + TName);
                    Logger.LogInfo("处理线程(" + TName + ")请求停止:" + TName);
                    break;
                }

                try
                {
                    InspectData poll = null;

                    //读取队列数据
                    lock (locker)
                    {
                        // With an empty queue the worker sleeps 1 ms while holding the lock, then
                        // loops again.
                        if (InspectDataQueue.Count > 0)
                        {
                            poll = InspectDataQueue.Dequeue();
                        }
                        else
                        {
                            Thread.Sleep(1);
                        }
                    }


                    if (poll != null)
                    {
                        stopwatch.Reset();
                        Console.WriteLine($"大图 imageIndex:{poll.imageIndex}开始处理!");
                        // Inspection runs outside the lock, so producers can keep enqueueing while
                        // an image is processed.
                        ImageResult tagItem = defectTool.GetImageResultPro(poll.imageData,
                           poll.imageIndex,
                           poll.sitesNum,
                           poll.siteIndex,
                           poll.dieRow,
                           poll.dieCol,
                           poll.dieNo,
                           0,
                           poll.DieInfos,
                           poll.imageWidth,
                           poll.imageHeight);

                        IntPtr unmanagedPointer = Marshal.AllocHGlobal(poll.imageData.Length);
                        Marshal.Copy(poll.imageData, 0, unmanagedPointer, poll.imageData.Length);
                        Marshal.FreeHGlobal(unmanagedPointer);

                        // Copies request identity onto the result so the ProcDone handler can
                        // match it to its source image.
                        tagItem.threadName = TName;
                        tagItem.ImgIndex = poll.imageIndex;
                        tagItem.SiteIndex = poll.siteIndex;
                        tagItem.WaferId = poll.waferId;
                        // Elapsed value since the dequeue, read from the TimeCount reset above.
                        tagItem.procTime = (int)stopwatch.GetTime();




                        Console.WriteLine($"大图 imageIndex:{poll.imageIndex}处理完成!耗时:{tagItem.procTime}");
                        // The callback runs on this worker thread; a slow handler delays the next
                        // queued image.
                        if (ProcDone != null)
                        {
                            ProcDone(tagItem);
                        }

                    }

                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop continues, so one bad request does not stop
                    // the thread.
                    Console.WriteLine("MThread ProcRun Error:" + ex.ToString());
                    Logger.LogInfo("MThread ProcRun Error:" + ex.ToString());

                }
                finally
                {

                }

                Thread.Sleep(1);
            }

            // Resets both flags after a normal exit, so Stop and Start can run again.
            _IsRuning = false;
            _StopFlag = false;
            Console.WriteLine("处理线程(" + TName + ")退出");
            Logger.LogInfo("处理线程(" + TName + ")退出");

        }



    }



}
