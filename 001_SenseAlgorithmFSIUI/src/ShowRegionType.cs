/*
 * Enumerates seven kinds of region to display, numbered 0 through 6.
 */
namespace Sense.Algorithm.FSI.UI;

public enum ShowRegionType
{
    DefectRegion = 0,

    TransRegion = 1,

    TransRegionEro = 2,

    Match = 3,

    Coorderation = 4,

    PreDefectRegion = 5,

    NeedleMark = 6 // 针痕
}
