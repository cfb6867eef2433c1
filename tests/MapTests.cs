/*
 * Drives the host's coords and map jobs and checks their printed traces. Coords clears the
 * equipment-coordinate cache, can seed it with a version file and a data table, and then runs the
 * coords job, so each test starts from a known cache. MapRun writes a temporary role file that
 * places the character on a map of a given size in cells. Every run goes through Run, which also
 * fails the test when the engine logged any error. Two tests change state other tests rely on, a
 * server tile and the static base address, and put it back in finally blocks.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class MapTests
    {
        static readonly string EquipCache = config.APP_Path + "/cache/xml/EquipInside/";

        static string Run(params string[] args)
        {
            string output = Host.Run(args);
            // A run that exits with code 0 still fails here if the engine logged an error.
            Assert.Empty(UnityEngine.Player.Errors);
            return output;
        }

        static string Coords(string ver, string data, params string[] args)
        {
            // Deleting first means a null version leaves no cache at all, which forces a download;
            // otherwise both files are written, and the job reads the table as "id#x#y" entries
            // split by ';'.
            if (Directory.Exists(EquipCache)) Directory.Delete(EquipCache, true);
            if (ver != null)
            {
                Directory.CreateDirectory(EquipCache);
                File.WriteAllText(EquipCache + "EquipInsideVer.xml", ver);
                File.WriteAllText(EquipCache + "EquipInside.xml", data);
            }
            // The job name goes first, then any extra arguments unchanged.
            string[] all = new string[args.Length + 1];
            all[0] = "coords";
            args.CopyTo(all, 1);
            return Run(all);
        }

        [Fact]
        public void CoordsDownloadAndCacheTheTable()
        {
            string output = Coords(null, null);
            Assert.Contains("fetched res/data/xml/EquipInside/EquipInside.xml", output);
            // "1001#35#-20" near the start wins over a later "1001#0#0".
            Assert.Contains("1001=(35.0, -20.0) 2001=(12.0, 6.0) 1002=(40.0, -18.0)", output);
            Assert.Contains("cache EquipInsideVer.xml: \"1\"", output);
        }

        [Fact]
        public void CoordsCacheIsReadUnlessTheServerVersionIsNewer()
        {
            // The server's version is 1.
            Assert.Contains("coordinates: 7=(1.0, 1.0)", Coords("1", "7#1#1"));
            // Cache version 0 is older than the server's 1, so the cached "7#1#1" is ignored and
            // the downloaded table, with 1001, is used instead.
            Assert.Contains("coordinates: 1001=(35.0, -20.0)", Coords("0", "7#1#1"));
        }

        [Fact]
        public void CoordsRetryFiveSecondsAfterAFailedDownload()
        {
            // With the extra argument the first fetch goes to the res/down path and fails; the
            // retry about five seconds later starts again from the version file.
            string output = Coords(null, null, "1");
            Assert.Contains("t=0.04 fetched res/down/data/xml/EquipInside/EquipInside.xml (failed)", output);
            Assert.Contains("t=5.06 fetched res/data/xml/EquipInside/EquipInsideVer.xml\n", output);
            Assert.Contains("coordinates: 1001=(35.0, -20.0)", output);
            // Nothing is stamped between the failure and the retry.
            Assert.DoesNotContain("t=4", output);
        }

        [Fact]
        public void CoordsSkipShortEntriesAndCacheNothingOfAFailedDownload()
        {
            // What follows a last ';' is no entry, in the cache or downloaded.
            Assert.Contains("coordinates: 7=(1.0, 1.0)\n", Coords("1", "7#1#1;\n"));
            string res = Path.Combine(Path.GetTempPath(), "coords-res");
            string dir = res + "/data/xml/EquipInside/";
            if (Directory.Exists(res)) Directory.Delete(res, true);
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "EquipInsideVer.xml", "1");
            // The base address is static, so it is saved here and restored in finally; otherwise
            // later tests would fetch from this temporary tree.
            string url = StaticData.MAINURL;
            StaticData.MAINURL = "file://" + res + "/";
            try
            {
                // The version file is there, the data not: nothing is cached, so a later run downloads.
                Assert.Contains("cache EquipInsideVer.xml: none", Coords(null, null));
                File.WriteAllText(dir + "EquipInside.xml", "8#2#2;\n");
                // Run instead of Coords keeps the cache as the previous call left it, and since
                // nothing was cached, this run downloads the now complete table.
                Assert.Contains("coordinates: 8=(2.0, 2.0)\n", Run("coords"));
            }
            finally
            {
                StaticData.MAINURL = url;
            }
        }

        [Fact]
        public void MapShowsTilesAroundThePlayerAndClosesTheLoadingScreen()
        {
            string output = Run("map", "xhc");
            // The first tile arrives at t=0.06, and the three loading UI switches are all turned
            // off at t=0.40.
            Assert.Contains("t=0.06 fetched res/assets/af/map/xhc/11.af\nt=0.40 ui: ShowLoginUI False\nt=0.40 ui: ControlLoadGif False\nt=0.40 ui: LeftMenuTopActive False", output);
            Assert.Contains("preview: xhc_s 180x80 pos=(1440.0, -640.0, 0.0) scale=(2880.0, 1280.0, 1.0)", output);
            Assert.Contains("tile 22 512x256 pos=(1280.0, -1152.0, -0.1) scale=(512.0, 256.0, 1.0)", output);
            // Only tiles around the player are fetched, so tile 03 never appears.
            Assert.DoesNotContain("tile 03", output);
            Assert.Contains("conn to bosstz at (58,20) pos=(2784.0, -640.0, 0.0)", output);
            Assert.Contains("camera: (984, -656)\ncharacters in view: 7, title faded in\nexp: 500/1000, bar (475.0, 8.0, 1.0)", output);
            Assert.Contains("loading screen hidden, 7_Load shown, bar clip x=0; login UI hidden; left menu shown", output);
        }

        [Fact]
        public void CachedMapDownloadsMissingTilesAndRetriesFailedOnes()
        {
            string cache = config.APP_Path + "/cache/af/map/bosstz";
            string tile = config.RES_Path + "/server/af/map/bosstz/11.af";
            if (Directory.Exists(cache)) Directory.Delete(cache, true);
            // Moving the server's tile 11 aside makes its download fail; finally moves it back so
            // other tests still find it.
            File.Move(tile, tile + ".off");
            string output;
            try
            {
                output = Run("map", "bosstz", "xhc");
            }
            finally
            {
                File.Move(tile + ".off", tile);
            }
            Assert.Contains("fetched res/server/af/map/bosstz/00.af\nt=0.08 fetched app/cache/af/map/bosstz/00.af", output);
            Assert.Contains("t=0.74 fetched res/server/af/map/bosstz/11.af (failed)", output);
            Assert.Contains("t=1.28 fetched res/server/af/map/bosstz/11.af (failed)", output);
            // The successful 01 is cached but the failed 11 is not, so a later run tries it again.
            Assert.True(File.Exists(cache + "/01.af") && !File.Exists(cache + "/11.af"));
            Assert.Contains("little map: 魔王挑战, leave button shown", output);
            // The change to xhc clears bosstz's tiles and connection and ends with DisplayMap.
            Assert.Contains("ui: ControlLoadGif True", output);
            Assert.Contains("ui: DisplayMap", output);
            // Checks on this substring cover only what follows the change to the new map.
            string after = output.Substring(output.IndexOf("enter map xhc"));
            Assert.DoesNotContain("conn to xhc", after);
            Assert.DoesNotContain("scale=(1024.0", after);
            output = Run("map", "bosstz");
            // The second run reads 00 from the cache the first run filled.
            Assert.Contains("t=0.06 fetched app/cache/af/map/bosstz/00.af", output);
        }

        static string MapRun(int width, int height, int x, int y, string id)
        {
            // The role JSON sets the character's cell and the map's size in cells; all other
            // fields stay fixed.
            string role = Path.GetTempFileName();
            File.WriteAllText(role, "{\"character\":{\"id\":1,\"name\":\"a\",\"exp\":1,\"expNext\":4,\"x\":" + x + ",\"y\":" + y + "},\"items\":[],\"defs\":[],"
                + "\"map\":{\"id\":\"" + id + "\",\"name\":\"m\",\"width\":" + width + ",\"height\":" + height + "}}");
            return Run("map", id, "--role", role);
        }

        [Fact]
        public void CameraIsClampedToTheMapAndCentredOnSmallMaps()
        {
            // The view is 960x640 at camera size 1.
            Assert.Contains("camera: (480, -320)", MapRun(60, 40, 0, 0, "xhc"));
            // Cells are 48x32 px, so a 60x40 map is 2880x1280 px; at the far corner the camera
            // stops half a view from the edge: 2880-480=2400 and 1280-320=960.
            Assert.Contains("camera: (2400, -960)", MapRun(60, 40, 59, 39, "xhc"));
            // A 10x8 map is 480x256 px, smaller than the view, so the camera sits at its centre
            // (240, -128).
            Assert.Contains("camera: (240, -128)\ncharacters in view: 1, title faded out", MapRun(10, 8, 5, 4, "xhc"));
        }

        [Fact]
        public void TilesCoverTheMapAndTheLastColumnIsShrunk()
        {
            // 22 cells are 1056 px: two 1024 columns, the last one 32 px wide (16 px rounded up).
            string output = MapRun(22, 40, 20, 20, "bosstz");
            // The 32 px column's centre is 1024+16=1040; the 1280 px height splits into rows of
            // 1024 and 256, so row 1's centre is at 1024+128=1152.
            Assert.Contains("tile 01 256x512 pos=(1040.0, -512.0, -0.1) scale=(32.0, 1024.0, 1.0)", output);
            Assert.Contains("tile 11 256x128 pos=(1040.0, -1152.0, -0.1) scale=(32.0, 256.0, 1.0)", output);
            // 21 cells are 1008 px: one column, at most 1024 wide.
            output = MapRun(21, 40, 20, 20, "bosstz");
            // The single column's tile is centred at (512, -512) within its 1024 square.
            Assert.Contains("tile 00 512x512 pos=(512.0, -512.0, -0.1) scale=(1024.0, 1024.0, 1.0)", output);
            Assert.DoesNotContain("bosstz/01.af", output);
        }
    }
}
