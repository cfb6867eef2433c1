/*
 * Runs the host's effect and die jobs and checks the printed trace. The trace covers the effect
 * sprites at each time stamp, which effect class a skill type builds, the messages sent to the UI,
 * and how many pooled sprites are left free or in use. After the job come the effect type, the
 * caster and then a target or extra value, as the rows below pass them. Every run fails if
 * Player.Errors holds anything afterwards.
 */
using Xunit;

namespace Tests
{
    public class EffectTests
    {
        static string Run(params string[] args)
        {
            string output = Host.Run(args);
            Assert.Empty(UnityEngine.Player.Errors);
            return output;
        }

        [Fact]
        public void ProjectileFliesFromTheCasterToItsTarget()
        {
            string output = Run("effect", "401", "1001", "1002");
            Assert.Contains("playing DisplayEffectOwnerFlyTarget", output);
            // At t=1.70, projectile frame #1 is at (1001,-645) and a later frame reaches
            // (1068,-667); the single pooled sprite is free again once the effect completes.
            Assert.Contains("t=1.70 烈火战士/Effect e/401/1#1 (60,-80,-50) | AttackEffect1 e/401/2#1 (1001,-645,-50)", output);
            Assert.Contains("AttackEffect1 e/401/2#0 (1068,-667,-50)", output);
            Assert.Contains("complete after 0.38 s\npooled sprites: 1 free, 0 in use", output);
        }

        [Fact]
        public void AnEffectMovesOneFrameEachFortyMillisecondsOfGameTime()
        {
            // Frames come every 0.04 s, two steps of 0.02 s: #0 at 1.64 through #3 at 1.76, and
            // the effect completes at 1.78, which is 0.14 s after it began.
            Assert.Contains("t=1.64 烈火战士/Effect e/402/1#0 (60,-80,-50)\nt=1.68 烈火战士/Effect e/402/1#1 (60,-80,-50)\n" +
                "t=1.72 烈火战士/Effect e/402/1#2 (60,-80,-50)\nt=1.76 烈火战士/Effect e/402/1#3 (60,-80,-50)\nt=1.78 complete after 0.14 s", Run("effect", "402"));
        }

        [Fact]
        public void EachSkillTypeBuildsItsEffect()
        {
            // One type for each class the factory builds; 412 and 105 are built but not returned.
            foreach (string row in new[] { "402 0 MCOwner", "602 0 LevelUp", "10000 0 LaunchedMount", "507 0 MCAirPosition",
                "401 0 OwnerFlyPosition", "401 1002 OwnerFlyTarget", "409 0 FireWall", "404 0 HallFire", "508 0 WaitFlyPosition",
                "403 0 OwnerPosition", "501 1002 OwnerTarget", "600 0 WaitFlyP", "600 1002 WaitFlyT", "412 0 -", "105 0 -", "999 0 -" })
            {
                string[] parts = row.Split(' ');
                // Each row passes the type, caster 1001 and the target. A - in the last column
                // expects nothing played, HallFire is still playing when the run ends, and every
                // other class completes. No row may leave a pooled sprite in use.
                string output = Run("effect", parts[0], "1001", parts[1]);
                Assert.Contains(parts[2] == "-" ? "nothing played" : "playing DisplayEffect" + parts[2] + "\n", output);
                Assert.Contains(parts[2] == "-" ? "" : parts[2] == "HallFire" ? "still playing" : "complete after", output);
                Assert.DoesNotContain(" 1 in use", output);
            }
            Assert.Contains("烈火战士 carries DisplayEffectMoFaDun (not playing)", Run("effect", "412"));
        }

        [Fact]
        public void MainPlayersRollTeleportAndChargeTellTheUI()
        {
            // With caster 1001, types 402, 406 and 105 each print a 513 line, with a direction for
            // 402 and 105; with 1002 as caster, no 513 line appears.
            Assert.Contains("ui: 513 402 direction 2\n", Run("effect", "402"));
            Assert.Contains("ui: 513 406\n", Run("effect", "406"));
            Assert.Contains("ui: 513 105 direction 3\n", Run("effect", "105"));
            Assert.DoesNotContain("ui: 513", Run("effect", "402", "1002"));
        }

