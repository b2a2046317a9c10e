/*
 * Holds the settings for two measurement tools, with each property raising change notifications
 * through the inherited SetProperty and carrying attributes that a property grid reads for
 * grouping, labels and visibility. DiameterInfo has two modes chosen by DiaType: a
 * threshold-region mode with a gray range and open/close values, and a boundary-scan mode with a
 * second circle, edge polarity, selection order and contrast. Assigning DiaType first stores the
 * value, then calls RefreshShow, which uses reflection to rewrite the Browsable flag of the
 * mode-specific properties, and only then invokes the optional DiaTypeChangedEvent callback.
 * EdgeDistanceInfo has no mode switch: it describes two rotated rectangles, each with its own edge
 * settings, plus one shared EdgeDir.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 检测类型
    /// </summary>
    public enum DiameterType
    {
        /// <summary>
        /// Saved settings refer to these members. Keep their names and values fixed when adding
        /// or reordering members.
        /// </summary>
        [Description("阈值分割区域")] 阈值分割区域 = 0,
        /// <summary>
        /// DiameterInfo's constructor selects this member, so new objects start in scan mode even
        /// though the backing field's own initial value is member 0.
        /// </summary>
        [Description("扫描边界点")] 扫描边界点 = 1,
    }

    /// <summary>
    /// 检测方式
    /// </summary>
    public enum EdgeDirection
    {
        /// <summary>
        /// 水平-扫描线从上往下。
        /// </summary>
        [Description("水平 -扫描线从上往下")]
        水平 = 0,

        /// <summary>
        /// 垂直-扫描线从左往右。
        /// </summary>
        [Description("垂直-扫描线从左往右")]
        垂直 = 1,
    }

    /// <summary>
    /// 直径测量信息
    /// </summary>
    public class DiameterInfo : MeasureInfoBase
    {
        /// <summary>
        /// Every DiameterInfo starts with the visibility of the scan-mode properties set, because
        /// the constructor goes through the DiaType setter and not straight to the field.
        /// </summary>
        public DiameterInfo()
        {
            // The field starts as member 0 (threshold region), so this assignment is a real
            // change: SetProperty raises PropertyChanged and RefreshShow hides the threshold
            // fields; the callback is still null here, so nothing else is invoked.
            DiaType = DiameterType.扫描边界点;
            // Leaves the object with no callback after construction; subscribers attach it
            // afterwards, and the setter skips the call while it is null.
            DiaTypeChangedEvent = null;
        }

        /// <summary>
        /// 检测类型
        /// </summary>
        private DiameterType diaType = new();

        /// <summary>
        /// 测量外加类型改变事件
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [Category("00、基本参数")]
        [Description("测量方式")]
        [DisplayName("测量方式")]
        [Browsable(false)]
        public DiaTypeChanged DiaTypeChangedEvent { get; set; }

        /// <summary>
        /// 检测类型
        /// </summary>
        [Category("00、基本参数")]
        [Description("测量方式")]
        [DisplayName("测量方式")]
        [Browsable(true)]
        public DiameterType DiaType
        {
            // Reads the stored mode directly; only the setter carries side effects.
            get => diaType;
            // The setter also runs whenever a serializer restores DiaType through it, so the
            // visibility of the loaded object follows the loaded mode.
            set
            {
                // SetProperty raises notifications only when the value differs, but its result is
                // ignored, so the two steps below run on every assignment, including one that
                // repeats the current mode.
                SetProperty(ref diaType, value);
                // Must come after the store because RefreshShow reads DiaType; if the two were
                // swapped, the grid would show the fields of the previous mode.
                RefreshShow();
                // The callback runs last, so a handler that rebuilds or refreshes the grid already
                // sees the updated Browsable flags; it takes no arguments, so handlers read
                // DiaType themselves.
                if (DiaTypeChangedEvent != null)
                    DiaTypeChangedEvent();
            }
        }

        #region 模型1 圆心定位案例中的直径测量

        /// <summary>
        /// 检测范围中心行1[默认参数]
        /// </summary>
        private double row1 = 100;

        /// <summary>
        /// 检测范围中心列1[默认参数]
        /// </summary>
        private double column1 = 100;

        /// <summary>
        /// 检测范围半径1[默认参数]
        /// </summary>
        private double radius1 = 100;

        /// <summary>
        /// 检测范围中心行2[默认参数]
        /// </summary>
        private double row2 = 100;

        /// <summary>
        /// 检测范围中心列2[默认参数]
        /// </summary>
        private double column2 = 100;

        /// <summary>
        /// 检测范围半径2[默认参数]
        /// </summary>
        private double radius2 = 100;

        /// <summary>
        /// 查找灰度下限[默认参数]
        /// </summary>
        private double threDown = 0;

        /// <summary>
        /// 查找灰度上限[默认参数]
        /// </summary>
        private double threUp = 255;

        /// <summary>
        /// 开运算数值[默认参数]
        /// </summary>
        private double openValue = 0;

        /// <summary>
        /// 闭运算数值[默认参数]
        /// </summary>
        private double closeValue = 0;

        /// <summary>
        /// 是否优先执行开运算[默认参数]
        /// </summary>
        private bool openFirst = true;

        /// <summary>
        /// 检测范围中心行1
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("检测范围中心行1，红色虚线")]
        [DisplayName("中心行1(内圈)")]
        [Browsable(true)]
        public double Row1 { get => row1; set => SetProperty(ref row1, value); }

        /// <summary>
        /// 检测范围中心列1
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("检测范围中心列1，红色虚线")]
        [DisplayName("中心列1(内圈)")]
        [Browsable(true)]
        public double Column1 { get => column1; set => SetProperty(ref column1, value); }

        /// <summary>
        /// 检测范围半径1
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("检测范围半径1，红色虚线")]
        [DisplayName("半径1(内圈)")]
        [Browsable(true)]
        public double Radius1 { get => radius1; set => SetProperty(ref radius1, value); }

        /// <summary>
        /// 检测范围中心行2
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("检测范围中心行2，蓝色虚线")]
        [DisplayName("中心行2(外圈)")]
        [Browsable(true)]
        public double Row2 { get => row2; set => SetProperty(ref row2, value); }

        /// <summary>
        /// 检测范围中心列2
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("检测范围中心列2，蓝色虚线")]
        [DisplayName("中心列2(外圈)")]
        [Browsable(true)]
        public double Column2 { get => column2; set => SetProperty(ref column2, value); }

        /// <summary>
        /// 检测范围半径2
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("检测范围半径2，蓝色虚线")]
        [DisplayName("半径2(外圈)")]
        [Browsable(true)]
        public double Radius2 { get => radius2; set => SetProperty(ref radius2, value); }

        /// <summary>
        /// 检测范围最小灰度
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("查找灰度下限")]
        [DisplayName("灰度下限")]
        [Browsable(true)]
        public double ThreDown { get => threDown; set => SetProperty(ref threDown, value); }

        /// <summary>
        /// 检测范围上限灰度
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("查找灰度上限")]
        [DisplayName("灰度上限")]
        [Browsable(true)]
        public double ThreUp { get => threUp; set => SetProperty(ref threUp, value); }

        /// <summary>
        /// 开运算
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("后处理开运算值")]
        [DisplayName("区域断开值")]
        [Browsable(true)]
        public double OpenValue { get => openValue; set => SetProperty(ref openValue, value); }

        /// <summary>
        /// 闭运算
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("后处理闭运算值")]
        [DisplayName("区域闭合值")]
        [Browsable(true)]
        public double CloseValue { get => closeValue; set => SetProperty(ref closeValue, value); }

        /// <summary>
        /// 是否先开运算
        /// </summary>
        [Category("01、阈值分割区域")]
        [Description("是否先执行断开操作")]
        [DisplayName("先断开")]
        [Browsable(true)]
        public bool OpenFirst { get => openFirst; set => SetProperty(ref openFirst, value); }

        #endregion 模型1 圆心定位案例中的直径测量

        #region 模型2 边边定位案例的检测

        /// <summary>
        /// 边方向【默认参数】
        /// </summary>
        private PolarityType polarityType = PolarityType.黑到白;

        /// <summary>
        /// 筛选边方式【默认参数】
        /// </summary>
        private SelectType selectType = SelectType.第一个;

        /// <summary>
        /// 抓边阈值
        /// </summary>
        private double threEdge = 30;

        /// <summary>
        /// 边方向
        /// </summary>
        [Category("02、扫描边界点")]
        [Description("沿扫描方向判断边界极性")]
        [DisplayName("边界极性")]
        [Browsable(true)]
        public PolarityType PolarityType { get => polarityType; set => this.SetProperty(ref polarityType, value); }

        /// <summary>
        /// 筛选边方式
        /// </summary>
        [Category("02、扫描边界点")]
        [Description("沿扫描方向筛选序号")]
        [DisplayName("筛选序号")]
        [Browsable(true)]
        public SelectType SelectType { get => selectType; set => this.SetProperty(ref selectType, value); }

        /// <summary>
        /// 设置抓边阈值
        /// </summary>
        [Category("02、扫描边界点")]
        [Description("边界对比度差值最小值")]
        [DisplayName("边界对比度差")]
        [Browsable(true)]
        public double ThreEdge { get => threEdge; set => this.SetProperty(ref threEdge, value); }

        #endregion 模型2 边边定位案例的检测

        /// <summary>
        ///  修改显示属性
        /// </summary>
        public void RefreshShow()
        {
            // In threshold-region mode the threshold and morphology fields show, while the outer
            // circle and the edge-scan fields are hidden. Scan mode flips each of
            // these. Row1, Column1 and Radius1 are not touched and show in both modes.
            bool isThresholdRegion = DiaType == DiameterType.阈值分割区域;
            // Each call names a property by string, so renaming one of these properties without
            // updating the matching string breaks the lookup; with the constructor's scan mode,
            // isThresholdRegion is false and Row2 gets Browsable true.
            SetPropertyAttributeNet6(this, "Row2", typeof(BrowsableAttribute), "Browsable", !isThresholdRegion);
            SetPropertyAttributeNet6(this, "Column2", typeof(BrowsableAttribute), "Browsable", !isThresholdRegion);
            SetPropertyAttributeNet6(this, "Radius2", typeof(BrowsableAttribute), "Browsable", !isThresholdRegion);
            // The threshold and morphology group takes the flag itself rather than its negation,
            // so in scan mode (flag false) ThreDown through OpenFirst all become hidden.
            SetPropertyAttributeNet6(this, "ThreDown", typeof(BrowsableAttribute), "Browsable", isThresholdRegion);
            SetPropertyAttributeNet6(this, "ThreUp", typeof(BrowsableAttribute), "Browsable", isThresholdRegion);
            SetPropertyAttributeNet6(this, "OpenValue", typeof(BrowsableAttribute), "Browsable", isThresholdRegion);
            SetPropertyAttributeNet6(this, "CloseValue", typeof(BrowsableAttribute), "Browsable", isThresholdRegion);
            SetPropertyAttributeNet6(this, "OpenFirst", typeof(BrowsableAttribute), "Browsable", isThresholdRegion);

            // The edge-scan settings share the outer-circle visibility rule, so these three always
            // show or hide together with Row2, Column2 and Radius2.
            SetPropertyAttributeNet6(this, "PolarityType", typeof(BrowsableAttribute), "Browsable", !isThresholdRegion);
            SetPropertyAttributeNet6(this, "SelectType", typeof(BrowsableAttribute), "Browsable", !isThresholdRegion);
            SetPropertyAttributeNet6(this, "ThreEdge", typeof(BrowsableAttribute), "Browsable", !isThresholdRegion);
        }

        /// <summary>
        /// A field-based version of the helper below. RefreshShow calls the Net6 variant instead,
        /// and this one is not used.
        /// </summary>
        private void SetPropertyAttribute(object obj, string propertyName, Type attrType, string attrField, object value)
        {
            // Looks up the property descriptors of the given object and takes the attribute
            // instance of the requested type from the named property.
            PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(obj);
            Attribute attribute = collection[propertyName].Attributes[attrType];
            // GetField with only a name finds public fields whose name matches exactly.
            FieldInfo fieldInfo = attrType.GetField(attrField);
            // When no such field exists, the null-conditional call skips the write and the
            // attribute keeps its value.
            fieldInfo?.SetValue(attribute, value);
        }

        // .Net6
        private void SetPropertyAttributeNet6(object obj, string propertyName, Type attrType, string attrField, object value)
        {
            // The descriptors come from TypeDescriptor, which is the same source a property grid
            // reads attributes from, so a change made to the attribute object here is what the
            // grid then sees.
            PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(obj);
            // The name must match a public property of obj; an unknown name makes the indexer
            // return null, and the Attributes access then throws.
            Attribute attribute = collection[propertyName].Attributes[attrType];
            // GetRuntimeProperties includes inherited and non-public properties; FirstOrDefault
            // takes the first one whose name equals attrField, for example "Browsable" on
            // BrowsableAttribute.
            PropertyInfo propertyInfo = attrType.GetRuntimeProperties().FirstOrDefault(p => p.Name == attrField);
            // If the attribute type has no property with that name, the method writes nothing and
            // returns quietly.
            if (propertyInfo != null)
            {
                // A property with a setter is written through it, so any logic in the setter still
                // runs.
                if (propertyInfo.CanWrite)
                {
                    // value arrives boxed as object, so it must match the property type (bool for
                    // Browsable) or SetValue throws.
                    propertyInfo.SetValue(attribute, value);
                }
                else
                {
                    // A get-only auto-property such as Browsable keeps its value in a private
                    // backing field whose name wraps the property name in angle brackets and
                    // contains "BackingField"; GetRuntimeFields includes non-public fields, which
                    // is needed to find it.
                    FieldInfo fieldInfo = attrType.GetRuntimeFields().FirstOrDefault(f => f.Name.Contains("<" + attrField + ">") && f.Name.Contains("BackingField"));
                    // A read-only property that is not an auto-property has no such field, so the
                    // lookup returns null and the attribute stays unchanged.
                    fieldInfo?.SetValue(attribute, value);
                }
            }
        }
    }

    /// <summary>
    /// Settings for measuring between two edges: each edge has its own rectangle (center row and
    /// column, angle, and two lengths) plus its own polarity, selection order and contrast minimum.
    /// The class has no RefreshShow, so every property keeps the Browsable value it is declared
    /// with. edgeDir starts at member 0 (水平), and the second rectangle's default center (200, 200)
    /// is placed apart from the first one's (100, 100).
    /// </summary>
    public class EdgeDistanceInfo : MeasureInfoBase
    {
        /// <summary>
        /// 边方向
        /// </summary>
        private EdgeDirection edgeDir = new();

        #region 模型1 边边定位案例的检测

        /// <summary>
        /// 边方式1【默认参数】
        /// </summary>
        private PolarityType polarityType1 = PolarityType.黑到白;

        /// <summary>
        /// 筛选边方式1【默认参数】
        /// </summary>
        private SelectType selectType1 = SelectType.第一个;

        /// <summary>
        /// 抓边阈值
        /// </summary>
        private double threEdge1 = 30;

        #endregion 模型1 边边定位案例的检测

        #region 模型2 边边定位案例的检测

        /// <summary>
        /// 边方式2【默认参数】
        /// </summary>
        private PolarityType polarityType2 = PolarityType.黑到白;

        /// <summary>
        /// 筛选边方式2【默认参数】
        /// </summary>
        private SelectType selectType2 = SelectType.第一个;

        /// <summary>
        /// 抓边阈值
        /// </summary>
        private double threEdge2 = 30;

        #endregion 模型2 边边定位案例的检测

        /// <summary>
        /// 检测范围中心行1[默认参数]
        /// </summary>
        private double row1 = 100;

        /// <summary>
        /// 检测范围中心列1[默认参数]
        /// </summary>
        private double column1 = 100;

        /// <summary>
        /// 角度
        /// </summary>
        private double phi1 = 0;

        /// <summary>
        /// 长轴1
        /// </summary>
        private double length11 = 100;

        /// <summary>
        /// 短轴1
        /// </summary>
        private double length12 = 50;

        /// <summary>
        /// 模型2 检测范围中心行2[默认参数]
        /// </summary>
        private double row2 = 200;

        /// <summary>
        /// 模型2 检测范围中心列2[默认参数]
        /// </summary>
        private double column2 = 200;

        /// <summary>
        /// 角度2
        /// </summary>
        private double phi2 = 0;

        /// <summary>
        /// 长轴2
        /// </summary>
        private double length21 = 100;

        /// <summary>
        /// 短轴2
        /// </summary>
        private double length22 = 50;

        /// <summary>
        /// 边方向
        /// </summary>
        [Category("00、基本参数")]
        [Description("水平-扫描线从上往下，垂直-扫描线从左往右")]
        [DisplayName("平行边方向")]
        [Browsable(true)]
        public EdgeDirection EdgeDir { get => edgeDir; set => SetProperty(ref edgeDir, value); }

        /// <summary>
        /// 检测范围中心行1
        /// </summary>
        [Category("01、边线1")]
        [Description("测量角度矩形区域中心行，红色虚线")]
        [DisplayName("中心行1")]
        [Browsable(true)]
        public double Row1 { get => row1; set => SetProperty(ref row1, value); }

        /// <summary>
        /// 检测范围中心列1
        /// </summary>
        [Category("01、边线1")]
        [Description("测量角度矩形区域中心列，红色虚线")]
        [DisplayName("中心列1")]
        [Browsable(true)]
        public double Column1 { get => column1; set => SetProperty(ref column1, value); }

        /// <summary>
        /// 角度1
        /// </summary>
        [Category("01、边线1")]
        [Description("测量角度矩形区域角度，红色虚线")]
        [DisplayName("角度1")]
        [Browsable(true)]
        public double Phi1 { get => phi1; set => SetProperty(ref phi1, value); }

        /// <summary>
        /// 长轴1
        /// </summary>
        [Category("01、边线1")]
        [Description("测量角度矩形区域长轴，红色虚线")]
        [DisplayName("长轴1")]
        [Browsable(true)]
        public double Length11 { get => length11; set => SetProperty(ref length11, value); }

        /// <summary>
        /// 短轴1
        /// </summary>
        [Category("01、边线1")]
        [Description("测量角度矩形区域短轴，红色虚线")]
        [DisplayName("短轴1")]
        [Browsable(true)]
        public double Length12 { get => length12; set => SetProperty(ref length12, value); }

        /// <summary>
        /// 边方向
        /// </summary>
        [Category("01、边线1")]
        [Description("沿扫描方向判断边界极性")]
        [DisplayName("边界极性1")]
        [Browsable(true)]
        public PolarityType PolarityType1 { get => polarityType1; set => this.SetProperty(ref polarityType1, value); }

        /// <summary>
        /// 筛选边方式
        /// </summary>
        [Category("01、边线1")]
        [Description("沿扫描方向筛选序号")]
        [DisplayName("筛选序号1")]
        [Browsable(true)]
        public SelectType SelectType1 { get => selectType1; set => this.SetProperty(ref selectType1, value); }

        /// <summary>
        /// 设置抓边阈值
        /// </summary>
        [Category("01、边线1")]
        [Description("边界对比度差值最小值")]
        [DisplayName("边界对比度差1")]
        [Browsable(true)]
        public double ThreEdge1 { get => threEdge1; set => this.SetProperty(ref threEdge1, value); }

        /// <summary>
        /// 检测范围中心行2[默认参数]
        /// </summary>
        [Category("01、边线2")]
        [Description("测量角度矩形区域中心行")]
        [DisplayName("中心行2")]
        [Browsable(true)]
        public double Row2 { get => row2; set => SetProperty(ref row2, value); }

        /// <summary>
        /// 检测范围中心列2[默认参数]
        /// </summary>
        [Category("01、边线2")]
        [Description("测量角度矩形区域中心列，蓝色虚线")]
        [DisplayName("中心列2")]
        [Browsable(true)]
        public double Column2 { get => column2; set => SetProperty(ref column2, value); }

        /// <summary>
        /// 角度2
        /// </summary>
        [Category("01、边线2")]
        [Description("测量角度矩形区域角度，蓝色虚线")]
        [DisplayName("角度2")]
        [Browsable(true)]
        public double Phi2 { get => phi2; set => SetProperty(ref phi2, value); }

        /// <summary>
        /// 长轴2
        /// </summary>
        [Category("01、边线2")]
        [Description("测量角度矩形区域长轴，蓝色虚线")]
        [DisplayName("长轴2")]
        [Browsable(true)]
        public double Length21
        { get => length21; set => SetProperty(ref length21, value); }

        /// <summary>
        /// 短轴2
        /// </summary>
        [Category("01、边线2")]
        [Description("测量角度矩形区域短轴，蓝色虚线")]
        [DisplayName("短轴2")]
        [Browsable(true)]
        public double Length22 { get => length22; set => SetProperty(ref length22, value); }

        /// <summary>
        /// 边方向
        /// </summary>
        [Category("01、边线2")]
        [Description("沿扫描方向判断边界极性")]
        [DisplayName("边界极性2")]
        [Browsable(true)]
        public PolarityType PolarityType2 { get => polarityType2; set => this.SetProperty(ref polarityType2, value); }

        /// <summary>
        /// 筛选边方式
        /// </summary>
        [Category("01、边线2")]
        [Description("沿扫描方向筛选序号")]
        [DisplayName("筛选序号2")]
        [Browsable(true)]
        public SelectType SelectType2 { get => selectType2; set => this.SetProperty(ref selectType2, value); }

        /// <summary>
        /// 设置抓边阈值
        /// </summary>
        [Category("01、边线2")]
        [Description("边界对比度差值最小值")]
        [DisplayName("边界对比度差2")]
        [Browsable(true)]
        public double ThreEdge2 { get => threEdge2; set => this.SetProperty(ref threEdge2, value); }
    }
}
