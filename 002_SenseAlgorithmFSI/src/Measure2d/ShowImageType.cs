/*
 * Two named choices, Fill and OriginSizeRate, for how an image is shown.
 */
namespace Sense.Algorithm.FSI.Measure2d
{
    public enum ShowImageType
    {
        Fill,
        OriginSizeRate
    }
}
