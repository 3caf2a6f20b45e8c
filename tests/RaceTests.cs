/*
 * Plays whole races through Session and checks what the player would see and what the game saves.
 * Race seeds a returning player's prefs with a chosen level, enters MainScene and presses start.
 * The tests then advance frames and send hold or release, either from the fixed scripts Level1Win
 * and Level5Win, frame by frame through Until, or by Drive, which steers from the road piece under
 * the car. Every test reads game state through shared singletons such as GameController.Instance,
 * PlayerMove.Instance and StartUI.Instance, and each new Session replaces the previous game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Session;

namespace Tests
{
    /// <summary>The race jobs and its effects, started from MainScene's start button.</summary>
    public class RaceTests
    {
        /// <summary>Hold and release at the corners of the level-1 road (its guides stop the car at the first two).</summary>
        static readonly string[] Level1Win = { "frames 322", "hold", "frames 193", "release", "frames 153", "hold", "frames 254", "release" };
        /// <summary>
        /// The frame counts are timed to level 5's three corners from the moment start is clicked.
        /// FallAfterTheFirstTurns runs only the first four commands, so the car takes the first
        /// right and left corners and then falls at the third.
        /// </summary>
        static readonly string[] Level5Win = { "frames 294", "hold", "frames 251", "release", "frames 152", "hold", "frames 95", "release", "frames 208", "hold", "frames 163", "release" };

        /// <summary>
        /// GuanQia is stored one lower than the level, so Race(5) writes "i:4". Returning drops any
        /// default whose key is also passed in, so this value and the caller's prefs replace the
        /// defaults.
        /// </summary>
        static Session Race(int level, params (string, string)[] prefs) =>
            new Session(null, Returning(prefs.Append(("GuanQia", "i:" + (level - 1))).ToArray())).ToMain().Go("click Canvas/StartBtn");

        /// <summary>
        /// Read again on each use, so it follows whichever PlayerMove instance exists after a scene
        /// reload.
        /// </summary>
        static Transform Car => PlayerMove.Instance.transform;

        /// <summary>
        /// Checks done before each frame and stops after at most `frames` frames (1500 by default).
        /// It never fails by itself when the condition stays false, so callers assert afterwards.
        /// </summary>
        static void Until(Session s, System.Func<bool> done, int frames = 1500)
        {
            for (int i = 0; i < frames && !done(); i++) s.Run("frames 1");
        }

        /// <summary>Drives a road without guides as a player would: holds as the car comes within a unit of a right corner, lets go likewise before a left one.</summary>
        static void Drive(Session s)
        {
            bool held = false;
            // Stops when the win road reports game over, when the car dies, or after 6000 frames,
            // whichever comes first.
            for (int i = 0; i < 6000 && !GameController.Instance.WinRoad.GetComponent<GameWin>().IsGameOver && !GameController.Instance.IsDead; i++)
            {
                // Casts 5 units down from one unit above the car, against layer 9 only, to find
                // the road piece it is on. The cast is skipped while PlayerMove is disabled, for
                // example during the countdown.
                if (PlayerMove.Instance.enabled && Physics.Raycast(Car.position + Vector3.up, Vector3.down, out var hit, 5, 1 << 9))
                {
                    var road = hit.collider.transform;
                    // The next sibling under the same parent is treated as the piece after this
                    // one; it is null on the last child.
                    var next = road.GetSiblingIndex() + 1 < road.parent.childCount ? road.parent.GetChild(road.GetSiblingIndex() + 1) : null;
                    // Only a following piece tagged "W" counts as a corner, and its collider
                    // bounds give its near edges.
                    var corner = next != null && next.GetComponent<RoadTag>()?.Direct == "W" ? next.GetComponent<Collider>().bounds : (Bounds?)null;
                    // On an "H" piece, hold once the corner's min z is at most one unit ahead; for
                    // example, car z 40.2 and corner z 41 gives 0.8, so it holds. held stops a
                    // repeat, and continue skips this pass's frame step.
                    if (corner != null && !held && road.GetComponent<RoadTag>()?.Direct == "H" && corner.Value.min.z - Car.position.z <= 1) { s.Run("hold"); held = true; continue; }
                    // After a right turn the car travels along x, so the release test uses the
                    // corner's min x on an "S" piece.
                    if (corner != null && held && road.GetComponent<RoadTag>()?.Direct == "S" && corner.Value.min.x - Car.position.x <= 1) { s.Run("release"); held = false; continue; }
                }
                s.Run("frames 1");
            }
        }

        [Fact]
        public void TheLevelsRoadAndTheChosenCarWithItsHandling()
        {
            // Level 16 with car level 7 chosen; one frame lets the road and car spawn.
            var s = Race(16, ("ChoseCarLv", "i:7"), ("CarMaxLv", "i:7"), ("CarPortCount", "i:8")).Go("frames 1");
            var road = GameController.Instance.WinRoad.root;
            Assert.Equal("16(Clone)", road.name);
            Assert.Equal("snow1", road.GetChild(0).GetComponent<MeshRenderer>().material.name.Split(' ')[0]);
            Assert.Equal("Z", road.GetChild(road.childCount - 1).GetComponent<RoadTag>().Direct);
            Assert.Equal("m3_Sled7(Clone)", GameController.Instance.car.name);
            var model = GameData.Instance.Allcar[7];
            Assert.Equal((float)(model.jiansu / 100), PlayerMove.Instance.Deceleration);
            Assert.Equal((float)model.gravity, PlayerMove.Instance.Y_Gravity);
            // Level 16's speed, the same value RulesTests expects from GetCarSpeed.
            Assert.Equal(17.02f, PlayerMove.Instance.CarSpeed, 3);
            s.Run("frames 60");
            Assert.Equal(Car, CamFollow1.Instance.Target);
            // After 60 frames the camera follows the car at this fixed offset.
            Assert.Equal(new Vector3(-8, 12.8f, -7.1f), CamFollow1.Instance.transform.position - Car.position);
            s.NoExceptions();
        }

        [Fact]
        public void CountdownThenHoldingTurnsRightAndReleasingTurnsBack()
        {
            var s = Race(5);
            Assert.True(Shown("Canvas/TimeImage"));
            // 100 frames into the countdown the car still cannot move; by 160 the countdown image
            // is gone.
            s.Run("frames 100");
            Assert.False(PlayerMove.Instance.enabled);
            s.Run("frames 60");
            Assert.False(Shown("Canvas/TimeImage"));
            float z = Car.position.z;
            s.Run("frames 60");
            Assert.True(Car.position.z > z + 10);
            Assert.True(GameData.Instance.AllAudioSources.Length > 0 && StartUI.Instance.Source.isPlaying);
            // Saved so the progress shown later can be compared with it.
            string progress = s.Run("screen");
            // 100+60+60+74 = 294 frames, the same moment Level5Win's first hold is sent.
            s.Run("frames 74", "hold", "frames 20");
            Assert.True(PlayerMove.Instance.a > 0);
            Assert.True(Car.GetChild(3).gameObject.activeSelf);
            Assert.True(CarPiaoAudio.Instance.CarAudioSource.isPlaying);
            s.Run("frames 60");
            // The right turn is finished here: a and b swap and the car faces 90°.
            Assert.Equal((1f, 0f), (PlayerMove.Instance.a, PlayerMove.Instance.b));
            Assert.Equal(90, Car.eulerAngles.y, 1);
            // 294+20+60+171 = 545, matching Level5Win's release after 294+251 frames.
            s.Run("frames 171", "release", "frames 60");
            Assert.Equal((0f, 1f), (PlayerMove.Instance.a, PlayerMove.Instance.b));
            Assert.Equal(0, Car.eulerAngles.y, 1);
            Assert.NotEqual(progress, s.Run("screen"));
            s.NoExceptions();
        }

        [Fact]
        public void SnowmenHitAreCountedAndPlayTheirEffect()
        {
            var s = Race(1);
            // Counts the tagged snowmen before driving; each one hit removes one tagged transform.
            int standing = Object.FindObjectsOfType<Transform>().Count(t => t.CompareTag("Snow1"));
            s.Run(Level1Win);
            s.Run("frames 700");
            Assert.Equal(3, GameController.Instance.BreakSnowManCount);
            Assert.Equal(standing - 3, Object.FindObjectsOfType<Transform>().Count(t => t.CompareTag("Snow1")));
            Assert.True(GameController.Instance.effect_DiamList.Count > 0);
            Assert.Contains("成功碰撞雪人:3个", s.Run("screen"));
            s.NoExceptions();
        }

        [Fact]
        public void AFallBefore40PercentFailsAndBackGoesHome()
        {
            var s = Race(5);
            // With no input, level 5's car runs off at the first corner, below 40 % of the way.
            Until(s, () => Shown("Canvas/FailedPanel"));
            Assert.True(StartUI.Instance.percent < 0.4f);
            Assert.False(Shown("Canvas/reLivePanel"));
            // The failed panel shows the one-based level, 5, while the pref holds 4.
            Assert.Contains("Canvas/FailedPanel/GuanQia: 第<b>5</b>关", s.Run("screen"));
            s.Run("click Canvas/FailedPanel/BackBtn", "frames 1");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            s.NoExceptions();
        }

        /// <summary>Level 5, driven through its first two corners and not the third: the car falls past 40 %.</summary>
        static Session FallAfterTheFirstTurns()
        {
            var s = Race(5);
            s.Run(Level5Win.Take(4).ToArray());
            Until(s, () => Shown("Canvas/reLivePanel"));
            return s;
        }

        [Fact]
        public void AFallFrom40PercentOffersARevive()
        {
            var s = FallAfterTheFirstTurns();
            Assert.True(StartUI.Instance.percent >= 0.4f);
            // AdWatched decides whether the revive ad call succeeds.
            Host.AdWatched = true;
            s.Run("frames 120", "click Canvas/reLivePanel/ReLiveBtn", "frames 1");
            Assert.False(GameController.Instance.IsDead);
            Assert.Equal(1, PlayerPrefs.GetFloat("Today_ReLiveCount"));
            // The revive puts the car back on a straight "H" piece of mesh lu01_0, found by a
            // 10-unit cast on layer 9.
            var piece = Physics.Raycast(Car.position, Vector3.down, out var hit, 10, 1 << 9) ? hit.collider.gameObject : null;
            Assert.Equal("H", piece.GetComponent<RoadTag>().Direct);
            Assert.Equal("lu01_0 Instance", piece.GetComponent<MeshFilter>().mesh.name);
            // With no input the car falls again at the same corner, and the second revive panel's
            // timer starts at count3.
            Until(s, () => Shown("Canvas/reLivePanel"));
            Assert.Equal("count3", StartUI.Instance.reLiveTimeSprite.sprite.name);
            Host.AdWatched = false;
            // A failed ad prints its message, moves on to the failed panel and leaves timeScale at
            // 1.
            Assert.Contains("播放失败", s.Run("click Canvas/reLivePanel/ReLiveBtn", "frames 1", "screen"));
            Assert.True(Shown("Canvas/FailedPanel"));
            Assert.Equal(1, Time.timeScale);
            s.NoExceptions();
        }

        [Fact]
        public void TheReviveTimerRunsOut()
        {
            var s = FallAfterTheFirstTurns();
            // 205 frames outlast the revive countdown, so the failed panel follows without a
            // click.
            s.Run("frames 205");
            Assert.False(Shown("Canvas/reLivePanel"));
            Assert.True(Shown("Canvas/FailedPanel"));
        }

        [Fact]
        public void TheFinishStopsTheCarAndTheClaimTakesTheDiamondsHome()
        {
            var s = Race(5);
            s.Run(Level5Win);
            Until(s, () => GameController.Instance.WinRoad.GetComponent<GameWin>().IsGameOver);
            Assert.Equal(0, PlayerMove.Instance.CarSpeed);
            Assert.True(Car.GetChild(0).GetComponent<Animator>().GetBool("IsWin"));
            // GuanQia moves from 4 to 5 on the win, which makes the next start level 6.
            Assert.Equal(5, PlayerPrefs.GetInt("GuanQia"));
            // On the win the camera's first child is hidden and the sun effect's glow starts
            // moving.
            Assert.False(At("Main Camera").transform.GetChild(0).gameObject.activeSelf);
            var glow = At("Main Camera/Sun_effect(Clone)/Glow").transform;
            var glowAt = glow.localPosition;
            s.Run("frames 10");
            Assert.NotEqual(glowAt, glow.localPosition);
            Assert.False(Shown("Canvas/BanancePanel"));
            // The balance panel is still hidden 10 frames after the win and appears within 420
            // more.
            s.Run("frames 420");
            Assert.Contains("Canvas/BanancePanel/Count: X4", s.Run("screen"));
            Assert.Contains("播放失败", s.Run("click Canvas/BanancePanel/AdBtn", "frames 1", "screen"));
            // A failed ad gives no diamonds and leaves timeScale at 1.
            Assert.Equal((0, 1f), (GameData.Instance.DiamondCount, Time.timeScale));
            s.Run("click Canvas/BanancePanel/ClaimBtn");
            Assert.Equal(4, GameData.Instance.DiamondCount);
            s.Run("frames 300");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            // The claimed 4 diamonds are still there after the return to MainScene.
            Assert.Equal(4, GameData.Instance.DiamondCount);
            Assert.Contains("Canvas/TopBar/GuanQia: 第6关", s.Run("screen"));
            s.NoExceptions();
        }

        [Fact]
        public void ATripleByAdAndTheTenthLevelReported()
        {
            var s = Race(10);
            // Level 10 has no guides, so Drive steers it; Host.AndroidCalls records the calls made
            // to Android.
            Drive(s);
            Assert.Contains("UMLevel(1)", Host.AndroidCalls);
            Until(s, () => Shown("Canvas/BanancePanel"));
            Host.AdWatched = true;
            s.Run("click Canvas/BanancePanel/AdBtn", "frames 2");
            // The watched ad triples the reward: with 2 snowmen hit, (2+2)*3 = 12.
            Assert.Equal((2 + GameController.Instance.BreakSnowManCount) * 3, GameData.Instance.DiamondCount);
            Assert.Contains("doublediamond", Host.AndroidCalls);
            s.Run("frames 300");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            s.NoExceptions();
        }

        [Fact]
        public void TheFirstLevelGuidesStopTheCarUntilTouchedOrLetGo()
        {
            var s = Race(1);
            // The same 322 frames as Level1Win's first wait; the guide stops the car until hold
            // restores level 1's speed of 17.
            s.Run("frames 322");
            Assert.True(Shown("Canvas/RightGuide"));
            Assert.Equal(0, PlayerMove.Instance.CarSpeed);
            s.Run("hold");
            Assert.False(Shown("Canvas/RightGuide"));
            Assert.Equal(17, PlayerMove.Instance.CarSpeed);
            // 192 frames plus the release's extra frame make Level1Win's 193.
            s.Run("frames 192");
            Assert.True(Shown("Canvas/LeftGuide"));
            Assert.Equal(0, PlayerMove.Instance.CarSpeed);
            s.Run("release", "frames 1");
            Assert.False(Shown("Canvas/LeftGuide"));
            Assert.Equal(17, PlayerMove.Instance.CarSpeed);
            s.NoExceptions();
        }

        [Fact]
        public void ATestSpeedIsTheSpeedTheGuidesGiveBack()
        {
            // The test panel sets level 1 and speed 19, so after the first guide stop, hold gives
            // back 19 and not 17.
            var s = new Session().ToMain().Go("click Canvas/SetPanel/TestBtn", "type Canvas/TestPanel/GuanInput 1", "type Canvas/TestPanel/SpeedInput 19",
                "click Canvas/TestPanel/OkBtn", "click Canvas/StartBtn", "frames 330", "hold");
            Assert.Equal(19, PlayerMove.Instance.CarSpeed);
        }

        [Fact]
        public void RaceMusicByLevelTilingAndSelfDestroyingEffects()
        {
            var s = Race(2).Go("frames 1");
            Assert.Equal("race1", StartUI.Instance.Source.clip.name);
            var piece = GameController.Instance.CarSpawnPos;
            // The start piece's texture tiling follows its x and y scale.
            Assert.Equal((Vector2)piece.localScale, piece.GetComponent<Renderer>().material.mainTextureScale);
            s.Run("frames 200");
            Until(s, () => Object.FindObjectsOfType<CFX_AutodestructWhenNoChildren>().Length > 0, 600);
            var effect = Object.FindObjectsOfType<CFX_AutodestructWhenNoChildren>().First();
            // The self-destroying effect sits under the main camera.
            Assert.Equal(Camera.main.transform, effect.transform.parent);
            s.Run("frames 150");
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // effect removed itself within 150 frames.
            Assert.True(effect == null);
            // A second race in the same test checks that level 1 plays race0 where level 2 plays
            // race1.
            Race(1).Go("frames 1");
            Assert.Equal("race0", StartUI.Instance.Source.clip.name);
        }
    }
}