        [Fact]
        public void FireWallLightsTheFiresOfItsBitsForFortyLoops()
        {
            // Bits 1 and 3 of 10: the fires left and right of (23,20), after the cast.
            string output = Run("effect", "409", "1001", "10");
            Assert.Contains("t=1.78 烈火战士/Effect e/409/1#3 (60,-80,-0.15) | AttackEffect1 e/409/2#1 (1104,-704,-0.15) | AttackEffect2 e/409/2#1 (1200,-704,-0.15)\n" +
                "t=1.82 烈火战士/Effect e/409/1#3 (60,-80,-0.15) | AttackEffect1 e/409/2#2 (1104,-704,-0.15) | AttackEffect2 e/409/2#2 (1200,-704,-0.15)\n", output);
            Assert.Contains("complete after 4.90 s\npooled sprites: 2 free, 0 in use", output);
            // With 0, no fire bit is set: only the cast plays, it completes after 0.14 s, and no
            // pooled sprite is left.
            Assert.Contains("complete after 0.14 s\npooled sprites: 0 free, 0 in use", Run("effect", "409", "1001", "0"));
        }

        [Fact]
        public void DeathHidesTheBodyAtFrameThreeAndEndsAfterFrameNine()
        {
            string output = Run("die");
            // The first death loads the animation and plays it as soon as it is there.
            Assert.Contains("enters state 7\nt=1.66 fetched res/assets/af/rgb16/sw/1/0.txt\nt=1.66 DieEffect0 sw/1/0#1 (864,-664,-1) scale 1.40 | on 路人乙: name \"路人乙\", clothing shown\n", output);
            // By DieEffect1 frame #2, the first character's name is blanked and clothing hidden
            // while the second still shows both; by frame #3, both are hidden.
            Assert.Contains("DieEffect1 sw/1/0#2 (1056,-728,-1) mirrored scale 1.40 | on 路人乙: name \"\", clothing hidden | on 路人甲: name \"路人甲\", clothing shown", output);
            Assert.Contains("DieEffect1 sw/1/0#3 (1056,-728,-1) mirrored scale 1.40 | on 路人乙: name \"\", clothing hidden | on 路人甲: name \"\", clothing hidden", output);
            Assert.Contains("t=2.66 DieEffect0 sw/1/0#8 (864,-664,-1) scale 1.40 | DieEffect1 sw/1/0#4 (1056,-728,-1) mirrored scale 1.40 | on 路人乙: name \"\", clothing hidden | on 路人甲: name \"\", clothing hidden\n" +
                "t=2.78 DieEffect1 sw/1/0#4 (1056,-728,-1) mirrored scale 1.40 | on 路人甲", output);
            // The last frame, #8, plays at 3.24, and by 3.38 no effect sprites remain, so the list
            // of characters under a death effect is empty.
            Assert.Contains("t=3.24 DieEffect0 sw/1/0#8 (1056,-728,-1) mirrored scale 1.40 | on 路人甲: name \"\", clothing hidden\nt=3.38 no effect sprites\ndeath effects on: \n", output);
        }

        [Fact]
        public void DeathFacesRightUpToDirectionFourAndEndsWhenThePlayerRevives()
        {
            // With these arguments, DieEffect1 plays unmirrored at (864,-664), while the default
            // run shows it mirrored at (1056,-728).
            Assert.Contains("DieEffect1 sw/1/0#1 (864,-664,-1) scale 1.40 |", Run("die", "1002", "1003"));
            // The -1002 argument ends the death: at 2.82 the character leaves state 7 and no death
            // effect remains.
            Assert.Contains("DieEffect1 sw/1/0#5 (1056,-728,-1) mirrored scale 1.40 | on 路人甲: name \"\", clothing hidden\ndeath effects on: 路人甲\n" +
                "t=2.82 路人甲 (direction 6) leaves state 7\ndeath effects on: \n", Run("die", "1003", "1002", "-1002"));
        }
    }
}
