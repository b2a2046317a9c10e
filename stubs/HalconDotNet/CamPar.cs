// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: camera parameters and radial-distortion maps.
using System.IO;
using OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>Pinhole camera in pixels (Fx, Fy focal lengths; Cx, Cy principal point column/row; Width, Height) with radial K1..K3 and
    /// tangential P1, P2 distortion on normalized coordinates x = (col - Cx) / Fx, y = (row - Cy) / Fy:
    /// x' = x (1 + K1 r² + K2 r⁴ + K3 r⁶) + 2 P1 x y + P2 (r² + 2 x²), y' = y (1 + …) + P1 (r² + 2 y²) + 2 P2 x y.
    /// The .cal file holds one "Name value" per line (# starts a comment); missing coefficients are 0.</summary>
    public class HCamPar : IDisposable
    {
        static readonly string[] Names = { "Width", "Height", "Fx", "Fy", "Cx", "Cy", "K1", "K2", "K3", "P1", "P2" };
        double[] p = new double[Names.Length];
        public HCamPar() { }
        public void Dispose() { }

        double this[string name] => p[Array.IndexOf(Names, name)];

        public void ReadCamPar(string camParFile)
        {
            var v = new double[Names.Length];
            var seen = new HashSet<int>();
            foreach (var line in File.ReadAllLines(camParFile))
            {
                var t = line.Split('#')[0].Split(new[] { ' ', '\t', '=', ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0) continue;
                int i = Array.FindIndex(Names, n => n.Equals(t[0], StringComparison.OrdinalIgnoreCase));
                if (i < 0 || t.Length != 2) throw new InvalidDataException("stand-in ReadCamPar: bad line '" + line + "' in " + camParFile);
                v[i] = double.Parse(t[1], System.Globalization.CultureInfo.InvariantCulture);
                seen.Add(i);
            }
            if (Enumerable.Range(0, 6).Any(i => !seen.Contains(i))) throw new InvalidDataException("stand-in ReadCamPar: " + camParFile + " needs Width, Height, Fx, Fy, Cx, Cy");
            p = v;
        }

        /// <summary>The same camera with the distortion coefficients K1, K2, K3, P1, P2 (missing ones 0); the mode keeps focal length and principal point.</summary>
        public HCamPar ChangeRadialDistortionCamPar(string mode, HTuple distortionCoeffs)
        {
            var c = distortionCoeffs.DArr;
            var r = new HCamPar { p = (double[])p.Clone() };
            for (int i = 0; i < 5; i++) r.p[6 + i] = i < c.Length ? c[i] : 0;
            return r;
        }

        /// <summary>Map for MapImage: two "real" channels (source row, source column in this camera's image) per pixel of camParamOut's image.</summary>
        public HImage GenRadialDistortionMap(HCamPar camParamOut, string mapType)
        {
            if (camParamOut.p.Skip(6).Any(v => v != 0)) throw new NotSupportedException("stand-in GenRadialDistortionMap: the output camera must be distortion-free");
            using (var k = Intrinsics(this)) using (var kOut = Intrinsics(camParamOut))
            using (var d = Mat.FromArray(new[] { this["K1"], this["K2"], this["P1"], this["P2"], this["K3"] }))
            using (var r = new Mat())
            {
                var mapC = new Mat(); var mapR = new Mat();
                Cv2.InitUndistortRectifyMap(k, d, r, kOut, new Size((int)camParamOut["Width"], (int)camParamOut["Height"]), MatType.CV_32FC1, mapC, mapR);
                if (mapType == "nearest_neighbor") foreach (var m in new[] { mapC, mapR }) using (var t = new Mat()) { m.ConvertTo(t, MatType.CV_32S, 1, 0); t.ConvertTo(m, MatType.CV_32F); }
                return new HImage(new ImageItem(new[] { mapR, mapC }));
            }
        }

        static Mat Intrinsics(HCamPar c) => Mat.FromArray(new double[,] { { c["Fx"], 0, c["Cx"] }, { 0, c["Fy"], c["Cy"] }, { 0, 0, 1 } });
    }

    public partial class HImage
    {
        /// <summary>map_image: each output pixel takes the bilinear gray value at the (row, column) the map names; outside the image it is 0.</summary>
        public HImage MapImage(HImage map)
        {
            var mp = map.Img;
            return Of(Images.Select(g => new ImageItem(g.Channels.Select(ch =>
            {
                var dst = new Mat();
                Cv2.Remap(ch, dst, mp.Channels[1], mp.Channels[0], InterpolationFlags.Linear, BorderTypes.Constant, Scalar.All(0));
                return dst;
            }))));
        }
    }
}
