/*
 * Checks that Definition scores sharpness. A synthetic scene blurred with a Gaussian must score
 * under half of its sharp original and still above zero, and the by-region mode must fail with a
 * zero score on an image with no region model.
 */
using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    public class DefinitionTests
    {
        /// <summary>
        /// Scores the whole frame from raw bytes; GetArray yields row-major pixels, so the width
        /// passed is Cols and the height is Rows.
        /// </summary>
        static double Score(Mat m)
        {
            m.GetArray(out byte[] data);
            Assert.True(new Definition().CalDefinition(data, m.Cols, m.Rows, out double definition, byRegion: false));
            return definition;
        }

        [OpenCvFact]
        public void CalDefinition_WholeImage_BlurredImageScoresLowerThanSharpOne()
        {
            using (var sharp = new Mat(120, 160, MatType.CV_8UC1, Scalar.All(30)))
            using (var blurred = new Mat())
            {
                Cv2.Rectangle(sharp, new Rect(30, 20, 60, 50), Scalar.All(220), -1);
                Cv2.Circle(sharp, new Point(120, 80), 25, Scalar.All(150), -1);
                Cv2.GaussianBlur(sharp, blurred, new Size(0, 0), 3);

                double s = Score(sharp), b = Score(blurred);

                Assert.True(s > 2 * b, $"sharp {s}, blurred {b}");
                Assert.True(b > 0);
            }
        }

        [OpenCvFact]
        public void CalDefinition_ByRegionWithoutModel_FailsWithZero()
        {
            // A blank 64 x 48 byte image: in by-region mode the call is expected to return false
            // and set the out score to 0.
            var image = new HImage("byte", 64, 48);

            Assert.False(new Definition().CalDefinition(image, out double definition, byRegion: true));
            Assert.Equal(0, definition);
        }
    }
}
