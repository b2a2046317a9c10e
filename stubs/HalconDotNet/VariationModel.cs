// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: variation model for golden-sample comparison (issue 6).
namespace HalconDotNet
{
    public class HVariationModel : HHandle
    {
        static Exception Todo() => new NotImplementedException("stand-in: issue 6");
        public HVariationModel() { }
        /// <summary>create_variation_model: width, height, pixel type ("byte"), mode ("standard" / "direct").</summary>
        public HVariationModel(int width, int height, string type, string mode) => throw Todo();
        public void TrainVariationModel(HImage images) => throw Todo();
        public void WriteVariationModel(string fileName) => throw Todo();
        public void ReadVariationModel(string fileName) => throw Todo();
        /// <summary>prepare_variation_model: absThreshold / varThreshold tuples of 1 or 2 values (bright, dark).</summary>
        public void PrepareVariationModel(HTuple absThreshold, HTuple varThreshold) => throw Todo();
        /// <summary>Returns the lower threshold image, the upper one as out.</summary>
        public HImage GetThreshImagesVariationModel(out HImage maxImage) => throw Todo();
        /// <summary>Returns the ideal (mean) image, the variation image as out.</summary>
        public HImage GetVariationModel(out HImage varImage) => throw Todo();
    }
}
