/*
 * Checks the visual helpers MainScene uses, through the same Session commands as the other tests.
 * One test times the coin rain bought with diamonds in the speed-up panel, including an extended
 * rain, and checks that fallen coins return to the inactive pool. The other merges and removes
 * cars and then checks several things: the click and remove effects, the money animator, a jump
 * text that comes and goes, the title's drift range, a toast's sorting override, and the stand's
 * renderer order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Session;

namespace Tests
{
    /// <summary>Effects and helpers in MainScene do their part where the scene uses them.</summary>
    public class EffectsTests
    {
        [Fact]
        public void CoinRainFallsBackIntoItsPoolAndAnExtendedRainEndsOnTime()
        {
            var s = new Session(null, Returning(("Diam", "i:100"))).ToMain();
            // Counts the frames while the rain flag stays set. The 5000 cap makes a rain that
            // never stops fail the range check instead of hanging the test.
            int Rain() { int n = 0; while (SpawnEffects.Instance.IsDownGold && n < 5000) { s.Run("frames 1"); n++; } return n; }
            // Two purchases back to back (10 diamonds of the 100) extend the first rain. The
            // expected length of 40 seconds at 60 frames each is 2400 frames, give or take 2.
            s.Run("click Canvas/SpeedBtn", "click Canvas/SpeedUpPanel/DiamondBtn", "click Canvas/SpeedBtn", "click Canvas/SpeedUpPanel/DiamondBtn");
            Assert.InRange(Rain(), 40 * 60 - 2, 40 * 60 + 2);
            s.Run("frames 700");
            // After 700 more frames every coin has landed and gone back to the pool, deactivated.
            Assert.True(SpawnEffects.Instance.GoldPool.Count > 100);
            Assert.All(SpawnEffects.Instance.GoldPool, g => Assert.False(g.activeSelf));
            s.Run("click Canvas/SpeedBtn", "click Canvas/SpeedUpPanel/DiamondBtn");
            // A single purchase on its own rains for 20 seconds, about 1200 frames.
            Assert.InRange(Rain(), 20 * 60 - 2, 20 * 60 + 2);
            s.NoExceptions();
        }

        [Fact]
        public void ClickAndRemoveEffectsGoAwayAndTheHelpersRun()
        {
            var s = new Session(Board(0, 1, 0, (1, "Cell1"), (1, "Cell2"), (2, "Cell3")), Returning()).ToMain();
            Assert.Equal(1, Session.At<CanvasScaler>("Canvas").matchWidthOrHeight);
            // Merges the two level-1 cars (click effect) and drops the level-2 car on the remove
            // button (remove effect) in one go.
            s.Run("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0", "drop Canvas/CompoundPanel/Cell3/0 RemoveBtn", "frames 1");
            Assert.NotNull(At("ClickEffect(Clone)"));
            Assert.NotNull(At("RemoveEffect(Clone)"));
            Assert.True(UIManager.Instance.AllMoney_animator.GetBool("IsBig"));
            s.Run("frames 130");
            Assert.Single(SpawnEffects.Instance.ClickEffectPool);
            Assert.Null(At("RemoveEffect(Clone)"));
            s.Run("frames 120");
            Assert.NotNull(At("Canvas/CompoundPanel/Cell2/0/JumpText(Clone)"));
            s.Run("frames 70");
            Assert.Null(At("Canvas/CompoundPanel/Cell2/0/JumpText(Clone)"));
            var title = At("Canvas/BG/Title").transform;
            s.Run("frames 400");
            Assert.InRange(title.localPosition.x, -725, 674);
            // Returning() gives no diamonds, so the speed-up purchase is refused with a toast.
            Assert.Contains("钻石不足", s.Run("click Canvas/SpeedBtn", "click Canvas/SpeedUpPanel/DiamondBtn", "screen"));
            var toast = At("Canvas/Toast(Clone)");
            Assert.True(toast.GetComponent<Canvas>().overrideSorting);
            Assert.Equal(1, At("ZhanTai").GetComponentsInChildren<Renderer>().First().sortingOrder);
            s.Run("frames 130");
            Assert.Null(At("Canvas/Toast(Clone)"));
            s.NoExceptions();
        }
    }
}
