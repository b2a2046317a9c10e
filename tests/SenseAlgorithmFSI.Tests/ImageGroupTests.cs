/*
 * Checks how ImageGroup sorts bmp die images named W_x_y_site into groups and copies them into
 * numbered folders. The files sit in fresh temp folders and each file's content is its own name,
 * so a copy can be traced back to its source.
 */
using Sense.Algorithm.FSI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    public class ImageGroupTests
    {
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static void Touch(string dir, params string[] names)
        {
            // The content is the name itself, so a copied file can be checked to be the one
            // expected.
            foreach (var n in names) File.WriteAllText(Path.Combine(dir, n + ".bmp"), n);
        }

        [Fact]
        public void Group040Die_KeepsOddDiesGroupedBySite_AndCopyBmpImagesCopiesEachGroup()
        {
            string src = NewDir(), dst = NewDir();
            // Expected result: the site-1 images at x = -1 and x = 1 form group 0, W_1_2_2 alone
            // forms group 1, and W_2_2_1 and W_3_3_2 are left out.
            Touch(src, "W_1_2_1", "W_1_2_2", "W_2_2_1", "W_-1_2_1", "W_3_3_2");
            var group = new ImageGroup();

            var groups = group.Group040Die(src);

            Assert.Equal(2, groups.Count);
            // Sorted ordinally, because the order inside a group is not part of what is checked.
            Assert.Equal(new[] { "W_-1_2_1.bmp", "W_1_2_1.bmp" }, groups[0].Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(new[] { "W_1_2_2.bmp" }, groups[1].Select(Path.GetFileName));

            // Each copy mode writes into its own folder, and every mode must put group i in a
            // subfolder named i.
            foreach (int mode in new[] { 0, 1, 2 })
            {
                string to = Path.Combine(dst, mode.ToString());
                group.CopyBmpImages(groups, to, mode);
                Assert.Equal("W_1_2_2", File.ReadAllText(Path.Combine(to, "1", "W_1_2_2.bmp")));
                Assert.Equal(2, Directory.GetFiles(Path.Combine(to, "0")).Length);
            }
        }

        [Fact]
        public void CopyWafer_SelectsTheCentreDiesOfEachDieType()
        {
            string src = NewDir(), dst = NewDir();
            // A 4 x 3 grid of site-1 dies: x runs 0..3 and y runs 0..2.
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 3; y++)
                    Touch(src, $"W_{x}_{y}_1");

            // Die types form one row by two columns; one die per type is expected, at y = 1, with
            // x = 0 in folder 0 and x = 1 in folder 1.
            new ImageGroup().CopyWafer(src, dst, 1, taskNum: 2, dieTypeRowNum: 1, dieTypeColNum: 2, siteNum: 1, zeroDieX: 0, zeroDieY: 0);

            Assert.Equal(new[] { "W_0_1_1.bmp" }, Directory.GetFiles(Path.Combine(dst, "0")).Select(Path.GetFileName));
            Assert.Equal(new[] { "W_1_1_1.bmp" }, Directory.GetFiles(Path.Combine(dst, "1")).Select(Path.GetFileName));

            // a part wafer in a folder named with '_', die types repeating every 4 rows: the rows either side of the zero die are types 3 and 1, types 0 and 2 have no dies
            string part = Path.Combine(NewDir(), "wafer_1"), to = NewDir();
            Directory.CreateDirectory(part);
            Touch(part, "W_0_1_1", "W_0_3_1");
            // Folder "0" must exist, since GetFiles would throw otherwise; so a type with no dies
            // is still given an empty folder.
            new ImageGroup().CopyWafer(part, to, 1, dieTypeRowNum: 4, dieTypeColNum: 1, siteNum: 1, zeroDieX: 0, zeroDieY: 2);
            Assert.Equal(new[] { "W_0_1_1.bmp" }, Directory.GetFiles(Path.Combine(to, "3")).Select(Path.GetFileName));
            Assert.Equal(new[] { "W_0_3_1.bmp" }, Directory.GetFiles(Path.Combine(to, "1")).Select(Path.GetFileName));
            Assert.Empty(Directory.GetFiles(Path.Combine(to, "0")));
        }
    }
}
