/*
 * Backs a 2D measurement tool view. The constructor creates a Measure2d, initializes it with the
 * material ID, and takes the point's tool set from the product configured for that material.
 * Setting CurrIndex selects one of that point's measurement settings. MeasureSingle passes that
 * setting, the current image and the point ID to Measure2d.GetMeasure. Both commands clear
 * MeasureDatas before adding results, so the list only holds the latest run.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HalconDotNet;
using System.Collections.ObjectModel;

namespace Sense.Algorithm.FSI.Measure2d
{
    public class MeasureToolViewModel : ObservableObject
    {
        /// <summary>
        /// Created and initialized once in the constructor with the material ID, then reused for
        /// every measurement.
        /// </summary>
        private Measure2d Measure;
        private string materialID;
        private ObservableCollection<MeasureData> measureDatas = new ObservableCollection<MeasureData>();
        private ObservableCollection<ShowItem> showItems = new ObservableCollection<ShowItem>();
        private HImage currImage;
        private int currIndex;
        private MeasureInfoBase measureInfo;
        private PointTools pointTools;
        public MeasureToolViewModel(string materialID, int pointID)
        {
            this.materialID = materialID;
            this.Measure = new Measure2d();
            this.Measure.Init(materialID);
            this.PointTools = this.CurrProduct?.GetPointInfo(pointID);
            this.MeasureSingleCommand = new RelayCommand(MeasureSingle);
            this.MeasureToolCommand = new RelayCommand(MeasureTool);
        }

        /// <summary>
        /// Looked up again from the global configuration on every read rather than cached.
        /// </summary>
        public ProductInfo CurrProduct
        {
            get
            {
                // Null and empty material IDs both yield no product.
                if (this.materialID != null && this.materialID != "")
                {
                    return AppCfg.Instance.Cfg.GetProduct(this.materialID);
                }
                return null;
            }
        }
        public ObservableCollection<MeasureData> MeasureDatas { get => measureDatas; set => SetProperty(ref measureDatas, value); }
        public ObservableCollection<ShowItem> ShowItems { get => showItems; set => SetProperty(ref showItems, value); }
        public HImage CurrImage { get => currImage; set => SetProperty(ref currImage, value); }
        /// <summary>
        /// The change notification fires before MeasureInfo is updated. An out-of-range value keeps
        /// the previous MeasureInfo: with two settings, setting 2 leaves the earlier selection in
        /// place.
        /// </summary>
        public int CurrIndex
        {
            get => this.currIndex;
            set
            {
                this.SetProperty(ref this.currIndex, value);
                // Guards against a missing point and an index outside the list (-1 when the
                // selection is cleared).
                if ((this.PointTools != null) && (currIndex >= 0) && (this.PointTools.MeasureInfos.Count > currIndex))
                {
                    MeasureInfo = this.PointTools.MeasureInfos[currIndex];
                }
            }
        }

        public MeasureInfoBase MeasureInfo { get => measureInfo; set => SetProperty(ref measureInfo, value); }
        public PointTools PointTools { get => pointTools; set => SetProperty(ref pointTools, value); }


        public RelayCommand MeasureSingleCommand { get; private set; }
        /// <summary>
        /// Replaces the results with exactly one entry. MeasureInfo and CurrImage are passed as
        /// they stand, even if no index or image has been set yet.
        /// </summary>
        private void MeasureSingle()
        {
            if (this.PointTools == null) return;
            MeasureDatas.Clear();
            MeasureDatas.Add(this.Measure.GetMeasure(this.CurrImage, this.MeasureInfo, this.PointTools.Id));
        }
        public RelayCommand MeasureToolCommand { get; private set; }
        /// <summary>
        /// Loads an image from a fixed file path into CurrImage and fills the results with three
        /// fixed records, each with bounds 3 to 10 and Passed set to false. Measure2d is not
        /// called.
        /// </summary>
        private void MeasureTool()
        {
            this.CurrImage = new HImage(@"D:\configs\3a0a43a8-d2ad-0141-9b42-4df106bab5ef\model.bmp");
            MeasureDatas.Clear();
            MeasureDatas.Add(new MeasureData()
            {
                Success = true,
                ErrMsg = "成功",
                Id = 1,
                Name = "高度",
                Data = 4.83,
                Passed = false,
                ValueDown = 3,
                ValueUp = 10
            });
            MeasureDatas.Add(new MeasureData()
            {
                Success = true,
                ErrMsg = "成功",
                Id = 2,
                Name = "MAX",
                Data = 6.99,
                Passed = false,
                ValueDown = 3,
                ValueUp = 10
            });
            MeasureDatas.Add(new MeasureData()
            {
                Success = true,
                ErrMsg = "成功",
                Id = 3,
                Name = "计算高度差",
                Data = 2.16,
                Passed = false,
                ValueDown = 3,
                ValueUp = 10
            });
        }
    }
}
