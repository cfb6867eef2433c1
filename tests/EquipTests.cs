using System;
using System.IO;
using Xunit;

namespace Tests
{
    // Jobs 9 (polish) and 11 (gem-inlay) on role-equip.json: clothes (row 0), weapon (row 1),
    // necklace (row 2, washed: 150 of attribute 1); bag gems 130016x2, 130045, 130025x3.
    public class EquipTests
    {
        static readonly string EmptyRole = Path.Combine(AppContext.BaseDirectory, "GameServer", "role.json");

        [Fact]
        public void PolishWashesPraysAndConfirms()
        {
            string cache = Path.Combine(Global.APP_Path, "cache", "data", "i");
            if (Directory.Exists(cache)) Directory.Delete(cache, true);
            string output = Host.Run("polish", "--tap", "PolishedButton", "--tap", "QilingButton", "--tap", "SureButton");
            // Icons not yet cached arrive through 288 and reach the rows.
            Assert.Contains("ui got: 288: data/i/1101.jpg", output);
            Assert.Contains("equipLab label=\"屠龙·\\n       血饮\"\n    equipTex texture=1101x1", output);
            Assert.Contains("row3 (hidden)", output);
            Assert.Contains("server got: EquipPrayerUpgrade[-6,0]\n  labels:  | 最小魔法攻击 | 34 |  | ", output);
            // The pray's gain goes where the wash's did; the confirm stores it and re-reads the item.
            Assert.Contains("server got: EquipPrayerUpgrade[-6,1]\n  labels:  | 最小魔法攻击 | 175 |  | ", output);
            Assert.Contains("server got: EquipPrayerUpgrade[-6,2]\n  labels: 最小魔法攻击\\n洗练最大300\\n洗练祈灵共计最大600 |  |  | 最小魔法攻击 | 175", output);
            Assert.DoesNotContain("error", output);
        }

        [Fact]
        public void PrayNeedsAWashGain()
        {
            string output = Host.Run("polish", "--tap", "QilingButton", "--tap", "SureButton", "--tap", "xianglian", "--tap", "QilingButton");
            Assert.Contains("> tap QilingButton\nui got: 1281: 请执行洗练后再祈灵！\nAlert: 请执行洗练后再祈灵！\n  labels:", output);
            Assert.DoesNotContain("EquipPrayerUpgrade[-6,1]", output);
            // The confirm button asks anyway; the server refuses and nothing changes.
            Assert.Contains("ui got: EQUIP_POLISHED_RESULT: res=1\nserver got: EquipPrayerUpgrade[-6,2]", output);
            // The necklace's stored gain is shown, then the pray adds to it.
            Assert.Contains("labels: 最大物理攻击\\n洗练最大500\\n洗练祈灵共计最大1000 |  |  | 最大物理攻击 | 150", output);
            Assert.Contains("server got: EquipPrayerUpgrade[-14,1]\n  labels: 最大物理攻击\\n洗练最大500\\n洗练祈灵共计最大1000 | 最大物理攻击 | 275 |  | ", output);
        }

        [Fact]
        public void SlotsMapToTheRowsTheirItemsFilled()
        {
            // The clothes come first in the role and take row 0; the weapon (slot 0) takes row 1.
            string output = Host.Run("polish", "--tap", "wuqi", "--tap", "PolishedButton", "--tap", "row2/OnClick");
            Assert.Contains("> tap wuqi\n  labels:  |  |  |  |   cursor: y=-70", output);
            Assert.Contains("EquipPrayerUpgrade[-4,0]", output);
            Assert.Contains("> tap row2/OnClick\n  labels: 最大物理攻击\\n洗练最大500\\n洗练祈灵共计最大1000 |  |  | 最大物理攻击 | 150  cursor: y=-140", output);
            output = Host.Run("gem-inlay", "--tap", "wuqi");
            Assert.Contains("cursor: y=-70  sockets: 3106 3206 3306 3406", output);
        }

