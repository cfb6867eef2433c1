/*
 * Runs three host jobs and checks their printed output: the title sprite switching, the layout of
 * a 400 by 300 frame, and a list of URLs tried in turn until one loads.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class BasicJobTests
    {
        [Fact]
        public void TitleAlternatesEveryTwoTenths()
        {
            string output = Host.Run("title");
            // Game time moves in frames of 0.02 s, so 0.22 s is frame 11 and 0.44 s is frame 22;
            // each assert pins the sprite shown at one of them.
            Assert.Contains("t=0.22s sprite=zhanshen2", output);
            Assert.Contains("t=0.44s sprite=zhanshen1", output);
        }

        [Fact]
        public void FrameLaysOutEdgesBetweenCorners()
        {
            string output = Host.Run("frame", "400", "300");
            // Start: the left edge is 300 - 40 - 40 + 20 = 240 long; Init puts it into x, 5 thick.
            Assert.Contains("LSprite pos=(0,-30,0) scale=(10,240,0)", output);
            Assert.Contains("LSprite pos=(0,-30,0) scale=(240,5,1)", output);
            Assert.Contains("bgSprite pos=(0,-10,0) scale=(400,290,1)", output);
            Assert.Contains("LSprite pivot=TopRight", output);
        }

        [Fact]
        public void UrlsFallThroughToTheFirstThatAnswers()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "ok");
            // The missing file fails first, then the temp file holding "ok" loads with its 2
            // bytes.
            string output = Host.Run("urls", "file:///nonexistent/a.txt", "file://" + file);
            Assert.Contains("success: file://" + file + " (2 bytes)", output);
            // Port 1 on the local host is expected to refuse the connection, so neither source
            // loads and both count as failures.
            output = Host.Run("urls", "file:///nonexistent/a.txt", "http://127.0.0.1:1/x");
            Assert.Contains("all failed (2):", output);
        }
    }
}
