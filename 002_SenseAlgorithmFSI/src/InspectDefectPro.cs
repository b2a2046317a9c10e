/*
 * Runs the inherited site inspection, GetImageResult, and adds probe-mark checks on top of it.
 * Both GetImageResultPro overloads route to GetImageAndNeedleResult. The byte[] overload first
 * builds an HImage of the given size and disposes it afterwards. The HImage overload passes zeros
 * for the image index, die coordinates and die index. After the base result, each found site whose
 * die view (or, without views, needleType) asks for needle inspection gets NeedleResult entries
 * appended to its inner results. GetNeedleResults finds pads and marks inside each enabled needle
 * region, and JudgeNeedle classifies each mark and each pad.
 */
using HalconDotNet;
using Sense.Client.SDK;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 瑕疵检测工具(Pro): InspectDefect's work plus the entry points of the production stream (MThread)
    /// and the parameter screen, which also inspect the probe marks of the sites that ask for it.
    /// </summary>
    public class InspectDefectPro : InspectDefect
    {
        /// <summary>
        /// Width and height must describe the byte buffer; the defaults are 4096 x 3072.
        /// </summary>
        public ImageResult GetImageResultPro(byte[] imageData, int imageIndex, int sitesNum, int siteIndex, int dieRow, int dieCol, int dieNo = 0, int dieIndex = 0, List<SiteInfoInCameraView> dieInfos = null, int imageWidth = 4096, int imageHeight = 3072)
        {
            ImageResult imageResult = new ImageResult();
            HImage image = null;
            try
            {
                image = HalconTypeHelper.Bytes2HImage(imageData, imageWidth, imageHeight);
                // NoNeedle is passed, so on this path probe marks are checked only for sites whose
                // view info asks for them.
                imageResult = GetImageAndNeedleResult(image, siteIndex, imageIndex, dieRow, dieCol, dieNo, dieIndex, dieInfos, (int)NeedleMarks.NoNeedle);
            }
            catch (Exception ex)
            {
                // Any exception is logged and the empty ImageResult created above is returned.
                string sMsg = $"接口1Pro：大图检测 第{imageIndex}张图 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            finally
            {
                image?.Dispose();
            }
            return imageResult;
        }

        public ImageResult GetImageResultPro(HImage image, int siteIndex, List<SiteInfoInCameraView> siteInfos, int machineID, int triggerNum, int productID, int needleType, bool isTrain = false)
        {
            // Image index, die row, column, number and index are all passed as 0, so without views
            // the needle models of die type 0 are used.
            return GetImageAndNeedleResult(image, siteIndex, 0, 0, 0, 0, 0, siteInfos, needleType);
        }

        /// <summary>
        /// GetImageResult, then the probe marks of every found site whose view (or, without views, needleType) asks for them.
        /// </summary>
        private ImageResult GetImageAndNeedleResult(HImage image, int siteIndex, int imageIndex, int dieRow, int dieCol, int dieNo, int dieIndex, List<SiteInfoInCameraView> dieInfos, int needleType)
        {
            ImageResult imageResult = GetImageResult(image, siteIndex, imageIndex, dieRow, dieCol, dieNo, dieIndex, dieInfos);
            imageResult.ImgIndex = imageIndex;
            imageResult.SiteIndex = siteIndex;
            foreach (SiteResult siteResult in imageResult.SitesResults)
            {
                // Without views, every site uses dieIndex and the needleType flag. With views, the
                // view matched on the site's die row and column supplies the die type. Its needle
                // flag is OR-ed in, so needleType NeedleAndInspect turns needle inspection on for
                // every site.
                int dieType = dieIndex;
                bool needle = needleType == (int)NeedleMarks.NeedleAndInspect;
                if (dieInfos != null && dieInfos.Count > 0)
                {
                    SiteInfoInCameraView info = dieInfos.FirstOrDefault(d => d.DieRow == siteResult.DieRow && d.DieCol == siteResult.DieCol);
                    dieType = info.DieType;
                    needle |= info.NeedleType == NeedleMarks.NeedleAndInspect;
                }
                if (needle)
                {
                    siteResult.SiteInnerResults.AddRange(GetNeedleResults(image, siteResult, siteIndex, dieType));
                }
            }
            return imageResult;
        }

        /// <summary>
        /// 针迹检测：在site的针迹区域内按灰度和面积找电极(pad)，再在每个电极内平滑后按灰度和面积找针迹，逐电极判定
        /// </summary>
        public List<NeedleResult> GetNeedleResults(HImage image, SiteResult siteResult, int siteIndex, int dieType)
        {
            List<NeedleResult> needleResults = new List<NeedleResult>();
            try
            {
                // siteParms uses the Pos numbering, so site k is entry k + 1.
                SiteModel siteModel = dieDetectModel[dieType].SiteModels[siteIndex];
                PositionInfo position = siteParms[dieType][siteIndex + 1];
                // site model frame -> camera image
                HHomMat2D trans = new HHomMat2D();
                // Needle regions taught in model coordinates are moved onto the found site with
                // this transform.
                trans.VectorAngleToRigid(position.ModelRow, position.ModelCol, position.ModelAngle, siteResult.SiteMatchRow, siteResult.SiteMatchColumn, siteResult.SiteMatchAngle);
                foreach (RegionModel needleModel in siteModel.NeedleRegionModels)
                {
                    // Needle regions are looked up by RegionModelIndex in that die's region
                    // settings; disabled regions are skipped.
                    RegionInfo regionInfo = regionInfos[dieType][needleModel.RegionModelIndex];
                    if (!regionInfo.Enabled)
                        continue;
                    HRegion needleRegion = needleModel.Region.AffineTransRegion(trans, "nearest_neighbor");
                    HImage needleImage = image.ReduceDomain(needleRegion);
                    // Pads are pixels in the pad gray range. Holes are filled so that a dark mark
                    // inside a pad does not split or hollow it, then components with an area
                    // outside the pad limits are dropped.
                    HRegion padRegion = needleImage.Threshold(regionInfo.PadThreDown, regionInfo.PadThreUp);
                    HRegion padFill = padRegion.FillUp();
                    HRegion padConnect = padFill.Connection();
                    HRegion pads = padConnect.SelectShape("area", "and", regionInfo.PadAreaDown, regionInfo.PadAreaUp);
                    // The mean filter size is at least 1: NeedleSmooth 0 or 0.5 gives 1 (no
                    // smoothing), and 3.7 gives 3.
                    int smoothSize = Math.Max(1, (int)regionInfo.NeedleSmooth);
                    // The whole image is smoothed once per region, and each pad then reduces the
                    // domain of this shared result.
                    HImage smoothImage = image.MeanImage(smoothSize, smoothSize);
                    // HALCON object indexes start at 1.
                    for (int p = 1; p <= pads.CountObj(); p++)
                    {
                        HRegion pad = pads.SelectObj(p);
                        GetBox(pad, out double padRow1, out double padCol1, out double padRow2, out double padCol2);
                        NeedleResult needleResult = new NeedleResult() { PadRegion = pad, PadRow1 = padRow1, PadCol1 = padCol1, PadRow2 = padRow2, PadCol2 = padCol2, DefectRegionName = regionInfo.RegionName };
                        // 针迹可能压在电极边上，在电极轮廓上留下缺口，所以在电极的凸包内找(不含外接矩形角上的背景)
                        HRegion padHull = pad.ShapeTrans("convex");
                        HImage padImage = smoothImage.ReduceDomain(padHull);
                        HRegion markRegion = padImage.Threshold(regionInfo.NeedleThreDown, regionInfo.NeedleThreUp);
                        HRegion markConnect = markRegion.Connection();
                        HRegion marks = markConnect.SelectShape("area", "and", regionInfo.NeedleAreaDown, regionInfo.NeedleAreaUp);
                        for (int m = 1; m <= marks.CountObj(); m++)
                        {
                            HRegion mark = marks.SelectObj(m);
                            double area = mark.AreaCenter(out double row, out double col);
                            // SmallestRectangle2 returns half-lengths, so they are doubled into
                            // the mark's full length and width.
                            mark.SmallestRectangle2(out _, out _, out _, out double length1, out double length2);
                            GetBox(mark, out double row1, out double col1, out double row2, out double col2);
                            // RowOffset and ColOffset are the smallest margin between the mark's
                            // box and the pad's box along rows and along columns. Pad rows
                            // 100..200 and mark rows 130..190 give min(30, 10) = 10. NeedleGray is
                            // the mean gray of the unsmoothed image under the mark.
                            NeedleLocation location = new NeedleLocation()
                            {
                                Row = row,
                                Column = col,
                                NeedleLength = length1 * 2,
                                NeedleWidth = length2 * 2,
                                NeedleArea = area,
                                NeedleGray = image.Intensity(mark, out _),
                                RowOffset = Math.Min(row1 - padRow1, padRow2 - row2),
                                ColOffset = Math.Min(col1 - padCol1, padCol2 - col2),
                                NeedleRegion = mark
                            };
                            // Each mark is judged alone, as a list of one, while the pad verdict
                            // below uses all of the pad's marks, so the count rules apply only at
                            // pad level.
                            location.NeedleDefect = JudgeNeedle(new List<NeedleLocation> { location }, regionInfo);
                            needleResult.NeedleLocs.Add(location);
                        }
                        needleResult.NeedleDefect = JudgeNeedle(needleResult.NeedleLocs, regionInfo);
                        needleResults.Add(needleResult);
                        // Only intermediates are released; the pad and mark regions stay alive
                        // inside the results.
                        padHull.Dispose();
                        padImage.Dispose();
                        markRegion.Dispose();
                        markConnect.Dispose();
                        marks.Dispose();
                    }
                    needleRegion.Dispose();
                    needleImage.Dispose();
                    padRegion.Dispose();
                    padFill.Dispose();
                    padConnect.Dispose();
                    pads.Dispose();
                    smoothImage.Dispose();
                }
            }
            catch (Exception ex)
            {
                string sMsg = $"Site {siteIndex} 针迹检测 异常" + ex.ToString();
                Logger.LogError(sMsg);
                Console.WriteLine(sMsg);
            }
            return needleResults;
        }

        /// <summary>
        /// 按启用的判定依次判断：无针迹、多针迹(多于NeedleMinNum)、针迹偏(边距小于NeedleOffMin)、针迹大(面积大于NeedleMinArea)
        /// </summary>
        private static NeedleDefects JudgeNeedle(List<NeedleLocation> locations, RegionInfo regionInfo)
        {
            // The checks run in order and the first hit wins. With no marks the result is NoNeedle
            // if that check is enabled, otherwise OK.
            if (locations.Count == 0)
                return regionInfo.NoNeedleEnabled ? NeedleDefects.NoNeedle : NeedleDefects.NeedleOK;
            // With three marks, NeedleMinNum 2 and the multi check enabled, the result is
            // MultiNeedle even if a mark is also off-centre or large.
            if (regionInfo.MulNeedleEnabled && locations.Count > regionInfo.NeedleMinNum)
                return NeedleDefects.MultiNeedle;
            // A mark's margin is the smaller of its row and column offsets: offsets 10 and 4 with
            // NeedleOffMin 5 give NeedleOffset.
            if (regionInfo.NeedleOffSetEnabled && locations.Any(l => Math.Min(l.RowOffset, l.ColOffset) < regionInfo.NeedleOffMin))
                return NeedleDefects.NeedleOffset;
            if (regionInfo.NeedleLargeEnabled && locations.Any(l => l.NeedleArea > regionInfo.NeedleMinArea))
                return NeedleDefects.NeedleLarge;
            return NeedleDefects.NeedleOK;
        }

        /// <summary>
        /// Bounding box of all region pixels, with inclusive corners in image rows and columns.
        /// </summary>
        private static void GetBox(HRegion region, out double row1, out double col1, out double row2, out double col2)
        {
            region.GetRegionPoints(out HTuple rows, out HTuple cols);
            row1 = rows.DArr.Min();
            col1 = cols.DArr.Min();
            row2 = rows.DArr.Max();
            col2 = cols.DArr.Max();
        }
    }
}