        [Fact]
        public void GemInlayFillsAndEmptiesSockets()
        {
            string output = Host.Run("gem-inlay", "--tap", "cell0", "--tap", "UseGem", "--tap", "cell0", "--tap", "cell1", "--tap", "UseGem",
                "--tap", "GemStoneInlay_Click", "--tap", "wuqi", "--tap", "GemOff1", "--tap", "Yes_Click");
            Assert.Contains("sockets: 3204 3305 3106 -  detail: \"放    入\"  tip: 130016\n  bag: 130016x2(off) 130045x1 130025x3", output);
            Assert.Contains("> tap cell0\n  (collider off: not tapped)", output);
            Assert.Contains("server got: DoGemStoneInlay[-1,-1,0,1,-6]\n  cursor: y=0  sockets: 3204 3305 3106 3405", output);
            Assert.Contains("bag: 130016x1 130025x3 -(off)", output);
            Assert.Contains("detail: \"卸    下\"  tip: 130016", output);
            Assert.Contains("server got: netReqDestroyStone[-4,3200]\n  cursor: y=-70  sockets: - 3206 3306 3406", output);
            Assert.DoesNotContain("error", output);
        }

        [Fact]
        public void TierGlowsNeedAllFourSocketsAtTheLevel()
        {
            // Weapon: four level-6 stones, all three glows cycle; the clothes (levels 4, 5, empty,
            // empty) glow only after the inlay makes them 4, 5, 6, 5: the first tier alone.
            string output = Host.Run("gem-inlay", "--tap", "wuqi");
            Assert.Contains("guang_a_1 guang_a_1 guang_a_1\n  t=0.54s guang_a_2 guang_a_2 guang_a_2\n  t=0.76s guang_a_3 guang_a_3 guang_a_3", output);
            output = Host.Run("gem-inlay");
            Assert.EndsWith("glows:\n  t=0.12s guang_b guang_b guang_b\n", output);
            output = Host.Run("gem-inlay", "--tap", "cell0", "--tap", "UseGem", "--tap", "cell1", "--tap", "UseGem", "--tap", "GemStoneInlay_Click");
            Assert.Contains("guang_a_1 guang_b guang_b", output);
            Assert.DoesNotContain("guang_a_1 guang_a_1", output);
        }

        [Fact]
        public void RefusalsAreShown()
        {
            string output = Host.Run("gem-inlay", "--tap", "cell2", "--tap", "UseGem", "--tap", "wuqi", "--tap", "cell0", "--tap", "UseGem");
            Assert.Contains("Alert: 无法鑲嵌相同屬性的宝石！", output);
            Assert.Contains("Alert: 无法鑲嵌更多的宝石！", output);
            // A gem of a kind the equipment holds, though its icon is of another group, is not sent.
            string role = CompoundTests.Role("{\"pos\":-6,\"type\":10201,\"stones\":[130024,0,0,0]},{\"pos\":0,\"type\":130021}",
                "{\"type\":10201,\"icon\":1201,\"name\":\"a\"},{\"type\":130024,\"icon\":3204,\"name\":\"b\"},{\"type\":130021,\"icon\":3305,\"name\":\"c\"}");
            output = Host.Run("gem-inlay", "--role", role, "--tap", "cell0", "--tap", "UseGem", "--tap", "GemStoneInlay_Click");
            Assert.Contains("ui got: 4872: 此装备已镶嵌同类型的宝石，镶嵌失败！", output);
            Assert.DoesNotContain("DoGemStoneInlay", output);
            output = Host.Run("gem-inlay", "--role", EmptyRole, "--tap", "GemStoneInlay_Click");
            Assert.Contains("ui got: 4872: 没有需要镶嵌的装备，镶嵌失败！", output);
            output = Host.Run("polish", "--role", EmptyRole, "--tap", "PolishedButton");
            Assert.Contains("ui got: 1281: 装备错误", output);
            Assert.DoesNotContain("EquipPrayerUpgrade", output);
        }
    }
}
