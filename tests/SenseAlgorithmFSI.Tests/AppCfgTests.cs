/*
 * Round-trips product configurations through the process-wide AppCfg singleton, and checks its id
 * lookups, the shipped data folder and two deep-copy helpers. Each test instance captures
 * AppCfg.RootDir in a field when it is constructed and puts it back in Dispose, so the root a test
 * moves does not leak into later tests. Sharing the "AppCfg" collection keeps these tests from
 * running alongside other classes that move the same global root. The save test expects that
 * assigning RootDir gives an AppCfg.Instance that reads its configuration afresh from that root.
 */
using Newtonsoft.Json;
using Sense.Algorithm.FSI;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>AppCfg is a process-wide singleton: tests that move RootDir share this collection and restore it.</summary>
    [Collection("AppCfg")]
    public class AppCfgTests : IDisposable
    {
        const string LedType = "3a09fa8a-b688-8a1d-f4e2-ea5b339dd0cc";
        /// <summary>
        /// Read in the field initializer before any test body runs; xUnit builds a new instance for
        /// every test, so each test restores the root it found.
        /// </summary>
        readonly string oldRoot = AppCfg.RootDir;

        public void Dispose() => AppCfg.RootDir = oldRoot;

        /// <summary>
        /// TypeNameHandling.Auto writes type names where the runtime type differs from the declared
        /// one, so equal strings also prove the concrete measure-item types came back.
        /// </summary>
        static string Json(object o) => JsonConvert.SerializeObject(o, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });

        [Fact]
        public void SavedProduct_LoadsBackEqualInANewAppCfg()
        {
            // A fresh, empty temp root, so no product saved by another run can appear; the Empty
            // check confirms the configuration starts with no products.
            AppCfg.RootDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Assert.Empty(AppCfg.Instance.Cfg.products);

            // Values are set at each nesting level: die positions, region lists, and a point tool
            // holding two different measure-item types. This way the round trip covers all of
            // them.
            var p = new ProductInfo { id = "P1", DieNum = 1, DieRate = 0.2, DefinitionModel = { ModelRow = 5 }, DieTypeMatch = { AngleStart = -3 } };
            p.DiePositions.Add(new List<PositionInfo> { new PositionInfo { id = 1, ModelRow = 10.5 }, new PositionInfo { id = 2, SiteWidth = 40, FineMatchs = { MinScore = 60 } } });
            p.DieRegionInfos.Add(new List<RegionInfo> { new RegionInfo { ID = 0, RegionName = "pad", BrightGrayDelta = 12, RegionType = RegionType.屏蔽区域 } });
            var tool = new PointTools { Id = 7, Name = "圆" };
            tool.MeasureInfos.Add(new DiameterInfo { Id = 1, Radius1 = 33, DiaType = DiameterType.阈值分割区域 });
            tool.MeasureInfos.Add(new EdgeDistanceInfo { Id = 2, ValueUp = 9 });
            tool.ModelRow = 12;
            tool.MatchData = new MatchInfo { MinScore = 55 };
            p.PointInfos.Add(tool);
            AppCfg.Instance.Cfg.products.Add(p);
            Assert.True(AppCfg.Instance.SaveCfg(true));

            // Reassigning the same root is expected to make AppCfg.Instance reread the file just
            // saved; the NotSame check below proves the product was loaded from disk, not reused.
            AppCfg.RootDir = AppCfg.RootDir;
            ProductInfo loaded = AppCfg.Instance.Cfg.GetProduct("P1");

            Assert.NotSame(p, loaded);
            Assert.Equal(Json(p), Json(loaded));
            Assert.Equal(60, loaded.GetPos(2).FineMatchs.MinScore);
            Assert.Equal(-3, loaded.DieTypeMatch.AngleStart);
            // The measure item at index 1 is expected to report the MinScore of 55 given to its
            // tool's MatchData, and to keep that value across the reload.
            Assert.Equal(55, loaded.PointInfos[0].MeasureInfos[1].MatchData.MinScore);
            Assert.IsType<EdgeDistanceInfo>(loaded.PointInfos[0].MeasureInfos[1]);
        }

        [Fact]
        public void Lookups_PickEntriesById()
        {
            var p = new ProductInfo { id = "P1" };
            p.DiePositions.Add(new List<PositionInfo> { new PositionInfo { id = 1 }, new PositionInfo { id = 2 } });
            // In the second die the ids are in reverse order, and OffsetRow 8 sits on id 2 at
            // index 0. GetPos(2, 1) can only return it by matching the id within die list 1.
            p.DiePositions.Add(new List<PositionInfo> { new PositionInfo { id = 2, OffsetRow = 8 }, new PositionInfo { id = 1 } });
            // IDs are out of order here as well: GetRegion(0, index: 0) must return "a", which is
            // the entry at position 1 carrying ID 0.
            p.DieRegionInfos.Add(new List<RegionInfo> { new RegionInfo { ID = 1, RegionName = "b" }, new RegionInfo { ID = 0, RegionName = "a" } });
            p.PointInfos.Add(new PointTools { Id = 4, Name = "x" });
            var cfg = new AlgorithmCfg { products = { p } };

            Assert.Same(p, cfg.GetProduct("P1"));
            Assert.Null(cfg.GetProduct("unknown"));
            Assert.Equal(8, p.GetPos(2, 1).OffsetRow);
            Assert.Equal("a", p.GetRegion(0, index: 0).RegionName);
            Assert.Equal("x", p.GetPointInfo(4).Name);
            Assert.Null(p.GetPointInfo(5));
        }

        [Fact]
        public void ShippedData_HoldsTheLedTypeProduct()
        {
            // Relative root: it resolves against the test run's working directory, where the
            // shipped data folder is expected to be.
            AppCfg.RootDir = "data";

            ProductInfo p = AppCfg.Instance.Cfg.GetProduct(LedType);

            Assert.Equal(1, p.DieNum);
            Assert.Equal(0.15, p.DieRate);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, p.DiePositions[0].Select(x => x.id));
            Assert.Empty(p.DieRegionInfos[0]);
            Assert.True(RegionSegment.Init(LedType));
            Assert.True(new MatchTool().InitProduct(LedType));
            Assert.False(new InspectDefect().Init(LedType, 4, out string msg)); // the product is found; its die image is not taught yet
            Assert.Contains("完整Die图片不存在", msg);
        }

        [Fact]
        public void DeepCopies_AreIndependentOfTheOriginal()
        {
            var pos = new PositionInfo { id = 3, FineMatchs = { MinScore = 60 } };
            int fired = 0;
            // Counts change notifications on the original's nested FineMatchs; if a copy shared
            // that instance, editing the copy would raise it.
            pos.FineMatchs.PropertyChanged += (s, e) => fired++;

            // Both the reflection copy and the XML-serializer copy are checked the same way: each
            // must carry the original values, then be edited without changing pos.
            foreach (var copy in new[] { DeepCopyHelper.DeepCopyWithReflection(pos), DeepCopyHelper.DeepCopyWithXmlSerializer(pos) })
            {
                Assert.Equal(60, copy.FineMatchs.MinScore);
                copy.id = 4;
                copy.FineMatchs.MinScore = 90;
            }

            Assert.Equal(3, pos.id);
            Assert.Equal(60, pos.FineMatchs.MinScore);
            Assert.Equal(0, fired);
        }
    }
}
