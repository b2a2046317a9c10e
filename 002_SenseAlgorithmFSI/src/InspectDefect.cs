/*
 * Inspects LED die images for defects by comparing each aligned site with a per-site HALCON
 * variation model inside configured regions. Init, serialized by a static lock, loads the shared
 * MatchTool and RegionSegment, clones the die regions into fullRegions and builds one DieModel per
 * die through ReadDieModel or, for training, InitEmptyDieModel. GetImageResult finds and crops
 * sites, and GetSiteResult descends through GetSiteDefectNGResult, GetSiteDefectNG and
 * GetRegionModelDefectNG to GetRegionModelDefect, which refines raw differences with edge, contour
 * and high-contrast checks. PostProcImageResult merges pre-defects across a die's sites. siteParms
 * is indexed by die then 1-based site position, and regionInfos by die then region.
 */
using HalconDotNet;
using OpenCvSharp;
using Sense.Client.SDK;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// Holds the per-die models that Init builds and the state every inspection call reads, so Init
    /// has to run before any Get… method; Dispose frees the HALCON regions and die models the
    /// instance owns.
    /// </summary>
    public class InspectDefect : IDisposable
    {
        #region 全局参数

        /// <summary>
        /// 双次大图检测时，矩阵库对象，用来跨函数保存变量
        /// </summary>
        private MatchTool matchTool;

        /// <summary>
        /// 一个die内的位置信息, Item1为die序号 key为sites序号
        /// </summary>
        public List<List<PositionInfo>> siteParms;

        /// <summary>
        /// 各种检测区域及其参数
        /// </summary>
        public Dictionary<int, List<HRegion>> fullRegions;

        /// <summary>
        /// 单个检测区域及其参数
        /// </summary>
        public List<List<RegionInfo>> regionInfos;

        /// <summary>
        /// 检测参数
        /// </summary>
        public Dictionary<int, InspectParams> inspectParms;

        /// <summary>
        /// GoldenSample参数
        /// </summary>
        public GoldenSampleInfo goldenParms { get; set; }

        /// <summary>
        /// 检测开始线程数
        /// </summary>
        public int procCount;
        /// <summary>
        /// LED 型号
        /// </summary>
        public string ledType;

        /// <summary>
        /// Site数量
        /// </summary>
        public int sitesNum;

        /// <summary>
        /// 整幅Die检测模板
        /// </summary>
        public Dictionary<int, DieModel> dieDetectModel;

        /// <summary>
        /// Set to true inside Init only when the match tool and regions are ready and every die's
        /// model loaded successfully.
        /// </summary>
        public bool IsInit { get; private set; }
        /// <summary>
        /// True while Init holds the lock; the finally block in Init resets it even when an
        /// exception is thrown.
        /// </summary>
        public bool IsIniting { get; private set; }
        #endregion


        /// <summary>
        /// 初始化全局变量
        /// </summary>
        public InspectDefect()
        {
            // This private MatchTool is replaced in Init by the application-wide one, so Dispose
            // frees it only when it is still not the shared instance.
            matchTool = new MatchTool();
            siteParms = new List<List<PositionInfo>>();
            goldenParms = new GoldenSampleInfo();
            fullRegions = new Dictionary<int, List<HRegion>>();
            regionInfos = new List<List<RegionInfo>>();
            ledType = string.Empty;
            sitesNum = 0;
            procCount = 0;
            dieDetectModel = new Dictionary<int, DieModel>();
            // inspectParms is kept across Init calls: Init adds entries for missing dies and only
            // rewrites VariationModelPath on existing ones, so other settings stored there survive
            // a reload.
            inspectParms = new Dictionary<int, InspectParams>();
        }

        /// <summary>
        /// Frees the region clones and die models this instance owns; siteParms, regionInfos and
        /// goldenParms are left untouched because Init takes them from the product configuration.
        /// </summary>
        public void Dispose()
        {
            // The shared MatchTool that Init took from AppStatus stays loaded for its other users.
            if (matchTool != Algorithm.FSI.UI.AppStatus.Instance.MatchTool)
                matchTool?.Dispose();
            // 清理模板区域列表中的内存
            if (fullRegions != null)
            {
                // Every HRegion in every die list is disposed before the lists are cleared, since
                // these are the clones Init made from RegionSegment.Regions.
                foreach (var die_index in fullRegions.Keys)
                {
                    foreach (HRegion fullDieRegion in fullRegions[die_index])
                    {
                        fullDieRegion?.Dispose();
                    }
                    fullRegions[die_index].Clear();
                }
                fullRegions.Clear();
            }

            // 清理检测模板数据
            if (dieDetectModel != null)
            {
                // Each non-null DieModel is disposed before the dictionary is emptied, so a second
                // Dispose call finds nothing left to free.
                foreach (var die_index in dieDetectModel.Keys)
                {
                    if (dieDetectModel[die_index] != null)
                    {
                        dieDetectModel[die_index]?.Dispose();
                    }
                }
                dieDetectModel.Clear();
            }
        }
        /// <summary>
        /// Recomputes every site's bright and dark threshold images from the current regionInfos
        /// thresholds, so region parameters can change without rereading model files. Returns false
        /// when the product config, the die model or the die's region list is missing, or when a
        /// HALCON call throws; it returns true even when no site had a model to update.
        /// </summary>
        public bool UpdateDieModel(int dieIndex = 0)
        {
            bool isSuccess = false;

            try
            {
                var product = AppCfg.Instance.Cfg.GetProduct(ledType);
                if (product != null
                    && dieDetectModel != null && dieDetectModel.ContainsKey(dieIndex) && dieDetectModel[dieIndex] != null
                    && regionInfos.Count > dieIndex && regionInfos[dieIndex] != null)
                {
                    // Sites whose model failed to load are stored as null and are skipped here.
                    foreach (SiteModel siteModel in dieDetectModel[dieIndex].SiteModels)
                    {
                        //超参数改了这里要读取新的超参数
                        if (siteModel != null)
                        {
                            for (int regionInfoIndex = 0; regionInfoIndex < regionInfos[dieIndex].Count; regionInfoIndex++)
                            {
                                //对于RegionType选择其他区域的情况或者自动阈值法没有填满数组，则会跳过更新
                                if (siteModel.VariationModelID.Count > regionInfoIndex && siteModel.VariationModelID[regionInfoIndex] != null)
                                {
                                    // In ReadDieModel every non-masked region of a site holds a
                                    // reference to one shared HVariationModel, so
                                    // PrepareVariationModel here overwrites the thresholds set for
                                    // the previous region; the threshold images therefore have to
                                    // be read right after each prepare, before the loop moves to
                                    // the next region.
                                    RegionInfo regionInfo = regionInfos[dieIndex][regionInfoIndex];
                                    // The first tuple element applies to the bright side and the
                                    // second to the dark side; delta is the absolute threshold and
                                    // factor the variance multiplier. Example: BrightGrayDelta 20
                                    // and DarkGrayDelta 15 give the tuple [20, 15].
                                    HTuple deltaHVM = new HTuple(regionInfo.BrightGrayDelta, regionInfo.DarkGrayDelta);
                                    HTuple factorHVM = new HTuple(regionInfo.BrightGrayFactor, regionInfo.DarkGrayFactor);
                                    siteModel.VariationModelID[regionInfoIndex].PrepareVariationModel(deltaHVM, factorHVM);
                                    // GetThreshImagesVariationModel returns the lower (minimum)
                                    // threshold image and gives the upper one through its out
                                    // argument, which is why the dark list takes the return value
                                    // and the bright list the out image.
                                    siteModel.VarDarkImage[regionInfoIndex] = siteModel.VariationModelID[regionInfoIndex].GetThreshImagesVariationModel(out HImage varImageBright);
                                    siteModel.VarBrightImage[regionInfoIndex] = varImageBright;
                                }
                            }
                        }
                    }
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the caller sees only the false result.
                Logger.LogError(ex.ToString());
                Console.WriteLine(ex.ToString());
            }

            return isSuccess;
        }



        /// <summary>
        /// 检测初始化，读取模板文件和区域文件
        /// </summary>
        /// <param name="ledType"></param>
        /// <param name="sitesNum"></param>
        /// <param name="sMsg"></param>
        /// <returns></returns>
        public bool Init(string ledType, int sitesNum, out string sMsg, string title = "", bool isTrain = false)
        {
            // Loads everything needed to inspect one LED type: the match tool, the die regions,
            // per-die parameters and one DieModel per die. Returns true only when every die's
            // model loaded; sMsg holds the last status or error text.
            bool isSuccess = false;
            sMsg = string.Empty;
            // locker is static, so Init calls from all instances run one at a time; they share the
            // AppStatus MatchTool and the static RegionSegment state.
            lock (locker)
            {
                IsIniting = true;

                try
                {
                    this.ledType = ledType;
                    this.sitesNum = sitesNum;
                    // procCount later sizes the inner parallel loop in UseEdgeCheck, as procCount
                    // / 12 but at least 2.
                    procCount = Environment.ProcessorCount;
                    // The shared MatchTool from AppStatus replaces the one made in the
                    // constructor. It is (re)initialized for this LED type unless it is being
                    // initialized.
                    matchTool = Algorithm.FSI.UI.AppStatus.Instance.MatchTool;
                    if (!matchTool.isIniting)
                    {
                        matchTool.InitProduct(this.ledType);
                    }
                    else
                    {
                        AppLog.Info($"matchTool已经初始化或正在初始化！");
                    }

                    // isInit is read after the call; if another caller is still initializing the
                    // shared tool it can still be false here, which sends this Init to the
                    // template or region read error message.
                    bool isMatchInit = matchTool.isInit;
                    // RegionSegment.Init loads the die regions into RegionSegment.Regions, which
                    // are copied into fullRegions below.
                    bool isRegionInit = RegionSegment.Init(this.ledType);
                    AppLog.Info("多线程 匹配和区域初始化完成");
                    if (isMatchInit && isRegionInit)
                    {
                        ProductInfo product_Info = AppCfg.Instance.Cfg.GetProduct(this.ledType);


                        //先全部清空掉
                        if (fullRegions != null)
                        {
                            // Old region clones are disposed before the dictionary is rebuilt, so
                            // a repeated Init for another LED type frees the previous type's
                            // regions.
                            foreach (var die_index in fullRegions.Keys)
                            {
                                foreach (HRegion fullDieRegion in fullRegions[die_index])
                                {
                                    fullDieRegion?.Dispose();
                                }
                                fullRegions[die_index].Clear();
                            }
                            fullRegions.Clear();
                        }

                        fullRegions = new Dictionary<int, List<HRegion>>();


                        if (dieDetectModel != null)
                        {
                            // Existing die models are disposed here as well; the replace branch in
                            // the die loop further down also disposes any model it finds, which
                            // after this clear is none.
                            foreach (var die_index in dieDetectModel.Keys)
                            {
                                dieDetectModel[die_index]?.Dispose();
                            }
                            dieDetectModel.Clear();
                        }

                        dieDetectModel = new Dictionary<int, DieModel>();
                        //再复制给全局的
                        if (RegionSegment.Regions != null)
                        {
                            foreach (var die_index in RegionSegment.Regions.Keys)
                            {
                                List<HRegion> hRegions = new List<HRegion>();
                                for (int j = 0; j < RegionSegment.Regions[die_index].Count; j++)
                                {
                                    if (RegionSegment.Regions[die_index][j] != null)
                                    {
                                        // Regions are cloned so this instance owns its copies and
                                        // can dispose them in Dispose or a later Init without
                                        // touching RegionSegment's objects; null entries are kept
                                        // so list index j stays equal to the region index used in
                                        // regionInfos.
                                        hRegions.Add(RegionSegment.Regions[die_index][j].Clone());
                                    }
                                    else
                                    {
                                        hRegions.Add(null);
                                    }
                                }
                                fullRegions.Add(die_index, hRegions);
                            }
                        }

                        AppLog.Info("inspectTool 区域初始化完成");
                        if (product_Info != null)
                        {
                            //这两个复制全局的
                            siteParms = product_Info.DiePositions;
                            goldenParms = product_Info.GoldenSample;
                            regionInfos = product_Info.DieRegionInfos;//这个要先于fullregion这个赋值

                            // result starts true and is ANDed with each die's success, so one
                            // failing die makes Init return false while the other dies still load.
                            bool result = true;

                            // Die indexes run from 0 to DieNum - 1, each with VariationModelPath
                            // BasePath/ledType/Die_i/title; for example die 1 with title A gives
                            // …/Die_1/A, and an empty title leaves …/Die_1 because Path.Combine
                            // ignores an empty last part.
                            for (int i = 0; i < product_Info.DieNum; i++)
                            {
                                if (!inspectParms.ContainsKey(i))
                                {
                                    inspectParms.Add(i, new InspectParams());
                                    inspectParms[i].VariationModelPath = Path.Combine(AppCfg.BasePath, this.ledType, "Die_" + (i).ToString(), title);
                                }
                                else
                                {
                                    inspectParms[i].VariationModelPath = Path.Combine(AppCfg.BasePath, this.ledType, "Die_" + (i).ToString(), title);
                                }
                                DieModel dieDetectModeltemp = null;
                                AppLog.Info("多线程 ReadDieModel开始");
                                bool isSuccess2 = true;
                                // Training mode builds site models with region geometry only
                                // through InitEmptyDieModel; detection mode also reads the
                                // variation model files through ReadDieModel.
                                if (isTrain)
                                {
                                    dieDetectModeltemp = InitEmptyDieModel(this.sitesNum, out sMsg, out isSuccess2, i);
                                }
                                else
                                {
                                    // sMsg is overwritten for each die, so after the loop it
                                    // carries the message of the last die read.
                                    dieDetectModeltemp = ReadDieModel(this.sitesNum, out sMsg, out isSuccess2, i);
                                }
                                result = result & isSuccess2;
                                // The dictionary was recreated above, so each die index is
                                // normally added; the replace branch disposes any previous model
                                // first.
                                if (!dieDetectModel.ContainsKey(i))
                                {
                                    dieDetectModel.Add(i, dieDetectModeltemp);
                                }
                                else
                                {
                                    dieDetectModel[i]?.Dispose();
                                    dieDetectModel[i] = dieDetectModeltemp;
                                }
                            }

                            // The non-short-circuit & still evaluates result; sMsg and IsInit
                            // change only when every die succeeded.
                            if ((dieDetectModel != null) & result)
                            {
                                sMsg = "检测 初始化完成";
                                isSuccess = true;
                                IsInit = true;
                            }
                            AppLog.Info("多线程 ReadDieModel完成");
                            Console.WriteLine(sMsg);
                        }
                        else
                        {
                            sMsg = "GoldenSample初始化失败：获取配置文件参数读取失败";
                            Console.WriteLine(sMsg);
                        }
                    }
                    else
                    {
                        sMsg = "GoldenSample初始化失败：模板文件或区域文件读取失败";
                        Console.WriteLine(sMsg);
                    }

                }
                catch (Exception ex)
                {
                    // Any exception from the match tool, region loading or model reading ends here
                    // with the full stack trace logged, and Init returns false.
                    sMsg = "接口0：初始化 GoldenSample异常：" + ex.ToString();
                    Logger.LogError(sMsg);
                    Console.WriteLine(sMsg);
                }
                finally
                {
                    IsIniting = false;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// 基于本地文件夹模板文件，读取一个Site的差分模板
        /// </summary>
        /// <param name="modelPath">模板文件夹路径</param>
        /// <param name="siteIndex">Site序号</param>
        /// <param name="createTime">模板次数</param>
        /// <returns></returns>
        public HVariationModel ReadSiteVariationModel(string modelPath, int siteIndex, int createTime)
        {
            // Reads the file modelPath/{siteIndex}{createTime}VariationModel.vam; for example site
            // 3 with createTime 2 reads …/32VariationModel.vam. Returns null when the file is
            // missing, and the HVariationModel object created above when reading throws.
            HVariationModel siteVarModel = new HVariationModel();
            string sMsg;
            try
            {
                string fileFull = Path.Combine(modelPath, $"{siteIndex}{createTime}");
                if (File.Exists(fileFull + "VariationModel.vam"))
                {
                    siteVarModel.ReadVariationModel(fileFull + "VariationModel.vam");
                }
                else
                {
                    // The unused model is disposed before null is returned, and ReadDieModel
                    // treats null as a failed site.
                    siteVarModel.Dispose();
                    siteVarModel = null;
                    sMsg = $"读取 Site {siteIndex} ,次数：{createTime} 的 VariationModel 参数 错误：模板文件不存在";
                    Logger.LogInfo(sMsg);
                    Console.WriteLine(sMsg);
                }

            }
            catch (Exception ex)
            {
                sMsg = $"读取 次数：{createTime}，Site{siteIndex} VariationModel 参数 异常";
                Logger.LogError(ex.ToString());
                Console.WriteLine(sMsg + ex.ToString());
            }
            return siteVarModel;
        }

        /// <summary>
        /// 基于整个Die的模板图，计算一个site所需要的所有区域
        /// </summary>
        /// <param name="fullDieImage"></param>
        /// <param name="fullDieRegionModels">不用于检测，只是为了计算site内检测区域的相对坐标</param>
        /// <param name="posIndex"></param>
        /// <param name="transInfo"></param>
        /// <param name="NeedleRegionModel"></param>
        /// <param name="dieIndex"></param>
        /// <returns></returns>
        public List<RegionModel> ReadSiteRegionModel(HImage fullDieImage, List<HRegion> fullDieRegionModels, Pos posIndex, out TransInfo transInfo, out List<RegionModel> NeedleRegionModel, int dieIndex = 0)
        {
            // Projects every full-die region into the coordinate frame of one site's model by
            // matching the site in the full-die model image and mapping the match pose onto the
            // stored model pose. The list has one RegionModel per non-null die region, in region
            // order, and stays empty when the match does not give exactly one result.
            List<RegionModel> siteRegionModels = new List<RegionModel>();
            //计算Site内的区域与整体Die去差分模板的区域保持一致
            HHomMat2D affTrans = new HHomMat2D();
            HRegion siteRegion = new HRegion();
            transInfo = new TransInfo();
            NeedleRegionModel = new List<RegionModel>();
            try
            {
                // SiteWidth and SiteHeight are stored as half sizes (ReadDieModel writes image
                // size / 2), so doubling gives the full site size; for example SiteWidth 400 gives
                // an 800-pixel-wide clip rectangle.
                int siteWidth = siteParms[dieIndex][(int)posIndex].SiteWidth * 2;
                int siteHeight = siteParms[dieIndex][(int)posIndex].SiteHeight * 2;
                double modelRow = siteParms[dieIndex][(int)posIndex].ModelRow;
                double modelCol = siteParms[dieIndex][(int)posIndex].ModelCol;
                double modelAngle = siteParms[dieIndex][(int)posIndex].ModelAngle;

                // useRoi is passed as true, so the match tool searches with its region of interest
                // for this position and die.
                MatchResult matchResult = matchTool.FindShapeModelHimage(fullDieImage, posIndex, true, dieIndex);
                //这个地方匹配点只允许匹配一个如果多了应该是参数设置有问题
                if (matchResult.centers.Count == 1)
                {
                    double matchRow = matchResult.centers[0].Y;
                    double matchCol = matchResult.centers[0].X;
                    double matchAngle = matchResult.centers[0].Angle;

                    // The rigid transform moves the found pose (matchRow, matchCol, matchAngle)
                    // onto the model pose, rotating by modelAngle - matchAngle; applied to die
                    // regions it puts them into site model coordinates, which is the frame of the
                    // variation model images.
                    affTrans.VectorAngleToRigid(matchRow, matchCol, matchAngle, modelRow, modelCol, modelAngle);//反变换
                    transInfo.ModelRow = modelRow;
                    transInfo.ModelCol = modelCol;
                    transInfo.ModelAngle = modelAngle;
                    transInfo.MatchRow = matchRow;
                    transInfo.MatchCol = matchCol;
                    transInfo.MatchAngle = matchAngle;
                    // The clip rectangle spans rows 0 to siteHeight - 1 and columns 0 to siteWidth
                    // - 1, the same extent as the site's model images, so no projected region
                    // reaches outside them.
                    siteRegion.GenRectangle1(0, 0, siteHeight - 1, siteWidth - 1);
                    for (int i = 0, iCount = fullDieRegionModels.Count; i < iCount; i++)
                    {
                        RegionModel siteRegionModel = new RegionModel();
                        if (fullDieRegionModels[i] != null)
                        {
                            // Nearest-neighbour interpolation keeps the transformed region on
                            // whole pixel coordinates.
                            HRegion trans_region = fullDieRegionModels[i].AffineTransRegion(affTrans, "nearest_neighbor");
                            HRegion trans_intersect_region = trans_region.Intersection(siteRegion);
                            siteRegionModel.RegionModelIndex = i;
                            siteRegionModel.Region = trans_intersect_region;
                            RegionInfo regionInfo = regionInfos[dieIndex][i];
                            // Needle-trace regions also go to a separate list. siteRegionModels
                            // keeps every region, so its indices stay those of regionInfos, and
                            // ReadDieModel's count check passes when every die region is non-null.
                            if (regionInfo.RegionType == RegionType.针迹区域)
                            {
                                NeedleRegionModel.Add(siteRegionModel);
                            }
                            siteRegionModels.Add(siteRegionModel);

                            trans_region?.Dispose();
                        }
                        // A region that no longer overlaps the site keeps its empty entry so list
                        // positions stay aligned with regionInfos; only a log entry records it.
                        if (fullDieRegionModels[i] != null && (int)siteRegionModel.Region.Area == 0)
                        {
                            string sMsg = $"DieIndex:{dieIndex},SiteIndex: {(int)posIndex - 1},第{i}个检测区域未交集，将不执行检测";
                            AppLog.Info(sMsg);
                            Logger.LogInfo(sMsg);
                        }
                    }
                }

                matchResult?.Dispose();

            }
            catch (Exception ex)
            {
                // On an exception the partly filled list is returned, and ReadDieModel's count
                // check decides whether the site is usable.
                string sMsg = "读取本地的一个site RegionModel 异常:" + ex.ToString();
                AppLog.Error(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                siteRegion.Dispose();
            }
            return siteRegionModels;
        }

        /// <summary>
        /// 基于site检测示教区域内的编码，扣出site图像
        /// </summary>
        /// <returns></returns>
        public HImage GetSiteImageInFullDie(HImage fullDieImage, Pos posIndex, int siteWidth, int siteHeight, int offset)
        {
            // Cuts one site out of a full-die image laid out as a grid of equal cells, widening
            // the cell by offset on every side, and returns the image with its domain reduced to
            // that rectangle rather than a cropped copy.
            HImage siteImage = new HImage();
            int siteIndex = (int)posIndex - 1;
            HRegion cropSite = new HRegion();
            string sMsg = string.Empty;
            try
            {
                //使用site数量切割整幅完整的Die画面，基于site标定数据进行偏移微调
                fullDieImage.GetImageSize(out int fullDieWidth, out int fullDieHeight);
                // siteCol is the number of whole cells per grid row, and site index s lands in
                // grid row s / siteCol and column s % siteCol. Example: a 2000-pixel-wide image
                // with siteWidth 500 gives 4 columns, so Pos 6 (site 5) is row 1, column 1, and
                // with siteHeight 500 and offset 10 the rectangle covers rows 490 to 1010 and
                // columns 490 to 1010.
                int siteCol = fullDieWidth / siteWidth;
                int siteRow = fullDieHeight / siteHeight;
                int gridRow = siteIndex / siteCol;
                int gridCol = siteIndex % siteCol;
                int rowStart = gridRow * siteHeight - offset;
                int colStart = gridCol * siteWidth - offset;
                int rowEnd = (gridRow + 1) * siteHeight + offset;
                int colEnd = (gridCol + 1) * siteWidth + offset;
                cropSite.GenRectangle1(rowStart, colStart, rowEnd, colEnd);

                // The placeholder image created at the top is freed before ReduceDomain supplies
                // the result; on an exception that empty placeholder is what gets returned.
                siteImage?.Dispose();
                siteImage = fullDieImage.ReduceDomain(cropSite);
            }
            catch (Exception ex)
            {
                sMsg = $"fullDieImage上的对应第{siteIndex}site区域抠出来 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                cropSite.Dispose();
            }
            return siteImage;
        }

        /// <summary>
        /// 基于本地文件夹模板文件，读取一个Die的检测模板
        /// </summary>
        /// <param name="sitesNum"></param>
        /// <param name="msg"></param>
        /// <param name="success"></param>
        /// <param name="dieType"></param>
        /// <returns></returns>
        public DieModel ReadDieModel(int sitesNum, out string msg, out bool success, int dieType = 0)
        {
            // Builds one die's inspection model from disk: the full-die image model.bmp, each
            // site's variation model, the site-projected regions and an optional ignore region.
            // Sites load in parallel; success is false when model.bmp is missing (null is then
            // returned) or any site fails, and a failed site leaves a null entry in SiteModels.
            DieModel dieModel = new DieModel();
            //读取基于整个DIE的完整模板
            List<SiteModel> siteModels = new List<SiteModel>();
            msg = "";
            success = true;
            try
            {
                //读取整个Die的模板图
                string modelImgPath = Path.Combine(AppCfg.BasePath, ledType, "Die_" + (dieType).ToString(), "model.bmp");
                if (!File.Exists(modelImgPath))
                {
                    AppLog.Error("完整Die图片不存在");
                    msg = "完整Die图片不存在";
                    success = false;
                    return null;
                }
                HImage fullDieImage = new HImage(modelImgPath);
                // Init fills fullRegions before calling here; a missing die key throws and is
                // caught below, leaving the DieModel without image or sites.
                List<HRegion> fullDieRegionModels = fullRegions[dieType];

                // Both lists are pre-filled to sitesNum entries so each parallel iteration writes
                // only to its own index instead of adding, which keeps site i at position i.
                List<bool> initResult = new List<bool>();//判断线程是否读取正常
                                                         //添加空元素用于填充进行赋值
                for (int i = 0; i < sitesNum; i++)
                {
                    siteModels.Add(null);
                    initResult.Add(true);
                }
                // Each iteration writes only slot i of the lists and siteParms entry i + 1, while
                // fullDieImage, fullDieRegionModels and regionInfos are shared for reading.
                Parallel.For(0, sitesNum, (i) =>
                {
                    AppLog.Info($"Site{i + 1}开始读取DieModel");

                    //每个site读取完整的差分模板使用
                    HVariationModel siteVarModel = ReadSiteVariationModel(inspectParms[dieType].VariationModelPath, i, 2);
                    AppLog.Info($"多线程 DieType:{dieType}, Site:{i + 1},读取Var模板完成");
                    //基于整个Die的完整模板按比例计算site区域，并且读取所需区域
                    List<RegionModel> siteRegionModels = ReadSiteRegionModel(fullDieImage, fullDieRegionModels, (Pos)(i + 1), out TransInfo transInfo, out List<RegionModel> NeedleRegionModels, dieType);
                    AppLog.Info($"多线程 DieType:{dieType}, Site:{i + 1},读取Region完成");

                    SiteModel siteModel = new SiteModel();
                    siteModel.transInfo = transInfo;
                    siteModel.DieType = dieType;
                    siteModel.NeedleRegionModels = NeedleRegionModels;
                    // Both conditions must hold: the variation file was read and the region list
                    // is complete, so index j below has a matching RegionInfo and model region.
                    if (siteVarModel != null && siteRegionModels.Count == fullDieRegionModels.Count)
                    {
                        siteModel.SiteIndex = i;
                        siteModel.VarBrightImage.Clear();
                        siteModel.VarDarkImage.Clear();
                        for (int j = 0; j < siteRegionModels.Count; j++)
                        {
                            RegionInfo regionInfo = regionInfos[dieType][j];
                            // Regions of type RegionType.屏蔽区域 get null entries in all three lists
                            // so the list index keeps matching the region index;
                            // GetRegionModelDefectNG never inspects such regions directly.
                            if (regionInfo.RegionType != RegionType.屏蔽区域)
                            {
                                HTuple delta = new HTuple(regionInfo.BrightGrayDelta, regionInfo.DarkGrayDelta);
                                HTuple factor = new HTuple(regionInfo.BrightGrayFactor, regionInfo.DarkGrayFactor);

                                // Thresholds are applied to the shared model region by region and
                                // the threshold images are taken right after each prepare, so each
                                // list entry reflects that region's own delta and factor; the
                                // returned images are cloned into the lists and the originals
                                // freed.
                                siteVarModel.PrepareVariationModel(delta, factor);
                                HImage varImageDark = siteVarModel.GetThreshImagesVariationModel(out HImage varImageBright);
                                siteModel.VarBrightImage.Add(varImageBright.Clone());
                                siteModel.VarDarkImage.Add(varImageDark.Clone());
                                // The same HVariationModel reference is stored for every
                                // non-masked region, so these entries are not independent objects.
                                siteModel.VariationModelID.Add(siteVarModel);
                                varImageBright?.Dispose();
                                varImageDark?.Dispose();
                            }
                            else
                            {
                                siteModel.VarBrightImage.Add(null);
                                siteModel.VarDarkImage.Add(null);
                                siteModel.VariationModelID.Add(null);
                            }
                            AppLog.Info($"DieIndex:{dieType},SiteIndex:{i + 1} 区域 {j} 差分模板图片准备完成");

                        }
                        AppLog.Info($"多线程 复制差分模板并准备参数完成");

                        // GetVariationModel returns the trained mean image and gives the variation
                        // image through its out argument; the mean becomes ModelImage and the
                        // variation VarImage.
                        HImage siteModelImage = siteVarModel.GetVariationModel(out HImage varImage);
                        siteModelImage.GetImageSize(out int imgCol, out int imgRow);
                        // The site's half sizes are written back into siteParms from the model
                        // size, for example an 800 × 600 mean image stores SiteWidth 400 and
                        // SiteHeight 300, and later callers double them again. ReadSiteRegionModel
                        // above already ran with the values stored before this write.
                        siteParms[dieType][i + 1].SiteWidth = imgCol / 2;
                        siteParms[dieType][i + 1].SiteHeight = imgRow / 2;
                        AppLog.Info("多线程 site" + i.ToString() + ": 读取var mean 完成");

                        //增加读取屏蔽区域文件的代码
                        HRegion ignoreRegion = new HRegion();
                        // The optional ignore region comes from folder Pos{i + 2} of the die, so
                        // site 0 reads Die_0/Pos2/ignore.hobj; without the file an empty region is
                        // used, so later Difference calls with ignore still work.
                        string ignorePath = Path.Combine(AppCfg.BasePath, ledType, "Die_" + (dieType).ToString(), "Pos" + (i + 2).ToString(), "ignore.hobj");
                        if (File.Exists(ignorePath))
                        {
                            ignoreRegion.ReadRegion(ignorePath);
                        }
                        else
                        {
                            ignoreRegion.GenEmptyRegion();
                        }
                        AppLog.Info("多线程 site" + i.ToString() + ": 屏蔽 区域信息完成");

                        siteModel.ignore = ignoreRegion;
                        siteModel.RegionModels = siteRegionModels;//所有site的区域
                        siteModel.ModelImage = siteModelImage;//site的拼图
                        // ModelMax and ModelMin are the 5 × 5 grey maximum and minimum of the mean
                        // image, letting GetHighContrastRegion compare each test pixel with the
                        // brightest and darkest model value within two pixels.
                        siteModel.ModelMax = siteModelImage.GrayDilationRect(5, 5);
                        siteModel.ModelMin = siteModelImage.GrayErosionRect(5, 5);
                        siteModel.VarImage = varImage;

                    }
                    else
                    {
                        // A failed site is recorded in initResult and left null.
                        initResult[i] = false;
                        siteModel = null;
                        AppLog.Error($"siteIndex:{i},差分模板不存在，或检测区域文件不存在!");
                    }
                    siteModels[i] = siteModel;

                    // A failed site's variation model is freed here; a successful site keeps it
                    // referenced through its VariationModelID list.
                    if (siteModel == null) siteVarModel?.Dispose();
                });

                // success is ANDed across sites after the parallel loop, so it is written from one
                // thread only.
                for (int i = 0; i < initResult.Count; i++)
                {
                    success = success & initResult[i];
                }
                dieModel.FullDieImage = fullDieImage;
                dieModel.SiteModels = siteModels;
            }
            catch (Exception ex)
            {
                string sMsg = "读取一个Die的检测模板 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            AppLog.Info($"success: " + success.ToString());
            // A DieModel is returned even after an exception; only the missing model.bmp case
            // returns null.
            return dieModel;
        }

        public DieModel InitEmptyDieModel(int sitesNum, out string msg, out bool success, int dieIndex = 0)
        {
            // Builds a training-time DieModel with region geometry but no variation models: each
            // site gets its projected regions, a VariationModelID list of nulls of the same length
            // and an empty ignore region. Sites are processed one after another, and a site whose
            // region count differs from the die's count is stored as null with success false.
            DieModel dieModel = new DieModel();
            //读取基于整个DIE的完整模板
            List<SiteModel> siteModels = new List<SiteModel>();
            msg = "";
            success = true;

            try
            {
                //读取整个Die的模板图
                string modelImgPath = Path.Combine(AppCfg.BasePath, ledType, "Die_" + (dieIndex).ToString(), "model.bmp");
                if (!File.Exists(modelImgPath))
                {
                    AppLog.Error("完整Die图片不存在");
                    msg = "完整Die图片不存在";
                    success = false;
                    return null;
                }

                HImage fullDieImage = new HImage(modelImgPath);
                List<HRegion> fullDieRegionModels = fullRegions[dieIndex];
                for (int i = 0; i < sitesNum; i++)
                {
                    string sMsg = $"Site{i + 1}开始读取DieModel";
                    Console.WriteLine(sMsg);

                    List<RegionModel> siteRegionModels = ReadSiteRegionModel(fullDieImage, fullDieRegionModels, (Pos)(i + 1), out TransInfo transInfo, out List<RegionModel> NeedleRegionModels, dieIndex);
                    SiteModel siteModel = new SiteModel();
                    siteModel.transInfo = transInfo;
                    siteModel.DieType = dieIndex;
                    siteModel.NeedleRegionModels = NeedleRegionModels;
                    if (siteRegionModels.Count == fullDieRegionModels.Count)
                    {
                        siteModel.SiteIndex = i;
                        List<HVariationModel> siteVarModels = new List<HVariationModel>();

                        for (int j = 0; j < siteRegionModels.Count; j++)
                        {
                            siteVarModels.Add(null);
                        }
                        // The null entries make UpdateDieModel skip these sites while
                        // VariationModelID stays indexed like the regions.
                        siteModel.VariationModelID = siteVarModels;//建立第i个site的每个区域的差分模板的id容器
                        siteModel.RegionModels = siteRegionModels;//所有site的区域
                        HRegion ignoreRegion = new HRegion();
                        ignoreRegion.GenEmptyRegion();
                        // Any ignore region the new SiteModel already holds is released before the
                        // empty one replaces it.
                        siteModel.ignore?.Dispose();
                        siteModel.ignore = ignoreRegion;
                    }
                    else
                    {
                        success = false;
                        siteModel = null;
                        AppLog.Error($"siteIndex:{i},区域数量不一致!");
                    }
                    siteModels.Add(siteModel);
                }
                dieModel.FullDieImage = fullDieImage;
                dieModel.SiteModels = siteModels;
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, so success and msg do not reflect them.
                AppLog.Info("读取一个Die的检测模板 异常" + ex.ToString());
            }
            return dieModel;
        }

        /// <summary>
        /// 基于单个检测区域的检测模板，获取该区域内的DefectNg区域
        /// </summary>
        /// <param name="regionModel">检测区域</param>
        /// <param name="transImage"></param>
        /// <param name="siteModel"></param>
        /// <param name="regionInfo"></param>
        /// <param name="regionIndex"></param>
        /// <param name="siteIndex"></param>
        /// <param name="imageIndex"></param>
        /// <returns></returns>
        public HRegion GetRegionModelDefect(HRegion regionModel, HImage transImage, SiteModel siteModel, RegionInfo regionInfo, int regionIndex, int siteIndex, int imageIndex, out ShowRegionInfo show_region)
        {
            // Finds the pixels of one inspection region that differ from the site's variation
            // model, then narrows them: when many sizeable blobs appear they are returned after an
            // opening, otherwise differences on model edges must be confirmed by contour
            // comparison and high-contrast pixels are added before FilterEdgeRegion decides which
            // blobs to keep. The result is one region in the aligned site frame; show_region gets
            // copies of intermediate regions in ShowMode.
            HRegion result = new HRegion();
            show_region = new ShowRegionInfo();
            HImage modelRegionImage = new HImage();
            HImage transRegionImage = new HImage();
            HImage varImage = new HImage();
            HRegion regionDiff = new HRegion();
            HRegion edge_region = new HRegion();
            HRegion select_union_region = new HRegion();
            try
            {
                // The model image domain is the region dilated by radius 2, while the test and
                // variation images use the region itself.
                HRegion regionModelDilation = regionModel.DilationCircle(2);
                modelRegionImage = siteModel.ModelImage.ReduceDomain(regionModelDilation);
                regionModelDilation?.Dispose();
                transRegionImage = transImage.ReduceDomain(regionModel);
                varImage = siteModel.VarImage.ReduceDomain(regionModel);
                Console.WriteLine($"siteIndex:{siteIndex},dieType:{siteModel.DieType}");
                transRegionImage.GetImageSize(out int width0, out int height0);
                Console.WriteLine($"transRegionImage Size : width ={width0},height={height0}");
                siteModel.VarBrightImage[regionIndex].GetImageSize(out int width1, out int height1);
                Console.WriteLine($"siteModel.VarBrightImage[regionIndex] Size : width ={width1},height={height1}");
                // SubImage computes (image1 - image2) * mult + add, so this is test minus upper
                // threshold image, and Threshold(1, 255) keeps pixels that are brighter than the
                // upper threshold.
                HImage imageSubBright = transRegionImage.SubImage(siteModel.VarBrightImage[regionIndex], 1, 0);
                HRegion regionBright = imageSubBright.Threshold(1, 255);
                // The dark side swaps the operands: lower threshold minus test is positive where
                // the test pixel is darker than the lower threshold.
                HImage imageSubDark = siteModel.VarDarkImage[regionIndex].SubImage(transRegionImage, 1, 0);
                HRegion regionDark = imageSubDark.Threshold(1, 255);
                regionDiff?.Dispose();
                regionDiff = regionDark.Union2(regionBright);
                imageSubBright.Dispose();
                imageSubDark.Dispose();
                regionBright.Dispose();
                regionDark.Dispose();

                // The raw difference is the result unless a later branch replaces it; when
                // regionDiff is empty this empty copy is returned.
                result = regionDiff.Clone();
                //添加这条，方便做显示（source->table）
                if (AppCfg.Instance.Cfg.ShowMode)
                {
                    show_region.diff_region = regionDiff.Clone();
                }

                /*--------------------------------------下面性能优化----------------------------------------*/
                //首先判断是否大面积变色，大面积变色这种直接判断OK，如果没有，就进行下一步，找到全部区域的轮廓检查
                HRegion openDiffRegion = regionDiff.OpeningCircle(1);
                // Blobs are counted after an opening of radius 1 and an area filter of
                // DefectAreaSelect or more; for example with DefectAreaSelect 20 and
                // DefectCountSelect 5, six qualifying blobs take the first branch and five or
                // fewer take the edge-checking branch.
                HRegion connect = openDiffRegion.Connection();
                HRegion select_diffarea_region1 = connect.SelectShape("area", "and", regionInfo.DefectAreaSelect, 9.999999999e+09);
                connect?.Dispose();
                connect = select_diffarea_region1.Connection();
                select_diffarea_region1.Dispose();
                int defectCount = connect.CountObj();
                connect?.Dispose();
                openDiffRegion.Dispose();
                if (defectCount > regionInfo.DefectCountSelect)
                {
                    if (AppCfg.Instance.Cfg.ShowMode)
                    {
                        show_region.unedge_checked_region = regionDiff.Clone();
                    }

                    // Edge checks are skipped in this branch: a radius-2 opening and an area of at
                    // least DefectAreaSelect + 10 select the blobs, whose union becomes the
                    // result.
                    HRegion open_check_region = regionDiff.OpeningCircle(2); //对检出区域进行开运算
                    HRegion region_connect = open_check_region.Connection();
                    HRegion select_region = region_connect.SelectShape("area", "and", regionInfo.DefectAreaSelect + 10, 9.999999999e+09);
                    HRegion selectUnion = select_region.Union1();
                    result?.Dispose();
                    result = selectUnion.Clone();
                    open_check_region.Dispose();
                    region_connect.Dispose();
                    select_region.Dispose();
                    selectUnion.Dispose();
                }
                else
                {

                    TimeCount timeCount = new TimeCount();
                    timeCount.Reset();
                    // edge_region starts empty, so with neither edge filter enabled nothing counts
                    // as edge and every difference goes through the non-edge path.
                    edge_region.GenEmptyRegion();
                    // Canny takes precedence: the Sobel filter runs only when EdgeFilterCannyEdge
                    // is false.
                    if (regionInfo.EdgeFilterCannyEdge)
                    {
                        HRegion regionTemp = CannyEdgeFilterEdgeRegion(modelRegionImage, regionInfo);
                        HRegion concatObjTemp = edge_region.ConcatObj(regionTemp);
                        edge_region?.Dispose();
                        edge_region = concatObjTemp;
                        regionTemp?.Dispose();
                    }
                    else if (regionInfo.EdgeFilterSobelAmp)
                    {
                        HRegion regionTemp = SobelAmpFilterEdgeRegion(modelRegionImage, regionInfo);
                        HRegion concatObjTemp = edge_region.ConcatObj(regionTemp);
                        edge_region?.Dispose();
                        edge_region = concatObjTemp;
                        regionTemp?.Dispose();
                    }
                    AppLog.Info("canny: " + timeCount.GetTime());


                    select_union_region = edge_region.Union1();
                    if (AppCfg.Instance.Cfg.ShowMode) show_region.edge_region = select_union_region.Clone();

                    // Edge work runs only when there is a difference; otherwise result stays the
                    // empty copy of regionDiff.
                    double regionDiffArea = regionDiff.RegionFeatures("area");
                    if (regionDiffArea > 0)
                    {
                        // The difference is split by the model edge mask: pixels off edges are
                        // accepted as they are, while pixels on edges, minus the site's ignore
                        // region, must be confirmed by UseEdgeCheck against model contours.
                        HRegion regionCheckAll = regionDiff.Difference(select_union_region);
                        HRegion regionCheckNeedUseEdge = regionDiff.Intersection(select_union_region);
                        HRegion regionCheckRest = regionCheckNeedUseEdge.Difference(siteModel.ignore);
                        HRegion regionCheckNeedUseEdgeDiffIgnore = new HRegion();
                        regionCheckNeedUseEdgeDiffIgnore.GenEmptyRegion();
                        double areaRest = regionCheckRest.RegionFeatures("area");
                        if (areaRest > 0)
                        {
                            regionCheckNeedUseEdge.Dispose();
                            // UseEdgeCheck receives the full aligned model and test images and
                            // returns only those parts of regionCheckRest that its contour
                            // comparison confirms.
                            regionCheckNeedUseEdge = UseEdgeCheck(siteModel.ModelImage, transImage, regionCheckRest, regionInfo);

                            regionCheckNeedUseEdgeDiffIgnore = regionCheckNeedUseEdge.Difference(siteModel.ignore);
                        }
                        HRegion regionCheck = regionCheckAll.Union2(regionCheckNeedUseEdgeDiffIgnore);
                        // High-contrast pixels that overlap the raw difference are added even
                        // where they lie on model edges.
                        HRegion high_variety_region = GetHighContrastRegion(modelRegionImage, varImage, transRegionImage, siteModel.ModelMax, siteModel.ModelMin, regionDiff, regionInfo);
                        if (AppCfg.Instance.Cfg.ShowMode)
                        {
                            show_region.high_region = high_variety_region.Clone();
                        }

                        HRegion concat_region = regionCheck.Union2(high_variety_region);
                        high_variety_region?.Dispose();
                        // A closing of radius 1.5 joins nearby confirmed pieces before
                        // FilterEdgeRegion measures them against each raw difference blob.
                        high_variety_region = concat_region.ClosingCircle(1.5);
                        concat_region?.Dispose();
                        concat_region = high_variety_region;
                        // FilterEdgeRegion works per connected blob of regionDiff: a blob whose
                        // confirmed part is large enough is kept whole, otherwise only its
                        // confirmed part survives.
                        HRegion filter_edge_region = FilterEdgeRegion(regionDiff, concat_region, regionInfo);

                        if (AppCfg.Instance.Cfg.ShowMode)
                        {
                            show_region.unedge_checked_region = regionCheckAll.Clone();
                            show_region.edge_checked_region = regionCheckNeedUseEdgeDiffIgnore.Clone();
                        }

                        result?.Dispose();
                        result = filter_edge_region.Union1();

                        filter_edge_region?.Dispose();
                        regionCheck?.Dispose();
                        concat_region?.Dispose();
                        regionCheckNeedUseEdgeDiffIgnore?.Dispose();
                        regionCheckAll?.Dispose();
                        regionCheckNeedUseEdge?.Dispose();
                        regionCheckRest?.Dispose();
                    }
                    /* --------------------------------^^^^^^^^^^^^^^----------------------------------------*/
                }

            }
            catch (Exception ex)
            {
                string sMsg = $"获取一个检测区域模板内的所有与差分模板不同的区域 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                select_union_region?.Dispose();
                // All intermediates are freed on every path; result is the only region handed
                // back, and the caller owns it.
                varImage.Dispose();
                modelRegionImage.Dispose();
                transRegionImage.Dispose();
                edge_region.Dispose();
                regionDiff?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// GetHighContrastRegion(region_model_image, var_region, trans_region_image, image_max, image_min, regiondiff, regionInfo);
        /// </summary>
        /// <param name="modelRegionImage"></param>
        /// <param name="varImage"></param>
        /// <param name="transRegionImage"></param>
        /// <param name="imageMax"></param>
        /// <param name="imageMin"></param>
        /// <param name="regionDiff"></param>
        /// <param name="regionInfo"></param>
        /// <returns></returns>
        public HRegion GetHighContrastRegion(HImage modelRegionImage, HImage varImage, HImage transRegionImage, HImage imageMax, HImage imageMin, HRegion regionDiff, RegionInfo regionInfo)
        {
            // Marks pixels whose grey value lies far outside the local range of the model,
            // requiring both a scaled variation limit and a fixed grey delta on each side, and
            // keeps only the parts of such blobs that overlap regionDiff.
            HRegion high_variety_region = new HRegion();

            try
            {
                // trans_max is test minus the local model maximum and trans_min is (test - local
                // minimum) * -1, i.e. how far each test pixel rises above the brightest or falls
                // below the darkest model value of its 5 × 5 neighbourhood.
                HImage trans_max = transRegionImage.SubImage(imageMax, 1, 0);
                HImage trans_min = transRegionImage.SubImage(imageMin, -1, 0);

                // The variation image scaled by BrightGrayFactor + BrightGrayFactorAdd gives a
                // per-pixel limit; for example factor 3 plus add 1 with a variation of 4 gives a
                // limit of 16 grey levels, converted to byte.
                HImage scaled_var = varImage.ScaleImage(regionInfo.BrightGrayFactor + regionInfo.BrightGrayFactorAdd, 0);
                HImage bright_gray_image = scaled_var.ConvertImageType("byte");
                scaled_var.Dispose();
                scaled_var = varImage.ScaleImage(regionInfo.DarkGrayFactor + regionInfo.DarkGrayFactorAdd, 0);
                HImage dark_gray_image = scaled_var.ConvertImageType("byte");
                scaled_var.Dispose();
                HImage bright_region_image = trans_max.SubImage(bright_gray_image, 1, 0);
                HImage dark_region_image = trans_min.SubImage(dark_gray_image, 1, 0);
                HRegion bright_diff_region = bright_region_image.Threshold(1, 255);
                HRegion dark_diff_region = dark_region_image.Threshold(1, 255);

                //对差分灰度进行阈值处理
                HRegion bright_delta_region = trans_max.Threshold(regionInfo.BrightGrayDelta + regionInfo.BrightGrayDeltaAdd, 255);
                // Example for the dark side: DarkGrayDelta 15 plus DarkGrayDeltaAdd 5 requires a
                // pixel at least 20 grey levels below the local minimum.
                HRegion dark_delta_region = trans_min.Threshold(regionInfo.DarkGrayDelta + regionInfo.DarkGrayDeltaAdd, 255);

                //把中间变量释放掉
                trans_max.Dispose();
                trans_min.Dispose();
                bright_region_image.Dispose();
                dark_region_image.Dispose();
                bright_gray_image.Dispose();
                dark_gray_image.Dispose();

                // A pixel counts as bright only when it passes both tests, exceeding the local
                // maximum by more than its scaled variation limit and by at least the bright
                // delta; the dark side mirrors this with the dark parameters.
                HRegion intersect_temp = bright_delta_region.Intersection(bright_diff_region);
                bright_delta_region.Dispose();
                bright_delta_region = intersect_temp.Clone();
                intersect_temp.Dispose();
                intersect_temp = dark_delta_region.Intersection(dark_diff_region);
                dark_delta_region.Dispose();
                dark_delta_region = intersect_temp.Clone();
                intersect_temp.Dispose();
                HRegion total_diff_region = bright_delta_region.Union2(dark_delta_region);
                high_variety_region = total_diff_region.Connection();
                total_diff_region.Dispose();
                int connect_nums = high_variety_region.CountObj();
                //提取交集，获取该区域中的高对比度区域：差分模板类别影响图像边缘的分割，由于图像整体亮度对识别会有影响所以需要和差分区域做交集，考虑阈值差
                HRegion concat_region = new HRegion();
                concat_region.GenEmptyRegion();
                // Each connected blob is intersected with regionDiff and only the overlapping part
                // is kept, so high-contrast pixels never extend outside the raw difference.
                for (int i = 0; i < connect_nums; i++)
                {
                    HRegion select_region = high_variety_region.SelectObj(i + 1);
                    HRegion intersect_region = select_region.Intersection(regionDiff);
                    if (intersect_region.Area > 0)
                    {
                        HRegion concat_region_temp = concat_region.ConcatObj(intersect_region);
                        concat_region?.Dispose();
                        concat_region = concat_region_temp;
                    }
                    intersect_region.Dispose();
                    select_region.Dispose();
                }
                // The kept parts are merged into one region, which is what the caller receives.
                high_variety_region = concat_region.Union1();

                //release the middle variations
                bright_diff_region.Dispose();
                dark_diff_region.Dispose();
                concat_region.Dispose();
                bright_delta_region.Dispose();
                dark_delta_region.Dispose();
            }
            catch (Exception ex)
            {
                string sMsg = "Sobel边缘过滤 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            return high_variety_region;
        }

        //使用边缘核查算法进行图像边缘校验
        public HRegion UseEdgeCheck(HImage modelRegionImage, HImage transRegionImage, HRegion regionDiff, RegionInfo regionInfo)
        {
            // Confirms difference pixels that lie on model edges by comparing subpixel Canny
            // contours of the test image with those of the model. Differences are opened, filtered
            // by area and dilated into separate windows; each window's test contours are checked
            // in parallel against model contours taken from a slightly larger area, and confirmed
            // pieces are intersected with regionDiff and closed with radius 1.
            TimeCount timeCount = new TimeCount();

            timeCount.Reset();

            HRegion select_defect = new HRegion();
            select_defect.GenEmptyRegion();
            List<HRegion> temp_defects = new List<HRegion>();
            try
            {
                //如果差分是线条，会导致该函数检测的很慢
                transRegionImage.GetImageSize(out int width, out int height);

                HRegion totalRegion = new HRegion();
                // The rectangle inset by 2 pixels keeps the dilated windows away from the image
                // border.
                totalRegion.GenRectangle1(2, 2, height - 2, width - 2);
                // Opening by regionInfo.Opening removes thin parts and blobs below regionInfo.Area
                // are dropped, so such differences produce no window and are not confirmed.
                HRegion openCheckRegion = regionDiff.OpeningCircle(regionInfo.Opening);//2 框住小缺陷，不能太大
                HRegion connectCheckRegion = openCheckRegion.Connection();
                HRegion selectCheckRegion = connectCheckRegion.SelectShape("area", "and", regionInfo.Area, 9.9999999e+7);//5
                HRegion select_union_region = selectCheckRegion.Union1();
                // Each surviving blob grows by DilaRadius and the clipped result is split into
                // connected windows; blobs whose dilations touch share one window.
                HRegion region_dilation_circle = select_union_region.DilationCircle(regionInfo.DilaRadius);//5
                HRegion dilaCheckRegion = region_dilation_circle.Intersection(totalRegion);
                region_dilation_circle?.Dispose();
                region_dilation_circle = dilaCheckRegion.Union1(); //扩展不能超出图像的边界
                dilaCheckRegion?.Dispose();
                dilaCheckRegion = region_dilation_circle.Connection();

                // Model contours come from a band DilaRadius + 5 wide, 5 pixels more than the test
                // windows, so model edges up to 5 pixels beyond a test window are still available
                // for matching.
                region_dilation_circle = select_union_region.DilationCircle(regionInfo.DilaRadius + 5);
                HRegion regiondilation5 = region_dilation_circle.Intersection(totalRegion);
                HImage modelImageReduced = modelRegionImage.ReduceDomain(regiondilation5);
                HImage modelImageClone = modelImageReduced.Clone();
                // Model and test contours use the same Canny settings (alpha 1.0, thresholds 20
                // and 40), which keeps their positions comparable.
                HXLDCont modelXld = modelImageClone.EdgesSubPix("canny", 1.0, 20, 40);
                int objCount = dilaCheckRegion.CountObj();
                for (int defect_index = 1; defect_index <= objCount; defect_index++)
                {
                    temp_defects.Add(null);
                }
                ParallelOptions parallelOptions = new ParallelOptions();
                // At most 4 windows run at once; inside each, contour checks run with procCount /
                // 12 threads but never fewer than 2, for example 16 cores give 2 and 48 cores give
                // 4.
                parallelOptions.MaxDegreeOfParallelism = 4;
                Parallel.For(1, objCount + 1, parallelOptions, i =>
                 {
                     HRegion dilationCircleRegion = dilaCheckRegion.SelectObj(i);
                     HImage testImageReduced = transRegionImage.ReduceDomain(dilationCircleRegion);
                     HImage testImageClone = testImageReduced.Clone();
                     HXLDCont testXld = testImageClone.EdgesSubPix("canny", 1.0, 20, 40);
                     int checkCount = testXld.CountObj();
                     // Results go into pre-sized lists by index, so parallel iterations write
                     // distinct slots and the merge order follows the contour order.
                     List<HRegion> defect_list = new List<HRegion>();
                     for (int j = 1; j <= checkCount; j++)
                     {
                         defect_list.Add(null);
                     }
                     int scan_line_count = procCount / 12;
                     if (scan_line_count < 2)
                         scan_line_count = 2;
                     ParallelOptions parallelOptions = new ParallelOptions();
                     parallelOptions.MaxDegreeOfParallelism = scan_line_count;
                     Parallel.For(1, checkCount + 1, parallelOptions, check_index =>
                {
                    HXLDCont checkXld = testXld.SelectObj(check_index);
                    // Every check uses select_union_region, the filtered difference blobs before
                    // dilation, and all model contours of the band.
                    HRegion defect = CheckDefectByEdge(select_union_region, checkXld, modelXld, regionInfo);
                    defect_list[check_index - 1] = defect;
                    checkXld?.Dispose();
                });
                     testXld?.Dispose();
                     testImageReduced?.Dispose();
                     testImageClone?.Dispose();
                     dilationCircleRegion?.Dispose();
                     HRegion concatRegion = new HRegion();
                     concatRegion.GenEmptyRegion();
                     for (int j = 0; j < defect_list.Count; j++)
                     {
                         if (defect_list[j] != null)
                         {
                             HRegion concatRegionTemp = concatRegion.ConcatObj(defect_list[j]);
                             concatRegion?.Dispose();
                             concatRegion = concatRegionTemp;
                             defect_list[j]?.Dispose();
                         }
                     }
                     temp_defects[i - 1] = concatRegion.Union1();
                     concatRegion?.Dispose();

                 });
                for (int i = 0; i < temp_defects.Count; i++)
                {
                    if (temp_defects[i] != null)
                    {
                        HRegion concatRegionTemp = select_defect.ConcatObj(temp_defects[i]);
                        select_defect?.Dispose();
                        select_defect = concatRegionTemp;
                        temp_defects[i]?.Dispose();
                    }
                }
                // Only confirmed pixels that are also in regionDiff survive, so line segments
                // drawn by CheckDefectByEdge toward the model contour are cut back to the
                // difference.
                HRegion select_intersection = select_defect.Intersection(regionDiff);
                HRegion select_intersection_union = select_intersection.Union1(); //交集过滤掉无关缺陷
                select_defect?.Dispose();
                select_defect = select_intersection_union.ClosingCircle(1);
                modelXld?.Dispose();
                modelImageClone?.Dispose();
                modelImageReduced?.Dispose();
                openCheckRegion?.Dispose();
                select_union_region?.Dispose();

                region_dilation_circle?.Dispose();
                selectCheckRegion?.Dispose();
                connectCheckRegion?.Dispose();

                select_intersection?.Dispose();
                select_intersection_union?.Dispose();
                totalRegion?.Dispose();
                regiondilation5?.Dispose();
                dilaCheckRegion?.Dispose();
                AppLog.Info("UseEdgeCheck : " + timeCount.GetTime() + "ms");
            }
            catch (Exception ex)
            {
                // On an exception the confirmed pieces gathered so far are returned as they are.
                string sMsg = "获取高对比度区域 异常" + ex.ToString();
                AppLog.Info(sMsg);
            }
            return select_defect;
        }
        /// <summary>
        /// 计算左右轨迹之间的最少点的欧式距离
        /// </summary>
        /// <param name="select_region"></param>
        /// <param name="check_xld"></param>
        /// <param name="model_xld"></param>
        /// <param name="regionInfo"></param>
        /// <returns></returns>
        public HRegion CheckDefectByEdge(HRegion select_region, HXLDCont check_xld, HXLDCont model_xld, RegionInfo regionInfo)
        {
            // Compares one test contour with the model contours and returns line regions marking
            // where it departs from the model. The closest model contour is chosen by mean point
            // distance; points farther than ChangeDist are marked at once, the rest fix a median
            // shift of that contour, and then every point farther than MaxDist from the shifted
            // contour is marked. A test contour with no model contour nearer than ChangeDist + 5
            // is returned whole as a filled region.
            HTuple test_row = new HTuple();
            HTuple test_col = new HTuple();

            HTuple dist_max = new HTuple();
            HTuple dist_min = new HTuple();
            HTuple dist_mean = new HTuple();

            HRegion result = new HRegion();
            result.GenEmptyRegion();

            HRegion margin = new HRegion();
            HRegion margin_dilation = new HRegion();

            HXLDCont temp_cont = new HXLDCont();
            HXLDCont mini_cont = new HXLDCont();
            try
            {
                margin?.Dispose();
                //边缘不需要进行缺陷过滤
                margin = check_xld.GenRegionContourXld("margin");
                margin_dilation?.Dispose();
                // The contour is checked only if its margin dilated by 3 pixels overlaps a
                // difference blob; otherwise the empty result is returned.
                margin_dilation = margin.DilationCircle(3);
                margin?.Dispose();
                margin = margin_dilation.Intersection(select_region);
                //检测检测区域是否包含中点
                if (margin.Area > 0)
                {
                    check_xld.GetContourXld(out test_row, out test_col);
                    int stepLen = 1;
                    //使用的轮廓点数量太多增加跳步以减少计算量
                    if (test_row.TupleLength() > regionInfo.StdCount)
                    {
                        // Sampling step for the first pass: 250 points with StdCount 100 give 250
                        // / 100 + 1 = 3, so 84 points are measured; the second pass still visits
                        // every point.
                        stepLen = test_row.TupleLength() / regionInfo.StdCount + 1;
                    }

                    //查找与检测目标轮廓最接近的轮廓集合
                    int select_line = 0;
                    // A model contour is chosen only if its mean distance is below ChangeDist + 5;
                    // with ChangeDist 3 the mean must be under 8 pixels.
                    double min_disp = regionInfo.ChangeDist + 5;
                    int model_count = model_xld.CountObj();
                    for (int i = 1; i <= model_count; i++)
                    {
                        temp_cont?.Dispose();
                        temp_cont = model_xld.SelectObj(i);
                        dist_max?.Dispose();
                        dist_min?.Dispose();
                        // DistancePc gives each test point's shortest distance to this model
                        // contour, and the mean of those distances ranks the candidates.
                        temp_cont.DistancePc(test_row, test_col, out dist_min, out dist_max);
                        dist_mean?.Dispose();
                        dist_mean = dist_min.TupleMean();
                        double dist_d = dist_mean.D;
                        dist_mean?.Dispose();
                        if (dist_d < min_disp)
                        {
                            min_disp = dist_d;
                            select_line = i;
                        }
                    }
                    //未找到相近的轮廓线
                    if (select_line == 0)
                    {
                        // No nearby model contour means the whole test contour has no counterpart,
                        // so its filled region is reported as a defect.
                        HRegion concatRegionTemp = result.ConcatObj(check_xld.GenRegionContourXld("filled"));
                        result?.Dispose();
                        result = concatRegionTemp;
                    }
                    else
                    {
                        mini_cont?.Dispose();
                        mini_cont = model_xld.SelectObj(select_line);
                        //计算模板的坐标和目标坐标的偏移均值
                        HTuple rowOffset = new HTuple();
                        HTuple colOffset = new HTuple();
                        for (int i = 0; i < test_row.TupleLength(); i += stepLen)
                        {
                            HXLDCont connectObj = new HXLDCont();
                            connectObj.GenContourPolygonXld(test_row[i], test_col[i]);
                            // DistanceCcMinPoints returns the nearest points on the one-point
                            // contour (row1, col1) and on the model contour (row2, col2), so a
                            // marked line joins the test point to the model.
                            double distance = connectObj.DistanceCcMinPoints(mini_cont, "fast_point_to_segment", out double row1, out double col1, out double row2, out double col2);
                            if (distance > regionInfo.ChangeDist)
                            {
                                HRegion line = new HRegion();
                                line.GenRegionLine(row1, col1, row2, col2);
                                HRegion concatRegionTemp = result.ConcatObj(line);
                                result?.Dispose();
                                result = concatRegionTemp;
                                line?.Dispose();
                            }
                            else
                            {
                                // Offsets of points within ChangeDist point from model to test, so
                                // the median shift below moves the model contour onto the test
                                // contour.
                                rowOffset.Append(row1 - row2);
                                colOffset.Append(col1 - col2);
                            }
                            connectObj?.Dispose();
                        }


                        //基于为补到的空间，计算偏移值，重新提取边缘进行叠加计算
                        if (rowOffset.TupleLength() > 0)
                        {
                            // The median ignores a few far points; for example row offsets 1, 1,
                            // 2, 2 and 9 give a shift of 2.
                            double rPOffset = (double)rowOffset.TupleMedian();
                            double cPOffset = (double)colOffset.TupleMedian();
                            HHomMat2D modelOffset = new HHomMat2D();

                            // VectorAngleToRigid from (0, 0, 0) to (rPOffset, cPOffset, 0) is a
                            // pure translation by the median offsets.
                            modelOffset.VectorAngleToRigid(0, 0, 0, rPOffset, cPOffset, 0);
                            HXLDCont affine = mini_cont.AffineTransContourXld(modelOffset);
                            for (int i = 0; i < test_row.TupleLength(); i++)
                            {
                                HXLDCont connectObj = new HXLDCont();
                                connectObj.GenContourPolygonXld(test_row[i], test_col[i]);
                                double distance = connectObj.DistanceCcMinPoints(affine, "fast_point_to_segment", out double row1, out double col1, out double row2, out double col2);
                                // After the shift every point, not only the sampled ones, is
                                // tested against MaxDist, so points marked in the first pass can
                                // add a second line.
                                if (distance > regionInfo.MaxDist)
                                {
                                    HRegion line = new HRegion();
                                    line.GenRegionLine(row1, col1, row2, col2);
                                    HRegion concatRegionTemp = result.ConcatObj(line);
                                    result?.Dispose();
                                    result = concatRegionTemp;

                                    line?.Dispose();
                                }
                                connectObj?.Dispose();
                            }


                            affine?.Dispose();
                        }
                        rowOffset?.Dispose();
                        colOffset?.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.Info("单条边缘的边缘滤波失败" + ex.ToString());
            }
            finally
            {
                margin_dilation?.Dispose();
                margin?.Dispose();
                test_row?.Dispose();
                test_col?.Dispose();

                dist_max?.Dispose();
                dist_min?.Dispose();

                temp_cont.Dispose();
                mini_cont.Dispose();
                dist_mean.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Sobel边缘过滤区域
        /// </summary>
        /// <returns></returns>
        public HRegion SobelAmpFilterEdgeRegion(HImage modelRegionImage, RegionInfo regionInfo)
        {
            // Builds the model edge mask from the Sobel amplitude of the model region image:
            // amplitudes between SobelAmpLowGray and SobelAmpHighGray are dilated by
            // SobelAmpDilationVal, and only connected pieces of 150 pixels or more are kept and
            // merged.
            HRegion edge_region = new HRegion();
            HImage sobel_amp = new HImage();
            HRegion threshold_region = new HRegion();
            HRegion dilation_region = new HRegion();
            HRegion connect_region = new HRegion();
            HRegion select_shape_region = new HRegion();
            try
            {
                sobel_amp = modelRegionImage.SobelAmp("sum_sqrt_binomial", regionInfo.SobelAmpSize);
                threshold_region = sobel_amp.Threshold(regionInfo.SobelAmpLowGray, regionInfo.SobelAmpHighGray);
                dilation_region = threshold_region.DilationCircle(regionInfo.SobelAmpDilationVal);
                connect_region = dilation_region.Connection();
                select_shape_region = connect_region.SelectShape("area", "and", 150, 9999999);
                edge_region = select_shape_region.Union1();
            }
            catch (Exception ex)
            {
                string sMsg = "Sobel边缘过滤 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                sobel_amp?.Dispose();
                threshold_region?.Dispose();
                dilation_region?.Dispose();
                connect_region?.Dispose();
                select_shape_region?.Dispose();
            }
            return edge_region;
        }

        public HRegion CannyEdgeFilterEdgeRegion(HImage modelRegionImage, RegionInfo regionInfo)
        {
            // Builds the model edge mask from subpixel Canny contours of the model region image:
            // contours at least CannyEdgeMinLength long are turned into regions of their point
            // positions, merged and dilated by CannyEdgeDilationVal.
            HRegion cannyEdgeFilterEdgeRegion = new HRegion();
            HXLDCont cannyEdgeFilterEdgeXLDCont = new HXLDCont();
            HXLDCont cannyEdgeFilterEdgeXLDContSelect = new HXLDCont();
            HTuple row = new HTuple();
            HTuple col = new HTuple();
            HImage modelRegionImageClone = new HImage();
            try
            {
                modelRegionImageClone?.Dispose();
                // EdgesSubPix runs on a clone of the input image, which is freed straight after.
                modelRegionImageClone = modelRegionImage.Clone();
                cannyEdgeFilterEdgeXLDCont = modelRegionImageClone.EdgesSubPix("canny", regionInfo.CannyEdgeAlpha, regionInfo.CannyEdgeLow, regionInfo.CannyEdgeHigh);
                modelRegionImageClone?.Dispose();
                cannyEdgeFilterEdgeXLDContSelect = cannyEdgeFilterEdgeXLDCont.SelectContoursXld("contour_length", regionInfo.CannyEdgeMinLength, 9.999999e+06, -0.5, 0.5);
                int objNum = cannyEdgeFilterEdgeXLDContSelect.CountObj();
                cannyEdgeFilterEdgeRegion.GenEmptyRegion();
                for (int i = 1; i <= objNum; i++)
                {
                    HXLDCont temp_cont = new HXLDCont();
                    HRegion temp_region = new HRegion();
                    HRegion temp = new HRegion();
                    temp_cont?.Dispose();
                    temp_cont = cannyEdgeFilterEdgeXLDContSelect.SelectObj(i);
                    row?.Dispose();
                    col?.Dispose();
                    temp_cont.GetContourXld(out row, out col);
                    temp_region.GenRegionPoints(row, col);
                    temp = cannyEdgeFilterEdgeRegion.ConcatObj(temp_region);
                    cannyEdgeFilterEdgeRegion?.Dispose();
                    cannyEdgeFilterEdgeRegion = temp;
                    temp_region?.Dispose();
                    temp_cont?.Dispose();
                    row?.Dispose();
                    col?.Dispose();
                }
                HRegion temp_merge = cannyEdgeFilterEdgeRegion.Union1();
                cannyEdgeFilterEdgeRegion?.Dispose();
                cannyEdgeFilterEdgeRegion = temp_merge.DilationCircle(regionInfo.CannyEdgeDilationVal);
                temp_merge?.Dispose();
            }
            catch (Exception ex)
            {
                string sMsg = "CannyEdge边缘过滤 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                cannyEdgeFilterEdgeXLDCont?.Dispose();
                cannyEdgeFilterEdgeXLDContSelect?.Dispose();
                row?.Dispose();
                col?.Dispose();
                if (modelRegionImageClone != null)
                {
                    modelRegionImageClone?.Dispose();
                }
            }
            return cannyEdgeFilterEdgeRegion;
        }
        /// <summary>
        /// 过滤掉边缘
        /// </summary>
        /// <param name="regionDiffModel"></param>
        /// <param name="edgeRegion"></param>
        /// <param name="regionInfo"></param>
        /// <returns></returns>
        public HRegion FilterEdgeRegion(HRegion regionDiffModel, HRegion edgeRegion, RegionInfo regionInfo)
        {
            // Decides per connected blob of regionDiffModel how much of it to report: the blob's
            // overlap with edgeRegion is opened by EdgeFilterOpenRadius (skipped below 0.5) and
            // measured by its smallest rotated rectangle. If any two of area, width and length
            // reach their limits the whole blob is kept, otherwise only the opened overlap.
            HRegion filter_region = new HRegion();
            HRegion connect_diff_model = new HRegion();
            try
            {
                filter_region.GenEmptyRegion();
                connect_diff_model = regionDiffModel.Connection(); //进行联通域分析
                int diff_model_count = connect_diff_model.CountObj();
                for (int i = 1; i <= diff_model_count; i++)
                {
                    HRegion open_intersect_region = new HRegion();
                    HRegion select_diff_region = connect_diff_model.SelectObj(i);
                    HRegion intersect_region = select_diff_region.Intersection(edgeRegion);

                    if (regionInfo.EdgeFilterOpenRadius >= 0.5)
                    {
                        open_intersect_region = intersect_region.OpeningCircle(regionInfo.EdgeFilterOpenRadius); //开运算去除九个毛刺和多边形不正
                    }
                    else
                    {
                        open_intersect_region = intersect_region.Clone();
                    }
                    open_intersect_region.SmallestRectangle2(out double row, out double col, out double phi, out double length1, out double length2); //获取最小矩形宽度和长度
                    double area = open_intersect_region.RegionFeatures("area"); //计算面积
                    // Width and length are twice the rectangle half-axes; for example half-axes 6
                    // and 1.5 with area 40 and limits area 30, width 5, length 10 give length 12
                    // and width 3, so area and length pass and the whole blob is kept.
                    double width = length2 * 2;
                    double length = length1 * 2;
                    bool keepWhole = area >= regionInfo.EdgeFilterArea && width >= regionInfo.EdgeFilterWidth
                        || area >= regionInfo.EdgeFilterArea && length >= regionInfo.EdgeFilterLength
                        || width >= regionInfo.EdgeFilterWidth && length >= regionInfo.EdgeFilterLength;
                    if (keepWhole) //添加缺陷检测算法
                    {
                        HRegion temp = filter_region.Union2(select_diff_region);
                        filter_region?.Dispose();
                        filter_region = temp;
                    }
                    else
                    {
                        HRegion temp = filter_region.Union2(open_intersect_region);
                        filter_region?.Dispose();
                        filter_region = temp;
                    }
                    select_diff_region?.Dispose();
                    intersect_region?.Dispose();
                    open_intersect_region?.Dispose();
                }
            }
            catch (Exception ex)
            {
                string sMsg = "差分模板不同区域过滤掉边缘区域 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                connect_diff_model?.Dispose();
            }
            return filter_region;
        }

        /// <summary>
        /// 检出结果包含：检出区域，检出的区域数量，放在RegionModelDefectNG这个结构中
        /// </summary>
        /// <param name="siteModel"></param>
        /// <param name="regionModelIndex"></param>
        /// <param name="imageTrans"></param>
        /// <param name="siteIndex"></param>
        /// <param name="imageIndex"></param>
        /// <param name="oneRegionModelDefectNGsNum"></param>
        /// <returns></returns>
        public RegionModelDefectNG GetRegionModelDefectNG(SiteModel siteModel, int regionModelIndex, HImage imageTrans, int siteIndex, int imageIndex, out int oneRegionModelDefectNGsNum, out ShowRegionInfo show_region, int dieIndex, bool isTrain = false)
        {
            // Inspects one region of a site: builds the region actually inspected from the region
            // types, runs GetRegionModelDefect on it and sorts the resulting blobs into DefectNGs
            // and PreDefectNGs through RegionSegment.CalRegion. oneRegionModelDefectNGsNum counts
            // the DefectNGs entries, and regions of a type not inspected in the current mode
            // return an empty RegionModelDefectNG.
            RegionModelDefectNG regionModelDefectNG = new RegionModelDefectNG();
            oneRegionModelDefectNGsNum = 0;
            List<HRegion> defectNgs = new List<HRegion>();
            List<HRegion> preDefectNgs = new List<HRegion>();
            show_region = new ShowRegionInfo();

            HRegion regionInit = new HRegion();
            HTuple rowBegin = new HTuple();
            HTuple colBegin = new HTuple();
            HRegion defectNg = new HRegion();
            HRegion regionDefectNg = new HRegion();
            HRegion regDefect = new HRegion();
            HRegion regionSegDefect = new HRegion();
            HRegion inspectRegion = new HRegion();
            try
            {
                // regionInit refers to the site model's own region object, so the code below
                // clones it before changing the inspected region.
                regionInit = siteModel.RegionModels[regionModelIndex].Region;
                RegionInfo regionInfo = regionInfos[dieIndex][regionModelIndex];

                /* --------------------------------按类型生成检测的区域---------------------------------------- */
                //根据类型选择检测区域
                //训练模式
                if (isTrain)
                {
                    // Training mode inspects only regions of type RegionType.训练区域, cut by every
                    // RegionType.屏蔽区域 region of the site.
                    if (regionInfo.RegionType == RegionType.训练区域)
                    {
                        inspectRegion?.Dispose();
                        inspectRegion = regionInit.Clone();

                        //屏蔽掉屏蔽区域
                        for (int i = 0; i < siteModel.RegionModels.Count; i++)
                        {
                            RegionInfo regionInfo_temp = regionInfos[dieIndex][i];
                            if ((i != regionModelIndex) && (regionInfo_temp.RegionType == RegionType.屏蔽区域))
                            {
                                HRegion region_compare_temp = siteModel.RegionModels[i].Region;
                                HRegion diffRegion = inspectRegion.Difference(region_compare_temp);
                                inspectRegion?.Dispose();
                                inspectRegion = diffRegion;
                            }
                        }
                    }
                    else
                    {
                        return regionModelDefectNG;
                    }
                }
                //检测模式
                else
                {
                    //只检测检测区域和剩余区域，三种情况：1-用到的是原始检测区域；2-裁剪掉屏蔽区域；3-裁剪掉其余区域；1和2相同就1就行，1不和23一样，2和3冲突
                    if ((regionInfo.RegionType == RegionType.检测区域) || (regionInfo.RegionType == RegionType.其他区域))
                    {
                        inspectRegion?.Dispose();
                        inspectRegion = regionInit.Clone();
                        // For a RegionType.检测区域 region, masked regions are always cut out, earlier
                        // non-masked regions are cut out, and later overlapping non-masked regions
                        // are cut and added back, so an overlap stays with the lower index.
                        // Example: regions 0 and 1 of that type overlap and region 2 is
                        // RegionType.屏蔽区域; region 0 keeps the overlap, region 1 loses it, and both
                        // lose region 2.
                        for (int i = 0; i < siteModel.RegionModels.Count; i++)
                        {
                            RegionInfo regionInfo_temp = regionInfos[dieIndex][i];
                            if ((i != regionModelIndex) && (regionInfo_temp.RegionType != RegionType.训练区域))
                            {
                                HRegion region_compare_temp = siteModel.RegionModels[i].Region;
                                HRegion intersectRegion = new HRegion();
                                if (regionInfo_temp.RegionType != RegionType.屏蔽区域)
                                {
                                    intersectRegion?.Dispose();
                                    // The overlap is taken before the cut below, so it can be
                                    // restored afterwards.
                                    intersectRegion = region_compare_temp.Intersection(inspectRegion);
                                }
                                //其他区域以外的区域都从当前区域中剪掉
                                if (regionInfo_temp.RegionType != RegionType.其他区域)
                                {
                                    // Regions of type RegionType.其他区域 are not subtracted here, so
                                    // they do not shrink the region being inspected.
                                    HRegion diffRegion = inspectRegion.Difference(region_compare_temp);
                                    inspectRegion?.Dispose();
                                    inspectRegion = diffRegion;
                                }
                                //屏蔽区域：先判断有没有交集，有交集才去做下一步操作，和（其他区域：求并集）做出区分，然后屏蔽掉屏蔽区域
                                //屏蔽检测区域，只检测没有屏蔽掉的区域，首先两个区域要相交，然后屏蔽区域的顺序要大于检测的区域(结合产品经理意见和习惯后降低未知风险)
                                if ((regionInfo_temp.RegionType != RegionType.屏蔽区域) && (i > regionModelIndex) && (intersectRegion.Area > 0) && (regionInfo.RegionType != RegionType.其他区域))
                                {
                                    // When the current region is RegionType.其他区域 nothing is added
                                    // back, so it loses every overlap with the other non-training
                                    // regions it was cut by.
                                    HRegion unionRegion = inspectRegion.Union2(intersectRegion);
                                    inspectRegion?.Dispose();
                                    inspectRegion = unionRegion;
                                }
                                intersectRegion?.Dispose();
                            }
                        }
                    }
                    else
                    {
                        return regionModelDefectNG;
                    }
                }

                /* --------------------------------^^^^^^^^^^^^^^^^^^^^^^^^^^----------------------------------------- */
                //自动生成区域适配集团组件缺陷
                if (regionInfo.AutoSeg)
                {
                    // With AutoSeg the carved region is replaced: each connected part of the
                    // original region is auto-thresholded with sigma 1.5 on the aligned test
                    // image, blobs with circularity 0.9 to 1 are kept, the max_area choice picks
                    // one, and its convex hull eroded by 1.5 is used. Cuts by other regions made
                    // above do not apply to this result.
                    HRegion defectRegionConnect = regionInit.Connection();
                    int objCount = defectRegionConnect.CountObj();

                    HRegion concatRegion = new HRegion();
                    concatRegion.GenEmptyRegion();
                    for (int j = 1; j <= objCount; j++)
                    {
                        HRegion selectRegionNew = defectRegionConnect.SelectObj(j);
                        HImage imageReduce = imageTrans.ReduceDomain(selectRegionNew);
                        HRegion autoThreshold = imageReduce.AutoThreshold(1.5);
                        autoThreshold = autoThreshold.Connection();
                        autoThreshold = autoThreshold.SelectShape("circularity", "and", 0.9, 1);

                        autoThreshold = autoThreshold.SelectShapeStd("max_area", 70);
                        autoThreshold = autoThreshold.ShapeTrans("convex");
                        autoThreshold = autoThreshold.ErosionCircle(1.5);
                        concatRegion = concatRegion.Union2(autoThreshold);
                    }
                    inspectRegion = concatRegion.Union1();
                }


                /* --------------------------------根据检测区域扣图并调用该区域的检测接口---------------------------------------- */

                if (inspectRegion != null && inspectRegion.IsInitialized())
                {

                    TimeCount timeCount = new TimeCount();
                    timeCount.Reset();
                    // The defect search receives the carved region; per-region timings are written
                    // to the application log.
                    regionDefectNg = GetRegionModelDefect(inspectRegion, imageTrans, siteModel, regionInfo, regionModelIndex, siteIndex, imageIndex, out show_region);
                    AppLog.Info($"regionModelIndex：{regionModelIndex}, once: {timeCount.GetTime()}");


                    if (regionDefectNg != null && regionDefectNg.IsInitialized())
                    {
                        double area = 0;
                        // When the area is 0 both lists stay empty but not null; the null case
                        // below applies only when no initialized result region came back.
                        if (regionDefectNg.Area.TupleLength() > 0)
                            area = regionDefectNg.RegionFeatures("area");
                        if (area > 0)
                        {
                            defectNg = regionDefectNg.Connection();
                            // Connected pieces of at least one pixel are passed to
                            // RegionSegment.SortAndSelectMaxAreaRegion with
                            // OneRegionMaxDefectsNum, and the pieces it returns are classified one
                            // by one.
                            defectNg = defectNg.SelectShape("area", "and", 1, Int32.MaxValue);
                            regionSegDefect = RegionSegment.SortAndSelectMaxAreaRegion(defectNg, regionInfo.OneRegionMaxDefectsNum);
                            int numDefectsSeg = regionSegDefect.CountObj();
                            for (int j = 0; j < numDefectsSeg; j++)
                            {
                                HRegion singleDefect = regionSegDefect.SelectObj(j + 1);
                                bool isSelected;
                                FlawRegion flawRegion;
                                // CalRegion decides per blob for this region and die: true makes
                                // it a counted defect, false keeps it as a pre-defect that
                                // PostProcImageResult can later merge across sites.
                                isSelected = RegionSegment.CalRegion(singleDefect, regionModelIndex, dieIndex, out flawRegion);
                                if (isSelected == true)
                                {
                                    defectNgs.Add(singleDefect);
                                    oneRegionModelDefectNGsNum += 1;
                                }
                                else
                                {
                                    preDefectNgs.Add(singleDefect);
                                }
                            }
                            if (preDefectNgs.Count == 0)
                            {
                                preDefectNgs = null;
                            }
                            if (defectNgs.Count == 0)
                            {
                                defectNgs = null;
                            }
                            regionSegDefect?.Dispose();
                        }
                    }
                    else
                    {
                        defectNgs = null;
                        preDefectNgs = null;
                    }
                    // In ShowMode the inspected region is handed to the result, where
                    // GetSiteDefectNGResult clones it; otherwise it is freed here.
                    if (AppCfg.Instance.Cfg.ShowMode)
                        regionModelDefectNG.inspectRegion = inspectRegion;
                    else
                        inspectRegion.Dispose();

                }
                else
                {
                    defectNgs = null;
                    string sMsg = $"第 {siteModel.SiteIndex} 个Site,第{regionModelIndex} 个模板区域为空";
                    Logger.LogInfo(sMsg);
                    Console.WriteLine(sMsg);
                }
                // SiteIndex and RegionModelIndex are filled only on this path; the early returns
                // above leave them at their defaults.
                regionModelDefectNG.SiteIndex = siteModel.SiteIndex;
                regionModelDefectNG.RegionModelIndex = regionModelIndex;
                regionModelDefectNG.DefectNGs = defectNgs;
                regionModelDefectNG.PreDefectNGs = preDefectNgs;
            }
            catch (Exception ex)
            {
                string sMsg = $"获取第 {siteModel.SiteIndex} 个Site，第 {regionModelIndex} 个检测区域模板内的所有 DefectNG 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                rowBegin?.Dispose();
                colBegin?.Dispose();
                // regionDefectNg is freed, but the blobs selected from regionSegDefect are
                // separate objects that stay alive in the result lists.
                regionDefectNg?.Dispose();
                defectNg?.Dispose();
                regDefect?.Dispose();
                regionSegDefect?.Dispose();
            }
            return regionModelDefectNG;
        }

        /// <summary>
        /// 检出结果组合
        /// </summary>
        /// <returns></returns>
        public List<RegionModelDefectNG> GetSiteDefectNG(HImage siteCropedImage, SiteModel siteModel, int siteIndex, int imageIndex, out HImage imageTrans, out int oneSiteDefectNGsNum, out List<ShowRegionInfo> show_regions, out TransInfo transInfo, Pos posIndex, int dieIndex, bool isTrain = false)
        {
            // Aligns a cropped site image to its model and inspects every region of the site. The
            // site must match exactly once; otherwise the list is empty and imageTrans stays an
            // empty image, which GetSiteDefectNGResult treats as no result. On success the list
            // holds one entry per region index, including empty entries for regions that are not
            // inspected.
            List<RegionModelDefectNG> siteDefectNGs = new List<RegionModelDefectNG>();
            oneSiteDefectNGsNum = 0;
            HHomMat2D affTrans;
            imageTrans = new HImage();
            show_regions = new List<ShowRegionInfo>();
            transInfo = new TransInfo();
            try
            {
                // Matching runs on the cropped site image with the site model of dieIndex.
                MatchResult matchResult = matchTool.FindShapeModelHimage(siteCropedImage, posIndex, true, dieIndex);
                if (matchResult.centers.Count == 1)
                {
                    double matchRow = matchResult.centers[0].Y;
                    double matchCol = matchResult.centers[0].X;
                    double matchAngle = matchResult.centers[0].Angle;

                    double modelRow = siteParms[dieIndex][(int)posIndex].ModelRow;
                    double modelCol = siteParms[dieIndex][(int)posIndex].ModelCol;
                    double modelAngle = siteParms[dieIndex][(int)posIndex].ModelAngle;

                    affTrans = new HHomMat2D();
                    // The transform maps the match pose in the crop onto the stored model pose, so
                    // imageTrans lines up pixel for pixel with the site's model images; constant
                    // interpolation is used and "false" keeps the output at the crop's size.
                    affTrans.VectorAngleToRigid(matchRow, matchCol, matchAngle, modelRow, modelCol, modelAngle);//反变换
                    imageTrans?.Dispose();
                    imageTrans = affTrans.AffineTransImage(siteCropedImage, "constant", "false");
                    transInfo.ModelRow = modelRow;
                    transInfo.ModelCol = modelCol;
                    transInfo.ModelAngle = modelAngle;
                    transInfo.MatchRow = matchRow;
                    transInfo.MatchCol = matchCol;
                    transInfo.MatchAngle = matchAngle;
                    // i holds the region count and j the region index; every index gets an entry,
                    // so PostProcImageResult can address RegionModelDefectNGs[j] directly.
                    for (int i = siteModel.RegionModels.Count, j = 0; j < i; j++)
                    {
                        RegionModelDefectNG regionModelDefectNG = GetRegionModelDefectNG(siteModel, j, imageTrans, siteIndex, imageIndex, out int oneRegionModelDefectNGsNum, out ShowRegionInfo region_show, dieIndex, isTrain);
                        oneSiteDefectNGsNum += oneRegionModelDefectNGsNum;
                        siteDefectNGs.Add(regionModelDefectNG);
                        show_regions.Add(region_show);
                    }
                }
            }
            catch (Exception ex)
            {
                string sMsg = $"获取一个 Site 的所有 DefectNG 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                affTrans = null;
            }
            return siteDefectNGs;
        }
        /// <summary>
        /// 获取Defect像素区域尺寸
        /// </summary>
        /// <returns></returns>
        public int[] GetDefectNGCropSize(HRegion defectNG, int defectCropWidth, int defectCropHeight)
        {
            // Returns [rowStart, colStart, rowEnd, colEnd] of a box of the requested size centred
            // on the defect's area centre. Integer halving drops a pixel for odd sizes: centre row
            // 100.4 with height 64 gives rows 68 to 131, and height 65 gives the same rows.
            int[] region = new int[4];
            try
            {
                defectNG.AreaCenter(out double row, out double col);
                region[0] = Convert.ToInt32(row - defectCropHeight / 2);
                region[1] = Convert.ToInt32(col - defectCropWidth / 2);
                region[2] = Convert.ToInt32(row + defectCropHeight / 2 - 1);
                region[3] = Convert.ToInt32(col + defectCropWidth / 2 - 1);
            }

            catch (Exception ex)
            {
                string sMsg = $"获取 DefectNG 裁剪大小（行和列坐标）异常：" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            return region;
        }

        /// <summary>
        /// 获取一个DefectNg结构体
        /// </summary>
        /// <param name="defectNG"></param>
        /// <param name="siteIndex"></param>
        /// <param name="regionModelIndex"></param>
        /// <param name="rowSta"></param>
        /// <param name="colSta"></param>
        /// <param name="trans"></param>
        /// <param name="dieIndex"></param>
        /// <returns></returns>
        public DefectNGResult GetDefectNGResult(HRegion defectNG, int siteIndex, int regionModelIndex, double rowSta, double colSta, HHomMat2D trans, int dieIndex)
        {
            // Fills a DefectNGResult from one defect region: centre shifted by (rowSta, colSta),
            // bounding width and height, area, contour length and the name of region
            // regionModelIndex. With a transform and ShowMode the region is also mapped through
            // trans for display.
            DefectNGResult defectNGResult = new DefectNGResult();
            int[] defectRegion = new int[4];
            try
            {
                double area = defectNG.AreaCenter(out double row, out double col);
                defectRegion = GetDefectNGCropSize(defectNG, inspectParms[dieIndex].DefectCropWidth, inspectParms[dieIndex].DefectCropHeight);
                // XReal adds the column offset to the region centre; for example centre column
                // 120.5 with colSta 1500 gives 1620.5. PostProcImageResult passes 0 and 0 because
                // its regions are already in image coordinates.
                defectNGResult.XReal = col + colSta;
                defectNGResult.YReal = row + rowSta;
                defectNGResult.XSize = defectNG.RegionFeatures("width");
                defectNGResult.YSize = defectNG.RegionFeatures("height");
                defectNGResult.DefectArea = area;
                defectNGResult.DSize = defectNG.RegionFeatures("contlength");
                defectNGResult.SiteIndex = siteIndex;
                defectNGResult.ClassNumber = regionModelIndex;
                defectNGResult.DefectRegionName = regionInfos[dieIndex][regionModelIndex].RegionName;
                if ((trans != null) && AppCfg.Instance.Cfg.ShowMode) defectNGResult.defectNGRegion = trans.AffineTransRegion(defectNG, "nearest_neighbor");
            }
            catch (Exception ex)
            {
                string sMsg = $"获取 DefectNG 的缺陷结果信息 异常：" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            return defectNGResult;
        }
        /// <summary>
        /// 获取Site上所有的缺陷信息
        /// </summary>
        /// <param name="siteCropedImage"></param>
        /// <param name="siteIndex"></param>
        /// <param name="rowSta"></param>
        /// <param name="colSta"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        public List<DefectNGResult> GetSiteDefectNGResult(HImage siteCropedImage, SiteModel siteModel, int siteIndex, int imageIndex, out int siteDefectNGsNum, out List<ShowRegionInfo> show_regions, out TransInfo transInfo, out List<RegionModelDefectNG> regionModelDefectNGs, Pos posIndex, double rowSta, double colSta, HHomMat2D trans, out List<HRegion> inspectRegions, int dieIndex, bool isTrain = false)
        {
            // Runs GetSiteDefectNG on one cropped site and turns each confirmed defect into a
            // DefectNGResult with pixel and real-world sizes. inspectRegions gets one entry per
            // region index, a clone of the inspected region in ShowMode or null otherwise, and
            // regionModelDefectNGs passes the raw per-region results to the caller.
            List<DefectNGResult> siteDefectNGResults = new List<DefectNGResult>();
            show_regions = new List<ShowRegionInfo>();
            regionModelDefectNGs = null;
            siteDefectNGsNum = 0;
            inspectRegions = new List<HRegion>();
            transInfo = null;
            try
            {
                // The placeholder image is freed at once because GetSiteDefectNG replaces it
                // through its out argument; the aligned image is freed at the end because only
                // regions are kept.
                HImage imageTrans = new HImage(); //检测图片单次检测不需要
                imageTrans.Dispose();
                regionModelDefectNGs = GetSiteDefectNG(siteCropedImage, siteModel, siteIndex, imageIndex, out imageTrans, out int defectNGsNum, out show_regions, out transInfo, posIndex, dieIndex, isTrain);
                siteDefectNGsNum = defectNGsNum;
                if (regionModelDefectNGs.Count > 0)
                {
                    for (int i = siteModel.RegionModels.Count, j = 0; j < i; j++)
                    {
                        RegionModelDefectNG regionModelDefectNG = regionModelDefectNGs[j];
                        if ((regionModelDefectNG.DefectNGs != null) && (regionModelDefectNG.DefectNGs.Count > 0))
                        {
                            for (int l = regionModelDefectNG.DefectNGs.Count(), k = 0; k < l; k++)
                            {
                                HRegion singleDefect = regionModelDefectNG.DefectNGs[k];
                                DefectNGResult defectNGResult = GetDefectNGResult(singleDefect, siteIndex, j, rowSta, colSta, trans, dieIndex);

                                singleDefect.SmallestRectangle2(out double rowTemp, out double colTemp, out double phiTemp, out double lengthTemp1, out double lengthTemp2);
                                // PixelValue converts pixels to real units: lengths scale by it
                                // and areas by its square, so 50 pixels at 0.5 per pixel give a
                                // real area of 12.5, rounded to 2 decimals.
                                double realSize = regionInfos[dieIndex][j].PixelValue;
                                defectNGResult.flawRegion.Area = singleDefect.RegionFeatures("area");
                                // Width and length are twice the half-axes of the smallest rotated
                                // rectangle; RegionID is the region index plus one.
                                defectNGResult.flawRegion.Width = lengthTemp2 * 2;
                                defectNGResult.flawRegion.Length = lengthTemp1 * 2;
                                defectNGResult.flawRegion.RegionID = j + 1;

                                defectNGResult.flawRegion.RealArea = Math.Round(defectNGResult.flawRegion.Area * realSize * realSize, 2);
                                defectNGResult.flawRegion.RealWidth = Math.Round(defectNGResult.flawRegion.Width * realSize, 2);
                                defectNGResult.flawRegion.RealLength = Math.Round(defectNGResult.flawRegion.Length * realSize, 2);
                                siteDefectNGResults.Add(defectNGResult);
                            }
                        }
                        if (regionModelDefectNG.inspectRegion != null)
                        {
                            inspectRegions.Add(regionModelDefectNG.inspectRegion.Clone());
                        }
                        else
                        {
                            inspectRegions.Add(null);
                        }
                    }
                }
                imageTrans.Dispose();
            }
            catch (Exception ex)
            {
                string sMsg = $"获取一个site {siteIndex} 上所有的缺陷信息 异常：" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            return siteDefectNGResults;
        }
        /// <summary>
        /// 获取Site的位置信息
        /// </summary>
        /// <returns></returns>
        public SiteLocationResult GetSiteLocationResult(int siteIndex, int imageIndex, double siteCenterRow, double siteCenterCol, int siteDefectNGsNum, int dieRow, int dieCol)
        {
            // Builds a site's position record: X and Y are the site centre in the image, NGType is
            // 1 when siteDefectNGsNum is non-zero and 0 otherwise, and the label, die and reserved
            // fields are written as 0.
            SiteLocationResult siteLocationResult = new SiteLocationResult();
            try
            {
                siteLocationResult.X = siteCenterCol;
                siteLocationResult.Y = siteCenterRow;
                siteLocationResult.LabelX = 0;
                siteLocationResult.LabelY = 0;
                siteLocationResult.ImageIndex = imageIndex;
                siteLocationResult.AI = 0;
                siteLocationResult.NGType = (siteDefectNGsNum == 0) ? 0 : 1;
                siteLocationResult.ReverseredVal1 = 0;
                siteLocationResult.SiteIndex = siteIndex;
                siteLocationResult.DefectsNum = siteDefectNGsNum;
                siteLocationResult.DieRow = 0;
                siteLocationResult.DieCol = 0;
                siteLocationResult.ReverseredVal2 = 0;
                siteLocationResult.ReverseredVal3 = 0;
                siteLocationResult.ReverseredVal4 = 0;

            }
            catch (Exception ex)
            {
                string sMsg = $"第 {imageIndex} 张图片的第 {siteIndex} 的位置信息赋值 异常：" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            return siteLocationResult;
        }

        /* 检测模板和切图 */
        /// <summary>
        /// 检测流程 构造Site级结果
        /// </summary>
        public SiteResult GetSiteResult(int siteIndex, HImage siteCropedImage, int imageIndex, double siteCenterRow, double siteCenterCol, int dieRow, int dieCol, double rowSta, double colSta, HHomMat2D trans, int dieIndex, bool isTrain = false)
        {
            // Inspects one cropped site with its model and packs defects, position, per-region
            // results and, in ShowMode, display regions mapped into the full image by trans. A
            // missing die model makes the dictionary indexer throw and a null site model returns
            // at once; both give a SiteResult without defects.
            TimeCount timeCount = new TimeCount();
            timeCount.Reset();
            SiteResult siteResult = new SiteResult();
            List<DefectNGResult> siteDefectNGResults = new List<DefectNGResult>();
            List<RegionModelDefectNG> regionModelDefectNGs = new List<RegionModelDefectNG>();
            SiteLocationResult locationResult = new SiteLocationResult();
            siteResult.InspectRegions = new List<HRegion>();
            TransInfo transInfo = null;
            try
            {
                SiteModel siteModel = new SiteModel();

                if (dieDetectModel != null && dieDetectModel[dieIndex].SiteModels.Count > 0)
                {
                    // siteIndex selects the site model; a null entry means the site failed to load
                    // in ReadDieModel or InitEmptyDieModel.
                    siteModel = dieDetectModel[dieIndex].SiteModels[siteIndex];
                    if (siteModel == null)
                    {
                        AppLog.Error($"当前Site:{siteIndex},检测模板为空!");
                        return siteResult;
                    }
                    // Site positions are 1-based: site 0 is Pos 1, the same mapping used to index
                    // siteParms.
                    Pos posIndex = (Pos)(siteIndex + 1);
                    List<ShowRegionInfo> show_regions;
                    List<HRegion> inspectRegions;
                    //计算Site上的缺陷信息
                    siteDefectNGResults = GetSiteDefectNGResult(siteCropedImage, siteModel, siteIndex, imageIndex, out int siteDefectNGsNum, out show_regions, out transInfo, out regionModelDefectNGs, posIndex, rowSta, colSta, trans, out inspectRegions, dieIndex, isTrain);

                    //Site的位置信息
                    locationResult = GetSiteLocationResult(siteIndex, imageIndex, siteCenterRow, siteCenterCol, siteDefectNGsNum, dieRow, dieCol);

                    //complete regions not be inspected of this site
                    for (int i = 0; i < siteModel.RegionModels.Count; i++)
                    {
                        // InspectRegions stays in region order: disabled regions, runs outside
                        // ShowMode and regions without an inspected region get null, the rest are
                        // mapped into the full image with trans.
                        if ((regionInfos[dieIndex][i].Enabled == true) && AppCfg.Instance.Cfg.ShowMode && inspectRegions.Count > i && inspectRegions[i] != null)
                        {
                            siteResult.InspectRegions.Add(inspectRegions[i].AffineTransRegion(trans, "nearest_neighbor"));
                        }
                        else
                        {
                            siteResult.InspectRegions.Add(null);
                        }
                    }
                    //show result on site

                    if (AppCfg.Instance.Cfg.ShowMode)
                    {
                        // The per-region debug regions are collected by kind, and each input
                        // region is freed once it has been concatenated, so show_regions holds
                        // freed objects after this loop.
                        HRegion regionBackgroundPre = new HRegion();
                        HRegion edgePreAll = new HRegion();
                        HRegion notEdgePreAll = new HRegion();
                        HRegion diffRegionAll = new HRegion();
                        HRegion highRegionAll = new HRegion();
                        regionBackgroundPre.GenEmptyRegion();
                        edgePreAll.GenEmptyRegion();
                        notEdgePreAll.GenEmptyRegion();
                        diffRegionAll.GenEmptyRegion();
                        highRegionAll.GenEmptyRegion();
                        for (int j = 0; j < show_regions.Count; j++)
                        {
                            if (show_regions[j].edge_region != null && show_regions[j].edge_region.Area > 0)
                            {
                                HRegion concatobj_temp = edgePreAll.ConcatObj(show_regions[j].edge_region);
                                edgePreAll?.Dispose();
                                edgePreAll = concatobj_temp;
                                show_regions[j].edge_region?.Dispose();
                            }
                            if (show_regions[j].edge_checked_region != null && show_regions[j].edge_checked_region.Area > 0)
                            {
                                HRegion concatobj_temp = notEdgePreAll.ConcatObj(show_regions[j].edge_checked_region);
                                notEdgePreAll?.Dispose();
                                notEdgePreAll = concatobj_temp;
                                show_regions[j].edge_checked_region?.Dispose();
                            }
                            if (show_regions[j].unedge_checked_region != null && show_regions[j].unedge_checked_region.Area > 0)
                            {
                                HRegion concatobj_temp = regionBackgroundPre.ConcatObj(show_regions[j].unedge_checked_region);
                                regionBackgroundPre?.Dispose();
                                regionBackgroundPre = concatobj_temp;
                                show_regions[j].unedge_checked_region?.Dispose();
                            }
                            if (show_regions[j].diff_region != null && show_regions[j].diff_region.Area > 0)
                            {
                                HRegion concatobj_temp = diffRegionAll.ConcatObj(show_regions[j].diff_region);
                                diffRegionAll?.Dispose();
                                diffRegionAll = concatobj_temp;
                                show_regions[j].diff_region?.Dispose();
                            }
                            if (show_regions[j].high_region != null && show_regions[j].high_region.Area > 0)
                            {
                                HRegion concatobj_temp = highRegionAll.ConcatObj(show_regions[j].high_region);
                                highRegionAll?.Dispose();
                                highRegionAll = concatobj_temp;
                                show_regions[j].high_region?.Dispose();
                            }
                        }
                        // Each collected kind is moved into the full image and published as a
                        // ProcRegionInfo with IDs 0 to 4: raw differences, model edges,
                        // edge-confirmed differences, non-edge differences and high-contrast
                        // pixels.
                        HRegion EdgePreTrans = edgePreAll.AffineTransRegion(trans, "nearest_neighbor");
                        HRegion NotEdgePreTrans = notEdgePreAll.AffineTransRegion(trans, "nearest_neighbor");
                        HRegion UnEdge_Check_Trans = regionBackgroundPre.AffineTransRegion(trans, "nearest_neighbor");
                        HRegion Diffregion = diffRegionAll.AffineTransRegion(trans, "nearest_neighbor");
                        HRegion HighRegion = highRegionAll.AffineTransRegion(trans, "nearest_neighbor");
                        ProcRegionInfo diff = new ProcRegionInfo();
                        diff.ID = 0;
                        diff.Desc = "差分检出";
                        diff.Color = "blue";
                        diff.ShowRegion = Diffregion.Union1();
                        siteResult.ProcRegions.Add(diff);
                        ProcRegionInfo edgePre = new ProcRegionInfo();
                        edgePre.ID = 1;
                        edgePre.Desc = "边缘区域";
                        edgePre.Color = "blue";
                        edgePre.ShowRegion = EdgePreTrans.Union1();
                        siteResult.ProcRegions.Add(edgePre);
                        ProcRegionInfo notEdge = new ProcRegionInfo();
                        notEdge.ID = 2;
                        notEdge.Desc = "边缘检出";
                        notEdge.Color = "blue";
                        notEdge.ShowRegion = NotEdgePreTrans.Union1();
                        siteResult.ProcRegions.Add(notEdge);
                        ProcRegionInfo noEdge = new ProcRegionInfo();
                        noEdge.ID = 3;
                        noEdge.Desc = "非边缘检出";
                        noEdge.Color = "blue";
                        noEdge.ShowRegion = UnEdge_Check_Trans.Union1();
                        siteResult.ProcRegions.Add(noEdge);
                        EdgePreTrans?.Dispose();
                        NotEdgePreTrans?.Dispose();
                        UnEdge_Check_Trans?.Dispose();
                        ProcRegionInfo highValue = new ProcRegionInfo();
                        highValue.ID = 4;
                        highValue.Desc = "高对比度检出";
                        highValue.Color = "blue";
                        highValue.ShowRegion = HighRegion.Union1();
                        siteResult.ProcRegions.Add(highValue);
                        edgePreAll?.Dispose();
                        notEdgePreAll?.Dispose();
                        regionBackgroundPre?.Dispose();
                    }
                    siteResult.transInfo = transInfo;
                    siteResult.SiteIndex = siteIndex;
                    siteResult.DefectNGResults = siteDefectNGResults;
                    siteResult.LocationResult = locationResult;
                    siteResult.RegionModelDefectNGs = regionModelDefectNGs;
                    // The inspected-region clones from GetSiteDefectNGResult are freed here;
                    // siteResult.InspectRegions holds separately transformed copies.
                    foreach (HRegion inspectRegion in inspectRegions)
                    {
                        inspectRegion?.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                string sMsg = $"获取一个 site 的检测结果 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }

            return siteResult;
        }
        /// <summary>
        /// 跨Site融合是否为预检出
        /// </summary>
        /// <returns></returns>
        public bool PostProcImageResult(ref List<ImageResult> ImageResults, int siteNum, int dieIndex, out string errCode)
        {
            // Combines pre-defects of all sites of one die: each image's PreDefectNGs are mapped
            // from site model coordinates into the die's full model image, merged per region,
            // assigned back to one site, and when a region gathers enough blobs every site's
            // result is marked as a pre-defect NG. ImageResults must hold one image per site, each
            // with one SiteResult; otherwise false is returned or the image is logged and skipped.
            bool isSuccess = false;
            errCode = "";
            List<List<DefectNGResult>> results = new List<List<DefectNGResult>>();
            try
            {
                if (siteNum == ImageResults.Count)
                {
                    // With a single site there is nothing to merge across sites, so the results
                    // are left unchanged and true is returned.
                    if (siteNum == 1)
                    {
                        List<SiteResult> siteResults = ImageResults[0].SitesResults;
                        for (int i = 0; i < siteResults.Count; i++)
                        {
                            List<DefectNGResult> siteNG = new List<DefectNGResult>();
                            results.Add(siteNG);
                        }
                    }
                    else
                    {
                        List<HRegion> singleImageModelRegions = new List<HRegion>();
                        for (int i = 0; i < siteNum; i++)
                        {
                            SiteModel siteModelTemp = dieDetectModel[dieIndex].SiteModels[i];
                            TransInfo modelTransInfo = siteModelTemp.transInfo;

                            // Each site's rectangle is placed in the full-die model image from the
                            // match stored at load time: rowStart = MatchRow + (height / 2 -
                            // modelRow) - height / 2 = MatchRow - modelRow. Example: MatchRow
                            // 1200, modelRow 250 and height 600 give rows 950 to 1549.
                            int width = siteParms[dieIndex][i + 1].SiteWidth * 2;
                            int height = siteParms[dieIndex][i + 1].SiteHeight * 2;
                            double modelRow = siteParms[dieIndex][i + 1].ModelRow;
                            double modelCol = siteParms[dieIndex][i + 1].ModelCol;

                            double rowOffset = height / 2 - modelRow;
                            double colOffset = width / 2 - modelCol;

                            int rowStart = Convert.ToInt32(modelTransInfo.MatchRow + rowOffset - height / 2);
                            int colStart = Convert.ToInt32(modelTransInfo.MatchCol + colOffset - width / 2);
                            int rowEnd = Convert.ToInt32(modelTransInfo.MatchRow + rowOffset + height / 2 - 1);
                            int colEnd = Convert.ToInt32(modelTransInfo.MatchCol + colOffset + width / 2 - 1);

                            HRegion modelRegion = new HRegion();
                            modelRegion.GenEmptyRegion();
                            modelRegion.GenRectangle1(rowStart, colStart, rowEnd, colEnd);
                            singleImageModelRegions.Add(modelRegion);
                        }

                        for (int j = 0; j < regionInfos[dieIndex].Count; j++)
                        {
                            RegionInfo regionInfo = regionInfos[dieIndex][j];
                            // Only regions with OneRegionMinDefectsNum above 0 take part in
                            // merging.
                            if (regionInfo.OneRegionMinDefectsNum > 0)
                            {
                                HRegion pre_region = new HRegion();
                                pre_region.GenEmptyRegion();
                                foreach (ImageResult imageResult in ImageResults)
                                {
                                    if (imageResult.SitesResults.Count == 1)
                                    {
                                        HHomMat2D transTemp = new HHomMat2D();
                                        SiteModel siteModelTemp = dieDetectModel[dieIndex].SiteModels[imageResult.SiteIndex];
                                        TransInfo modelTransInfo = siteModelTemp.transInfo;

                                        // This transform runs opposite to the one used when
                                        // loading: it moves pre-defects from the site model frame
                                        // to where the site was found in the full-die model image.
                                        transTemp.VectorAngleToRigid(modelTransInfo.ModelRow, modelTransInfo.ModelCol, modelTransInfo.ModelAngle, modelTransInfo.MatchRow,
                                        modelTransInfo.MatchCol, modelTransInfo.MatchAngle);

                                        RegionModelDefectNG regionModelDefectNG = imageResult.SitesResults[0].RegionModelDefectNGs[j];
                                        if (regionModelDefectNG.PreDefectNGs != null)
                                        {
                                            foreach (HRegion preDefectNG in regionModelDefectNG.PreDefectNGs)
                                            {
                                                if (preDefectNG != null)
                                                {
                                                    HRegion affineObjTemp = preDefectNG.AffineTransRegion(transTemp, "nearest_neighbor");
                                                    HRegion temppreregion = pre_region.Union2(affineObjTemp);
                                                    pre_region?.Dispose();
                                                    pre_region = temppreregion;
                                                    affineObjTemp?.Dispose();
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        AppLog.Error($"SiteIndex(从0开始):{imageResult.SiteIndex}未检测到对应site结果");
                                    }
                                }
                                // Pre-defects from neighbouring sites that touch in the full-die
                                // frame join into one blob here, so a defect spanning two sites
                                // counts once.
                                HRegion connectRegion = pre_region.Connection();
                                HRegion preObj = connectRegion.SelectShape("area", "and", 1, 2.147483647e+09);
                                int preObjnum = preObj.CountObj();
                                for (int k = 1; k <= preObjnum; k++)
                                {
                                    HRegion preselobj = preObj.SelectObj(k);
                                    foreach (ImageResult imageResult in ImageResults)
                                    {
                                        int siteindex = imageResult.SiteIndex;
                                        // A blob belongs to the first image whose site rectangle
                                        // forms one connected region with it, i.e. overlaps or
                                        // touches it; the blob is then mapped from the full-die
                                        // model frame to that image's runtime match pose.
                                        HRegion uni_region = preselobj.Union2(singleImageModelRegions[siteindex]);
                                        HRegion selobj = uni_region.Connection();
                                        int selnum = selobj.CountObj();
                                        selobj?.Dispose();
                                        uni_region?.Dispose();
                                        if (selnum == 1)
                                        {
                                            SiteResult selsiteres = imageResult.SitesResults[0];
                                            //reverse preobj
                                            SiteModel siteModelTemp = dieDetectModel[dieIndex].SiteModels[siteindex];
                                            TransInfo modelTransInfo = siteModelTemp.transInfo;
                                            HHomMat2D transTemp = new HHomMat2D();
                                            transTemp.VectorAngleToRigid(modelTransInfo.MatchRow, modelTransInfo.MatchCol, modelTransInfo.MatchAngle,
                                                selsiteres.SiteMatchRow, selsiteres.SiteMatchColumn, selsiteres.SiteMatchAngle);
                                            HRegion affineObjTemp = preselobj.AffineTransRegion(transTemp, "nearest_neighbor");

                                            // rowSta and colSta are 0 and trans is null because
                                            // the blob is already in runtime image coordinates;
                                            // the size fields are measured on the merged blob
                                            // before this mapping.
                                            DefectNGResult defectNG = GetDefectNGResult(affineObjTemp, siteindex, j, 0, 0, null, dieIndex);
                                            preselobj.SmallestRectangle2(out double rowTemp, out double colTemp, out double phiTemp, out double lengthTemp1, out double lengthTemp2);
                                            double realSize = regionInfo.PixelValue;
                                            defectNG.flawRegion.Area = preselobj.RegionFeatures("area");
                                            defectNG.flawRegion.Width = lengthTemp2 * 2;
                                            defectNG.flawRegion.Length = lengthTemp1 * 2;
                                            defectNG.flawRegion.RegionID = j + 1;

                                            defectNG.flawRegion.RealArea = Math.Round(defectNG.flawRegion.Area * realSize * realSize, 2);
                                            defectNG.flawRegion.RealWidth = Math.Round(defectNG.flawRegion.Width * realSize, 2);
                                            defectNG.flawRegion.RealLength = Math.Round(defectNG.flawRegion.Length * realSize, 2);
                                            selsiteres.PreDefectNGResults.Add(defectNG);
                                            affineObjTemp.Dispose();
                                            break;
                                        }
                                    }
                                    preselobj.Dispose();
                                }
                                // When the region has at least OneRegionMinDefectsNum merged
                                // blobs, every image's first site adds its PreDefectNGResults
                                // count to DefectsNum and is marked NG; for example a minimum of 3
                                // with pre-defects from sites 0, 1 and 2 merging into 4 blobs
                                // marks all sites.
                                if (preObjnum >= regionInfo.OneRegionMinDefectsNum)
                                {
                                    foreach (ImageResult imageResult in ImageResults)
                                    {
                                        imageResult.SitesResults[0].LocationResult.DefectsNum += imageResult.SitesResults[0].PreDefectNGResults.Count;
                                        imageResult.SitesResults[0].LocationResult.NGType = 1;
                                        imageResult.SitesResults[0].IsPreDefect = true;
                                    }

                                }
                                connectRegion?.Dispose();
                                preObj?.Dispose();
                            }
                        }

                        // The per-site rectangles exist only for this call and are freed here.
                        foreach (HRegion singleImageModelRegion in singleImageModelRegions)
                        {

                            singleImageModelRegion.Dispose();
                        }
                        singleImageModelRegions.Clear();
                    }
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                errCode = "跨Site融合 异常" + ex.ToString();
                Logger.LogError(errCode);
                Console.WriteLine(errCode);
            }
            return isSuccess;
        }

        /// <summary>
        /// 第一阶段识别模式识别单张图片接口 -暂时不考虑存图
        /// </summary>
        /// <param name="image">需识别图片</param>
        /// <param name="dieNo">对应的Die序号，起始值0</param>
        /// <param name="imageIndex">所在Die的图片编号，起始值0</param>
        /// <returns></returns>
        public ImageResult GetImageResult(HImage image, int siteIndex, int imageIndex = 0, int dieRow = 0, int dieCol = 0, int dieNo = 0, int dieIndex = 0, List<SiteInfoInCameraView> dieInfos = null)
        {
            // Finds every occurrence of one site position in a camera image, crops each found site
            // to its model size and inspects it with GetSiteResult. With dieInfos the search
            // repeats for each listed die type and tags results with that die's row and column;
            // otherwise dieIndex is used. SitesNum counts all matches, including those skipped
            // past the image border, and Definition is the mean sharpness of the inspected sites.
            ImageResult imageResult = new ImageResult();
            List<SiteResult> siteResults = new List<SiteResult>();
            // posIndex is siteIndex + 1, so siteParms and the match tool are addressed with the
            // 1-based position.
            Pos posIndex = (Pos)(siteIndex + 1);
            string sMsg;
            HTuple definitions = new HTuple();
            TimeCount timeCount = new TimeCount();
            timeCount.Reset();
            try
            {
                int siteNumPerDie = 0;
                //无合并图片
                if (dieInfos != null && dieInfos.Count > 0)
                {
                    for (int idieinfo = 0; idieinfo < dieInfos.Count; idieinfo++)
                    {
                        int dieType = dieInfos[idieinfo].DieType;
                        int siteWidth = siteParms[dieType][(int)posIndex].SiteWidth * 2;
                        int siteHeight = siteParms[dieType][(int)posIndex].SiteHeight * 2;
                        double modelRow = siteParms[dieType][(int)posIndex].ModelRow;
                        double modelCol = siteParms[dieType][(int)posIndex].ModelCol;
                        double modelAngle = siteParms[dieType][(int)posIndex].ModelAngle;
                        // The crop starts where the model origin lands: rowStart = match row +
                        // (siteHeight / 2 - modelRow) - siteHeight / 2 = match row - modelRow.
                        // Example: siteHeight 600, modelRow 250 and a match at row 1000 give
                        // centre row 1050 and crop rows 750 to 1349.
                        double rowOffset = siteHeight / 2 - modelRow;
                        double colOffset = siteWidth / 2 - modelCol;
                        int runtimeImageWidth = inspectParms[dieType].ImageWidth;
                        int runtimeImageHeight = inspectParms[dieType].ImageHeight;
                        MatchResult matchResult = matchTool.FindShapeModelHimage(image, posIndex, true, dieType);

                        int siteNum = matchResult.centers.Count;
                        if (siteNum > 0)
                        {
                            int i = 0;
                            for (int j = 0; j < siteNum; j++)
                            {
                                double siteCenterRow = matchResult.centers[j].Y + rowOffset;
                                double siteCenterCol = matchResult.centers[j].X + colOffset;
                                int rowStart = Convert.ToInt32(matchResult.centers[j].Y + rowOffset - siteHeight / 2);
                                int colStart = Convert.ToInt32(matchResult.centers[j].X + colOffset - siteWidth / 2);
                                int rowEnd = Convert.ToInt32(matchResult.centers[j].Y + rowOffset + siteHeight / 2 - 1);
                                int colEnd = Convert.ToInt32(matchResult.centers[j].X + colOffset + siteWidth / 2 - 1);
                                // Sites whose crop would start before row or column 0 or end past
                                // ImageWidth or ImageHeight from inspectParms are only logged, yet
                                // still counted in siteNumPerDie.
                                if (rowStart >= 0 && rowEnd <= runtimeImageHeight && colStart >= 0 && colEnd <= runtimeImageWidth)
                                {
                                    HImage siteCropImage = image.CropRectangle1(rowStart, colStart, rowEnd, colEnd);
                                    HHomMat2D trans = new HHomMat2D();
                                    // trans maps the site model frame onto the found pose in the
                                    // camera image; GetSiteResult uses it to place inspected and
                                    // display regions in image coordinates.
                                    trans.VectorAngleToRigid(modelRow, modelCol, modelAngle, matchResult.centers[j].Y,
                                        matchResult.centers[j].X, matchResult.centers[j].Angle);
                                    SiteResult singleSiteResult = GetSiteResult(siteIndex, siteCropImage, imageIndex, siteCenterRow, siteCenterCol, dieRow, dieCol, rowStart, colStart, trans, dieType);
                                    singleSiteResult.SiteInnerID = j;
                                    singleSiteResult.MatchContour = matchResult.centers[j].MatchContour;

                                    HHomMat2D transTemp = new HHomMat2D();
                                    // transTemp is a translation by (-rowStart, -colStart), moving
                                    // the match contour from image coordinates into the crop for
                                    // the sharpness measure.
                                    transTemp.VectorAngleToRigid(rowStart, colStart, 0, 0, 0, 0);
                                    singleSiteResult.Definition = GetSiteDefinition(siteCropImage, singleSiteResult.MatchContour, transTemp);

                                    singleSiteResult.SiteMatchRow = matchResult.centers[j].Y;
                                    singleSiteResult.SiteMatchColumn = matchResult.centers[j].X;
                                    singleSiteResult.SiteMatchAngle = matchResult.centers[j].Angle;

                                    singleSiteResult.DieNo = dieNo;
                                    singleSiteResult.DieRow = dieInfos[idieinfo].DieRow;
                                    singleSiteResult.DieCol = dieInfos[idieinfo].DieCol;
                                    siteResults.Add(singleSiteResult);
                                    // definitions gets one entry per inspected site at index i,
                                    // which advances only for sites inside the image.
                                    definitions[i] = singleSiteResult.Definition;
                                    i += 1;
                                    siteCropImage.Dispose();
                                }
                                else
                                {
                                    sMsg = $"接口1：大图检测 大图序号{imageIndex},行：{Convert.ToInt32(siteCenterRow)},列：{Convert.ToInt32(siteCenterCol)} 的 site 在大图边缘，裁剪尺寸超过大图边界，不参与检测。";
                                    Logger.LogInfo(sMsg);
                                    Console.WriteLine(sMsg);
                                }
                            }
                        }
                        siteNumPerDie += siteNum;
                    }
                }
                else
                {
                    int siteWidth = siteParms[dieIndex][(int)posIndex].SiteWidth * 2;
                    int siteHeight = siteParms[dieIndex][(int)posIndex].SiteHeight * 2;
                    double modelRow = siteParms[dieIndex][(int)posIndex].ModelRow;
                    double modelCol = siteParms[dieIndex][(int)posIndex].ModelCol;
                    double modelAngle = siteParms[dieIndex][(int)posIndex].ModelAngle;
                    // Same crop geometry as the dieInfos branch, with dieIndex supplying the
                    // parameters.
                    double rowOffset = siteHeight / 2 - modelRow;
                    double colOffset = siteWidth / 2 - modelCol;
                    int runtimeImageWidth = inspectParms[dieIndex].ImageWidth;
                    int runtimeImageHeight = inspectParms[dieIndex].ImageHeight;
                    bool useRoi = false;
                    // useRoi is true only when sitesNum is above 1, whereas the dieInfos branch
                    // always passes true.
                    if (sitesNum > 1)
                        useRoi = true;
                    MatchResult matchResult = matchTool.FindShapeModelHimage(image, posIndex, useRoi, dieIndex);

                    int siteNum = matchResult.centers.Count;
                    if (siteNum > 0)
                    {
                        int i = 0;
                        for (int j = 0; j < siteNum; j++)
                        {
                            double siteCenterRow = matchResult.centers[j].Y + rowOffset;
                            double siteCenterCol = matchResult.centers[j].X + colOffset;
                            int rowStart = Convert.ToInt32(matchResult.centers[j].Y + rowOffset - siteHeight / 2);
                            int colStart = Convert.ToInt32(matchResult.centers[j].X + colOffset - siteWidth / 2);
                            int rowEnd = Convert.ToInt32(matchResult.centers[j].Y + rowOffset + siteHeight / 2 - 1);
                            int colEnd = Convert.ToInt32(matchResult.centers[j].X + colOffset + siteWidth / 2 - 1);
                            if (rowStart >= 0 && rowEnd <= runtimeImageHeight && colStart >= 0 && colEnd <= runtimeImageWidth)
                            {
                                HImage siteCropImage = image.CropRectangle1(rowStart, colStart, rowEnd, colEnd);
                                HHomMat2D trans = new HHomMat2D();
                                trans.VectorAngleToRigid(modelRow, modelCol, modelAngle, matchResult.centers[j].Y,
                                    matchResult.centers[j].X, matchResult.centers[j].Angle);
                                SiteResult singleSiteResult = GetSiteResult(siteIndex, siteCropImage, imageIndex, siteCenterRow, siteCenterCol, dieRow, dieCol, rowStart, colStart, trans, dieIndex);
                                singleSiteResult.SiteInnerID = j;
                                singleSiteResult.MatchContour = matchResult.centers[j].MatchContour;

                                HHomMat2D transTemp = new HHomMat2D();
                                transTemp.VectorAngleToRigid(rowStart, colStart, 0, 0, 0, 0);
                                singleSiteResult.Definition = GetSiteDefinition(siteCropImage, singleSiteResult.MatchContour, transTemp);

                                singleSiteResult.SiteMatchRow = matchResult.centers[j].Y;
                                singleSiteResult.SiteMatchColumn = matchResult.centers[j].X;
                                singleSiteResult.SiteMatchAngle = matchResult.centers[j].Angle;

                                singleSiteResult.DieNo = dieNo;
                                siteResults.Add(singleSiteResult);
                                definitions[i] = singleSiteResult.Definition;
                                i += 1;
                                siteCropImage.Dispose();
                            }
                            else
                            {
                                sMsg = $"接口1：大图检测 大图序号{imageIndex},行：{Convert.ToInt32(siteCenterRow)},列：{Convert.ToInt32(siteCenterCol)} 的 site 在大图边缘，裁剪尺寸超过大图边界，不参与检测。";
                                Logger.LogInfo(sMsg);
                                Console.WriteLine(sMsg);
                            }
                        }
                    }
                    siteNumPerDie += siteNum;
                }

                imageResult.DieNo = dieNo;
                imageResult.SitesNum = siteNumPerDie;
                imageResult.SitesResults = siteResults;
                if ((definitions != null) && (definitions.TupleLength() > 0))
                {
                    // Definition is the mean of the per-site values rounded to 2 decimals; with no
                    // inspected site it keeps its default.
                    imageResult.Definition = Math.Round((double)definitions.TupleMean(), 2);
                }
                if (AppCfg.Instance.Cfg.ShowMode)
                {
                    AppLog.Info("单次检测耗时：" + timeCount.GetTime() + " ms");
                }

            }
            catch (Exception ex)
            {
                sMsg = $"接口1：大图检测 第{imageIndex}张图 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            return imageResult;
        }

        private double GetSiteDefinition(HImage imageCrop, HXLDCont modelContour, HHomMat2D trans)
        {
            // Measures sharpness as the standard deviation of the Sobel amplitude (sum_abs, size
            // 3) inside a band of radius 13.5 around the match contour points. Returns 0 when the
            // contour has no points or a HALCON call throws.
            double siteDefinition = 0;
            try
            {
                HXLDCont modelAffContours = modelContour.AffineTransContourXld(trans);
                int objNumContours = modelAffContours.CountObj();
                HTuple rows = new HTuple();
                HTuple cols = new HTuple();
                for (int i = 1; i <= objNumContours; i++)
                {
                    HXLDCont contour = modelAffContours.SelectObj(i);
                    contour.GetContourXld(out HTuple rowTemp, out HTuple colTemp);

                    // Points of all contour pieces are concatenated so that one region covers the
                    // whole outline.
                    HTuple rowAll = rows.TupleConcat(rowTemp);
                    HTuple colAll = cols.TupleConcat(colTemp);
                    rows?.Dispose();
                    rows = rowAll;
                    cols?.Dispose();
                    cols = colAll;
                    contour?.Dispose();

                    rowTemp?.Dispose();
                    colTemp?.Dispose();

                }
                if (rows.TupleLength() > 0 && rows.TupleLength() == cols.TupleLength())
                {
                    HRegion allObjRegion = new HRegion();
                    allObjRegion.GenEmptyRegion();
                    //生成由坐标点组成的区域
                    allObjRegion.GenRegionPoints(rows, cols);
                    //膨胀轮廓点区域
                    HRegion dilationAllObj = allObjRegion.DilationCircle(13.5);
                    allObjRegion?.Dispose();
                    allObjRegion = dilationAllObj;
                    HImage sobelAmpImage = imageCrop.SobelAmp("sum_abs", 3);
                    // Intensity returns the mean and gives the deviation through its out argument;
                    // only the deviation is kept as the sharpness value.
                    double average = sobelAmpImage.Intensity(allObjRegion, out double deviation);
                    siteDefinition = Math.Round(deviation, 2);
                    allObjRegion?.Dispose();
                    sobelAmpImage?.Dispose();
                    dilationAllObj?.Dispose();
                }
                modelAffContours?.Dispose();
                rows?.Dispose();
                cols?.Dispose();

            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                Console.WriteLine(ex.ToString());
            }
            return siteDefinition;
        }
        /// <summary>
        /// 基于图片字节数据识别单张图片接口
        /// </summary>
        /// <param name="imageData">需识别图片数据</param>
        /// <param name="dieNo">对应的Die序号，起始值0</param>
        /// <param name="imageIndex">所在Die的图片编号，起始值0</param>
        /// <returns></returns>
        public ImageResult GetImageResult(byte[] imageData, int imageIndex, int sitesNum, int siteIndex, int dieRow, int dieCol, int dieNo = 0, int dieIndex = 0, List<SiteInfoInCameraView> dieInfos = null, int imageWidth = 4096, int imageHeight = 3072)
        {
            // Converts raw image bytes of the given size (4096 × 3072 unless stated) into an
            // HImage with HalconTypeHelper.Bytes2HImage and delegates to the HImage overload; the
            // image is freed afterwards whether or not inspection succeeded.
            ImageResult imageResult = new ImageResult();
            HImage image = null;
            try
            {
                //convert image data byte[] to Halcon.Image
                image = HalconTypeHelper.Bytes2HImage(imageData, imageWidth, imageHeight);
                //进行Site检测
                imageResult = GetImageResult(image, siteIndex, imageIndex, dieRow, dieCol, dieNo, dieIndex, dieInfos);
                image?.Dispose();
            }
            catch (Exception ex)
            {
                string sMsg = $"接口1：大图检测 第{imageIndex}张图 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                image?.Dispose();
            }
            return imageResult;
        }

        /// <summary>
        /// Static, so it serializes Init across every InspectDefect instance, not just within one.
        /// </summary>
        private static readonly object locker = new object();

    }
}
