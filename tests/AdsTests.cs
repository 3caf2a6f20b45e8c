/*
 * Drives each rewarded-ad button in MainScene and checks both kinds of reply from the host. Reach
 * builds a session for one ad name, walks it to the panel holding the button, and returns the
 * button path with a probe that reads whatever that ad's reward should raise. The unwatched test
 * expects a LoadReward call naming the ad, the failure message after one frame, the time scale
 * back at 1 and an unchanged probe. The watched test sets Host.AdWatched and expects the tap to
 * pause time at 0, then time resumed two frames later with a higher probe. The analytics test
 * checks that each ad tap, and the start button, send their event names to Host.AndroidCalls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests
{
    /// <summary>Ads and analytics in MainScene: every ad button asks the Android side and pauses; the reply resumes the game.</summary>
    public class AdsTests
    {
        /// <summary>Brings a session to the ad button of the named ad; returns the button and what its reward raises.</summary>
        static (Session s, string button, Func<double> reward) Reach(string ad)
        {
            Session s;
            // Each case seeds PlayerPrefs through pairs whose values carry a type prefix (i: int,
            // f: float, s: string). Any name not matched here, which in Ads is only "SanBei",
            // falls to the offline-earnings case at the bottom.
            switch (ad)
            {
                case "Rota":
                    s = new Session(null, Returning()).ToMain().Go("click Canvas/LuckBtn");
                    // The probe is the negated free-spin count, so spending a free spin shows up
                    // as a rise like every other reward.
                    return (s, "Canvas/LuckRotaPanel/FreeBtn", () => -PlayerPrefs.GetFloat("FreeCount"));
                case "QianDao":
                    s = new Session().ToMain().Go("click Canvas/SetPanel/SevenDayBtn");
                    return (s, "Canvas/SevenDayPanel/DoubleBtn", Diamonds);
                case "Store":
                    s = new Session(null, Returning(("CarMaxLv", "i:15"), ("CarPortCount", "i:16"))).ToMain().Go("click Canvas/ShopBtn");
                    return (s, "Canvas/StorePanel/ScrollView/Content/7/BuyBtn", () => Taken().Length);
                case "Task":
                    s = new Session(null, Returning(("Today_GeuFastmoneyCount", "i:3"))).ToMain().Go("click Canvas/SetPanel/TaskBtn", "click Canvas/RaskPanel/List/Task3/Content/ClaimBtn");
                    return (s, "Canvas/RaskPanel/TaskAwardPanel/AdBtn", Diamonds);
                case "KongTou":
                    // 1810 frames is past the point where the airdrop plane has appeared, which
                    // MainSceneTests places between 1790 and 1810 frames.
                    s = new Session(null, Returning()).ToMain().Go("frames 1810", "click Canvas/BG/AirDrop(Clone)/Plane");
                    // The airdrop prize is random, so the probe sums every quantity a prize can
                    // raise: waiting cars, occupied cells and the coefficient.
                    return (s, "Canvas/AirPanel/AdBtn", () => Store.Instance.WaitCar + Taken().Length + GameData.Instance.Coefficient);
                case "PlayerUp":
                    // With 29 XP, merging the two level-1 cars fills the XP bar. The level-up
                    // panel with the button only follows once the new-car panel is closed and a
                    // frame has passed.
                    s = new Session(Board(0, 1, 29, (1, "Cell1"), (1, "Cell2")), Returning()).ToMain()
                        .Go("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0", "click Canvas/NewCarAwardPanel/CloseBtn", "frames 1");
                    return (s, "Canvas/LevelUpPanel/DoubleBtn", Diamonds);
                case "JiaSu":
                    s = new Session().ToMain().Go("click Canvas/SpeedBtn");
                    return (s, "Canvas/SpeedUpPanel/AdBtn", () => GameData.Instance.JiaSuLongTime);
                case "CarPort":
                    s = new Session(Board(0, 1, 0, (2, "Cell1"), (2, "Cell2")), Returning(("CarMaxLv", "i:2"))).ToMain()
                        .Go("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0", "click Canvas/NewCarAwardPanel/CloseBtn", "frames 1");
                    return (s, "Canvas/NewCarPortPanel/AdBtn", Diamonds);
                case "XinChe":
                    s = new Session(Board(0, 1, 0, (4, "Cell1"), (4, "Cell2")), Returning(("CarMaxLv", "i:4"), ("CarPortCount", "i:5"))).ToMain()
                        .Go("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0");
                    return (s, "Canvas/NewCarAwardPanel/AdBtn", Diamonds);
                case "FreeCarUp":
                    s = new Session(null, Returning(("CarMaxLv", "i:9"), ("CarPortCount", "i:10"), ("NowMoney", "f:1000"))).ToMain();
                    // Seeds Random so that the fast buy below rolls the free-upgrade panel instead
                    // of a plain box.
                    MainSceneTests.RollUpgrade();
                    s.Go("click Canvas/FastbuyBtn");
                    // The probe taps the single waiting box to open it and returns that car's
                    // level. Calling it therefore changes the board, so the tests fix this ad's
                    // baseline at 1 instead of reading it first.
                    return (s, "Canvas/FreeUpCarPanel/Frame/AdBtn", () => { var box = Taken().Single(); s.Go($"click Canvas/CompoundPanel/{box}/0"); return Car(box); });
                default:
                    // Today is set to yesterday's day of the month and LastTime to an hour ago, so
                    // the offline panel opens; keepOffline leaves it open for its ad button.
                    s = new Session(Board(100, 0, 1, 0, (1, "Cell1")), Returning(("Today", "i:" + DateTime.Now.AddDays(-1).Day), ("LastTime", "s:" + DateTime.Now.AddHours(-1)))).ToMain(keepOffline: true);
                    return (s, "Canvas/OffLinePanel/Frame/AdBtn", () => GameData.Instance.MyMoney);
            }
        }

        static double Diamonds() => GameData.Instance.DiamondCount;

        public static TheoryData<string> Ads => new TheoryData<string> { "Rota", "QianDao", "Store", "Task", "KongTou", "PlayerUp", "JiaSu", "CarPort", "XinChe", "FreeCarUp", "SanBei" };

        [Theory, MemberData(nameof(Ads))]
        public void AnAdNeverWatchedResumesAndGrantsNothing(string ad)
        {
            var (s, button, reward) = Reach(ad);
            s.Run("click " + button);
            Assert.Contains($"LoadReward({ad}, ", string.Join(" ", Host.AndroidCalls));
            // For FreeCarUp the baseline is the constant 1, because calling the probe would open
            // the box itself.
            double before = ad == "FreeCarUp" ? 1 : reward();
            // One frame lets the host's refusal arrive before the screen is read.
            Assert.Contains("播放失败", s.Run("frames 1", "screen"));
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(before, reward());
            s.NoExceptions();
        }

        [Theory, MemberData(nameof(Ads))]
        public void AWatchedAdGrantsItsReward(string ad)
        {
            var (s, button, reward) = Reach(ad);
            double before = ad == "FreeCarUp" ? 1 : reward();
            Host.AdWatched = true;
            // The click returns whether the button was tappable. A time scale of 0 straight after
            // shows the game is paused waiting for the host.
            Assert.True(Host.Click(At(button)));
            Assert.Equal(0, Time.timeScale);
            // Two frames let the watched-ad reply arrive and resume the game.
            s.Run("frames 2");
            Assert.Equal(1, Time.timeScale);
            Assert.True(reward() > before, ad + " granted nothing");
            s.NoExceptions();
        }

        [Fact]
        public void AnalyticsEventsReachTheActivity()
        {
            // Each ad is paired with the analytics event its tap must send; SanBei is covered here
            // through the default case of Reach.
            foreach (var (ad, evt) in new[] { ("Rota", "luckcycle"), ("QianDao", "qddouble"), ("Store", "freecar"), ("KongTou", "thowbag"), ("PlayerUp", "playerupdia"),
                ("JiaSu", "doublespeed"), ("CarPort", "newportdia"), ("XinChe", "newcartvdia"), ("FreeCarUp", "freeuptv"), ("SanBei", "awayfee") })
            {
                var (s, button, _) = Reach(ad);
                s.Run("click " + button);
                Assert.Contains(evt, Host.AndroidCalls);
            }
            new Session().ToMain().Go("click Canvas/StartBtn");
            Assert.Contains("UMBeginGame", Host.AndroidCalls);
        }
    }
}
