/*
 * ProcRegionInfo holds a display region together with pixel measurements stored as Halcon tuples,
 * plus real-unit versions of those measurements. GetRealValue fills the Real* tuples from the
 * pixel ones, and Dispose releases the region.
 */
using HalconDotNet;
using System;
using System.Text.Json.Serialization;

namespace Sense.Algorithm.FSI
{
    public class ProcRegionInfo:IDisposable
    {
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public HRegion ShowRegion { get; set; }
        public string Desc { get; set; } = "其他";
        public string Color { get; set; } = "";
        public string Draw { get; set; } = "margin";
        public int ID { get; set; }
        public HTuple Area { get; set; } = new HTuple();
        public HTuple Width { get; set; } = new HTuple();
        public HTuple Length { get; set; } = new HTuple();
        public HTuple RealArea { get; set; } = new HTuple();
        public HTuple RealWidth { get; set; } = new HTuple();
        public HTuple RealLength { get; set; } = new HTuple();
        public void Dispose()
        {
            ShowRegion?.Dispose();
        }


        /// <summary>
        /// Tuple arithmetic works per element: area scales by the square of the pixel size, width
        /// and length scale linearly. With pixelValue 2, an area of 10 becomes 40 and a width of 3
        /// becomes 6. A null source leaves the matching Real value unchanged.
        /// </summary>
        public void GetRealValue(double pixelValue)
        {
            if (Area!=null)RealArea =  Area * pixelValue * pixelValue;
            if (Width!=null) RealWidth =  Width * pixelValue;
            if (Length!=null) RealLength =  Length * pixelValue;
        }
    }
}
