// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: HMisc, HSystem, HDevDisposeHelper.
using System.Diagnostics;
using System.IO;

namespace HalconDotNet
{
    public static class HMisc
    {
        public static double DistancePp(double row1, double column1, double row2, double column2) =>
            Math.Sqrt((row1 - row2) * (row1 - row2) + (column1 - column2) * (column1 - column2));

        /// <summary>distance_sl: minimum and maximum distance between two line segments.</summary>
        public static void DistanceSl(double rowA1, double columnA1, double rowA2, double columnA2, double rowB1, double columnB1, double rowB2, double columnB2,
            out double distanceMin, out double distanceMax)
        {
            double Ps(double pr, double pc, double r1, double c1, double r2, double c2)
            {
                double dr = r2 - r1, dc = c2 - c1, l = dr * dr + dc * dc;
                double t = l == 0 ? 0 : Math.Max(0, Math.Min(1, ((pr - r1) * dr + (pc - c1) * dc) / l));
                return DistancePp(pr, pc, r1 + t * dr, c1 + t * dc);
            }
            double Cross(double r1, double c1, double r2, double c2, double r3, double c3) => (r2 - r1) * (c3 - c1) - (c2 - c1) * (r3 - r1);
            bool intersect = Cross(rowA1, columnA1, rowA2, columnA2, rowB1, columnB1) * Cross(rowA1, columnA1, rowA2, columnA2, rowB2, columnB2) <= 0
                          && Cross(rowB1, columnB1, rowB2, columnB2, rowA1, columnA1) * Cross(rowB1, columnB1, rowB2, columnB2, rowA2, columnA2) <= 0;
            distanceMin = intersect ? 0 : new[] { Ps(rowA1, columnA1, rowB1, columnB1, rowB2, columnB2), Ps(rowA2, columnA2, rowB1, columnB1, rowB2, columnB2),
                Ps(rowB1, columnB1, rowA1, columnA1, rowA2, columnA2), Ps(rowB2, columnB2, rowA1, columnA1, rowA2, columnA2) }.Min();
            distanceMax = new[] { Ps(rowA1, columnA1, rowB1, columnB1, rowB2, columnB2), Ps(rowA2, columnA2, rowB1, columnB1, rowB2, columnB2),
                Ps(rowB1, columnB1, rowA1, columnA1, rowA2, columnA2), Ps(rowB2, columnB2, rowA1, columnA1, rowA2, columnA2) }.Max();
        }

        /// <summary>list_files: full paths of the entries of a directory; options "files", "directories", "recursive".</summary>
        public static HTuple ListFiles(string directory, HTuple options)
        {
            var o = options.ToSArr();
            var so = o.Contains("recursive") ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            var r = new List<string>();
            if (!o.Contains("directories") || o.Contains("files")) r.AddRange(Directory.GetFiles(directory, "*", so));
            if (o.Contains("directories")) r.AddRange(Directory.GetDirectories(directory, "*", so).Select(d => d + Path.DirectorySeparatorChar));
            r.Sort(StringComparer.Ordinal);
            return new HTuple(r.ToArray());
        }

        public static HTuple ReadTuple(string fileName) => HTuple.ReadTuple(fileName);
    }

    public static class HSystem
    {
        static readonly Stopwatch Clock = Stopwatch.StartNew();
        public static double CountSeconds() => Clock.Elapsed.TotalSeconds;
    }

    /// <summary>Scope helper of exported procedures; nothing to release in the stand-in.</summary>
    public class HDevDisposeHelper : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>Base of handle classes (models, measures).</summary>
    public class HHandle : IDisposable
    {
        /// <summary>
        /// Empty in this stub, so disposing frees nothing, whereas HALCON's HHandle.Dispose
        /// releases the handle and the tool behind it.
        /// </summary>
        public virtual void Dispose() { }
    }
}
