/*
 * Drives the gem-compound, equip-compound and sell jobs with scripted taps, sometimes on a role
 * file built from JSON item and definition fragments. Each test then checks the printed trace:
 * what the server was sent, the success rate and its bar, slot icons, alerts and the bag
 * afterwards. Taps are passed in order as --tap arguments, and the output echoes each tap, so an
 * assert can pin what follows a given tap. Every run goes through the local Run helper.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class CompoundTests
    {
        /// <summary>
        /// Writes a new temp file holding a fixed character (id 1, name r, zero experience) with
        /// the given items and definitions spliced in as JSON array bodies, and returns its path
        /// for --role.
        /// </summary>
        internal static string Role(string items, string defs)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "{\"character\":{\"id\":1,\"name\":\"r\",\"exp\":0,\"expNext\":1},\"items\":[" + items + "],\"defs\":[" + defs + "]}");
            return file;
        }

        /// <summary>
        /// Puts the job first, then --role and each --tap pair in order, and fails the test if the
        /// run left anything in Player.Errors, so a logged exception cannot pass unnoticed.
        /// </summary>
        static string Run(string job, string role, params string[] taps)
        {
            var args = new System.Collections.Generic.List<string> { job };
            if (role != null) { args.Add("--role"); args.Add(role); }
            foreach (string t in taps) { args.Add("--tap"); args.Add(t); }
            string output = Host.Run(args.ToArray());
            Assert.Empty(UnityEngine.Player.Errors);
            return output;
        }

        [Fact]
        public void GemCompoundFusesTwoStonesWithACharm()
        {
            // The second GemCompound_Click comes after the fusion has emptied the slots (-,-,-)
            // and turned the charm off, so it ends in the alert instead of a second
            // DoGemStoneFusion.
            string o = Run("gem-compound", null, "Gem1/Gem_Click", "Lucky_Click", "charm=1", "Load_Click", "GemCompound_Click", "GemCompound_Click");
            Assert.Contains("42 gem rows, 2 named", o);
            Assert.Contains("server got: GetItemDesp[130001,\"\"]", o);
            Assert.Contains("tip use \"[fedc33]大幸运符\\n[ffff00]合成成功率+50%\"", o);
            Assert.Contains("server got: DoGemStoneFusion[1,2,130001,5]", o);
            // The bar is 545 wide at 100% and scales with the rate, so 90% gives 545 × 0.9 =
            // 490.5.
            Assert.Contains("rate=90% bar=490.5 cursor=-85 slots=-,-,- charm=off charms hidden:\n> tap GemCompound_Click\nAlert: 材料不足,无法合成", o);
            Assert.Contains("bag 0:139000x3 1:130001x1 3:130010x1 4:18005x1 10:", o);
        }

        [Fact]
        public void GemRateFallsByTierAndIsCappedWithTheCharm()
        {
            // Trace: Gem2 gives 80% (bar 436) and Gem6 gives 10% (bar 54.5); the charm adds 50
            // points, giving 60% and bar 327; with the charm loaded, Gem2 gives 80 + 50 = 130,
            // capped at 100% with bar 545; after Upload_Click the rate is 80% again.
            string o = Run("gem-compound", null, "Gem2/Gem_Click", "Gem6/Gem_Click", "Lucky_Click", "charm=1", "Load_Click", "Gem2/Gem_Click", "Upload_Click");
            Assert.Contains("> tap Gem2/Gem_Click\nrate=80% bar=436 cursor=-170", o);
            Assert.Contains("> tap Gem6/Gem_Click\nrate=10% bar=54.5", o);
            Assert.Contains("bar=327 cursor=-510", o);
            Assert.Contains("> tap Gem2/Gem_Click\nrate=100% bar=545", o);
            Assert.Contains("> tap Upload_Click\nrate=80% bar=436", o);
        }

        [Fact]
        public void GemMaterialsAreBagStonesOfTheTierBelow()
        {
            // A stack of two supplies both stones; worn stones and a single one of the wrong tier do not count.
            string role = Role("{\"pos\":-16,\"type\":130000},{\"pos\":7,\"type\":130000,\"num\":2},{\"pos\":8,\"type\":130001}",
                "{\"type\":130000,\"icon\":3000,\"name\":\"a\"},{\"type\":130001,\"icon\":3001,\"name\":\"b\"}");
            // With Gem2, only one material slot gets an icon and the compound tap alerts; after
            // Gem1, both stones are sent from position 7 with -1 as the last field, and the result
            // stacks with the stone at position 8.
            string o = Run("gem-compound", role, "Gem2/Gem_Click", "GemCompound_Click", "Gem1/Gem_Click", "GemCompound_Click");
            Assert.Contains("> tap Gem2/Gem_Click\nrate=80% bar=436 cursor=-170 slots=-,31x31,-", o);
            Assert.Contains("Alert: 材料不足,无法合成", o);
            Assert.Contains("server got: DoGemStoneFusion[7,7,130001,-1]", o);
            Assert.Contains("bag 8:130001x2", o);
        }

        [Fact]
        public void EquipCompoundPreviewsThenCombinesFourWithACharm()
        {
            // Without the charm, the fifth field is int.MaxValue and the last is 0; after UseLuck4
            // they become 5 and 1, and slot 5 shows an icon; the AutoSelectEquip tap after the
            // combine ends in an alert.
            string o = Run("equip-compound", null, "0_2001/Gou_Click", "1_2001/Gou_Click", "2_2001/Gou_Click", "3_2001/Gou_Click", "Luck_Click", "UseLuck4", "HeCheng_Click", "AutoSelectEquip");
            Assert.Contains("server got: SuperEquipComposite[11,12,13,14,2147483647,0]", o);
            Assert.Contains("slots 0=22x22 1=21x21 2=21x21 3=21x21 4=21x21 5=off send=11,12,13,14,- rate=60 shown", o);
            Assert.Contains("5=19x19 send=11,12,13,14,5 rate=60 shown luck=50", o);
            Assert.Contains("server got: SuperEquipComposite[11,12,13,14,5,1]", o);
            Assert.Contains("  0_2101 \"铁盔\" pos=10 y=15 icon=23x23\nslots 0=22x22 1=off", o);
            Assert.Contains("Alert: 材料不足，无法合成!", o);
            Assert.Contains("bag 0:139000x3 1:130000x1 2:130000x1 3:130010x1 4:18005x1 10:20201x1 11:20102x1 15:", o);
        }

        [Fact]
        public void EquipRowsOrderByCompositeIdAndRefuseMixedOrFull()
        {
            string role = Role("{\"pos\":0,\"type\":20301},{\"pos\":1,\"type\":20302},{\"pos\":2,\"type\":20303},{\"pos\":3,\"type\":20304},{\"pos\":4,\"type\":20305}",
                "{\"type\":20301,\"icon\":2101,\"name\":\"e\",\"composite\":3001},{\"type\":20302,\"icon\":2101,\"name\":\"a\",\"composite\":2002},{\"type\":20303,\"icon\":2101,\"name\":\"b\",\"composite\":2101}," +
                "{\"type\":20304,\"icon\":2101,\"name\":\"c\",\"composite\":2001},{\"type\":20305,\"icon\":2101,\"name\":\"d\",\"composite\":2201}");
            // Rows are sorted by composite id and spaced 80 apart from y=15, so the fifth row, e
            // with 3001, sits at 15 - 4 × 80 = -305; AutoSelectEquip sends positions 3,1,2,4, the
            // first four rows, and leaves e out; the tap on the fifth row is answered with an
            // alert.
            string o = Run("equip-compound", role, "AutoSelectEquip", "0_2001/Gou_Click", "1_2002/Gou_Click", "2_2101/Gou_Click", "3_2201/Gou_Click", "4_3001/Gou_Click", "0_2001/Gou_Click");
            Assert.Contains("  0_2001 \"c\" pos=3 y=15", o);
            Assert.Contains("  1_2002 \"a\" pos=1 y=-65", o);
            Assert.Contains("  4_3001 \"e\" pos=0 y=-305", o);
            Assert.Contains("Alert: 品级不一样，无法合成!", o);
            Assert.Contains("server got: SuperEquipComposite[3,1,2,4,2147483647,0]", o);
            Assert.Contains("> tap 4_3001/Gou_Click\nAlert: 装备已满,请先合成!", o);
            Assert.Contains("send=-,1,2,4,- rate=0 hidden", o);
            // Five-digit composite ids group by all but their last two digits: 123xx, not the 100xx row before it.
            role = Role("{\"pos\":0,\"type\":20301},{\"pos\":1,\"type\":20302},{\"pos\":2,\"type\":20303},{\"pos\":3,\"type\":20304},{\"pos\":4,\"type\":20305}",
                "{\"type\":20301,\"icon\":2101,\"name\":\"e\",\"composite\":10001},{\"type\":20302,\"icon\":2101,\"name\":\"a\",\"composite\":12301},{\"type\":20303,\"icon\":2101,\"name\":\"b\",\"composite\":12302}," +
                "{\"type\":20304,\"icon\":2101,\"name\":\"c\",\"composite\":12303},{\"type\":20305,\"icon\":2101,\"name\":\"d\",\"composite\":12304}");
            // AutoSelectEquip sends positions 1 to 4, the 123xx pieces, and skips position 0,
            // whose 10001 row sorts first.
            Assert.Contains("server got: SuperEquipComposite[1,2,3,4,2147483647,0]", Run("equip-compound", role, "AutoSelectEquip"));
        }

        [Fact]
        public void TheSelectedGemsLateIconGoesToItsOwnSlot()
        {
            // The base stone (worn, so no material) shares the first gem's icon, which arrives as the base stone's download.
            File.Delete(Path.Combine(Global.APP_Path, "cache", "data", "i", "3000.jpg"));
            string role = Role("{\"pos\":-16,\"type\":139000},{\"pos\":1,\"type\":130000}",
                "{\"type\":139000,\"icon\":3000,\"name\":\"s\"},{\"type\":130000,\"icon\":3000,\"name\":\"a\"}");
            Assert.Contains("rate=100% bar=545 cursor=0 slots=30x30,-,-", Run("gem-compound", role));
        }

        [Fact]
        public void SellLiftsAfterOneSecondAndDropsInOrOutOfTheSellArea()
        {
            // A press held past one second lifts SellItem1 to z = -250 where it lies; dragging it
            // 300 right and releasing adds it to the end of the sell list; lifting SellItem2 and
            // dropping it 400 to the left takes it off the list and removes its bag mark.
            string o = Run("sell", null, "press=SellItem1", "drag=1,1", "wait=1.1", "drag=300,0", "release", "press=SellItem2", "wait=1.1", "drag=-400,0", "release");
            Assert.Contains("> wait=1.1\n  list SellItem2 x1 at (80,0,0)\n  list SellItem3 x1 at (160,0,0)\n  lifted SellItem1 x1 at (0,0,-250)", o);
            Assert.Contains("lifted SellItem1 x1 at (300,0,-250)", o);
            Assert.Contains("sell list SellItem2,SellItem3,SellItem1; bag marks 1x1 2x1 3x1", o);
            Assert.Contains("sell list SellItem3,SellItem1; bag marks 1x1 3x1", o);
        }

        [Fact]
        public void SellPressNeedsOverASecondAndTwoUnitsMakeADrag()
        {
            // The first drag moves 1.9 on each axis, about 2.69 in straight distance, yet does not
            // cancel the press, so the limit is not on that distance; 0.9 s is too short to lift,
            // and the extra 0.2 s lifts it. Moving 2 on one axis does count as a drag, so
            // SellItem2 is never lifted.
            string o = Run("sell", null, "press=SellItem1", "drag=1.9,-1.9", "wait=0.9", "wait=0.2", "release", "press=SellItem2", "drag=0,2", "wait=1.1");
            Assert.Contains("> wait=0.9\n  list SellItem1", o);
            Assert.Contains("> wait=0.2\n  list SellItem2 x1 at (80,0,0)\n  list SellItem3 x1 at (160,0,0)\n  lifted SellItem1", o);
            Assert.DoesNotContain("lifted SellItem2", o);
        }
    }
}
