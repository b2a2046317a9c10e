/*
 * Trains HALCON variation models for each site of a die in two passes, using full camera images.
 * For every site the image is matched, each found instance is cropped to a window twice the taught
 * size, re-aligned to the model pose, and fed into the first model; the crops and their placement
 * data are kept on that site's SiteGoldenSample. After a site's last image, the first model's
 * threshold and mean images are pushed into the InspectDefect site model. Each kept crop is then
 * inspected in training mode, and only the crops judged good are aligned again to train the second
 * model, which is written to disk. Init must run first, because it builds the inspect tool and the
 * per-site containers that every other method indexes by site.
 */
using HalconDotNet;
using Sense.Client.SDK;
using System.IO;
using System.Threading.Tasks;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// GoldenSample训练：第一次训练用全部site小图，按第一次的结果判定好坏(训练区域)，
    /// 第二次只用好的小图训练，写出 BasePath/ledType/Die_n/title/{site}2VariationModel.vam
    /// </summary>
    public class GoldenSample : IDisposable
    {
        /// <summary>
        /// LED 型号
        /// </summary>
        public string ledType = string.Empty;
        /// <summary>
        /// 模板子目录
        /// </summary>
        public string title = string.Empty;
        /// <summary>
        /// Sites per die; Init creates one SiteGoldenSample for each index 0..sitesNum-1, and the
        /// same count bounds the site index accepted when a model is written.
        /// </summary>
        public int sitesNum;
        public int dieIndex;

        /// <summary>
        /// 训练模式的检测工具，用来定位、裁剪和判定好坏
        /// </summary>
        private InspectDefect inspectTool;
        /// <summary>
        /// Per-site state shared by both passes and by the background tasks; Init replaces it,
        /// Dispose releases it.
        /// </summary>
        private DieGoldenSample dieGoldenSample = new DieGoldenSample();
        /// <summary>
        /// Background second-pass tasks, guarded by locking the list itself; Dispose waits for all
        /// of them before it releases the objects those tasks use.
        /// </summary>
        private readonly List<Task> trainTasks = new List<Task>();

        /// <summary>
        /// 多线程训练时，全部site训练完成
        /// </summary>
        public bool TrainDone => dieGoldenSample?.SitesGoldenSamples != null && dieGoldenSample.SitesGoldenSamples.Count > 0 && dieGoldenSample.SitesGoldenSamples.All(s => s.IsTrainDone);

        /// <summary>
        /// Calling Init again disposes the previous tool and samples, so all earlier training state
        /// is dropped. It returns true when the tool's Init succeeds, or otherwise when the die at
        /// dieIndex has at least one non-null SiteModel.
        /// </summary>
        public bool Init(string ledType, int sitesNum, string title = "", int dieIndex = 0)
        {
            this.ledType = ledType;
            this.sitesNum = sitesNum;
            this.title = title;
            this.dieIndex = dieIndex;
            inspectTool?.Dispose();
            dieGoldenSample?.Dispose();
            dieGoldenSample = new DieGoldenSample() { SitesNum = sitesNum };
            for (int i = 0; i < sitesNum; i++)
            {
                dieGoldenSample.SitesGoldenSamples.Add(new SiteGoldenSample() { SiteIndex = i });
            }
            inspectTool = new InspectDefect();
            bool isSuccess = inspectTool.Init(ledType, sitesNum, out string sMsg, title, true);
            AppLog.Info("GoldenSample 初始化：" + sMsg);
            // 训练一个site一个site进行：未示教的site(SiteModel为null)不妨碍已示教的site训练
            return isSuccess || (inspectTool.dieDetectModel != null && inspectTool.dieDetectModel.TryGetValue(dieIndex, out DieModel die) && die != null && die.SiteModels.Any(m => m != null));
        }

        /// <summary>
        /// 在一张图上查找site的全部实例，按模板位置裁剪(2*SiteWidth x 2*SiteHeight)
        /// </summary>
        public List<HImage> CropOneSiteImages(HImage image, int imageIndex, Pos pos, out List<SiteTempResult> temps)
        {
            List<HImage> crops = new List<HImage>();
            temps = new List<SiteTempResult>();
            try
            {
                // siteParms is indexed by the Pos value, which for site k is k + 1.
                PositionInfo position = inspectTool.siteParms[dieIndex][(int)pos];
                // The crop window is twice the taught site size: with SiteWidth 100 and SiteHeight
                // 80, each crop is 200 x 160 pixels.
                int siteWidth = position.SiteWidth * 2;
                int siteHeight = position.SiteHeight * 2;
                image.GetImageSize(out int width, out int height);
                // A zero or negative size means nothing can be cropped, so an empty list is
                // returned and temps stays empty.
                if (siteWidth <= 0 || siteHeight <= 0)
                {
                    AppLog.Error($"GoldenSample {pos} 的site尺寸未设置(SiteWidth/SiteHeight)，无法裁剪");
                    return crops;
                }
                MatchResult matchResult = UI.AppStatus.Instance.MatchTool.FindShapeModelHimage(image, pos, sitesNum > 1, dieIndex);
                foreach (MatchCenter center in matchResult.centers)
                {
                    // ModelRow and ModelCol give the match point's offset inside the window, so
                    // the window starts that far before the match centre. A centre at (500, 700)
                    // with ModelRow 100 and ModelCol 120 gives rowStart 400 and colStart 580.
                    int rowStart = Convert.ToInt32(center.Y - position.ModelRow);
                    int colStart = Convert.ToInt32(center.X - position.ModelCol);
                    // A window that would cross any image edge is skipped instead of clipped, so
                    // every crop has the same full size, which the variation model needs.
                    if (rowStart < 0 || colStart < 0 || rowStart + siteHeight > height || colStart + siteWidth > width)
                    {
                        AppLog.Info($"GoldenSample 图{imageIndex} 行:{center.Y:F0},列:{center.X:F0} 的site超出图像边界，不参与训练");
                        continue;
                    }
                    // CropRectangle1 takes inclusive corners, hence the -1: rows 400..559 for a
                    // height of 160.
                    crops.Add(image.CropRectangle1(rowStart, colStart, rowStart + siteHeight - 1, colStart + siteWidth - 1));
                    HHomMat2D trans = new HHomMat2D();
                    // trans maps the taught model pose onto this instance's pose; it is kept for
                    // the training-mode inspection in JudgeSiteGoodOrBad.
                    trans.VectorAngleToRigid(position.ModelRow, position.ModelCol, position.ModelAngle, center.Y, center.X, center.Angle);
                    // siteCenterRow equals rowStart + siteHeight / 2 (integer division), which is
                    // the window centre in image coordinates. With rowStart 400 and height 160 it
                    // is 480. crops and temps are filled together, so their indexes match.
                    temps.Add(new SiteTempResult()
                    {
                        imageIndex = imageIndex,
                        siteCenterRow = center.Y + siteHeight / 2 - position.ModelRow,
                        siteCenterCol = center.X + siteWidth / 2 - position.ModelCol,
                        rowSta = rowStart,
                        colSta = colStart,
                        trans = trans,
                        siteWidth = siteWidth,
                        siteHeight = siteHeight
                    });
                }
                matchResult.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogError($"GoldenSample 图{imageIndex} 裁剪site 异常" + ex.ToString());
            }
            return crops;
        }

        /// <summary>
        /// 第一次训练：裁剪图上的site，对齐到模板位置后加入第一次训练；lastFlag 时准备判定用的模板
        /// </summary>
        public bool AddTrainDieGoldenSample(HImage image, int imageIndex, int siteIndex, bool lastFlag, out List<SiteTempResult> temps, out List<HImage> crops)
        {
            bool isSuccess = false;
            // Site index k maps to Pos k + 1.
            Pos pos = (Pos)(siteIndex + 1);
            crops = CropOneSiteImages(image, imageIndex, pos, out temps);
            try
            {
                SiteGoldenSample site = dieGoldenSample.SitesGoldenSamples[siteIndex];
                for (int i = 0; i < crops.Count; i++)
                {
                    // Each crop is matched again and aligned to the model pose. If the match does
                    // not find exactly one instance the result is null, and that crop is left out
                    // of both the model and the kept crops.
                    HImage aligned = AlignSite(crops[i], pos);
                    if (aligned == null)
                        continue;
                    aligned.GetImageSize(out int width, out int height);
                    // The first model is created lazily with the size of the first aligned crop.
                    // Later crops have the same size, because of the fixed double window and
                    // because AlignSite keeps the input size.
                    site.ModelID1 ??= new HVariationModel(width, height, "byte", "standard");
                    site.ModelID1.TrainVariationModel(aligned);
                    aligned.Dispose();
                    // A clone is kept because the caller receives the crops and may dispose them,
                    // as the byte[] overload does.
                    site.CropImages.Add(crops[i].Clone());
                    site.CropTempResults.Add(temps[i]);
                    isSuccess = true;
                }
                // With lastFlag the judgement templates are built from the first model; this
                // overload does not start the second pass itself.
                if (lastFlag)
                {
                    RefreshInspectTool(siteIndex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError($"GoldenSample Site{siteIndex} 第一次训练 异常" + ex.ToString());
            }
            return isSuccess;
        }

        /// <summary>
        /// 多线程训练：图片按图序依次送入各site；某site的最后一张(lastFlag)到达后，该site在线程里完成两次训练并写出模板
        /// </summary>
        public bool AddTrainDieGoldenSample(byte[] image, int imageIndex, int siteIndex, bool lastFlag, int width, int height)
        {
            HImage hImage = HalconTypeHelper.Bytes2HImage(image, width, height);
            // lastFlag is passed as false so that the template refresh runs inside the background
            // task, before the second pass, whose judgement relies on the refreshed templates.
            bool isSuccess = AddTrainDieGoldenSample(hImage, imageIndex, siteIndex, false, out _, out List<HImage> crops);
            // Only the returned crops are disposed; the clones kept on the site stay alive for the
            // second pass.
            crops.ForEach(c => c.Dispose());
            hImage.Dispose();
            if (lastFlag)
            {
                // Locked because Dispose copies and clears the same list from another thread.
                lock (trainTasks)
                {
                    trainTasks.Add(Task.Run(() =>
                    {
                        try
                        {
                            RefreshInspectTool(siteIndex);
                            StartSecondTrain(siteIndex);
                        }
                        finally
                        {
                            // Set in finally, so TrainDone reports that every site has finished,
                            // not that its model was written; this also overwrites the value
                            // StartSecondTrain assigned.
                            dieGoldenSample.SitesGoldenSamples[siteIndex].IsTrainDone = true;
                        }
                    }));
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// 判定用第一次训练的模板(GoldenSample参数)
        /// </summary>
        public void RefreshInspectTool(int siteIndex)
        {
            try
            {
                // Reads the first-pass model, so at least one crop of this site must have been
                // trained. The GoldenSample deltas and factors turn it into dark and bright
                // threshold images: the return value is the dark one, the out value the bright
                // one.
                HVariationModel model = dieGoldenSample.SitesGoldenSamples[siteIndex].ModelID1;
                SiteModel siteModel = inspectTool.dieDetectModel[dieIndex].SiteModels[siteIndex];
                GoldenSampleInfo parms = inspectTool.goldenParms;
                model.PrepareVariationModel(new HTuple(parms.BrightGrayDelta, parms.DarkGrayDelta), new HTuple(parms.BrightGrayFactor, parms.DarkGrayFactor));
                HImage varImageDark = model.GetThreshImagesVariationModel(out HImage varImageBright);
                siteModel.VarBrightImage.ForEach(i => i?.Dispose());
                siteModel.VarDarkImage.ForEach(i => i?.Dispose());
                siteModel.VarBrightImage.Clear();
                siteModel.VarDarkImage.Clear();
                // Every region model of the site gets an entry, and all entries refer to the same
                // pair of threshold images.
                for (int j = 0; j < siteModel.RegionModels.Count; j++)
                {
                    siteModel.VarBrightImage.Add(varImageBright);
                    siteModel.VarDarkImage.Add(varImageDark);
                }
                siteModel.ModelImage?.Dispose();
                siteModel.VarImage?.Dispose();
                siteModel.ModelMax?.Dispose();
                siteModel.ModelMin?.Dispose();
                siteModel.ModelImage = model.GetVariationModel(out HImage varImage);
                siteModel.VarImage = varImage;
                // ModelMax and ModelMin are the mean image gray-dilated and gray-eroded with a 5 x
                // 5 rectangle, which gives the local maximum and minimum around each pixel.
                siteModel.ModelMax = siteModel.ModelImage.GrayDilationRect(5, 5);
                siteModel.ModelMin = siteModel.ModelImage.GrayErosionRect(5, 5);
            }
            catch (Exception ex)
            {
                Logger.LogError($"GoldenSample Site{siteIndex} 更新判定模板 异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 训练模式检测(只有训练区域参与)，没有缺陷且能定位的site为好
        /// </summary>
        public bool JudgeSiteGoodOrBad(HImage site, SiteTempResult temp, Pos pos, out SiteResult siteResult)
        {
            // Inspects with the placement kept from cropping, using site index (int)pos - 1; the
            // final true selects the training-mode inspection.
            siteResult = inspectTool.GetSiteResult((int)pos - 1, site, temp.imageIndex, temp.siteCenterRow, temp.siteCenterCol, temp.dieRow, temp.dieCol, temp.rowSta, temp.colSta, temp.trans, dieIndex, true);
            // Good needs a non-empty RegionModelDefectNGs and an empty DefectNGResults; a crop
            // with an empty RegionModelDefectNGs counts as bad even when no defect was found.
            return siteResult.RegionModelDefectNGs.Count > 0 && siteResult.DefectNGResults.Count == 0;
        }

        /// <summary>
        /// 第二次训练：判定为好的小图训练，写出 {site}2VariationModel.vam
        /// </summary>
        public void StartSecondTrain(int siteIndex)
        {
            try
            {
                SiteGoldenSample site = dieGoldenSample.SitesGoldenSamples[siteIndex];
                Pos pos = (Pos)(siteIndex + 1);
                // Images from an earlier run are released first, so a second call does not mix old
                // and new good crops.
                site.OKTransImages.ForEach(i => i?.Dispose());
                site.OKTransImages.Clear();
                for (int i = 0; i < site.CropImages.Count; i++)
                {
                    // The verdict is stored on each crop's temp result. Only crops that pass are
                    // aligned again, because the kept crops are unaligned clones.
                    site.CropTempResults[i].sitePassed = JudgeSiteGoodOrBad(site.CropImages[i], site.CropTempResults[i], pos, out SiteResult siteResult);
                    siteResult.Dispose();
                    HImage aligned = site.CropTempResults[i].sitePassed ? AlignSite(site.CropImages[i], pos) : null;
                    if (aligned != null)
                        site.OKTransImages.Add(aligned);
                }
                // With no good crop nothing is written, and the previous second-pass model is left
                // untouched.
                if (site.OKTransImages.Count == 0)
                {
                    AppLog.Error($"GoldenSample Site{siteIndex} 第二次训练：没有判定为好的小图，不写模板");
                    return;
                }
                // TrainVariationModel reads the size of the first image, so the check above
                // guarantees it gets at least one.
                VariationModel model = TrainVariationModel(site.OKTransImages);
                site.ModelID2?.Dispose();
                site.MeanImage2?.Dispose();
                site.VarImage2?.Dispose();
                site.ModelID2 = model.modelID;
                site.MeanImage2 = model.meanImage;
                site.VarImage2 = model.varImage;
                // The model path is BasePath/ledType/Die_n/title. The file name joins the site
                // index and the numeric type value: site 3 with a value of 2 gives
                // 32VariationModel.vam.
                string basePath = Path.Combine(AppCfg.BasePath, ledType, "Die_" + dieIndex.ToString(), title);
                site.IsTrainDone = WriteOneSiteVariationModelToLocal(model, basePath, siteIndex, CompareStdType.Train_Type2, sitesNum);
                AppLog.Info($"GoldenSample Site{siteIndex} 第二次训练完成，好图数量：{site.OKTransImages.Count}/{site.CropImages.Count}");
            }
            catch (Exception ex)
            {
                Logger.LogError($"GoldenSample Site{siteIndex} 第二次训练 异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 手选小图训练
        /// </summary>
        public VariationModel CreateOneSiteVariationModel(List<HImage> images, Pos pos)
        {
            // Crops that do not align are dropped. At least one must survive, because
            // TrainVariationModel reads the first image's size. The aligned copies are disposed
            // after training, while the caller keeps its own images.
            List<HImage> aligned = images.Select(i => AlignSite(i, pos)).Where(i => i != null).ToList();
            VariationModel model = TrainVariationModel(aligned);
            aligned.ForEach(i => i.Dispose());
            return model;
        }

        public bool WriteOneSiteVariationModelToLocal(VariationModel model, string basePath, int siteIndex, CompareStdType type, int sitesNum)
        {
            try
            {
                // The site index must lie in 0..sitesNum-1; otherwise nothing is written and false
                // is returned.
                if (siteIndex < 0 || siteIndex >= sitesNum)
                {
                    AppLog.Error($"GoldenSample Site{siteIndex} 超出Site数量{sitesNum}");
                    return false;
                }
                // CreateDirectory makes any missing parent folders and does nothing if the folder
                // already exists.
                Directory.CreateDirectory(basePath);
                model.modelID.WriteVariationModel(Path.Combine(basePath, $"{siteIndex}{(int)type}VariationModel.vam"));
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError($"GoldenSample Site{siteIndex} 保存模板 异常" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 第 trainPass 次训练的均值图，dev 为方差图
        /// </summary>
        public HImage GetVarMeanImage(int siteIndex, int trainPass, out HImage dev)
        {
            // mean and dev start as empty images, so the caller gets objects even if the model
            // fetch throws. On success they replace the site's stored images for that pass, and
            // the returned objects are the same ones the site now holds.
            SiteGoldenSample site = dieGoldenSample.SitesGoldenSamples[siteIndex];
            HImage mean = new HImage();
            dev = new HImage();
            try
            {
                // trainPass 1 selects the first model; any other value selects the second.
                mean = (trainPass == 1 ? site.ModelID1 : site.ModelID2).GetVariationModel(out dev);
                if (trainPass == 1)
                {
                    site.MeanImage1?.Dispose();
                    site.VarImage1?.Dispose();
                    site.MeanImage1 = mean;
                    site.VarImage1 = dev;
                }
                else
                {
                    site.MeanImage2?.Dispose();
                    site.VarImage2?.Dispose();
                    site.MeanImage2 = mean;
                    site.VarImage2 = dev;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError($"GoldenSample Site{siteIndex} 第{trainPass}次训练的均值图 异常" + ex.ToString());
            }
            return mean;
        }

        /// <summary>
        /// 在小图上重新匹配，变换到模板位置(和检测时一致)
        /// </summary>
        private HImage AlignSite(HImage crop, Pos pos)
        {
            HImage aligned = null;
            MatchResult matchResult = UI.AppStatus.Instance.MatchTool.FindShapeModelHimage(crop, pos, true, dieIndex);
            // Alignment needs exactly one match in the crop; zero or several matches leave the
            // result null.
            if (matchResult.centers.Count == 1)
            {
                PositionInfo position = inspectTool.siteParms[dieIndex][(int)pos];
                HHomMat2D trans = new HHomMat2D();
                // This is the inverse of the crop transform, going from the found pose to the
                // taught model pose, so the aligned crops overlay each other in the model frame,
                // as at inspection.
                trans.VectorAngleToRigid(matchResult.centers[0].Y, matchResult.centers[0].X, matchResult.centers[0].Angle, position.ModelRow, position.ModelCol, position.ModelAngle);
                // A constant border fills uncovered pixels, and "false" keeps the output the same
                // size as the crop.
                aligned = trans.AffineTransImage(crop, "constant", "false");
            }
            matchResult.Dispose();
            return aligned;
        }

        private static VariationModel TrainVariationModel(List<HImage> alignedImages)
        {
            VariationModel model = new VariationModel();
            alignedImages[0].GetImageSize(out int width, out int height);
            // The placeholder objects created by the VariationModel constructor are released
            // before they are replaced.
            model.modelID.Dispose();
            model.modelID = new HVariationModel(width, height, "byte", "standard");
            foreach (HImage image in alignedImages)
            {
                // All images must have the size of the first one.
                model.modelID.TrainVariationModel(image);
            }
            model.meanImage.Dispose();
            model.varImage.Dispose();
            model.meanImage = model.modelID.GetVariationModel(out HImage varImage);
            model.varImage = varImage;
            return model;
        }

        public void Dispose()
        {
            // The tasks never take this lock, so holding it while waiting blocks only new
            // additions.
            lock (trainTasks)
            {
                Task.WaitAll(trainTasks.ToArray());
                trainTasks.Clear();
            }
            // Released only after the tasks finish, because they use both the tool and the
            // samples.
            inspectTool?.Dispose();
            inspectTool = null;
            dieGoldenSample?.Dispose();
        }
    }
}
