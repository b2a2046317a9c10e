// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: camera parameters and radial-distortion maps (issue 8).
namespace HalconDotNet
{
    public class HCamPar : IDisposable
    {
        static Exception Todo() => new NotImplementedException("stand-in: issue 8");
        public HCamPar() { }
        public void Dispose() { }
        public void ReadCamPar(string camParFile) => throw Todo();
        public HCamPar ChangeRadialDistortionCamPar(string mode, HTuple distortionCoeffs) => throw Todo();
        public HImage GenRadialDistortionMap(HCamPar camParamOut, string mapType) => throw Todo();
    }

    public partial class HImage
    {
        public HImage MapImage(HImage map) => throw new NotImplementedException("stand-in: issue 8");
    }
}
