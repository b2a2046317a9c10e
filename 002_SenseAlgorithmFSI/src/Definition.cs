/*
 * Measures image sharpness for the product named by a material ID, and holds the small result and
 * logging types used around it. InitData stores the material ID and loads the shape model and
 * reference region from that material's folder under AppCfg.BasePath, which region mode needs
 * first. CalDefinition accepts raw 8-bit bytes or an HImage and builds a Sobel amplitude image. It
 * reports the standard deviation of that image's gray values, either over its full domain or
 * inside the reference region moved onto the best shape-model match. AppLog sends messages to the
 * console through LogHelper and to Client.SDK.Logger.
 */
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.IO;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// Computes sharpness as the deviation of the Sobel amplitude over either the whole image or a
    /// reference region placed by shape matching.
    /// </summary>
    public class Definition
    {
        /// <summary>
        /// These names are joined with AppCfg.BasePath and the material ID, so each material keeps
        /// its own copy in its own folder.
        /// </summary>
        public string ModelImageFile = "DefinitionModel.bmp";
        public string ModelFile = "DefinitionModel.shm";
        public string RegionFile = "DefinitionRegion.tif";

        /// <summary>
        /// Stays empty until InitData runs, and while it is empty CurrProduct returns null, which
        /// makes region mode return false.
        /// </summary>
        private string materialID = string.Empty;

        /// <summary>
        /// Both are set by InitData, and CalDefinition's region mode works only when both are
        /// non-null.
        /// </summary>
        private HShapeModel? shapeModel;
        private HRegion? shapeRegion;

        /// <summary>
        /// The shared instance is created when the type is first used, and the getter builds a new
        /// one if the field is ever null.
        /// </summary>
        private static Definition instance = new Definition();
        public static Definition Instance
        {
            get
            {
                if (instance == null)
                    instance = new Definition();
                return instance;
            }
        }

        /// <summary>
        /// The product is looked up again on every access, so the matching parameters follow the
        /// current configuration for the stored material ID.
        /// </summary>
        public ProductInfo? CurrProduct
        {
            get
            {
                if (materialID != string.Empty)
                    return AppCfg.Instance.Cfg.GetProduct(materialID);
                else
                    return null;
            }
        }

        /// <summary>
        /// The model is loaded before the region, and the region is not tried if the model file is
        /// missing. A missing region still leaves the newly read model in shapeModel. The material
        /// ID is stored before any check, so CurrProduct follows the new ID even when loading
        /// fails. Exceptions are logged, and their message is returned in msg together with false.
        /// </summary>
        public bool InitData(string materialID, out string msg)
        {
            bool ret = false;
            msg = "";
            try
            {
                this.materialID = materialID;

                string modelFile = Path.Combine(AppCfg.BasePath, materialID, ModelFile);
                if (File.Exists(modelFile))
                {
                    shapeModel = new HShapeModel();
                    shapeModel.ReadShapeModel(modelFile);
                }
                else
                {
                    msg = "清晰度模板文件不存在！";
                    AppLog.Error("清晰度模板文件不存在！");
                    return false;
                }

                string regionFile = Path.Combine(AppCfg.BasePath, materialID, RegionFile);
                if (File.Exists(regionFile))
                {
                    shapeRegion = new HRegion();
                    shapeRegion.ReadRegion(regionFile);
                }
                else
                {
                    msg = "清晰度区域文件不存在！";
                    AppLog.Error("清晰度区域文件不存在！");
                    return false;
                }
                ret = true;
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
                msg = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Wraps a single-channel byte buffer as a Halcon image and delegates to the HImage
        /// overload. The buffer must hold at least width × height bytes, for example 786432 for
        /// 1024 × 768. The pinned handle keeps the array from moving while Halcon reads through the
        /// pointer. Exceptions only go to the console and yield false with definition 0.
        /// </summary>
        public bool CalDefinition(byte[] imgData, int imgWidth, int imgHeight, out double definition, bool byRegion = false)
        {
            bool ret = false;
            definition = 0;
            try
            {
                HImage img = new HImage();
                System.Runtime.InteropServices.GCHandle pin = System.Runtime.InteropServices.GCHandle.Alloc(imgData, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    IntPtr ptr = pin.AddrOfPinnedObject();
                    img.GenImage1("byte", imgWidth, imgHeight, ptr);
                    ret = CalDefinition(img, out definition, byRegion);
                }
                finally
                {
                    // Also run when building the image or the inner call throws.
                    pin.Free();
                    img.Dispose();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Returns true together with the deviation rounded to two decimals. In region mode it
        /// returns false and leaves definition at 0 when the model, region or product is missing or
        /// when no match is found.
        /// </summary>
        public bool CalDefinition(HImage image, out double definition, bool byRegion = false)
        {
            bool ret = false;
            definition = 0;
            try
            {
                // A 3×3 Sobel with "sum_abs" adds the absolute gradients, so a sharper focus gives
                // a higher spread of the amplitude.
                HImage imageAmp = image.SobelAmp("sum_abs", 3);
                // The amplitude image's domain is the full area measured when byRegion is false.
                HRegion imageDomain = imageAmp.GetDomain();
                if (byRegion)
                {
                    if (shapeModel != null && shapeRegion != null && CurrProduct != null)
                    {
                        // Searches for a single instance, as the 1 argument asks. The configured
                        // angles are converted from degrees to radians, and MinScore is a
                        // percentage scaled to a fraction, so 70 becomes 0.7.
                        image.FindShapeModel(shapeModel,
                            new HTuple(CurrProduct.DefinitionMatch.AngleStart).TupleRad(), new HTuple(CurrProduct.DefinitionMatch.AngleEnd).TupleRad(),
                            CurrProduct.DefinitionMatch.MinScore / 100D, 1,
                            CurrProduct.DefinitionMatch.OverLap, "least_squares",
                            CurrProduct.DefinitionMatch.NumLevels, CurrProduct.DefinitionMatch.Greediness,
                            out HTuple mrow, out HTuple mcol, out HTuple mangle, out HTuple mscore);
                        // An empty result means nothing matched, so ret stays false and definition
                        // stays 0.
                        if (mrow.TupleLength() > 0)
                        {
                            HHomMat2D trans2d = new HHomMat2D();
                            // Maps the model's reference pose (row, column and angle from the
                            // product config) onto the found pose, so the stored region follows
                            // the part's shift and rotation.
                            trans2d.VectorAngleToRigid(CurrProduct.DefinitionModel.ModelRow, CurrProduct.DefinitionModel.ModelCol, CurrProduct.DefinitionModel.ModelAngle, mrow[0].D, mcol[0].D, mangle[0].D);
                            using (var region = shapeRegion.AffineTransRegion(trans2d, "nearest_neighbor"))
                            {
                                // Deviation of the Sobel amplitude inside the moved region, rounded
                                // to two decimals, for example 23.4567 becomes 23.46.
                                double mean = imageAmp.Intensity(region, out definition);
                                definition = Math.Round(definition, 2);
                                region.Dispose();
                                ret = true;
                            }
                        }
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else
                {
                    // In whole-image mode the mean is discarded and only the deviation is kept.
                    double mean = imageAmp.Intensity(imageDomain, out definition);
                    definition = Math.Round(definition, 2);
                    ret = true;
                }
                imageAmp.Dispose();
                imageDomain.Dispose();
            }
            catch (Exception ex1)
            {
                Console.WriteLine(ex1.ToString());
            }
            return ret;
        }
    }

    /// <summary>
    /// Writes log lines to the console with a millisecond timestamp and the content. The type
    /// argument is not written.
    /// </summary>
    public class LogHelper
    {
        private static readonly LogHelper instance = new LogHelper();
        public static LogHelper Instance
        {
            get { return instance; }
        }

        public static void WriteLogs(string type, string content)
        {
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " : " + content);
        }
    }

    /// <summary>
    /// Each message is converted with ToString and sent both to the console and to the SDK logger.
    /// </summary>
    public class AppLog
    {
        private static readonly AppLog instance = new AppLog();

        public static AppLog Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The private constructor makes the static instance the only one.
        /// </summary>
        private AppLog()
        {
        }

        public static void Error(object message)
        {
            LogHelper.WriteLogs("Error ; ", message.ToString());
            Client.SDK.Logger.LogError(message.ToString(), null);
        }

        public static void Info(object message)
        {
            LogHelper.WriteLogs("Info ; ", message.ToString());
            Client.SDK.Logger.LogInfo(message.ToString(), null);
        }
    }

    public class DieSize
    {
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public class DataInfo
    {
        public byte[]? Image { get; set; }
        public int Width { get; set; } = 0;
        public int Height { get; set; } = 0;
        public ImageType channels { get; set; } = ImageType.Gray;
    }

    /// <summary>
    /// One match hit. The contour is left out of both JSON serializers and is released by Dispose.
    /// </summary>
    public class MatchCenter : IDisposable
    {
        public double Score { get; set; } = 0;
        public double X { get; set; } = 0;
        public double Y { get; set; } = 0;
        public double Angle { get; set; } = 0;
        public int DieRow { get; set; } = 0;
        public int DieCol { get; set; } = 0;
        public int DieType { get; set; } = -1;

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public HXLDCont? MatchContour { get; set; }
        public void Dispose()
        {
            MatchContour?.Dispose();
        }
    }

    /// <summary>
    /// Dispose releases every center's contour, then clears the list and sets it to null, so a
    /// second call does nothing.
    /// </summary>
    public class MatchResult:IDisposable
    {
        public bool IsSuccess { get; set; } = false;
        public string ErrMsg { get; set; } = "";
        public int ErrCode { get; set; } = 0;
        public List<MatchCenter> centers { get; set; } = new();
        public double SearchTime { get; set; } = 0;

        public void Dispose()
        {
            if (centers != null)
            {
                for (int i = 0; i < centers.Count; i++)
                {
                    centers[i].Dispose();
                }
                centers.Clear();
                centers = null;
            }
        }
    }
}
