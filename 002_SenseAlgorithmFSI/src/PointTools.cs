/*
 * Holds a tool's id, name, measurement parameters, model pose (row, column, angle) and match data,
 * and raises change notifications through the toolkit's ObservableObject. Setting the pose or the
 * match data stores the value here and then copies it onto each MeasureInfoBase currently in
 * MeasureInfos, so one assignment on the tool updates all of its measurements.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace Sense.Algorithm.FSI
{
    public class PointTools : ObservableObject
    {
        /// <summary>
        /// 模板行
        /// </summary>
        private double modelRow;

        /// <summary>
        /// 模板列
        /// </summary>
        private double modelColumn;

        /// <summary>
        /// 模板角度
        /// </summary>
        private double modelAngle;

        /// <summary>
        /// 工具ID
        /// </summary>
        private int id = 1;

        /// <summary>
        /// 工具名称
        /// </summary>
        private string name = "其他";

        /// <summary>
        /// 工具ID
        /// </summary>
        public int Id
        {
            get => id;
            // SetProperty assigns and raises PropertyChanged only when the new value differs from
            // the stored one.
            set => SetProperty(ref id, value);
        }

        /// <summary>
        /// 工具名称
        /// </summary>
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        /// <summary>
        /// 测量参数
        /// </summary>
        private ObservableCollection<MeasureInfoBase> measureInfos = new();

        /// <summary>
        /// 测量参数
        /// </summary>
        public ObservableCollection<MeasureInfoBase> MeasureInfos
        {
            get => measureInfos;
            // Replacing the collection does not copy the current ModelRow, ModelColumn, ModelAngle
            // or MatchData into the new items; they get those values only on the next set of each
            // property.
            set => SetProperty(ref measureInfos, value);
        }

        /// <summary>
        /// 是否开启新增Match
        /// </summary>
        public bool AddRequired { get; set; }

        /// <summary>
        /// 是否开启编辑Match
        /// </summary>
        public bool EditRequired { get; set; }

        /// <summary>
        /// 模板行
        /// </summary>
        public double ModelRow
        {
            get => modelRow;
            set
            {
                SetProperty(ref modelRow, value);
                // The loop runs even when SetProperty found the value unchanged, so items are
                // overwritten on every assignment; with an empty collection only this class's
                // field changes.
                foreach (MeasureInfoBase item in MeasureInfos)
                {
                    // Items added to MeasureInfos after this set keep their previous ModelRow
                    // until the next assignment.
                    item.ModelRow = value;
                }
            }
        }

        /// <summary>
        /// 模板列
        /// </summary>
        public double ModelColumn
        {
            get => modelColumn;
            set
            {
                SetProperty(ref modelColumn, value);
                foreach (MeasureInfoBase item in MeasureInfos)
                {
                    item.ModelColumn = value;
                }
            }
        }

        /// <summary>
        /// 模板角度
        /// </summary>
        public double ModelAngle
        {
            get => modelAngle;
            set
            {
                SetProperty(ref modelAngle, value);
                foreach (MeasureInfoBase item in MeasureInfos)
                {
                    item.ModelAngle = value;
                }
            }
        }

        /// <summary>
        /// 匹配数据
        /// </summary>
        private MatchInfo matchData = new();

        /// <summary>
        /// 匹配数据
        /// </summary>
        public MatchInfo MatchData
        {
            get => matchData;
            set
            {
                // Each measurement item is given the same value passed in here.
                SetProperty(ref matchData, value);
                foreach (MeasureInfoBase item in MeasureInfos)
                {
                    item.MatchData = value;
                }
            }
        }
    }
}
