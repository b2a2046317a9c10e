/*
 * Describes one defect or bin category used for binning and for display on the defect map. Every
 * property goes through SetProperty, so setting it to a different value raises change
 * notifications for bound views. The plain strings and flags are persisted, while the check-box,
 * opacity, button and Children properties carry JsonIgnore for both serializers, so they hold only
 * UI state. NGTypeData groups a list of these categories with the bin values for good, bad,
 * mark-die, edge and null dies.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// SetProperty raises a notification only when the new value differs from the stored one, so
    /// assigning the same value is silent.
    /// </summary>
    [Serializable]
    public class NGType : ObservableObject
    {
        /// <summary>
        /// Good，Bad，Mark_Die，Edge，Null
        /// </summary>
        private string _binCode = string.Empty;  // Good，Bad，Mark_Die，Edge，Null
        public string BinCode { get => _binCode; set => SetProperty(ref _binCode, value); }

        private string _mapSymbol = string.Empty;    // 缺陷地图显示的Symbol字符
        public string MapSymbol { get => _mapSymbol; set => SetProperty(ref _mapSymbol, value); }

        /// <summary>
        /// AVI:缺陷显示代码（字母代号显示）
        /// </summary>
        private string _aoiCode = string.Empty;    // AVI:缺陷显示代码（字母代号显示）
        public string AoiCode { get => _aoiCode; set => SetProperty(ref _aoiCode, value); }

        /// <summary>
        /// 缺陷类型名称（BIN1、BIN2）
        /// </summary>
        private string _aIName = string.Empty;  // 缺陷类型名称（BIN1、BIN2）
        public string AIName { get => _aIName; set => SetProperty(ref _aIName, value); }

        /// <summary>
        /// The index and the priority are held as text, so ordering by them needs the number parsed
        /// first, because "9" sorts after "10" as a string.
        /// </summary>
        private string _aIIndex = string.Empty;  // 缺陷类型序号： 10、 20
        public string AIIndex { get => _aIIndex; set => SetProperty(ref _aIIndex, value); }

        private string _desc = string.Empty;   // 缺陷描述
        public string Desc { get => _desc; set => SetProperty(ref _desc, value); }

        private string _area = string.Empty;   // 缺陷面积
        public string Area { get => _area; set => SetProperty(ref _area, value); }

        private string _status = string.Empty;    // Bin码的Status： FAIL/ PASS  
        public string Status { get => _status; set => SetProperty(ref _status, value); }

        private string _priority = string.Empty;     // Bin码的优先级: 数字越大优先级越高
        public string Priority { get => _priority; set => SetProperty(ref _priority, value); }

        /// <summary>
        /// 预留
        /// </summary>
        private string _color = string.Empty;
        public string Color { get => _color; set => SetProperty(ref _color, value); }

        private string _key = string.Empty;
        public string Key { get => _key; set => SetProperty(ref _key, value); }

        private string _intern = string.Empty;   // "0"=invisible AVI 客户不可见缺陷分类ID（不计入YMS统计和CIM上报Bin值，不要求丝印，需要放大镜）
        public string Intern { get => _intern; set => SetProperty(ref _intern, value); }

        /// <summary>
        /// These flags default to true, so a new category, or a loaded one whose JSON omits them,
        /// is shown on the map and has its image grabbed.
        /// </summary>
        private bool _display = true;    // 缺陷地图显示标志
        public bool Display { get => _display; set => SetProperty(ref _display, value); }

        private bool _grabImage = true;     // 抓图图片标志
        public bool GrabImage { get => _grabImage; set => SetProperty(ref _grabImage, value); }

        private bool _verify = true;  //保留
        public bool Verify { get => _verify; set => SetProperty(ref _verify, value); }

        private string _extended = string.Empty;  //保留
        public string Extended { get => _extended; set => SetProperty(ref _extended, value); }

        private string _internal = string.Empty;  //保留
        public string Internal { get => _internal; set => SetProperty(ref _internal, value); }

        private string _bin1 = string.Empty;   //保留
        public string Bin1 { get => _bin1; set => SetProperty(ref _bin1, value); }

        private string _bin2 = string.Empty;   //保留
        public string Bin2 { get => _bin2; set => SetProperty(ref _bin2, value); }

        private string _cus1 = string.Empty;    //保留
        public string Cus1 { get => _cus1; set => SetProperty(ref _cus1, value); }

        //界面显示用
        private bool _checkBoxVisibility = true;
        /// <summary>
        /// These members are UI-only and excluded from both serializers, so they return to these
        /// defaults after loading.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool CheckBoxVisibility { get => _checkBoxVisibility; set => SetProperty(ref _checkBoxVisibility, value); }

        private bool _checkBoxIsEnable = true;
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool CheckBoxIsEnable { get => _checkBoxIsEnable; set => SetProperty(ref _checkBoxIsEnable, value); }

        private bool _isChecked = false;
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsChecked { get => _isChecked; set => SetProperty(ref _isChecked, value); }

        private double _opacity = 1.0;  //透明度
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public double Opacity { get => _opacity; set => SetProperty(ref _opacity, value); }

        private bool _buttonVisiblity = false;
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool ButtonVisiblity { get => _buttonVisiblity; set => SetProperty(ref _buttonVisiblity, value); }

        /// <summary>
        /// Children form a display tree and are not saved, so a loaded category starts with an
        /// empty list. Replacing the list raises a notification, but adding items to it does not.
        /// </summary>
        private List<NGType> _children = new();
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public List<NGType> Children { get => _children; set => SetProperty(ref _children, value); }
    }

    [Serializable]
    public class NGTypeData
    {
        /// <summary>
        /// These are public fields rather than properties. Newtonsoft serializes them by default,
        /// but System.Text.Json skips fields unless IncludeFields is set.
        /// </summary>
        public List<NGType> NGTypes = new();
        /// <summary>
        /// The good and bad bins are strings, while the mark-die, edge and null bins are integers
        /// that default to 0.
        /// </summary>
        public string GoodBin = string.Empty;
        public string BadBin = string.Empty;
        public int MarkDieBin = 0;
        public int EdgeBin = 0;
        public int NullBin = 0;
    }
}
