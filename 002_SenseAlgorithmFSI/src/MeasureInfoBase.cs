/*
 * Holds the settings that every measurement tool shares: id, linked defect, lower and upper size
 * limits, checked state, tool type, template row, column and angle, and a MatchInfo with the
 * matching parameters. Most of these properties go through ObservableObject.SetProperty, which
 * raises PropertyChanging and PropertyChanged only when the new value differs from the stored one.
 * AddRequired and EditRequired are plain auto-properties, so setting them raises no notification.
 * All of these properties are hidden from the property grid, so only the mode-specific properties
 * of the derived types are shown there. The XmlInclude attributes let XmlSerializer write and read
 * DiameterInfo and EdgeDistanceInfo through a reference typed as this base class.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 测量信息
    /// </summary>
    [XmlInclude(typeof(DiameterInfo))]
    [XmlInclude(typeof(EdgeDistanceInfo))]
    public class MeasureInfoBase : ObservableObject
    {
        /// <summary>
        /// 测量工具序号
        /// </summary>
        private int id = 1;

        /// <summary>
        /// 测量工具对应的缺陷
        /// </summary>
        private int defectID = 0;

        /// <summary>
        /// 缺陷类型
        /// </summary>
        private string defectName = "其他";

        /// <summary>
        /// 尺寸下限
        /// </summary>
        private double valueDown = 0;

        /// <summary>
        /// 尺寸上限
        /// </summary>
        private double valueUp = 100;

        /// <summary>
        /// 是否有效，用于控制是否显示
        /// </summary>
        private bool isChecked = false;

        /// <summary>
        /// 测量工具类型
        /// </summary>
        private MeasureType meaType = MeasureType.直径测量工具;

        /// <summary>
        /// 模板匹配信息
        /// </summary>
        private MatchInfo matchData = new();

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; field initializers, including
        /// the new MatchInfo, run before this constructor, and a derived constructor such as
        /// DiameterInfo's runs after it.
        /// </summary>
        public MeasureInfoBase() { }

        /// <summary>
        /// 测量工具序号
        /// </summary>
        [Category("00、基本参数")]
        [Description("序号")]
        [DisplayName("序号")]
        [Browsable(false)]
        [ReadOnly(true)]
        public int Id { get => id; set => SetProperty(ref id, value); }

        /// <summary>
        /// 测量工具对应的缺陷
        /// </summary>
        [Category("00、基本参数")]
        [Description("缺陷ID")]
        [DisplayName("缺陷ID")]
        [Browsable(false)]
        public int DefectID { get => defectID; set => SetProperty(ref defectID, value); }

        /// <summary>
        /// 缺陷类型
        /// </summary>
        [Category("00、基本参数")]
        [Description("缺陷名称")]
        [DisplayName("缺陷名称")]
        [Browsable(false)]
        public string DefectName { get => defectName; set => SetProperty(ref defectName, value); }

        /// <summary>
        /// 尺寸下限
        /// </summary>
        [Category("00、基本参数")]
        [Description("尺寸下限")]
        [DisplayName("尺寸下限")]
        [Browsable(false)]
        public double ValueDown { get => valueDown; set => SetProperty(ref valueDown, value); }

        /// <summary>
        /// 尺寸上限
        /// </summary>
        [Category("00、基本参数")]
        [Description("尺寸上限")]
        [DisplayName("尺寸上限")]
        [Browsable(false)]
        public double ValueUp { get => valueUp; set => SetProperty(ref valueUp, value); }

        /// <summary>
        /// 是否有效
        /// </summary>
        [Category("00、基本参数")]
        [Description("是否选中")]
        [DisplayName("是否选中")]
        [Browsable(false)]
        public bool IsChecked { get => isChecked; set => SetProperty(ref isChecked, value); }

        /// <summary>
        /// 测量工具类型
        /// </summary>
        [Category("00、基本参数")]
        [Description("工具类型")]
        [DisplayName("工具类型")]
        [Browsable(false)]
        public MeasureType MeaType
        {
            // A plain read with no side effects; unlike DiameterInfo.DiaType, changing the tool
            // type does not alter which properties the grid shows.
            get => meaType;
            // Replacing MatchData likewise notifies only when the reference changes; edits to
            // fields inside the existing MatchInfo raise PropertyChanged on that MatchInfo, not on
            // this object.
            set
            {
                // Assigning the current value again does nothing, because SetProperty compares the
                // old and new values with the default equality comparer first.
                SetProperty(ref meaType, value);
            }
        }

        /// <summary>
        /// 添加请求
        /// </summary>
        [Category("00、基本参数")]
        [Description("添加请求")]
        [DisplayName("添加请求")]
        [Browsable(false)]
        public bool AddRequired { get; set; } = false;

        /// <summary>
        /// 编辑请求
        /// </summary>
        [Category("00、基本参数")]
        [Description("编辑请求")]
        [DisplayName("编辑请求")]
        [Browsable(false)]
        public bool EditRequired { get; set; } = false;

        /// <summary>
        /// 模板行
        /// </summary>
        [Category("00、基本参数")]
        [Description("模板行")]
        [DisplayName("模板行")]
        [Browsable(false)]
        public double ModelRow { get => modelRow; set => SetProperty(ref modelRow, value); }

        /// <summary>
        /// 模板列
        /// </summary>
        [Category("00、基本参数")]
        [Description("模板列")]
        [DisplayName("模板列")]
        [Browsable(false)]
        public double ModelColumn { get => modelColumn; set => SetProperty(ref modelColumn, value); }

        /// <summary>
        /// 模板角度
        /// </summary>
        [Category("00、基本参数")]
        [Description("模板角度")]
        [DisplayName("模板角度")]
        [Browsable(false)]
        public double ModelAngle { get => modelAngle; set => SetProperty(ref modelAngle, value); }

        /// <summary>
        /// 模板匹配信息
        /// </summary>
        [Category("00、基本参数")]
        [Description("模板匹配信息")]
        [DisplayName("模板匹配信息")]
        [Browsable(false)]
        public MatchInfo MatchData { get => matchData; set => SetProperty(ref matchData, value); }

        /// <summary>
        /// 模板行
        /// </summary>
        private double modelRow = 0;

        /// <summary>
        /// 模板列
        /// </summary>
        private double modelColumn = 0;

        /// <summary>
        /// 模板角度
        /// </summary>
        private double modelAngle = 0;
    }
}
