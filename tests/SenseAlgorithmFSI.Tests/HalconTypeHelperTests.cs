/*
 * Checks HalconTypeHelper's conversions between bytes and HImage, and its folder readers, on files
 * generated in fresh temp folders. Pixels must round-trip unchanged, files come back in name
 * order, and files of another type in the same folder are skipped.
 */
using HalconDotNet;
using OpenCvSharp;
using Sense.Algorithm.FSI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    public class HalconTypeHelperTests
    {
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [OpenCvFact]
        public void Bytes2HImage_AndBack_KeepsSizeAndPixels()
        {
            // The byte cast of i * 7 wraps through the byte range, so neighbouring pixels differ
            // and any shifted or transposed copy would not compare equal.
            byte[] data = Enumerable.Range(0, 40 * 30).Select(i => (byte)(i * 7)).ToArray();

            HImage image = HalconTypeHelper.Bytes2HImage(data, 40, 30);

            image.GetImageSize(out int width, out int height);
            Assert.Equal((40, 30), (width, height));
            Assert.Equal(data, HalconTypeHelper.HImage2Bytes(image));
            // An uninitialized HImage converts to null rather than to an empty array.
            Assert.Null(HalconTypeHelper.HImage2Bytes(new HImage()));
        }

        [OpenCvFact]
        public void ImageFolder_GivesListsOfImagesAndBytes_InFileOrder()
        {
            string dir = NewDir();
            var mats = new[] { 60, 200 }.Select(v => new Mat(30, 40, MatType.CV_8UC1, Scalar.All(v))).ToList();
            Cv2.Circle(mats[1], new Point(20, 15), 8, Scalar.All(10), -1);
            for (int i = 0; i < mats.Count; i++) Cv2.ImWrite(Path.Combine(dir, "img" + i + ".bmp"), mats[i]);
            // A non-image file in the same folder must not add an entry to either list.
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not an image");

            List<byte[]> bytes = HalconTypeHelper.ImagesFile2ListBytes(dir);
            HImage[] images = HalconTypeHelper.ImagesFile2HImages(dir);

            Assert.Equal(2, bytes.Count);
            for (int i = 0; i < mats.Count; i++)
            {
                mats[i].GetArray(out byte[] expected);
                Assert.Equal(expected, bytes[i]);
                Assert.Equal(expected, HalconTypeHelper.HImage2Bytes(images[i]));
            }
            // HImages2HImage is expected to join the two images into one object holding two.
            Assert.Equal(2, HalconTypeHelper.HImages2HImage(images).CountObj());
            // A folder that does not exist yields an empty list rather than an exception.
            Assert.Empty(HalconTypeHelper.ImagesFile2ListImage(Path.Combine(dir, "missing")));
        }

        [OpenCvFact]
        public void RegionFolder_ReadsOnlyTifRegions()
        {
            string dir = NewDir();
            var a = new HRegion(); a.GenRectangle1(5, 10, 14, 29);
            var b = new HRegion(); b.GenRectangle1(40, 50, 42, 52);
            a.WriteRegion(Path.Combine(dir, "region_1.tif"));
            b.WriteRegion(Path.Combine(dir, "region_2.tif"));
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not a region");

            List<HRegion> regions = HalconTypeHelper.RegionsFile2ListRegion(dir, ".tif");
            HObject all = HalconTypeHelper.RegionsFile2HObjects(dir);

            // Rectangle corners are inclusive: a spans 10 rows by 20 columns = 200 px and b spans
            // 3 by 3 = 9 px, listed in file-name order.
            Assert.Equal(new[] { 200.0, 9.0 }, regions.Select(r => r.Area.D));
            Assert.Equal(2, all.CountObj());
            regions[1].AreaCenter(out double row, out double column);
            // The centre of rows 40..42 and columns 50..52.
            Assert.Equal((41.0, 51.0), (row, column));
        }
    }
}
