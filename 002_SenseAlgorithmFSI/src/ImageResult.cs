/*
 * ImageResult collects the inspection output for one image, mainly a list of SiteResult objects
 * plus image-level figures such as processing time and indices. Its Dispose passes disposal down
 * to every site result, which in turn releases the Halcon regions and contours those results hold.
 * SiteTempResult is a separate, non-disposable holder for one site's placement within the image
 * and its die grid.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 单图检测结果集合
    /// </summary>
    public class ImageResult : IDisposable
    {
        /// <summary>
        /// 单图AOI总执行时间
        /// </summary>
        public int procTime { get; set; }

        /// <summary>
        /// 扫描坐标中行坐标
        /// </summary>
        public int ImgIndex { get; set; }

        /// <summary>
        /// 当前图像包含Site数量
        /// </summary>
        public int SitesNum { get; set; }


        /// <summary>
        /// 当前Site在图像中的坐标
        /// </summary>
        public int SiteIndex { get; set; }

        /// <summary>
        /// 在当前线程中的切片位置
        /// </summary>
        public string threadName { get; set; } = "";

        /// <summary>
        /// 当前检测ImageResult缺陷质量
        /// </summary>
        public double Definition { get; set; }

        /// <summary>
        /// 当前图像是第几个Die
        /// </summary>
        public int DieNo { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string WaferId { get; set; } = "";

        /// <summary>
        /// 图像中多Site缺陷检查结果
        /// </summary>
        public List<SiteResult> SitesResults { get; set; } = new List<SiteResult>();

        /// <summary>
        /// Disposes each SiteResult and skips null entries; the list itself is left in place with
        /// the disposed items still in it.
        /// </summary>
        public void Dispose()
        {
            // SitesResults must not be null here; a null list would make the foreach throw.
            foreach (var siteResult in SitesResults)
                siteResult?.Dispose();
        }


    }



    public class SiteTempResult
    {
        public int imageIndex { get; set; }
        public double siteCenterRow { get; set; }
        public double siteCenterCol { get; set; }

        public int dieRow { get; set; }
        public int dieCol { get; set; }

        /// <summary>
        /// Starts as true, so a site counts as passed until some code sets it to false.
        /// </summary>
        public bool sitePassed { get; set; } = true;

        public double rowSta { get; set; }
        public double colSta { get; set; }
        /// <summary>
        /// Halcon 2D homogeneous transform for this site; it stays null until assigned.
        /// </summary>
        public HalconDotNet.HHomMat2D trans { get; set; }
        public double siteWidth { get; set; }
        public double siteHeight { get; set; }
    }
}
