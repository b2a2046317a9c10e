using HalconDotNet;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 瑕疵检测工具(Pro): InspectDefect's work plus the entry points of the production stream (MThread)
    /// and the parameter screen, which also inspect the probe marks of the sites that ask for it.
    /// </summary>
    public class InspectDefectPro : InspectDefect
    {
        public ImageResult GetImageResultPro(byte[] imageData, int imageIndex, int sitesNum, int siteIndex, int dieRow, int dieCol, int dieNo = 0, int dieIndex = 0, List<SiteInfoInCameraView> dieInfos = null, int imageWidth = 4096, int imageHeight = 3072)
        {
            return GetImageResult(imageData, imageIndex, sitesNum, siteIndex, dieRow, dieCol, dieNo, dieIndex, dieInfos, imageWidth, imageHeight);
        }

        public ImageResult GetImageResultPro(HImage image, int siteIndex, List<SiteInfoInCameraView> siteInfos, int machineID, int triggerNum, int productID, int needleType, bool isTrain = false)
        {
            return GetImageResult(image, siteIndex, 0, 0, 0, 0, 0, siteInfos);
        }
    }
}
