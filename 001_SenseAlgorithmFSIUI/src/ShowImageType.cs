/*
 * Enumerates two image display modes with fixed numeric values 0 and 1.
 */
namespace Sense.Algorithm.FSI.UI;

public enum ShowImageType
{
    Fill = 0,

    OriginSizeRate = 1,
}
