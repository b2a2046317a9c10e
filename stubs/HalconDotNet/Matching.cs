// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: shape-based and NCC template matching (issue 5).
namespace HalconDotNet
{
    public class HShapeModel : HHandle
    {
        static Exception Todo() => new NotImplementedException("stand-in: issue 5");
        public HShapeModel() { }
        public HShapeModel(string fileName) { ReadShapeModel(fileName); }
        public void ReadShapeModel(string fileName) => throw Todo();
        public void WriteShapeModel(string fileName) => throw Todo();
        public void CreateShapeModelXld(HXLDCont contours, HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep,
            HTuple optimization, HTuple metric, HTuple minContrast) => throw Todo();
        public void SetShapeModelParam(string genParamName, HTuple genParamValue) => throw Todo();
        public HXLDCont GetShapeModelContours(int level) => throw Todo();
    }

    public class HNCCModel : HHandle
    {
        static Exception Todo() => new NotImplementedException("stand-in: issue 5");
        public HNCCModel() { }
        public HNCCModel(string fileName) { ReadNccModel(fileName); }
        public void ReadNccModel(string fileName) => throw Todo();
        public void WriteNccModel(string fileName) => throw Todo();
        public void FindNccModel(HImage image, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches, HTuple maxOverlap,
            HTuple subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score) => throw Todo();
    }

    public partial class HImage
    {
        public HShapeModel CreateShapeModel(HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep, HTuple optimization,
            HTuple metric, HTuple contrast, HTuple minContrast) => throw new NotImplementedException("stand-in: issue 5");
        public void FindShapeModel(HShapeModel modelID, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches, HTuple maxOverlap,
            HTuple subPixel, HTuple numLevels, HTuple greediness, out HTuple row, out HTuple column, out HTuple angle, out HTuple score) =>
            throw new NotImplementedException("stand-in: issue 5");
        public HNCCModel CreateNccModel(HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep, HTuple metric) =>
            throw new NotImplementedException("stand-in: issue 5");
    }

    public partial class HXLDCont
    {
        public HShapeModel CreateShapeModelXld(HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep, HTuple optimization,
            HTuple metric, HTuple minContrast)
        {
            var m = new HShapeModel();
            m.CreateShapeModelXld(this, numLevels, angleStart, angleExtent, angleStep, optimization, metric, minContrast);
            return m;
        }
    }

    public static partial class HOperatorSet
    {
        /// <summary>read_ncc_model: the handle (an HNCCModel) is returned inside the tuple.</summary>
        public static void ReadNccModel(HTuple fileName, out HTuple modelID) => modelID = HTuple.FromHandle(new HNCCModel(fileName.S));
        public static void FindNccModel(HObject image, HTuple modelID, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches,
            HTuple maxOverlap, HTuple subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score) =>
            ((HNCCModel)modelID.O).FindNccModel(new HImage(image), angleStart, angleExtent, minScore, numMatches, maxOverlap, subPixel, numLevels, out row, out column, out angle, out score);
        public static void FindNccModels(HObject image, HTuple modelIDs, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches,
            HTuple maxOverlap, HTuple subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score, out HTuple model) =>
            throw new NotImplementedException("stand-in: issue 5");
    }
}
