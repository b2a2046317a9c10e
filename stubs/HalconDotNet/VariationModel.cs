// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: variation model for golden-sample comparison.
using System.IO;
using OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>
    /// Golden sample from several aligned images: per-pixel mean and standard deviation (CV_64F sums while training).
    /// Prepared, it holds upper = mean + max(abs, var * dev) and lower = mean - max(abs, var * dev), as byte images.
    /// File: "SVAM1", width, height, image count, then the mean and deviation pixels as float32 rows.
    /// </summary>
    public class HVariationModel : HHandle
    {
        const string Magic = "SVAM1";
        int width, height, count;
        Mat sum, sumSq, mean, dev, lower, upper;

        public HVariationModel() { }
        /// <summary>create_variation_model: width, height, pixel type ("byte"), mode ("standard").</summary>
        public HVariationModel(int width, int height, string type, string mode)
        {
            if (type != "byte" || mode != "standard") throw new NotSupportedException("stand-in variation model: type byte, mode standard only");
            Dispose();
            this.width = width; this.height = height;
            sum = new Mat(height, width, MatType.CV_64FC1, Scalar.All(0));
            sumSq = new Mat(height, width, MatType.CV_64FC1, Scalar.All(0));
        }

        /// <summary>Adds every image of the tuple (first channel, full size) to the training data.</summary>
        public void TrainVariationModel(HImage images)
        {
            if (sum == null) throw new InvalidOperationException("stand-in TrainVariationModel: model not created for training");
            foreach (var g in images.Images)
            {
                if (g.Width != width || g.Height != height) throw new ArgumentException($"stand-in TrainVariationModel: image {g.Width}x{g.Height}, model {width}x{height}");
                using (var d = new Mat())
                {
                    g.Channels[0].ConvertTo(d, MatType.CV_64F);
                    Cv2.Add(sum, d, sum);
                    Cv2.AccumulateSquare(d, sumSq, null);
                }
                count++;
            }
            Release(ref mean); Release(ref dev);
        }

        /// <summary>Mean and deviation of the training data (computed once after training).</summary>
        void Stats()
        {
            if (mean != null) return;
            if (count == 0) throw new InvalidOperationException("stand-in variation model: no training image");
            using (var m = new Mat())
            using (var v = new Mat())
            {
                sum.ConvertTo(m, MatType.CV_64F, 1.0 / count);
                sumSq.ConvertTo(v, MatType.CV_64F, 1.0 / count);
                using (var m2 = m.Mul(m).ToMat()) Cv2.Subtract(v, m2, v);
                Cv2.Max(v, 0, v);
                Cv2.Sqrt(v, v);
                mean = new Mat(); dev = new Mat();
                m.ConvertTo(mean, MatType.CV_32F); v.ConvertTo(dev, MatType.CV_32F);
            }
        }

        public void WriteVariationModel(string fileName)
        {
            Stats();
            using (var w = new BinaryWriter(File.Create(fileName)))
            {
                w.Write(Magic); w.Write(width); w.Write(height); w.Write(count);
                foreach (var m in new[] { mean, dev })
                {
                    m.GetArray(out float[] px);
                    foreach (float f in px) w.Write(f);
                }
            }
        }

        public void ReadVariationModel(string fileName)
        {
            using (var r = new BinaryReader(File.OpenRead(fileName)))
            {
                if (r.ReadString() != Magic) throw new IOException("stand-in ReadVariationModel: not a variation model file: " + fileName);
                Dispose();
                width = r.ReadInt32(); height = r.ReadInt32(); count = r.ReadInt32();
                Mat Plane()
                {
                    var px = new float[width * height];
                    for (int i = 0; i < px.Length; i++) px[i] = r.ReadSingle();
                    var m = new Mat(height, width, MatType.CV_32FC1);
                    m.SetArray(px);
                    return m;
                }
                mean = Plane(); dev = Plane();
            }
        }

        /// <summary>prepare_variation_model: absThreshold / varThreshold hold (bright, dark) or one value for both.</summary>
        public void PrepareVariationModel(HTuple absThreshold, HTuple varThreshold)
        {
            Stats();
            double V(HTuple t, int i) => t[t.Length > i ? i : 0].D;
            // a pixel is a defect when strictly brighter than upper / darker than lower: upper rounded down, lower up
            Mat Bound(int i, int sign)
            {
                using (var b = new Mat())
                {
                    dev.ConvertTo(b, MatType.CV_32F, V(varThreshold, i));
                    Cv2.Max(b, V(absThreshold, i), b);
                    Cv2.ScaleAdd(b, sign, mean, b);
                    var o = new Mat();
                    b.ConvertTo(o, MatType.CV_8U, 1, -sign * 0.4999);
                    return o;
                }
            }
            Release(ref upper); Release(ref lower);
            upper = Bound(0, 1); lower = Bound(1, -1);
        }

        /// <summary>Returns the lower threshold image, the upper one as out.</summary>
        public HImage GetThreshImagesVariationModel(out HImage maxImage)
        {
            if (upper == null) throw new InvalidOperationException("stand-in GetThreshImagesVariationModel: model not prepared");
            maxImage = new HImage(new ImageItem(new[] { upper.Clone() }));
            return new HImage(new ImageItem(new[] { lower.Clone() }));
        }

        /// <summary>Returns the ideal (mean) image as byte, the variation (deviation) image as real.</summary>
        public HImage GetVariationModel(out HImage varImage)
        {
            Stats();
            varImage = new HImage(new ImageItem(new[] { dev.Clone() }));
            var b = new Mat();
            mean.ConvertTo(b, MatType.CV_8U);
            return new HImage(new ImageItem(new[] { b }));
        }

        static void Release(ref Mat m) { m?.Dispose(); m = null; }

        public override void Dispose()
        {
            Release(ref sum); Release(ref sumSq); Release(ref mean); Release(ref dev); Release(ref lower); Release(ref upper);
            count = 0;
        }
    }
}
