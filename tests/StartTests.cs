/*
 * Drives a game session through text commands and checks the returned screen text, the active
 * scene and the countdown image. Each test makes its own Session and runs commands in order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        /// <summary>The README's session: loading screen, MainScene, two buys, a merge, the race's countdown.</summary>
        [Fact]
        public void ReadmeSessionMergesTwoCarsAndReachesTheRace()
        {
            var s = new Session();
            // Presses Space after the loading frames, then waits two frames before the screen is
            // read.
            s.Run("frames 640", "key Space", "frames 2");
            Assert.Contains("Canvas/CompoundPanel/", s.Run("screen"));
            s.Run("click Canvas/FastbuyBtn", "click Canvas/FastbuyBtn", "frames 620");
            s.Run("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0", "frames 2");
            // A level-2 label under Cell2 is how the merge shows on screen.
            Assert.Contains("/Cell2/goods(Clone)(Clone)/LvBg/Lv: 2", s.Run("screen"));
            s.Run("click Canvas/NewCarAwardPanel/CloseBtn", "click Canvas/StartBtn", "frames 5");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            // An active TimeImage marks the race countdown as shown.
            Assert.True(Session.At("Canvas").GetComponentInChildren<StartUI>().TimeImage.gameObject.activeInHierarchy);
            s.NoExceptions();
        }

        [Fact]
        public void MistypedCommandsSaySoAndTheGameGoesOn()
        {
            var s = new Session();
            // Bad input comes back as returned text rather than an exception.
            Assert.StartsWith("unknown command", s.Run("jump"));
            Assert.StartsWith("mistyped", s.Run("click Canvas/NoSuchButton"));
            Assert.StartsWith("mistyped", s.Run("frames many"));
            // Reaching MainScene afterwards shows the session still runs.
            s.ToMain();
        }
    }
}
