using System;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Site
    /// </summary>
    public class SiteProcModel : IDisposable
    {
        /// <summary>
        /// ImageData
        /// </summary>
        public byte[] ImageData { get; set; }
        /// <summary>
        /// 图片宽度
        /// </summary>
        public int ImageWidth { get; set; } = 4096;
        /// <summary>
        /// 图片高度
        /// </summary>
        public int ImageHeight { get; set; } = 3072;
        /// <summary>
        /// 图片
        /// </summary>
        public HalconDotNet.HImage HalconImage { get; set; }
        /// <summary>
        /// SiteIndex
        /// </summary>
        public Pos SiteIndex { get; set; } = Pos.Pattern;
        /// <summary>
        ///     图片在DIE中心X坐标 (µm)
        /// </summary>
        public int CenterX { get; set; }
        /// <summary>
        /// 图片在DIE中心Y坐标 (µm)
        /// </summary>
        public int CenterY { get; set; }
        /// <summary>
        /// SiteResult
        /// </summary>
        public SiteResult SiteResult { get; set; }
        /// <summary>
        /// ImageResult
        /// </summary>
        public ImageResult ImageResult { get; set; }
        /// <summary>
        /// Freeing a site frees its image and its two result objects and drops its raw pixel buffer;
        /// a die frees every site this way.
        /// </summary>
        public void Dispose()
        {
            // The image and either result may be unset, for example when the site was never
            // inspected, so the calls are null-conditional.
            HalconImage?.Dispose();
            SiteResult?.Dispose();
            ImageResult?.Dispose();
            // Dropping the reference lets the byte array be collected once nothing else holds it.
            ImageData = null;
        }
    }
}
