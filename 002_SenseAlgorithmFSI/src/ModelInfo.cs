namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// Holds only a template pose: row, column and angle. PositionInfo and MeasureInfoBase repeat
    /// these values in their own fields instead of holding this type.
    /// </summary>
    public class ModelInfo
    {
        /// <summary>
        /// 模板行
        /// </summary>
        public double ModelRow { get; set; } = 0;

        /// <summary>
        /// 模板列
        /// </summary>
        public double ModelCol { get; set; } = 0;

        /// <summary>
        /// 模板角度
        /// </summary>
        public double ModelAngle { get; set; } = 0;
    }
}
