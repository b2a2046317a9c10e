/*
 * Picks wafer die images (.bmp) and copies them into numbered subfolders. The file names are
 * underscore-separated: field 1 is die X, field 2 is die Y and field 3 is a site number. CopyWafer
 * lists a source folder and GroupWaferByDieType buckets the files by their place in a repeating
 * column/row pattern. SelectDies then takes a block near the centre of each bucket, and parallel
 * tasks copy it; CopyWafer waits for all of them before returning. CopyBmpImages copies
 * already-grouped lists, such as those from Group040Die, the same way. Every copy skips
 * destination files that already exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OpenCvSharp;
using System.Threading.Tasks;

namespace Sense.Algorithm.FSI
{
    public class ImageGroup
    {
        /// <summary>
        /// 按die_type组分组
        /// </summary>
        private List<List<string>> GroupWaferByDieType(List<string> waferFiles, int dieTypeRowNum, int dieTypeColNum, int zeroDieX, int zeroDieY)
        {

            // One bucket is created per die type before any file is read, so indexing by
            // dieTypeIndex always hits an existing list. Types with no files remain as empty
            // lists, which keeps the count at dieTypeRowNum * dieTypeColNum.
            List<List<string>> groupFiles = new List<List<string>>();

            int dieTypeNum = dieTypeRowNum * dieTypeColNum;
            // 分组
            for (var i = 0; i < dieTypeNum; i++)
            {
                groupFiles.Add(new List<string>());
            }

            int dieTypeIndex = 0;
            foreach (var dieFile in waferFiles)
            {
                // A name with fewer than three fields, or with a non-numeric X or Y, throws here.
                int dieX = Convert.ToInt32(Path.GetFileName(dieFile).Split('_')[1]);
                int dieY = Convert.ToInt32(Path.GetFileName(dieFile).Split('_')[2]);

                // The offset from the zero die wraps into the pattern, also on its negative side,
                // so the die types repeat every dieTypeColNum columns and dieTypeRowNum rows.
                int dieTypeX = ((dieX - zeroDieX) % dieTypeColNum + dieTypeColNum) % dieTypeColNum;
                int dieTypeY = ((dieY - zeroDieY) % dieTypeRowNum + dieTypeRowNum) % dieTypeRowNum;
                // With the defaults (2 columns, 4 rows, zero die at X 24, Y 73), die X 27, Y 70
                // gives 3 mod 2 = 1 and -3 mod 4 = 1, so index 1 * 4 + 1 = 5. Indices run from 0
                // to dieTypeNum - 1.
                dieTypeIndex = dieTypeX * dieTypeRowNum + dieTypeY;
                groupFiles[dieTypeIndex].Add(dieFile);
            }

            // The list index is the die-type number that CopyWafer uses as the folder name.
            return groupFiles;
        }

        /// <summary>
        /// 按照分组选择中心dies
        /// </summary>
        private List<string> SelectDies(List<List<string>> groupsFiles, int dieTypeIndex, int selectedDieNum, int dieTypeRowNum, int dieTypeColNum, int siteNum)
        {
            List<string> selectedFiles = new List<string>();

            List<string> currentGroupFiles = groupsFiles[dieTypeIndex];
            // A die type with no files (a small or partial wafer) selects nothing.
            if (currentGroupFiles.Count == 0) return selectedFiles;
            // X and Y are parsed from the same fields as in GroupWaferByDieType.
            List<int> allDiesXs = currentGroupFiles.Select(f => Convert.ToInt32(Path.GetFileName(f).Split('_')[1])).ToList();
            List<int> allDiesYs = currentGroupFiles.Select(f => Convert.ToInt32(Path.GetFileName(f).Split('_')[2])).ToList();

            // The centre is the midpoint of the group's bounding box, with integer division
            // truncating. For example, X from 20 to 29 gives 24.
            int dieCenterX = Convert.ToInt32((allDiesXs.Max() + allDiesXs.Min()) / 2);
            int dieCenterY = Convert.ToInt32((allDiesYs.Max() + allDiesYs.Min()) / 2);

            // Half the square root is rounded up for X and down for Y. For selectedDieNum 9 this
            // gives 1.5, so offsetX 2 and offsetY 1.
            int offsetX = Convert.ToInt32(Math.Ceiling(Math.Sqrt(selectedDieNum) / 2));
            int offsetY = Convert.ToInt32(Math.Floor(Math.Sqrt(selectedDieNum) / 2));

            // The window is centre ± offset times the pattern stride, since dies of one type sit
            // that far apart. With 9 and the defaults, X spans ±4 columns and Y ±4 rows.
            List<string> filteredDieFiles = currentGroupFiles.Where(f => Convert.ToInt32(Path.GetFileName(f).Split('_')[1]) >= dieCenterX - offsetX * dieTypeColNum
            && Convert.ToInt32(Path.GetFileName(f).Split('_')[1]) <= dieCenterX + offsetX * dieTypeColNum
            && Convert.ToInt32(Path.GetFileName(f).Split('_')[2]) >= dieCenterY - offsetY * dieTypeRowNum
            && Convert.ToInt32(Path.GetFileName(f).Split('_')[2]) <= dieCenterY + offsetY * dieTypeRowNum).Select(f => f).ToList();

            // Sorting by X, then Y, then site keeps each die's images adjacent. Taking a prefix
            // therefore takes whole dies, starting with the lowest X.
            List<string> sortedFilteredFiles = filteredDieFiles.OrderBy(f => Convert.ToInt32(Path.GetFileName(f).Split('_')[1])).ThenBy(f => Convert.ToInt32(Path.GetFileName(f).Split('_')[2])).ThenBy(f => Convert.ToInt32(Path.GetFileNameWithoutExtension(f).Split('_')[3])).ToList();

            // The cut is selectedDieNum * siteNum images, for example 9 * 4 = 36. If the window
            // holds fewer, all of its files are kept.
            if (selectedDieNum * siteNum <= sortedFilteredFiles.Count)
            {
                for (var i = 0; i < selectedDieNum * siteNum; i++)
                {
                    selectedFiles.Add(sortedFilteredFiles[i]);
                }
            }
            else
            {
                selectedFiles = sortedFilteredFiles;
            }

            return selectedFiles;

        }

        /// <summary>
        /// 拷贝图片
        /// </summary>
        public void CopyWafer(string sourceDir, string destDir, int selectedNum,
                              int taskNum = 16, int dieTypeRowNum = 4, int dieTypeColNum = 2, int siteNum = 4, int zeroDieX = 24, int zeroDieY = 73)
        {

            // Only .bmp files directly in sourceDir are listed, without subfolders.
            var files = Directory.GetFiles(sourceDir, "*.bmp").ToList();

            // 分组
            List<List<string>> groupedFiles = GroupWaferByDieType(files, dieTypeRowNum, dieTypeColNum, zeroDieX, zeroDieY);
            int dieTypeNum = groupedFiles.Count;

            List<Task> copyTasks = new List<Task>();
            // 每个dies分开拷贝
            for (var i = 0; i < dieTypeNum; i++)
            {
                // 每个die_type创建文件夹
                string destDiePath = Path.Combine(destDir, i.ToString());
                // A folder is made for every die type, even one whose group selects nothing.
                if (!Directory.Exists(destDiePath)) Directory.CreateDirectory(destDiePath);

                List<string> selectedFiles = SelectDies(groupedFiles, i, selectedNum, dieTypeRowNum, dieTypeColNum, siteNum);

                // The task budget is split across die types with at least one task each. The
                // defaults give 16 / 8 = 2 tasks per type.
                int eachTaskNum = Math.Max(1, taskNum / dieTypeNum);
                // Chunks are rounded up so that every file lands in some chunk. For example, 3
                // files over 2 tasks gives chunks of 2 and 1. An empty selection gives a size of
                // 0, and those tasks copy nothing.
                int eachTaskFileNum = (int)Math.Ceiling((double)selectedFiles.Count / eachTaskNum);
                for (var j = 0; j < eachTaskNum; j++)
                {
                    List<string> taskFiles = selectedFiles.Skip(j * eachTaskFileNum).Take(eachTaskFileNum).ToList();

                    // taskFiles and destDiePath are declared inside the loop body, so each task
                    // captures its own values.
                    Task copyTask = Task.Factory.StartNew(() =>
                    {
                        foreach (var sourceFilePath in taskFiles)
                        {
                            string fileName = Path.GetFileName(sourceFilePath);
                            string destFilePath = Path.Combine(destDiePath, fileName);
                            if (!File.Exists(destFilePath))
                            {
                                File.Copy(sourceFilePath, destFilePath);
                            }
                        }
                    });

                    copyTasks.Add(copyTask);
                }
            }
            // Blocks until every copy finishes; an exception in any task is rethrown here as an
            // AggregateException.
            Task.WaitAll(copyTasks.ToArray());
        }

        /// <summary>
        /// One task is started per inner list, writing to a subfolder named by that list's index.
        /// copyMode selects the copy method: 0 is the stream copy, 1 is File.Copy and 2 is the
        /// buffered copy. Any other value copies nothing.
        /// </summary>
        public void CopyBmpImages(List<List<string>> imagesPath, string destinationFolderPath, int copyMode)
        {
            List<Task> copyTasks = new List<Task>();
            for (var i = 0; i < imagesPath.Count; i++)
            {
                string destDiePath = Path.Combine(destinationFolderPath, i.ToString());
                if (!Directory.Exists(destDiePath))
                {
                    Directory.CreateDirectory(destDiePath);
                }

                List<string> taskFiles = imagesPath[i];

                // taskFiles and destDiePath are per-iteration locals, so each task captures its
                // own list and folder.
                Task copyTask = Task.Factory.StartNew(() =>
                {
                    foreach (var sourceFilePath in taskFiles)
                    {
                        string fileName = Path.GetFileName(sourceFilePath);
                        string destFilePath = Path.Combine(destDiePath, fileName);
                        if (!File.Exists(destFilePath))
                        {
                            switch (copyMode)
                            {
                                case 0:
                                    Task task = CopyFileAsync(sourceFilePath, destFilePath);
                                    // Waiting here finishes each async copy before the worker
                                    // moves on to the next file.
                                    Task.WaitAll(task);
                                    break;
                                case 1:
                                    File.Copy(sourceFilePath, destFilePath);
                                    break;
                                case 2:
                                    int bufferSize = 12 * 1024 * 1024;
                                    CopyFileUsingFileStream(sourceFilePath, destFilePath, bufferSize);
                                    break;
                            }
                        }
                    }
                });
                copyTasks.Add(copyTask);
            }

            Task.WaitAll(copyTasks.ToArray());
        }

        public async Task CopyFileAsync(string sourceFilePath, string destFilePath)
        {
            // File.Create overwrites any existing destination. The using blocks close both streams
            // after the await completes.
            using (var SourceStream = File.Open(sourceFilePath, FileMode.Open, FileAccess.Read))
            {
                using (var DestinationStream = File.Create(destFilePath))
                {
                    await SourceStream.CopyToAsync(DestinationStream);
                }
            }
        }

        public void CopyFileUsingFileStream(string sourceFilePath, string destFilePath, int bufferSize)
        {
            using (var source = new FileStream(sourceFilePath, FileMode.Open))
            {
                using (var dest = new FileStream(destFilePath, FileMode.Create))
                {
                    // A new buffer is allocated on each call. The loop writes only bytesRead, so a
                    // short final read is not padded, and it stops when Read returns 0 at end of
                    // stream.
                    byte[] buffer = new byte[bufferSize];
                    int bytesRead;

                    while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        dest.Write(buffer, 0, bytesRead);
                    }
                }
            }

        }


        /// <summary>
        /// Every underscore field is parsed with int.Parse, so any non-numeric field throws. Output
        /// names are rebuilt from the parsed numbers in the first file's folder with a .bmp
        /// extension, so "0_05_3_1" comes back as "0_5_3_1". Empty input returns an empty list.
        /// </summary>
        private List<string> GroupDieOrderSite(List<string> disOrderFiles)
        {
            List<string> orderFiles = new List<string>();
            if (disOrderFiles.Count > 0)
            {
                string destPath = Path.GetDirectoryName(disOrderFiles[0]);

                List<List<int>> dieInfos = new List<List<int>>();
                for (var i = 0; i < disOrderFiles.Count; i++)
                {
                    var imagesName = Path.GetFileNameWithoutExtension(disOrderFiles[i]);
                    var numStrings = imagesName.Split('_');
                    var dieInfo = Array.ConvertAll(numStrings, p => int.Parse(p)).ToList<int>();

                    dieInfos.Add(dieInfo);
                }

                // The nested sort-and-group by X, then Y, then site yields files ordered by X, Y
                // and site.
                var waferGroups = dieInfos.OrderBy(row => row[1]).ToList().GroupBy(row => row[1]).ToList();
                var xGrouped = waferGroups.Select(x => x.ToList().OrderBy(row => row[2]).ToList().GroupBy(row => row[2]).ToList());
                var yGrouped = xGrouped.Select(x => x.Select(y => y.ToList().OrderBy(row => row[3]).ToList()));

                foreach (var i in yGrouped)
                {
                    foreach (var j in i)
                    {
                        foreach (var k in j)
                        {
                            var str = string.Join("_", k);
                            orderFiles.Add(Path.Combine(destPath, str + ".bmp"));
                        }
                    }
                }
            }

            return orderFiles;
        }


        private List<string> OrderWafer(List<string> disOrderFiles)
        {
            // Y is read from the name without its extension, so a name with only three fields
            // still parses.
            List<string> orderFiles = disOrderFiles.OrderBy(x => Convert.ToInt32(Path.GetFileName(x).Split('_')[1]))
                .ThenBy(x => Convert.ToInt32(Path.GetFileNameWithoutExtension(x).Split('_')[2])).ToList();

            return orderFiles;
        }

        /// <summary>
        /// 按照040需求进行分组，同时按xy行列排序
        /// </summary>
        public List<List<string>> Group040Die(string waferPath)
        {
            List<List<string>> groupedDies = new List<List<string>>();

            var allImages = Directory.GetFiles(waferPath, "*.bmp").ToList();
            // Keeps only dies whose X + Y is odd. Abs makes negative sums work too: X 3 and Y -6
            // give |−3| % 2 = 1.
            var skippedFiles = allImages.Where(x => Math.Abs(Convert.ToInt32(Path.GetFileName(x).Split('_')[1]) + Convert.ToInt32(Path.GetFileName(x).Split('_')[2])) % 2 == 1).Select(x => x).ToList();
            // Groups by site (field 3) in ascending order, so index i is the i-th smallest site.
            // Sites 1 to 4 become indices 0 to 3. Within a group, files keep the order that
            // Directory.GetFiles returned.
            groupedDies = skippedFiles.GroupBy(x => Convert.ToInt32(Path.GetFileNameWithoutExtension(x).Split('_')[3])).ToList().OrderBy(x => x.Key).Select(x => x.ToList()).ToList();

            return groupedDies;
        }


    }
}
