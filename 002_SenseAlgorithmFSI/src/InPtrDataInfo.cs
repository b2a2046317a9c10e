/*
 * Describes an unmanaged image buffer: its pointer, pixel size and channel layout, and the
 * physical corner coordinates used to scale pixel results.
 */
using System;
using OpenCvSharp;
using Sense.Client.SDK;

namespace Sense.Algorithm.FSI
{
    public class InPtrDataInfo
    {
        public nint Image { get; set; }
        public int Width { get; set; } = 0;
        public int Height { get; set; } = 0;
        public ImageType channels { get; set; } = ImageType.Gray;

        public OpenCvSharp.Point2d topLeft;
        public OpenCvSharp.Point2d bottomRight;
    }
}
