/*
 * Searches one region of interest of a HALCON image for blob defects and returns true, with the
 * defect region, as soon as any configured rule fires. Two stages run in order. The basic stage
 * (when defect.enabled) uses a fixed grey threshold, with an optional border filter. The operator
 * stage (when defect.funenable) segments with a mean, median, grey-morphology, variance or
 * mean-offset threshold. Each stage closes and opens the threshold region, splits it into
 * connected blobs, and can clip them to an eroded ROI. It then tests blob count, area with shape
 * features, and the area of merged small blobs. If no rule fires, or an exception is logged, the
 * method returns false and regionDefect is the empty region created at the start.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using HalconDotNet;

namespace Sense.Algorithm.FSI.Tool
{
    /// <summary>
    /// Holds no fields, so every call to FindBlobDefect depends only on its arguments; all
    /// thresholds and switches come from the RegionInfo passed in.
    /// </summary>
    public class DetectTool
    {
        /// <summary>
        /// Nothing to set up, because the class keeps no state between calls.
        /// </summary>
        public DetectTool()
        {

        }
        /// <summary>
        /// 这里进行面找瑕疵  一个瑕疵类型  一个视野一个roi
        /// </summary>
        public bool FindBlobDefect(RegionInfo defect, HRegion regionTrans, HImage image, out HRegion regionDefect)
        {
            // Stays false for the whole method: every rule that fires returns true directly, so
            // reaching the final return means no rule fired or an exception was caught.
            bool result = false;
            // Gives the out parameter a valid empty region before any work, so the false and
            // exception paths still hand the caller a usable object.
            regionDefect = new HRegion();
            regionDefect.GenEmptyRegion();

            TimeCount time = new TimeCount();
            time.Reset();

            // Any HALCON error inside both stages is caught below and turned into a logged false
            // result.
            try
            {
                // Contrast 暗瑕疵 selects dark defects and anything else selects light ones. The
                // dynamic and variance thresholds use this string, and the Gray filter branch uses
                // it too.
                string color = defect.contrast == DefectContrast.暗瑕疵 ? "dark" : "light";//判断瑕疵极性

                int image_width;
                int image_height;
                // The image size is needed only by the Standard operator branch, which checks that
                // the ring pixel coordinates lie inside the image before reading or writing grey
                // values.
                image.GetImageSize(out image_width, out image_height);
                //拿到缺陷检测的图片
                HImage defectImage = image.ReduceDomain(regionTrans);
                #region 基础找瑕疵
                // When this stage finds nothing it falls through without returning, so the
                // operator stage below still gets its chance on the same ROI.
                if (defect.enabled)
                {
                    // Starts empty, so a stage with fixed thresholding switched off still has a
                    // valid region for the morphology and selection steps.
                    HRegion regionThreshold = new HRegion();
                    regionThreshold.GenEmptyRegion();
                    // A negative value in either bound switches fixed thresholding off. The region
                    // then stays empty, so the count and area rules see zero blobs, and only their
                    // reversed forms can fire. For example, thresholddown 40 and thresholdup 120
                    // keep ROI pixels with grey values from 40 to 120.
                    if (defect.thresholddown >= 0 && defect.thresholdup >= 0)
                    {
                        regionThreshold.Dispose();
                        regionThreshold = defectImage.Threshold(defect.thresholddown, defect.thresholdup);
                    }
                    // Keeps only thresholded blobs that touch the outline of the ROI and drops
                    // those lying wholly inside it.
                    if (defect.filterBorder)
                    {
                        // Skipped for an empty threshold region, which leaves regionThreshold
                        // empty.
                        if (regionThreshold.Area > 0)
                        {
                            // Builds the ROI outline as a contour and then as a thin region along
                            // that contour, so it can be compared with blobs by pixel distance.
                            HXLDCont contAll = regionTrans.GenContourRegionXld("border");
                            HRegion regionCont = contAll.GenRegionContourXld("margin");
                            // Merges the outline pieces into one region, so one distance call per
                            // blob measures against the whole outline.
                            regionCont = regionCont.Union1();

                            // Splits the threshold region into connected blobs so each one can be
                            // tested against the outline on its own.
                            HRegion connectDefect = regionThreshold.Connection();
                            int ObjDefectNum = connectDefect.CountObj();
                            HRegion regionDefects = new HRegion();
                            regionDefects.GenEmptyRegion();
                            if (ObjDefectNum > 0)
                            {
                                // HALCON object indices are 1-based, so the loop runs from 1 to
                                // the object count inclusive.
                                for (int i = 1; i <= ObjDefectNum; i++)
                                {
                                    HRegion regionSingleDefect = connectDefect.SelectObj(i);
                                    HTuple row1 = new HTuple();
                                    HTuple col1 = new HTuple();
                                    HTuple row2 = new HTuple();
                                    HTuple col2 = new HTuple();
                                    // Gets the smallest pixel distance between this blob and the
                                    // outline region; the four point tuples are filled but only
                                    // the distance is used.
                                    double dis = regionSingleDefect.DistanceRrMin(regionCont, out row1, out col1, out row2, out col2);
                                    // A distance of 0 means the blob overlaps the outline region,
                                    // for example a scratch running off the ROI edge; a blob one
                                    // or more pixels away is discarded.
                                    if (dis == 0)
                                    {
                                        // Collects the kept blobs as separate objects, and they
                                        // are merged once after the loop.
                                        regionDefects = regionDefects.ConcatObj(regionSingleDefect);
                                    }
                                    regionSingleDefect.Dispose();
                                    row1.Dispose();
                                    col1.Dispose();
                                    row2.Dispose();
                                    col2.Dispose();
                                }
                            }

                            regionThreshold.Dispose();
                            // The threshold region becomes the union of the border-touching blobs,
                            // and it is empty if none touched.
                            regionThreshold = regionDefects.Union1();
                            contAll.Dispose();
                            regionCont.Dispose();
                            connectDefect.Dispose();
                            regionDefects.Dispose();
                        }
                    }
                    // Closing with a circle of radius closevalue bridges gaps narrower than the
                    // circle, merging nearby fragments of one defect. It runs before opening so
                    // that fragments are joined before small bits are removed.
                    if (defect.closevalue > 0)
                    {
                        HRegion closeRegion = regionThreshold.ClosingCircle(defect.closevalue);
                        regionThreshold.Dispose();
                        regionThreshold = closeRegion;
                    }
                    //开运算
                    if (defect.openvalue > 0)
                    {
                        // Opening with radius openvalue then removes specks and thin spurs that
                        // the circle cannot fit inside.
                        HRegion openRegion = regionThreshold.OpeningCircle(defect.openvalue);
                        regionThreshold.Dispose();
                        regionThreshold = openRegion;
                    }
                    // The count and area rules work on objects, so the merged region is split into
                    // connected blobs here.
                    HRegion connection = regionThreshold.Connection();
                    regionThreshold.Dispose();
                    regionThreshold = connection;
                    //收缩
                    if (defect.erovalue1 > 0)
                    {
                        HRegion ero = regionTrans.ErosionCircle(defect.erovalue1 + 0.5);
                        HRegion inter = regionThreshold.Intersection(ero);
                        regionThreshold.Dispose();
                        // Clipping can cut one blob into several pieces, so the intersection is
                        // split into connected blobs again.
                        regionThreshold = inter.Connection();
                        inter.Dispose();
                    }

                    // Shared by every rule below, and each rule overwrites it with its own count.
                    int blobCount = 0;
                    // The count rule counts blobs with area of at least num1area. Set num1 to 0 to
                    // switch it off.
                    if (defect.num1 > 0)
                    {
                        HRegion selectNum1 = regionThreshold.SelectShape("area", "and", defect.num1area, 99999999);
                        blobCount = selectNum1.CountObj();
                        // Without reverse the rule fires when the count exceeds num1, and with
                        // reverse when it is at most num1. For example, num1 = 2 and three
                        // qualifying blobs fires normally. With reverse, zero to two blobs fire,
                        // and zero blobs returns an empty union.
                        if (blobCount > defect.num1 && !defect.num1Reverse)
                        {

                            regionDefect = selectNum1.Union1();
                            selectNum1?.Dispose();
                            return true;
                        }
                        else if (blobCount <= defect.num1 && defect.num1Reverse)
                        {

                            regionDefect = selectNum1.Union1();
                            selectNum1?.Dispose();
                            return true;
                        }
                        else
                        {
                            // Neither case fired, so the counted blobs are released and the area
                            // rule is tried next.
                            selectNum1?.Dispose();
                            selectNum1 = null;
                        }
                    }

                    // Empty placeholder that the area rules below replace with their selections.
                    HRegion selectArea = new HRegion();

                    // Collects the 1-based indices of the blobs that pass the shape filters, and
                    // is used to pick those blobs out afterwards.
                    HTuple remainDefect = new HTuple();

                    // The area rule is active for area > 0. With areaReverse it is active for area
                    // = 0 too, so 0 switches off only the normal form.
                    if (defect.area >= 0 && defect.areaReverse || (defect.area > 0 && !defect.areaReverse))
                    {
                        //轮廓合并
                        selectArea = regionThreshold.Connection();
                        // Keeps blobs whose pixel area lies in the closed range area to areaUp.
                        HRegion tempRegionSelect = selectArea.SelectShape("area", "and", defect.area, defect.areaUp);
                        selectArea.Dispose();
                        selectArea = tempRegionSelect;
                        blobCount = selectArea.CountObj();
                        if (blobCount > 0)
                        {
                            // In any-one mode a blob is kept when at least one enabled feature
                            // lies in its Down to Up range. A blob with no enabled feature in
                            // range, or with every feature disabled, is dropped. Any Condition
                            // other than the two handled values leaves the area-selected blobs
                            // unfiltered.
                            if (defect.Condition == ConditionType.满足任意一个)
                            {
                                for (int i = 1; i <= blobCount; i++)
                                {
                                    HRegion regionSingleDefect = selectArea.SelectObj(i);
                                    // The feature names are written into the tuple by index, and
                                    // that order fixes where each value appears in featureValues.
                                    HTuple features = new HTuple();
                                    features.Dispose();
                                    features[0] = "area";
                                    features[1] = "circularity";
                                    features[2] = "width";
                                    features[3] = "height";
                                    features[4] = "roundness";
                                    features[5] = "compactness";
                                    features[6] = "convexity";
                                    features[7] = "rectangularity";
                                    features[8] = "rect2_len1";
                                    features[9] = "rect2_len2";
                                    features[10] = "holes_num";
                                    features[11] = "area_holes";
                                    features[12] = "dist_deviation";
                                    features[13] = "rect2_phi";
                                    // RegionFeatures returns one value per name in the same order,
                                    // so featureValues[k] belongs to the name stored at
                                    // features[k].
                                    HTuple featureValues = regionSingleDefect.RegionFeatures(features);

                                    double cir = featureValues[1];
                                    double width = featureValues[2];
                                    double height = featureValues[3];
                                    double roundness = featureValues[4];
                                    double compactness = featureValues[5];
                                    double convexity = featureValues[6];
                                    double rectangularity = featureValues[7];
                                    double rect2_len1 = featureValues[8];
                                    double rect2_len2 = featureValues[9];
                                    // Ratio of the half-lengths of the smallest enclosing rotated
                                    // rectangle, where HALCON makes len1 the longer one. For
                                    // example, 20 over 4 gives 5, which a Rect2_rate range of 3 to
                                    // 10 accepts.
                                    double rect2_len2_rate = rect2_len1 / rect2_len2;
                                    double holes_num = featureValues[10];
                                    double area_holes = featureValues[11];
                                    double dist_deviation = featureValues[12];
                                    double length = 0;
                                    double rect2_angle = featureValues[13];

                                    // Thins the blob to a one-pixel skeleton whose pixel count
                                    // serves as its length; a straight stroke 30 pixels long gives
                                    // about 30.
                                    HRegion regionSkeleton = regionSingleDefect.Skeleton();
                                    length = regionSkeleton.Area[0].D;
                                    regionSkeleton.Dispose();

                                    // rect2_phi comes back in radians, so it is converted to
                                    // degrees before comparison with the Rect2_angle limits; 0.785
                                    // rad becomes about 45.
                                    rect2_angle = new HTuple(rect2_angle).TupleDeg()[0].D;
                                    // Set by the first matching feature and checked by every later
                                    // test, so each blob index is added to remainDefect at most
                                    // once.
                                    bool TJflag = false;
                                    // The features are checked in this order, but only the first
                                    // match matters, since any single match keeps the blob.
                                    if (!TJflag && cir >= defect.CircularityDown && cir <= defect.CircularityUp && defect.CircularityEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;
                                    }

                                    if (!TJflag && roundness >= defect.RoundnessDown && roundness <= defect.RoundnessUp && defect.RoundnessEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;
                                    }

                                    if (!TJflag && compactness >= defect.CompactnessDown && compactness <= defect.CompactnessUp && defect.CompactnessEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && convexity >= defect.ConvextyDown && convexity <= defect.ConvextyUp && defect.ConvextyEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rectangularity >= defect.RectangularityDown && rectangularity <= defect.RectangularityUp && defect.RectangularityEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len1 >= defect.Rect2_len1Down && rect2_len1 <= defect.Rect2_len1Up && defect.Rect2_len1Enable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len2 >= defect.Rect2_len2Down && rect2_len2 <= defect.Rect2_len2Up && defect.Rect2_len2Enable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len2_rate >= defect.Rect2_rateDown && rect2_len2_rate <= defect.Rect2_rateUp && defect.Rect2_rateEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && holes_num >= defect.HolenumDown && holes_num <= defect.HolenumUp && defect.HolenumEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && area_holes >= defect.HoleAreaDown && area_holes <= defect.HoleAreaUp && defect.HoleAreaEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && dist_deviation >= defect.Dis_devDown && dist_deviation <= defect.Dis_devUp && defect.Dis_devEnabled)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && length >= defect.SkeletonDown && length <= defect.SkeletonUp && defect.SkeletonEnabled)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_angle >= defect.Rect2_angleDown && rect2_angle <= defect.Rect2_angleUp && defect.Rect2_angleEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }


                                }
                                // Keeps only the blobs whose indices were collected and splits
                                // them back into separate objects for the final count.
                                HRegion selectRegion = selectArea.SelectObj(remainDefect);
                                selectArea.Dispose();
                                selectArea = selectRegion.Connection();
                                selectRegion.Dispose();
                            }
                            else if (defect.Condition == ConditionType.满足所有)
                            {
                                // In all-of mode a blob is kept only when every enabled feature
                                // lies in its range. A disabled feature always passes, so with
                                // every feature disabled all area-selected blobs are kept.
                                for (int i = 1; i <= blobCount; i++)
                                {
                                    HRegion regionSingleDefect = selectArea.SelectObj(i);
                                    HTuple features = new HTuple();
                                    features.Dispose();
                                    features[0] = "area";
                                    features[1] = "circularity";
                                    features[2] = "width";
                                    features[3] = "height";
                                    features[4] = "roundness";
                                    features[5] = "compactness";
                                    features[6] = "convexity";
                                    features[7] = "rectangularity";
                                    features[8] = "rect2_len1";
                                    features[9] = "rect2_len2";
                                    features[10] = "holes_num";
                                    features[11] = "area_holes";
                                    features[12] = "dist_deviation";
                                    features[13] = "rect2_phi";
                                    // Reads the same fourteen features in the same order as the
                                    // any-one loop, so the indices below match.
                                    HTuple featureValues = regionSingleDefect.RegionFeatures(features);

                                    double cir = featureValues[1];
                                    double width = featureValues[2];
                                    double height = featureValues[3];
                                    double roundness = featureValues[4];
                                    double compactness = featureValues[5];
                                    double convexity = featureValues[6];
                                    double rectangularity = featureValues[7];
                                    double rect2_len1 = featureValues[8];
                                    double rect2_len2 = featureValues[9];
                                    double rect2_len2_rate = rect2_len1 / rect2_len2;
                                    double holes_num = featureValues[10];
                                    double area_holes = featureValues[11];
                                    double dist_deviation = featureValues[12];
                                    double length = 0;
                                    double rect2_angle = featureValues[13];

                                    HRegion regionSkeleton = regionSingleDefect.Skeleton();
                                    length = regionSkeleton.Area[0].D;
                                    regionSkeleton.Dispose();

                                    rect2_angle = new HTuple(rect2_angle).TupleDeg()[0].D;

                                    // Each test has the form "in range and enabled, or not
                                    // enabled". The later tests leave out the enabled term on the
                                    // left, which gives the same truth table, because a disabled
                                    // feature passes through the right side anyway.
                                    if (cir >= defect.CircularityDown && cir <= defect.CircularityUp && defect.CircularityEnable || !defect.CircularityEnable)
                                        if (roundness >= defect.RoundnessDown && roundness <= defect.RoundnessUp && defect.RoundnessEnable || !defect.RoundnessEnable)
                                            if (compactness >= defect.CompactnessDown && compactness <= defect.CompactnessUp && defect.CompactnessEnable || !defect.CompactnessEnable)
                                                if (convexity >= defect.ConvextyDown && convexity <= defect.ConvextyUp && defect.ConvextyEnable || !defect.ConvextyEnable)
                                                    if (rectangularity >= defect.RectangularityDown && rectangularity <= defect.RectangularityUp && defect.RectangularityEnable || !defect.RectangularityEnable)
                                                        if (rect2_len1 >= defect.Rect2_len1Down && rect2_len1 <= defect.Rect2_len1Up && defect.Rect2_len1Enable || !defect.Rect2_len1Enable)
                                                            if (rect2_len2 >= defect.Rect2_len2Down && rect2_len2 <= defect.Rect2_len2Up && defect.Rect2_len2Enable || !defect.Rect2_len2Enable)
                                                                if (rect2_len2_rate >= defect.Rect2_rateDown && rect2_len2_rate <= defect.Rect2_rateUp && defect.Rect2_rateEnable || !defect.Rect2_rateEnable)
                                                                    if (holes_num >= defect.HolenumDown && holes_num <= defect.HolenumUp || !defect.HolenumEnable)
                                                                        if (area_holes >= defect.HoleAreaDown && area_holes <= defect.HoleAreaUp || !defect.HoleAreaEnable)
                                                                            if (dist_deviation >= defect.Dis_devDown && dist_deviation <= defect.Dis_devUp || !defect.Dis_devEnabled)
                                                                                if (length >= defect.SkeletonDown && length <= defect.SkeletonUp || !defect.SkeletonEnabled)
                                                                                    if (rect2_angle >= defect.Rect2_angleDown && rect2_angle <= defect.Rect2_angleUp || !defect.Rect2_angleEnable)
                                                                                        remainDefect = remainDefect.TupleConcat(i);
                                }
                                // Same selection and splitting as in the any-one branch, applied
                                // to the indices that passed every enabled test.
                                HRegion selectRegion = selectArea.SelectObj(remainDefect);
                                selectArea.Dispose();
                                selectArea = selectRegion.Connection();
                                selectRegion.Dispose();
                            }
                        }

                        // Counts what survived the area and shape filters, or the area filter
                        // alone when no Condition branch ran.
                        blobCount = selectArea.CountObj();
                        // Without areaReverse, surviving blobs are returned as separate objects,
                        // not as a union. With areaReverse, a hit is reported only when nothing
                        // survived. The other two cases fall through to the merged-area rule.
                        if (blobCount > 0 && !defect.areaReverse)
                        {
                            regionDefect?.Dispose();
                            regionDefect = selectArea.Clone();
                            return true;
                        }
                        else if (blobCount == 0 && defect.areaReverse)
                        {
                            regionDefect?.Dispose();
                            // Reverse hit: the rule fired because no blob survived, so the
                            // reported region is empty.
                            regionDefect.GenEmptyRegion();
                            return true;
                        }
                    }



                    // The merged-area rule unites all blobs of at least areaAddarea and tests the
                    // area of the whole union. For example, with areaAddarea 10 and blobs of 15,
                    // 20 and 8, the union is 35, which passes an areaAdd of 30 and an areaAddMax
                    // of 100.
                    if (defect.areaAdd > 0)
                    {
                        // 将局部小瑕疵选择
                        HRegion selectAreaAdd = regionThreshold.SelectShape("area", "and", defect.areaAddarea, 9999999);
                        // 将其合并
                        HRegion regionBlob = selectAreaAdd.Union1();
                        //将合并后的进行面积范围修选择

                        selectArea.Dispose();

                        // The union is one object, so this selection leaves zero or one object,
                        // and blobCount below is 0 or 1.
                        selectArea = regionBlob.SelectShape("area", "and", defect.areaAdd, defect.areaAddMax);
                        blobCount = selectArea.CountObj();
                        // Cleared so that indices collected by the area rule above do not carry
                        // over into this rule's selection.
                        remainDefect = new HTuple();
                        if (blobCount > 0)
                        {
                            // Applies the same any-one and all-of shape logic to the merged
                            // region. Its feature list stops at dist_deviation, so the skeleton
                            // and angle limits are not checked in this rule.
                            if (defect.Condition == ConditionType.满足任意一个)
                            {
                                for (int i = 1; i <= blobCount; i++)
                                {
                                    HRegion regionSingleDefect = selectArea.SelectObj(i);
                                    HTuple features = new HTuple();
                                    features.Dispose();
                                    features[0] = "area";
                                    features[1] = "circularity";
                                    features[2] = "width";
                                    features[3] = "height";
                                    features[4] = "roundness";
                                    features[5] = "compactness";
                                    features[6] = "convexity";
                                    features[7] = "rectangularity";
                                    features[8] = "rect2_len1";
                                    features[9] = "rect2_len2";
                                    features[10] = "holes_num";
                                    features[11] = "area_holes";
                                    features[12] = "dist_deviation";
                                    // Thirteen features are requested here, without rect2_phi, so
                                    // index 12 is still dist_deviation as in the fourteen-name
                                    // list.
                                    HTuple featureValues = regionSingleDefect.RegionFeatures(features);

                                    double cir = featureValues[1];
                                    double width = featureValues[2];
                                    double height = featureValues[3];
                                    double roundness = featureValues[4];
                                    double compactness = featureValues[5];
                                    double convexity = featureValues[6];
                                    double rectangularity = featureValues[7];
                                    double rect2_len1 = featureValues[8];
                                    double rect2_len2 = featureValues[9];
                                    double rect2_len2_rate = rect2_len1 / rect2_len2;
                                    double holes_num = featureValues[10];
                                    double area_holes = featureValues[11];
                                    double dist_deviation = featureValues[12];

                                    // As in the area rule, the first matching enabled feature
                                    // keeps the merged region and skips the later checks.
                                    bool TJflag = false;
                                    if (!TJflag && cir >= defect.CircularityDown && cir <= defect.CircularityUp && defect.CircularityEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;
                                    }

                                    if (!TJflag && roundness >= defect.RoundnessDown && roundness <= defect.RoundnessUp && defect.RoundnessEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;
                                    }

                                    if (!TJflag && compactness >= defect.CompactnessDown && compactness <= defect.CompactnessUp && defect.CompactnessEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && convexity >= defect.ConvextyDown && convexity <= defect.ConvextyUp && defect.ConvextyEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rectangularity >= defect.RectangularityDown && rectangularity <= defect.RectangularityUp && defect.RectangularityEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len1 >= defect.Rect2_len1Down && rect2_len1 <= defect.Rect2_len1Up && defect.Rect2_len1Enable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len2 >= defect.Rect2_len2Down && rect2_len2 <= defect.Rect2_len2Up && defect.Rect2_len2Enable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len2_rate >= defect.Rect2_rateDown && rect2_len2_rate <= defect.Rect2_rateUp && defect.Rect2_rateEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && holes_num >= defect.HolenumDown && holes_num <= defect.HolenumUp && defect.HolenumEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && area_holes >= defect.HoleAreaDown && area_holes <= defect.HoleAreaUp && defect.HoleAreaEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && dist_deviation >= defect.Dis_devDown && dist_deviation <= defect.Dis_devUp && defect.Dis_devEnabled)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                }
                                // Keeps the merged region only if its index was collected, and
                                // otherwise leaves no object for the count below.
                                selectArea = selectArea.SelectObj(remainDefect).Connection();

                            }
                            else if (defect.Condition == ConditionType.满足所有)
                            {
                                // All-of mode for the merged region: each enabled feature among
                                // the eleven tested must lie in its range, and disabled ones pass.
                                for (int i = 1; i <= blobCount; i++)
                                {
                                    HRegion regionSingleDefect = selectArea.SelectObj(i);
                                    HTuple features = new HTuple();
                                    features.Dispose();
                                    features[0] = "area";
                                    features[1] = "circularity";
                                    features[2] = "width";
                                    features[3] = "height";
                                    features[4] = "roundness";
                                    features[5] = "compactness";
                                    features[6] = "convexity";
                                    features[7] = "rectangularity";
                                    features[8] = "rect2_len1";
                                    features[9] = "rect2_len2";
                                    features[10] = "holes_num";
                                    features[11] = "area_holes";
                                    features[12] = "dist_deviation";
                                    HTuple featureValues = regionSingleDefect.RegionFeatures(features);

                                    double cir = featureValues[1];
                                    double width = featureValues[2];
                                    double height = featureValues[3];
                                    double roundness = featureValues[4];
                                    double compactness = featureValues[5];
                                    double convexity = featureValues[6];
                                    double rectangularity = featureValues[7];
                                    double rect2_len1 = featureValues[8];
                                    double rect2_len2 = featureValues[9];
                                    double holes_num = featureValues[10];
                                    double area_holes = featureValues[11];
                                    double dist_deviation = featureValues[12];
                                    // Worked out after the other values here, but it is the same
                                    // len1 over len2 ratio as in the other loops.
                                    double rect2_len2_rate = rect2_len1 / rect2_len2;

                                    if (cir >= defect.CircularityDown && cir <= defect.CircularityUp && defect.CircularityEnable || !defect.CircularityEnable)
                                        if (roundness >= defect.RoundnessDown && roundness <= defect.RoundnessUp && defect.RoundnessEnable || !defect.RoundnessEnable)
                                            if (compactness >= defect.CompactnessDown && compactness <= defect.CompactnessUp && defect.CompactnessEnable || !defect.CompactnessEnable)
                                                if (convexity >= defect.ConvextyDown && convexity <= defect.ConvextyUp && defect.ConvextyEnable || !defect.ConvextyEnable)
                                                    if (rectangularity >= defect.RectangularityDown && rectangularity <= defect.RectangularityUp && defect.RectangularityEnable || !defect.RectangularityEnable)
                                                        if (rect2_len1 >= defect.Rect2_len1Down && rect2_len1 <= defect.Rect2_len1Up && defect.Rect2_len1Enable || !defect.Rect2_len1Enable)
                                                            if (rect2_len2 >= defect.Rect2_len2Down && rect2_len2 <= defect.Rect2_len2Up && defect.Rect2_len2Enable || !defect.Rect2_len2Enable)
                                                                if (rect2_len2_rate >= defect.Rect2_rateDown && rect2_len2_rate <= defect.Rect2_rateUp && defect.Rect2_rateEnable || !defect.Rect2_rateEnable)
                                                                    if (holes_num >= defect.HolenumDown && holes_num <= defect.HolenumUp || !defect.HolenumEnable)
                                                                        if (area_holes >= defect.HoleAreaDown && area_holes <= defect.HoleAreaUp || !defect.HoleAreaEnable)
                                                                            if (dist_deviation >= defect.Dis_devDown && dist_deviation <= defect.Dis_devUp || !defect.Dis_devEnabled)
                                                                                remainDefect = remainDefect.TupleConcat(i);
                                }
                                // Only the qualifying index is kept. No Connection call is needed
                                // here, because the merged region is handed back through Union1
                                // below.
                                selectArea = selectArea.SelectObj(remainDefect);
                            }
                        }

                        blobCount = selectArea.CountObj();
                        // Same reverse logic as the area rule: normal mode fires when the merged
                        // region survives, reverse mode when it does not. Both return a single
                        // united region.
                        if (blobCount > 0 && !defect.areaAddReverse)
                        {
                            regionDefect?.Dispose();
                            regionDefect = selectArea.Union1();
                            return true;
                        }
                        else if (blobCount == 0 && defect.areaAddReverse)
                        {
                            regionDefect?.Dispose();
                            regionDefect.GenEmptyRegion();
                            return true;
                        }

                        // Reached only when this rule did not fire. The operator stage still runs
                        // after the basic stage's cleanup.
                        selectAreaAdd?.Dispose();
                        selectAreaAdd = null;
                        regionBlob?.Dispose();

                    }

                    // Releases the basic stage's regions before the operator stage builds its own.
                    regionThreshold?.Dispose();
                    regionThreshold = null;
                    selectArea?.Dispose();
                    selectArea = null;


                }
                #endregion

                #region 算子分割找瑕疵
                // Runs when this switch is on and the basic stage either was off or found nothing.
                if (defect.funenable)
                {
                    HImage imageMean = new HImage();
                    HImage imageMedian = new HImage();
                    HImage imageGray = new HImage();
                    HRegion regionThreshold = new HRegion();
                    // funtype picks how the threshold region is made. Mean, Median and Gray
                    // compare the image with a smoothed copy, Standard uses local variance, and
                    // Average offsets the ROI mean.
                    switch (defect.funtype)
                    {
                        //均值滤波
                        case FunType.Mean:
                            // Mean filter over a matrixwidth by matrixheight window gives the
                            // local background.
                            imageMean = defectImage.MeanImage(defect.matrixwidth, defect.matrixheight);
                            // For dark defects, keeps pixels at least threfun below the
                            // background, and for light defects, pixels at least threfun above it.
                            // For example, a background of 100, threfun 15 and dark keeps pixels
                            // of 85 or less.
                            regionThreshold = defectImage.DynThreshold(imageMean, defect.threfun, color);
                            break;
                        //中值滤波
                        case FunType.Median:
                            // The median filter over the same window gives a background that
                            // follows the surroundings of small spots less than a mean does.
                            imageMedian = defectImage.MedianRect(defect.matrixwidth, defect.matrixheight);
                            regionThreshold = defectImage.DynThreshold(imageMedian, defect.threfun, color);
                            break;
                        //灰度滤波
                        case FunType.Gray:
                            // For dark defects, grey dilation then erosion gives a grey closing.
                            // For light defects, erosion then dilation gives a grey opening. Both
                            // use a matrixwidth by matrixheight rectangle.
                            if (color == "light")
                            {
                                // HALCON's rectangular grey morphology takes the mask height
                                // before the width, hence matrixheight comes first.
                                imageGray = defectImage.GrayErosionRect(defect.matrixheight, defect.matrixwidth);
                                imageMedian = imageGray.GrayDilationRect(defect.matrixheight, defect.matrixwidth);
                            }
                            else
                            {
                                imageGray = defectImage.GrayDilationRect(defect.matrixheight, defect.matrixwidth);
                                imageMedian = imageGray.GrayErosionRect(defect.matrixheight, defect.matrixwidth);
                            }
                            // As with Mean and Median, the original is thresholded against the
                            // filtered background, which has the defects of the chosen polarity
                            // filled in.
                            regionThreshold = defectImage.DynThreshold(imageMedian, defect.threfun, color);

                            break;
                        //标准灰度值阈值分割
                        case FunType.Standard:
                            // Builds a ring about 10 pixels wide around the ROI: the dilated ROI
                            // minus the ROI itself.
                            HRegion dilationRegion = regionTrans.DilationCircle(10);
                            HRegion differRegion = dilationRegion.Difference(regionTrans);
                            // The ROI's mean grey value, used to fill the ring so that variance
                            // windows near the ROI edge see flat values instead of outside
                            // structure.
                            double intensity = regionTrans.Intensity(image, out double deviation);
                            HImage reduceImageInt = image.ReduceDomain(dilationRegion);
                            differRegion.GetRegionPoints(out HTuple row_diff, out HTuple col_diff);
                            // Holds the ring's original grey values so they can be written back
                            // after thresholding.
                            HTuple greyValue = null;
                            // Records whether the ring was filled, so the restore runs only when
                            // the fill did.
                            bool ringFilled = false;
                            // Fills only when every ring coordinate lies inside the image; if the
                            // ring reaches past an image edge, the real surrounding values are
                            // used unchanged.
                            if (row_diff.TupleLength() >= 0 && row_diff.TupleMax() < image_height && col_diff.TupleMax() < image_width && row_diff.TupleMin() >= 0 && col_diff.TupleMin() >= 0)
                            {
                                greyValue = image.GetGrayval(row_diff, col_diff);
                                int len = row_diff.TupleLength();
                                // One value per ring pixel, all equal to the ROI mean. For
                                // example, a mean of 128.4 over a 400-pixel ring gives 400 copies.
                                HTuple fillValue = HTuple.TupleGenConst(len, intensity);
                                reduceImageInt.SetGrayval(row_diff, col_diff, fillValue);
                                ringFilled = true;
                            }
                            // Limits the thresholding to the ROI, while windows at its edge still
                            // read the filled ring values around it.
                            HImage reduceImage = reduceImageInt.ReduceDomain(regionTrans);
                            // Local window matrixwidth by matrixheight, with threshold max(0.8
                            // times the local deviation, threfun). For light defects it keeps
                            // pixels at least that far above the local mean. For example, a mean
                            // of 100, a deviation of 10 and threfun 5 give max(8, 5) = 8, so
                            // pixels of 108 or more are kept.
                            regionThreshold = reduceImage.VarThreshold(defect.matrixwidth, defect.matrixheight, 0.8, defect.threfun, color);
                            // Puts the saved ring values back into reduceImageInt once the
                            // variance threshold has used the filled ones.
                            if (ringFilled)
                                reduceImageInt.SetGrayval(row_diff, col_diff, greyValue);
                            dilationRegion?.Dispose();
                            dilationRegion = null;
                            differRegion?.Dispose();
                            differRegion = null;
                            reduceImageInt?.Dispose();
                            reduceImageInt = null;
                            reduceImage?.Dispose();
                            reduceImage = null;
                            break;
                        //局部均值自适应
                        case FunType.Average:
                            // The ROI's mean grey value is the base for a global offset threshold;
                            // the deviation is computed but not used.
                            double averageV = regionTrans.Intensity(image, out double averageDeviation);
                            HImage reduceImageA = image.ReduceDomain(regionTrans);
                            double thresholdDown = 0;
                            double thresholdUp = 255;
                            // Dark defects keep 0 to mean minus threfun, and light defects keep
                            // mean plus threfun to 255.
                            if (defect.contrast == DefectContrast.暗瑕疵)
                            {
                                thresholdDown = 0;
                                thresholdUp = averageV - defect.threfun;
                                // Keeps the upper bound at 1 or more. For example, a mean of 10
                                // with threfun 20 would give -10, so it becomes 1 and only pixels
                                // of 0 and 1 are kept.
                                if (thresholdUp <= 0)
                                    thresholdUp = 1;
                            }
                            else
                            {
                                thresholdUp = 255;
                                thresholdDown = averageV + defect.threfun;
                                // A lower bound past 255 is capped at 255. For example, a mean of
                                // 240 with threfun 30 gives 270, so only pixels at 255 are kept.
                                if (thresholdDown >= 255)
                                    thresholdDown = 255;
                            }
                            regionThreshold = reduceImageA.Threshold(thresholdDown, thresholdUp);
                            reduceImageA?.Dispose();
                            break;
                    }

                    // Same close-then-open order as the basic stage, with the same closevalue and
                    // openvalue radii.
                    if (defect.closevalue > 0)
                    {
                        HRegion closeR = regionThreshold.ClosingCircle(defect.closevalue);
                        regionThreshold.Dispose();
                        regionThreshold = closeR;
                    }
                    //开运算
                    if (defect.openvalue > 0)
                    {
                        HRegion openR = regionThreshold.OpeningCircle(defect.openvalue);
                        regionThreshold.Dispose();
                        regionThreshold = openR;
                    }

                    // Split into blobs so the count and area rules below can work on separate
                    // objects.
                    HRegion connection = regionThreshold.Connection();
                    regionThreshold.Dispose();
                    regionThreshold = connection;
                    //收缩
                    if (defect.erovalue2 > 0)
                    {
                        // Same edge clipping as the basic stage, with its own radius erovalue2 +
                        // 0.5.
                        HRegion ero = regionTrans.ErosionCircle(defect.erovalue2 + 0.5);
                        HRegion inter = regionThreshold.Intersection(ero);
                        regionThreshold.Dispose();
                        regionThreshold = inter.Connection();
                        inter.Dispose();
                    }

                    HRegion selectArea;
                    int blobCount = 0;
                    // Count rule for this stage: it fires when more than num2 blobs have area of
                    // at least num2area. It has no reverse form, and num2 = 0 switches it off.
                    if (defect.num2 > 0)
                    {
                        selectArea = regionThreshold.SelectShape("area", "and", defect.num2area, 9999999);
                        blobCount = selectArea.CountObj();
                        if (blobCount > defect.num2)
                        {
                            regionDefect = selectArea.Union1();
                            return true;
                        }
                        selectArea?.Dispose();
                        selectArea = null;
                    }

                    //轮廓合并
                    selectArea = new HRegion();
                    HTuple remainDefect = new HTuple();
                    // Area rule for this stage: blobs of at least areafun, with no upper limit and
                    // no reverse form; areafun = 0 switches it off.
                    if (defect.areafun > 0)
                    {
                        selectArea = regionThreshold.SelectShape("area", "and", defect.areafun, 9999999);
                        blobCount = selectArea.CountObj();

                        // Shape filtering and the hit test below run only when some blob passed
                        // the area limit.
                        if (blobCount > 0)
                        {
                            //轮廓特征筛选
                            if (defect.Condition == ConditionType.满足任意一个)
                            {
                                // Any-one mode works as in the basic stage, but over eleven
                                // features, without skeleton length or angle.
                                for (int i = 1; i <= blobCount; i++)
                                {
                                    HRegion regionSingleDefect = selectArea.SelectObj(i);
                                    HTuple features = new HTuple();
                                    features.Dispose();
                                    features[0] = "area";
                                    features[1] = "circularity";
                                    features[2] = "width";
                                    features[3] = "height";
                                    features[4] = "roundness";
                                    features[5] = "compactness";
                                    features[6] = "convexity";
                                    features[7] = "rectangularity";
                                    features[8] = "rect2_len1";
                                    features[9] = "rect2_len2";
                                    features[10] = "holes_num";
                                    features[11] = "area_holes";
                                    features[12] = "dist_deviation";
                                    HTuple featureValues = regionSingleDefect.RegionFeatures(features);

                                    double cir = featureValues[1];
                                    double width = featureValues[2];
                                    double height = featureValues[3];
                                    double roundness = featureValues[4];
                                    double compactness = featureValues[5];
                                    double convexity = featureValues[6];
                                    double rectangularity = featureValues[7];
                                    double rect2_len1 = featureValues[8];
                                    double rect2_len2 = featureValues[9];
                                    // The same half-length ratio as in the basic stage, used for
                                    // the Rect2_rate limits.
                                    double rect2_len2_rate = rect2_len1 / rect2_len2;
                                    double holes_num = featureValues[10];
                                    double area_holes = featureValues[11];
                                    double dist_deviation = featureValues[12];

                                    // The first matching enabled feature keeps the blob.
                                    bool TJflag = false;
                                    if (!TJflag && cir >= defect.CircularityDown && cir <= defect.CircularityUp && defect.CircularityEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;
                                    }

                                    if (!TJflag && roundness >= defect.RoundnessDown && roundness <= defect.RoundnessUp && defect.RoundnessEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;
                                    }

                                    if (!TJflag && compactness >= defect.CompactnessDown && compactness <= defect.CompactnessUp && defect.CompactnessEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && convexity >= defect.ConvextyDown && convexity <= defect.ConvextyUp && defect.ConvextyEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rectangularity >= defect.RectangularityDown && rectangularity <= defect.RectangularityUp && defect.RectangularityEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len1 >= defect.Rect2_len1Down && rect2_len1 <= defect.Rect2_len1Up && defect.Rect2_len1Enable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len2 >= defect.Rect2_len2Down && rect2_len2 <= defect.Rect2_len2Up && defect.Rect2_len2Enable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && rect2_len2_rate >= defect.Rect2_rateDown && rect2_len2_rate <= defect.Rect2_rateUp && defect.Rect2_rateEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && holes_num >= defect.HolenumDown && holes_num <= defect.HolenumUp && defect.HolenumEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && area_holes >= defect.HoleAreaDown && area_holes <= defect.HoleAreaUp && defect.HoleAreaEnable)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }

                                    if (!TJflag && dist_deviation >= defect.Dis_devDown && dist_deviation <= defect.Dis_devUp && defect.Dis_devEnabled)
                                    {
                                        remainDefect = remainDefect.TupleConcat(i);
                                        TJflag = true;

                                    }
                                }
                                // Keeps the collected blobs as separate objects.
                                selectArea = selectArea.SelectObj(remainDefect).Connection();

                            }
                            else if (defect.Condition == ConditionType.满足所有)
                            {
                                // All-of mode over the same eleven features, and disabled features
                                // pass.
                                for (int i = 1; i <= blobCount; i++)
                                {
                                    HRegion regionSingleDefect = selectArea.SelectObj(i);
                                    HTuple features = new HTuple();
                                    features.Dispose();
                                    features[0] = "area";
                                    features[1] = "circularity";
                                    features[2] = "width";
                                    features[3] = "height";
                                    features[4] = "roundness";
                                    features[5] = "compactness";
                                    features[6] = "convexity";
                                    features[7] = "rectangularity";
                                    features[8] = "rect2_len1";
                                    features[9] = "rect2_len2";
                                    features[10] = "holes_num";
                                    features[11] = "area_holes";
                                    features[12] = "dist_deviation";
                                    HTuple featureValues = regionSingleDefect.RegionFeatures(features);

                                    double cir = featureValues[1];
                                    double width = featureValues[2];
                                    double height = featureValues[3];
                                    double roundness = featureValues[4];
                                    double compactness = featureValues[5];
                                    double convexity = featureValues[6];
                                    double rectangularity = featureValues[7];
                                    double rect2_len1 = featureValues[8];
                                    double rect2_len2 = featureValues[9];
                                    double holes_num = featureValues[10];
                                    double area_holes = featureValues[11];
                                    double dist_deviation = featureValues[12];
                                    double rect2_len2_rate = rect2_len1 / rect2_len2;

                                    // Same rule as before: "in range or not enabled" must hold for
                                    // every one of the eleven features for the index to be kept.
                                    if (cir >= defect.CircularityDown && cir <= defect.CircularityUp && defect.CircularityEnable || !defect.CircularityEnable)
                                        if (roundness >= defect.RoundnessDown && roundness <= defect.RoundnessUp && defect.RoundnessEnable || !defect.RoundnessEnable)
                                            if (compactness >= defect.CompactnessDown && compactness <= defect.CompactnessUp && defect.CompactnessEnable || !defect.CompactnessEnable)
                                                if (convexity >= defect.ConvextyDown && convexity <= defect.ConvextyUp && defect.ConvextyEnable || !defect.ConvextyEnable)
                                                    if (rectangularity >= defect.RectangularityDown && rectangularity <= defect.RectangularityUp && defect.RectangularityEnable || !defect.RectangularityEnable)
                                                        if (rect2_len1 >= defect.Rect2_len1Down && rect2_len1 <= defect.Rect2_len1Up && defect.Rect2_len1Enable || !defect.Rect2_len1Enable)
                                                            if (rect2_len2 >= defect.Rect2_len2Down && rect2_len2 <= defect.Rect2_len2Up && defect.Rect2_len2Enable || !defect.Rect2_len2Enable)
                                                                if (rect2_len2_rate >= defect.Rect2_rateDown && rect2_len2_rate <= defect.Rect2_rateUp && defect.Rect2_rateEnable || !defect.Rect2_rateEnable)
                                                                    if (holes_num >= defect.HolenumDown && holes_num <= defect.HolenumUp || !defect.HolenumEnable)
                                                                        if (area_holes >= defect.HoleAreaDown && area_holes <= defect.HoleAreaUp || !defect.HoleAreaEnable)
                                                                            if (dist_deviation >= defect.Dis_devDown && dist_deviation <= defect.Dis_devUp || !defect.Dis_devEnabled)
                                                                                remainDefect = remainDefect.TupleConcat(i);
                                }
                                HRegion selectRegion = selectArea.SelectObj(remainDefect);
                                selectArea.Dispose();
                                selectArea = selectRegion.Connection();
                                selectRegion.Dispose();
                            }
                            // Unlike the basic stage there is no reverse case: the rule fires only
                            // when at least one blob remains, and it returns their union.
                            blobCount = selectArea.CountObj();
                            if (blobCount > 0)
                            {
                                regionDefect?.Dispose();
                                regionDefect = selectArea.Union1();
                                return true;
                            }

                        }
                    }

                    // Merged-area rule for this stage: blobs of at least areafunAddarea are
                    // united, and the union fires when its area is at least areafunAdd. There is
                    // no upper limit and no shape filter.
                    if (defect.areafunAdd > 0)
                    {
                        // 将局部小瑕疵选择
                        HRegion selectAreaAdd = regionThreshold.SelectShape("area", "and", defect.areafunAddarea, 9999999);
                        // 将其合并
                        HRegion regionBlob = selectAreaAdd.Union1();
                        //将合并后的进行面积范围修选择

                        selectAreaAdd?.Dispose();
                        // The area rule's selection is released before selectArea is reused for
                        // the merged result.
                        selectArea.Dispose();

                        // The union is a single object, so this leaves zero or one object.
                        selectArea = regionBlob.SelectShape("area", "and", defect.areafunAdd, 9999999);
                        regionBlob?.Dispose();

                        blobCount = selectArea.CountObj();
                        if (blobCount > 0)
                        {
                            regionDefect?.Dispose();
                            regionDefect = selectArea.Union1();
                            return true;
                        }

                    }

                    // Reached only when no rule in this stage fired; releases the stage's images
                    // and regions before returning false.
                    defectImage?.Dispose();
                    defectImage = null;
                    imageMean?.Dispose();
                    imageMean = null;
                    imageMedian?.Dispose();
                    imageMedian = null;
                    imageGray?.Dispose();
                    imageGray = null;
                    regionThreshold?.Dispose();
                    regionThreshold = null;
                    selectArea?.Dispose();
                    selectArea = null;
                }
                #endregion

            }
            catch (Exception e)
            {
                // The full exception text is logged, and control falls through to return the
                // still-false result with the empty region from the start.
                AppLog.Error("FindBlobDefect Error:" + e.ToString());
            }
            // False here means no rule fired in either stage, or an exception was caught.
            return result;
        }

    }
}
