/*
 * Removes lens distortion from single-channel images using one map per lens. Init must run first:
 * it reads lens_0.cal through lens_{LensNum-1}.cal from CameraParmDir, derives a distortion-free
 * camera and stores a bilinear rectification map for each lens. CorrectHImage applies the map
 * chosen by lens index, and CorrectImageData wraps it for raw byte buffers through
 * HalconTypeHelper.
 */
using HalconDotNet;
using Sense.Client.SDK;

namespace Sense.Algorithm.FSI;

public class ImageCorrection
{
    public string CameraParmDir { get; set; } = Path.Combine(AppCfg.RootDir, "CameraParm");
    public int LensNum { get; set; } = 5;
    public List<HImage> MapImages { get; set; } = new List<HImage>();//畸变校正映射图像集合
    /// <summary>
    /// This flag is set only after every lens file has loaded; both correction methods refuse to
    /// work while it is false.
    /// </summary>
    public bool IsInit = false;
    /// <summary>
    /// 畸变校正仅针对多光谱相机的 红外波段
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public bool Init(out string message)
    {
        message = string.Empty;
        try
        {
            for (int i = 0; i < LensNum; i++)
            {
                string camParameterPath = Path.Combine(CameraParmDir, $"lens_{i}.cal");
                if (File.Exists(camParameterPath))
                {
                    // Five zero coefficients with the "adaptive" mode give camera parameters with
                    // no radial distortion. The map then carries an image from the real camera to
                    // that ideal one.
                    HTuple distortionCoeffs = new HTuple(new int[5]);

                    HCamPar camPar = new HCamPar();
                    HCamPar cameraParam = new HCamPar();

                    camPar.ReadCamPar(camParameterPath);
                    cameraParam = camPar.ChangeRadialDistortionCamPar("adaptive", distortionCoeffs);
                    HImage mapImage = camPar.GenRadialDistortionMap(cameraParam, "bilinear");
                    // Maps are appended in lens order, and a missing file aborts the loop, so
                    // MapImages[i] belongs to lens i.
                    MapImages.Add(mapImage);
                }
                else
                {
                    message = $"图像畸变矫正初始化 失败 ： 第{i}个相机参数文件不存在";
                    Logger.LogInfo(message);
                    Console.WriteLine(message);
                    // Maps already added for earlier lenses stay in MapImages, and IsInit keeps
                    // its previous value.
                    return false;
                }
            }
            IsInit = true;
            message = "图像畸变矫正初始化 成功";
        }
        catch (Exception e)
        {
            message = "图像畸变矫正初始化 异常 ：" + e.ToString();
            Logger.LogInfo(message);
            Console.WriteLine(message);
        }
        return IsInit;
    }

    /// <summary>
    /// 输入 一张单通道图像 和 镜头序号
    /// 输出 矫正后的 一张 单通道图像（数据源不变）
    /// </summary>
    /// <param name="inputHImage"></param>
    /// <param name="lensIndex"></param>
    /// <returns></returns>
    public HImage CorrectHImage(HImage inputHImage, int lensIndex)
    {
        HImage outputHImage = new HImage();
        string message = string.Empty;
        try
        {
            if (IsInit)
            {
                // An index outside MapImages throws, the error is logged below, and the empty
                // output image is returned. The input image is not changed.
                outputHImage = inputHImage.MapImage(MapImages[lensIndex]);
            }
            else
            {
                message = "图像畸变校正 错误：未初始化";
                Logger.LogInfo(message);
                Console.WriteLine(message);
            }
        }
        catch (Exception e)
        {
            message = "图像畸变校正 异常：" + e.ToString();
            Logger.LogError(message);
            Console.WriteLine(message);
        }
        return outputHImage;
    }
    /// <summary>
    /// 对原始图像数据流矫正、并返回矫正后的数据流给C# 算法
    /// 输入 1张图像 = 一个镜头的一个波段图像
    /// </summary>
    /// <param name="imageDataIn"> 待矫正图像数据流 </param>
    /// <param name="lensIndex"> 图像镜头号 </param>
    /// <param name="imageDataOut"> 已矫正图像数据流 </param>
    public bool CorrectImageData(byte[] imageDataIn, int lensIndex, out byte[] imageDataOut, out string message, int imageWidth = 4096, int imageHeight = 3072)
    {
        bool result = false;
        // The output starts as a zero-filled buffer of the input length. The caller gets this
        // buffer when the corrector is not initialized or when an exception occurs before it is
        // reassigned.
        imageDataOut = new byte[imageDataIn.Length];
        HImage hImageIn = new HImage();
        HImage hImageOut = new HImage();
        message = string.Empty;
        try
        {
            if (IsInit)
            {
                hImageIn = HalconTypeHelper.Bytes2HImage(imageDataIn, imageWidth , imageHeight);
                hImageOut = CorrectHImage(hImageIn, lensIndex);
                imageDataOut = HalconTypeHelper.HImage2Bytes(hImageOut);
                // CorrectHImage logs its own errors and returns an empty image on failure.
                result = hImageOut.IsInitialized();
                message = result ? "图像畸变校正 成功" : "图像畸变校正 失败";
            }
            else
            {
                message = "图像畸变校正 错误：未初始化";
                Logger.LogInfo(message);
                Console.WriteLine(message);
            }
        }
        catch (Exception e)
        {
            message = "图像畸变校正 异常：" + e.ToString();
            Logger.LogError(message);
            Console.WriteLine(message);
        }
        finally
        {
            // Both HALCON images are released here. The returned bytes are a managed copy made by
            // HImage2Bytes, so they remain valid afterwards.
            hImageIn.Dispose();
            hImageOut.Dispose();
        }
        return result;
    }
}
