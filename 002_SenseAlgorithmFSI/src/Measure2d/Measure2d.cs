/*
 * Measures the features configured for a product's measurement points, one shape model per point.
 * Init stores the product id and loads a model file named point_model_<Id>.shm for each point of
 * that product, under a folder named after the product id. GetMeasures then runs every configured
 * measurement of one point against an image: it looks up that point's model and hands each
 * measurement to the shared MeasureTool, choosing the diameter or edge-distance routine by the
 * type of the measurement info. Init must run before GetMeasures. Dispose releases the loaded
 * models. Instance gives the process-wide object.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using HalconDotNet;
using System;
using System.Collections.Generic;

namespace Sense.Algorithm.FSI.Measure2d
{
    public class Measure2d :IDisposable
    {
        /// <summary>
        /// An empty value means no product is selected. Init sets it, and CurrProduct and ModelPath
        /// derive from it.
        /// </summary>
        private string materialID = string.Empty;

        /// <summary>
        /// One MeasureTool serves every GetMeasure call. It has no fields, so nothing carries over
        /// from one call to the next.
        /// </summary>
        public MeasureTool _TMeasure = new MeasureTool();

        public bool IsInited => isInited;

        private bool isInited = false;

        /// <summary>
        /// Looked up in the configuration again on each access, not cached. It returns null before
        /// Init and also for an id the configuration does not know.
        /// </summary>
        public ProductInfo CurrProduct
        {
            get
            {
                if (materialID != string.Empty)
                {
                    return AppCfg.Instance.Cfg.GetProduct(materialID);
                }
                else return null;
            }
        }

        public string ModelPath
        {
            get
            {
                // Model files live in a subfolder named after the product id. Without a product
                // this is an empty string.
                if(CurrProduct!=null)
                return System.IO.Path.Combine(AppCfg.BasePath, CurrProduct.id);
                else
                    return string.Empty;
            }
        }

        List<MeasureModel> MeasurePatterns = new List<MeasureModel>();

        /// <summary>
        /// Linear scan that returns the first entry with a matching Id, so with duplicate Ids only
        /// the first is used. Null entries are skipped, and an unknown id returns null.
        /// </summary>
        private MeasureModel GetModel(int id)
        {
            foreach (var m in MeasurePatterns)
            {
                if(m?.Id== id)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// 初始化读取shm模板文件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Init(string id)
        {
            bool result = true;
            materialID = id;
            if (CurrProduct != null)
            {                 
                // Models from an earlier Init are released and the list is cleared first, so
                // calling Init again for another product does not pile up stale entries.
                Dispose();
                for (int i = 0; i < CurrProduct.PointInfos.Count; i++)
                {
                    var fileName = System.IO.Path.Combine(ModelPath, "point_model_" + CurrProduct.PointInfos[i].Id.ToString() + ".shm");
                    HShapeModel shapeModel = null;
                    // A missing file still adds an entry, with a null ShapeModel, so later
                    // GetMeasure calls for that point report "模板文件不存在!" while the other points
                    // keep working.
                    if (System.IO.File.Exists(fileName))
                    {
                        shapeModel = new HShapeModel();
                        shapeModel.ReadShapeModel(fileName);
                    }
                    else
                    {
                        result = false;
                    }

                    MeasurePatterns.Add(new MeasureModel()
                    {
                        Id = CurrProduct.PointInfos[i].Id,
                        ShapeModel = shapeModel
                    });
                }
                // True only when every point's file existed. Models that did load stay in use even
                // when this is false.
                isInited = result;
            }
            else
            {
                // An unknown product releases the earlier models and reports failure.
                Dispose();
                result = false;
            }
            return result;
        }



        /// <summary>
        /// 单个测点获取所有测量
        /// </summary>
        /// <param name="image"></param>
        /// <param name="pointID"></param>
        /// <returns></returns>
        public List<MeasureData> GetMeasures(HImage image, int pointID)
        {
            List<MeasureData> measureDatas = new List<MeasureData>();
            try
            {
                if (CurrProduct != null)
                {
                    var pInfo = CurrProduct.GetPointInfo(pointID);
                    if (pInfo != null)
                    {
                        // Produces one MeasureData per configured measurement, in configuration
                        // order. An unknown point or product gives an empty list.
                        foreach (var item in pInfo.MeasureInfos)
                        {
                            MeasureData md = GetMeasure(image, item, pointID);
                            measureDatas.Add(md);
                        } 
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here ends the loop, and the entries collected so far are still
                // returned.
                Client.SDK.Logger.LogError(ex.ToString());
            }
            return measureDatas;
        }


        public MeasureData GetMeasure(HImage image, MeasureInfoBase measureInfo, int pointID)
        {
            MeasureData md = new MeasureData();
            try
            { 
                // Null both when the point has no entry and when its model file was missing at
                // Init.
                var model = GetModel(pointID)?.ShapeModel;
                if(model == null)
                {
                    md.ErrMsg = "模板文件不存在!";
                    return md;    
                }

                bool isOk = false;
                if (measureInfo is DiameterInfo)
                {
                    // The out argument replaces md. The outcome travels in md.Success and
                    // md.ErrMsg, so the returned bool is not needed here.
                    isOk = _TMeasure.MeasureDiameter(image, model, measureInfo, out md);
                }
                else if (measureInfo is EdgeDistanceInfo)
                {
                    isOk = _TMeasure.MeasureEdgeDis(image, model, measureInfo, out md);
                }
                else
                {
                    md.ErrMsg = "未知测量类型!";
                }
            }
            catch (Exception ex)
            {
                Client.SDK.Logger.LogError(ex.ToString());
            }

            return md;
        }
        public void Dispose()
        {
            if (MeasurePatterns != null)
            {
                // Each model is released and the list is emptied but kept, so Init can fill it
                // again afterwards.
                foreach(var i in MeasurePatterns)
                {
                    i?.Dispose();
                }
                MeasurePatterns.Clear();
            }
            isInited = false;
        }

        #region Static
        /// <summary>
        /// Created when the class is loaded. The getter's null check only rebuilds it if the field
        /// has been cleared.
        /// </summary>
        private static Measure2d _instance = new Measure2d();
        public static Measure2d Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Measure2d();
                return _instance;
            }
        }
        #endregion

    }



    /// <summary>
    /// Pairs a measurement point's Id with the shape model loaded for it. ShapeModel is null when
    /// the point's file was missing.
    /// </summary>
    public class MeasureModel : IDisposable
    {
        public int Id { get; set; }

        public HShapeModel ShapeModel { get; set; }

        public void Dispose()
        {
            ShapeModel?.Dispose();
        }
    }
}
