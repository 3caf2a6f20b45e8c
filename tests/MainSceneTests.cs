/*
 * Plays the loading screen and MainScene the way a player would, through Session commands that
 * click, drop, drag, swipe, type, press keys, advance frames, read the screen text and quit. The
 * tests then check GameData, Store, PlayerPrefs and the saved Game.txt. A session starts from a
 * save folder (null for a fresh one) plus PlayerPrefs pairs typed by prefix (i:, f:, s:). Board(d,
 * lv, xp, cars...) fills the save, as the restart test's round trip shows with diamonds, level and
 * XP. The frame counts treat 60 frames as one second, so 120 frames is the two-second income tick.
 * RollUpgrade is shared with AdsTests to force the random free upgrade.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Session;

namespace Tests
{
    /// <summary>The loading screen and MainScene jobs, each run as a player runs it.</summary>
    public class MainSceneTests
    {
        /// <summary>
        /// A key pressed before loading ends must be ignored. Only once progress reaches the end
        /// (99 or 100 percent, allowing for rounding) does the prompt appear and a key open
        /// MainScene.
        /// </summary>
        [Fact]
        public void LoadingFillsThenAKeyOpensTheBoard()
        {
            var s = new Session();
            s.Run("frames 300", "key Space", "frames 2");
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.False(Shown("Canvas/PressAnyKey"));
            s.Run("frames 340");
            Assert.Matches("Canvas/Progress: (99|100) %", s.Run("screen"));
            Assert.True(Shown("Canvas/PressAnyKey"));
            s.Run("key Space", "frames 1");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// A fresh save starts with the money from setting 4, a single level-1 car and the first
        /// finger. After a fast buy, 620 frames are enough for the box to open on its own (600 in
        /// the fast-buy test). The finger then moves to the merge, and the merge brings the start
        /// finger.
        /// </summary>
        [Fact]
        public void FirstLaunchGivesStartingMoneyACarAndTheFingers()
        {
            var s = new Session().ToMain();
            Assert.Equal(Store.Instance.GetShezhi(4), GameData.Instance.MyMoney);
            // Car gives the level in a cell, 0 for an empty cell or an unopened box, so only
            // non-zero levels are kept.
            Assert.Equal(new[] { 1 }, Store.Instance.carss.Select(c => Car(c.name)).Where(l => l > 0));
            Assert.True(FirstLogin.Instance.fingerOne_Object.activeSelf);
            s.Run("click Canvas/FastbuyBtn", "frames 620");
            Assert.False(FirstLogin.Instance.fingerOne_Object.activeSelf);
            Assert.True(FirstLogin.Instance.FingerTwo_Object.activeSelf);
            var cars = Taken();
            s.Run($"drop Canvas/CompoundPanel/{cars[0]}/0 Canvas/CompoundPanel/{cars[1]}/0", "frames 2");
            Assert.True(FirstLogin.Instance.FingerStart.activeSelf);
            Assert.False(FirstLogin.Instance.FingerTwo_Object.activeSelf);
            s.NoExceptions();
        }

        /// <summary>
        /// Income is 4 every two seconds: 245 frames span two ticks (+8). After 120 more frames the
        /// range of 12 to 16 allows for where the tick falls.
        /// </summary>
        [Fact]
        public void IncomeEveryTwoSecondsWithPopUps()
        {
            var s = new Session().ToMain();
            double start = GameData.Instance.MyMoney;
            Assert.Contains("Canvas/TopBar/Money: 250", s.Run("screen"));
            Assert.Contains("+$4", s.Run("frames 245", "screen"));
            Assert.InRange(GameData.Instance.MyMoney - start, 8, 8);
            s.Run("frames 120");
            Assert.InRange(GameData.Instance.MyMoney - start, 12, 16);
            GameData.Instance.JiaSuLongTime = 10;
            // One frame lets the speed-up take hold before the baseline is read. Sped up, the same
            // 120 frames then pay 8, twice the normal rate.
            s.Run("frames 1");
            double sped = GameData.Instance.MyMoney;
            s.Run("frames 120");
            Assert.InRange(GameData.Instance.MyMoney - sped, 8, 8);
        }

        [Fact]
        public void FastBuyPricesGrowBoxesOpenAndAFullBoardSaysSo()
        {
            var s = new Session(null, Returning(("NowMoney", "f:1000"), ("Count1", "i:1")));
            s.ToMain(keepOffline: true);
            Assert.Contains("Canvas/FastbuyBtn/Price: 115", s.Run("screen"));
            s.Run("click Canvas/OffLinePanel/Frame/TakeBtn", "click Canvas/FastbuyBtn");
            Assert.Contains("Canvas/FastbuyBtn/Price: 130", s.Run("screen"));
            s.Run("click Canvas/FastbuyBtn");
            Assert.Equal(1000 - 110 - 130, GameData.Instance.MyMoney, 0);
            var boxes = Taken();
            Assert.Equal(2, boxes.Length);
            // A tapped box opens to level 1 at once. The untapped one stays a box (level 0) until
            // it opens by itself within 600 frames.
            s.Run($"click Canvas/CompoundPanel/{boxes[0]}/0", "frames 1");
            Assert.Equal(1, Car(boxes[0]));
            Assert.Equal(0, Car(boxes[1]));
            s.Run("frames 600");
            Assert.Equal(1, Car(boxes[1]));
            s.Run("click Canvas/FastbuyBtn");
            // With three cells taken, the next buy is refused with the full-board message and the
            // count stays at three.
            Assert.Contains("车位已满", s.Run("click Canvas/FastbuyBtn", "screen"));
            Assert.Equal(3, Taken().Length);
            s.NoExceptions();
        }

        /// <summary>
        /// With CarMaxLv 4, the shop lists 30 rows. Row 0 sells for 100 coins and row 1 for 10
        /// diamonds. Row 4 (level 5) is locked: a black image and its lock child active. A second
        /// diamond buy is refused and leaves the diamonds at 10. Closing the panel destroys the
        /// rows, so they are rebuilt on every open.
        /// </summary>
        [Fact]
        public void ShopRowsSellByCoinsAndDiamonds()
        {
            var s = new Session(null, Returning(("NowMoney", "f:1000"), ("CarMaxLv", "i:4"), ("CarPortCount", "i:5"), ("Diam", "i:20")));
            s.ToMain().Run("click Canvas/ShopBtn");
            var rows = At("Canvas/StorePanel/ScrollView/Content").transform;
            Assert.Equal(30, rows.childCount);
            Assert.Equal("100", rows.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text);
            Assert.Equal("10", rows.GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text);
            Assert.Equal(Color.black, rows.GetChild(4).GetChild(0).GetComponent<Image>().color);
            Assert.True(rows.GetChild(4).GetChild(2).GetChild(2).gameObject.activeSelf);
            s.Run("click Canvas/StorePanel/ScrollView/Content/0/BuyBtn", "click Canvas/StorePanel/ScrollView/Content/1/BuyBtn");
            Assert.Equal(900, GameData.Instance.MyMoney, 0);
            Assert.Equal(10, GameData.Instance.DiamondCount);
            Assert.Equal(2, Taken().Length);
            Assert.Contains("钻石不足", s.Run("click Canvas/StorePanel/ScrollView/Content/1/BuyBtn", "screen"));
            Assert.Equal(10, GameData.Instance.DiamondCount);
            s.Run("click Canvas/StorePanel/CloseBtn");
            Assert.False(Shown("Canvas/StorePanel"));
            Assert.Equal(0, rows.childCount);
            s.NoExceptions();
        }

        [Fact]
        public void ACoinRowOpensOnceMoneyCoversThePriceItShowsAndCharges()
        {
            var s = new Session(null, Returning(("Count1", "i:7"))).ToMain();
            GameData.Instance.MyMoney = 268;
            s.Run("click Canvas/ShopBtn", "frames 1");
            // 100 x 1.15^7 (2.66) with the factor rounded to 1 decimal.
            Assert.Equal("270", Session.At<Text>("Canvas/StorePanel/ScrollView/Content/0/BuyBtn/Price").text);
            Assert.StartsWith("not tappable", s.Run("click Canvas/StorePanel/ScrollView/Content/0/BuyBtn"));
            GameData.Instance.MyMoney = 270;
            // One frame lets the row pick up the new balance and turn tappable before the tap. The
            // buy then spends all 270.
            s.Run("frames 1", "click Canvas/StorePanel/ScrollView/Content/0/BuyBtn");
            Assert.Equal(0, GameData.Instance.MyMoney, 0);
            s.NoExceptions();
        }

        [Fact]
        public void MergeSwapMoveRemoveAndTheTopLevelStays()
        {
            // ChoseCarLv 5 and CarMaxLv 30 keep the merge to level 3 from counting as a new top
            // level, so no panel interrupts the chain. The steps are: merge (2+2 into 3), swap (3
            // with 5), move to an empty Cell12, remove, and a refused level-30 drop that leaves it
            // in Cell5.
            var save = Board(0, 1, 0, (2, "Cell1"), (2, "Cell2"), (5, "Cell3"), (1, "Cell4"), (30, "Cell5"), (1, "Cell6"));
            var s = new Session(save, Returning(("CarMaxLv", "i:30"), ("ChoseCarLv", "i:5"))).ToMain();
            s.Run("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0", "frames 2");
            Assert.Equal((0, 3), (Car("Cell1"), Car("Cell2")));
            s.Run("drop Canvas/CompoundPanel/Cell2/0 Canvas/CompoundPanel/Cell3/0", "frames 2");
            Assert.Equal((5, 3), (Car("Cell2"), Car("Cell3")));
            s.Run("drop Canvas/CompoundPanel/Cell4/0 Canvas/CompoundPanel/Cell12", "frames 2");
            Assert.Equal((0, 1), (Car("Cell4"), Car("Cell12")));
            s.Run("drop Canvas/CompoundPanel/Cell6/0 RemoveBtn", "frames 2");
            Assert.Equal(0, Car("Cell6"));
            Assert.Contains("已是最高等级", s.Run("drop Canvas/CompoundPanel/Cell5/0 Canvas/CompoundPanel/Cell1", "frames 1", "screen"));
            Assert.Equal(30, Car("Cell5"));
            s.NoExceptions();
        }

        /// <summary>
        /// Merging two level-4 cars at CarMaxLv 4 reaches a new top level 5. That opens the award
        /// panel with its unlock reward, puts m3_Sled5 on the stand as child 1, and saves 5 as the
        /// chosen car.
        /// </summary>
        [Fact]
        public void ANewTopLevelShowsItsPanelAndTheStand()
        {
            var s = new Session(Board(0, 1, 0, (4, "Cell1"), (4, "Cell2")), Returning(("CarMaxLv", "i:4"), ("CarPortCount", "i:5"))).ToMain();
            s.Run("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0", "frames 2");
            var shown = s.Run("screen");
            Assert.Contains("Canvas/NewCarAwardPanel/Frame/Lv: Lv.5", shown);
            Assert.Contains("Canvas/NewCarAwardPanel/Reward: X" + Store.Instance.DropDic[5].unlockvalue, shown);
            Assert.Equal("m3_Sled5(Clone)", At("ZhanTai").transform.GetChild(1).name);
            Assert.Equal(5, PlayerPrefs.GetInt("ChoseCarLv"));
            s.Run("click Canvas/NewCarAwardPanel/CloseBtn");
            Assert.False(Shown("Canvas/NewCarAwardPanel"));
            s.NoExceptions();
        }

        /// <summary>
        /// Reaching level 3 adds a slot, but that panel waits until the new-car panel is closed. It
        /// shows a reward of 5, the slot list grows to 4, and IsGetNewCarPort is set when it is
        /// closed.
        /// </summary>
        [Fact]
        public void SlotsOpenWithTheTopLevelAndTheNewSlotPanelPays()
        {
            var s = new Session(Board(3, 1, 0, (2, "Cell1"), (2, "Cell2")), Returning(("CarMaxLv", "i:2"), ("CarPortCount", "i:3"))).ToMain();
            s.Run("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0", "frames 2");
            Assert.False(Shown("Canvas/NewCarPortPanel"));
            s.Run("click Canvas/NewCarAwardPanel/CloseBtn", "frames 2");
            Assert.Contains("Canvas/NewCarPortPanel/Reward/Text: 5", s.Run("screen"));
            Assert.Equal(4, Store.Instance.carss.Count);
            s.Run("click Canvas/NewCarPortPanel/CloseBtn");
            Assert.False(Shown("Canvas/NewCarPortPanel"));
            Assert.True(UIManager.Instance.IsGetNewCarPort);
            s.NoExceptions();
        }

        /// <summary>
        /// A level-1 player with 29 XP levels up from one merge. The level-up panel opens only
        /// after the new-car panel closes and shows ShopDic[1]'s diamond award. Claiming adds
        /// awardcion coins and awardfee diamonds to a start of 0 diamonds.
        /// </summary>
        [Fact]
        public void AFullXpBarOpensTheLevelUpPanelAndPays()
        {
            var s = new Session(Board(0, 1, 29, (1, "Cell1"), (1, "Cell2")), Returning(("NowMoney", "f:0"))).ToMain();
            s.Run("drop Canvas/CompoundPanel/Cell1/0 Canvas/CompoundPanel/Cell2/0", "frames 2");
            Assert.False(Shown("Canvas/LevelUpPanel"));
            s.Run("click Canvas/NewCarAwardPanel/CloseBtn", "frames 1");
            var row = Store.Instance.ShopDic[1];
            Assert.Contains("Canvas/LevelUpPanel/Diam/Text: " + row.awardfee, s.Run("screen"));
            Assert.Equal(2, GameData.Instance.MyLv);
            double money = GameData.Instance.MyMoney;
            s.Run("click Canvas/LevelUpPanel/ClaimBtn");
            Assert.Equal(money + row.awardcion, GameData.Instance.MyMoney, 0);
            Assert.Equal((int)row.awardfee, GameData.Instance.DiamondCount);
            Assert.False(Shown("Canvas/LevelUpPanel"));
            s.NoExceptions();
        }

        /// <summary>Seeds Random so that the coin buy about to be tapped rolls the free upgrade.</summary>
        internal static void RollUpgrade()
        {
            // Counts the empty cells, so the probe draws its cell index over the same range the
            // buy will.
            int empty = Store.Instance.carss.Count(c => c.transform.childCount == 0);
            // The probe replays the buy's two draws: a cell index over the empty cells, then a 0
            // to 99 roll where under 10 means the upgrade. It keeps the first seed below 10000
            // that lands. First throws if none does. The seed only works while the buy draws in
            // this order.
            int seed = Enumerable.Range(0, 10000).First(x => { UnityEngine.Random.InitState(x); UnityEngine.Random.Range(0, empty); return UnityEngine.Random.Range(0, 100) < 10; });
            // Reseeding rewinds Random, so the real buy makes exactly the draws just tested.
            UnityEngine.Random.InitState(seed);
        }

        [Fact]
        public void FreeUpgradePaidWithDiamondsOrDeclined()
        {
            var s = new Session(null, Returning(("CarMaxLv", "i:9"), ("CarPortCount", "i:10"), ("NowMoney", "f:100000"), ("Diam", "i:50"))).ToMain();
            RollUpgrade();
            s.Run("click Canvas/FastbuyBtn");
            Assert.Contains("Canvas/FreeUpCarPanel/Frame/NewCar/Lv: Lv.4", s.Run("screen"));
            double money = GameData.Instance.MyMoney;
            // Paying with diamonds takes DropDic[1].freeupfee diamonds and the 100-coin fast-buy
            // price, and the box opens at the upgraded level 4.
            s.Run("click Canvas/FreeUpCarPanel/Frame/DiamondBtn", "frames 1");
            Assert.Equal(50 - Store.Instance.DropDic[1].freeupfee, GameData.Instance.DiamondCount);
            Assert.Equal(money - 100, GameData.Instance.MyMoney, 0);
            var box = Taken().Single();
            s.Run($"click Canvas/CompoundPanel/{box}/0");
            Assert.Equal(4, Car(box));

            s.Run("click Canvas/ShopBtn");
            RollUpgrade();
            s.Run("click Canvas/StorePanel/ScrollView/Content/4/BuyBtn");
            Assert.Contains("Canvas/FreeUpCarPanel/Frame/OldCar/Lv: Lv.5", s.Run("screen"));
            money = GameData.Instance.MyMoney;
            // Declining the upgrade on a level-5 shop buy charges the rounded shop price, counts
            // the purchase in Count5, and places a plain level-5 box.
            s.Run("click Canvas/FreeUpCarPanel/Frame/NoBtn", "frames 1");
            Assert.Equal(Math.Round(Store.Instance.ShopDic[5].shopbuy), money - GameData.Instance.MyMoney, 0);
            Assert.Equal(1, PlayerPrefs.GetInt("Count5"));
            // The new car is the only box not yet opened, so it is the one taken cell that still
            // reads level 0.
            box = Taken().Single(c => Car(c) == 0);
            s.Run($"click Canvas/CompoundPanel/{box}/0");
            Assert.Equal(5, Car(box));
            s.NoExceptions();
        }

        /// <summary>
        /// A free box drops after 20 seconds: none by 1150 frames, one by 1210. It opens within 600
        /// frames at the drop level DropDic gives for top level 6.
        /// </summary>
        [Fact]
        public void FreeDropsEveryTwentySecondsWhileThereIsRoom()
        {
            var s = new Session(null, Returning(("CarMaxLv", "i:6"), ("CarPortCount", "i:7"))).ToMain();
            s.Run("frames 1150");
            Assert.Empty(Taken());
            s.Run("frames 60");
            Assert.Single(Taken());
            s.Run("frames 600");
            Assert.Equal(Store.Instance.DropDic[6].dropvalue, Car(Taken()[0]));
            s.NoExceptions();
        }

        [Fact]
        public void TheAirdropFliesByAndItsPanelPaysFiveDiamonds()
        {
            var s = new Session(null, Returning(("Diam", "i:5"))).ToMain();
            s.Run("frames 1790");
            Assert.Null(At("Canvas/BG/AirDrop(Clone)"));
            s.Run("frames 20");
            Assert.NotNull(At("Canvas/BG/AirDrop(Clone)"));
            // A fixed seed makes the prize repeatable. Both branches are still checked, since the
            // prize depends on the draw.
            UnityEngine.Random.InitState(1);
            s.Run("frames 60", "click Canvas/BG/AirDrop(Clone)/Plane", "frames 1");
            Assert.Null(At("Canvas/BG/AirDrop(Clone)"));
            string prize = At("Canvas/AirPanel/Frame/Inner/Award").GetComponent<Text>().text;
            // The diamond button costs the full 5 diamonds. It either places cars or sets
            // Coefficient to 5, depending on the prize text.
            s.Run("click Canvas/AirPanel/DiamondBtn", "frames 1");
            Assert.Equal(0, GameData.Instance.DiamondCount);
            Assert.False(Shown("Canvas/AirPanel"));
            if (prize == "获得4辆赛车") Assert.Equal(3, Taken().Length);
            else Assert.Equal(5, GameData.Instance.Coefficient);
            // The next airdrop comes 1800 frames later. With no diamonds left, its diamond button
            // is refused.
            s.Run("frames 1800", "click Canvas/BG/AirDrop(Clone)/Plane");
            Assert.Contains("钻石不足", s.Run("click Canvas/AirPanel/DiamondBtn", "screen"));
            s.Run("click Canvas/AirPanel/CloseBtn");
            Assert.False(Shown("Canvas/AirPanel"));
            s.NoExceptions();
        }

        [Fact]
        public void TheWheelTurnsAndGrantsOneOfSixPrizes()
        {
            // A spin costs 5 of the 10 diamonds and its prize shows after 125 frames. The diamond
            // prize adds 20, giving 25; any other prize leaves 5.
            var s = new Session(null, Returning(("Diam", "i:10"))).ToMain();
            s.Run("click Canvas/LuckBtn", "click Canvas/LuckRotaPanel/SpinBtn");
            Assert.False(Shown("Canvas/LuckRotaPanel/ShowAwardPanel"));
            s.Run("frames 125");
            Assert.True(Shown("Canvas/LuckRotaPanel/ShowAwardPanel"));
            string prize = At("Canvas/LuckRotaPanel/ShowAwardPanel/Frame/Prize/Text").GetComponent<Text>().text;
            Assert.Contains(prize, Enumerable.Range(1, 6).Select(RotateAward.Instance.AwardText));
            Assert.Equal(prize == "钻石X20" ? 25 : 5, GameData.Instance.DiamondCount);
            // The wheel stops on a multiple of 60 degrees, one sector per prize of six, checked to
            // one decimal place.
            Assert.Equal(0, At("Canvas/LuckRotaPanel/Wheel").transform.localEulerAngles.z % 60, 1);
            s.Run("click Canvas/LuckRotaPanel/ShowAwardPanel/CloseBtn", "click Canvas/LuckRotaPanel/IntroBtn");
            Assert.Contains("24小时金币收益", s.Run("screen"));
            s.Run("click Canvas/LuckRotaPanel/IntroPanel/CloseBtn", "click Canvas/LuckRotaPanel/CloseBtn");
            Assert.False(Shown("Canvas/LuckRotaPanel"));
            s.NoExceptions();
        }

        [Fact]
        public void FreeSpinsCountDownForEightHoursThenRefill()
        {
            // With no free spins left and the last spin 3 hours ago, the eight-hour wait shows
            // 5:00:00, or 4:59:5x if a second has passed, and the free button is disabled. A spin
            // 9 hours ago refills the count to 3.
            var s = new Session(null, Returning(("FreeCount", "f:0"), ("RotaOver", "s:" + DateTime.Now.AddHours(-3)))).ToMain();
            s.Run("click Canvas/LuckBtn", "frames 1");
            Assert.Matches("Canvas/LuckRotaPanel/RecoverTime: (5:00:00|4:59:5)", s.Run("screen"));
            Assert.False(Session.At<Button>("Canvas/LuckRotaPanel/FreeBtn").interactable);
            new Session(null, Returning(("FreeCount", "f:0"), ("RotaOver", "s:" + DateTime.Now.AddHours(-9)))).ToMain().Run("click Canvas/LuckBtn", "frames 1");
            Assert.Equal(3, PlayerPrefs.GetFloat("FreeCount"));
        }

        [Fact]
        public void SpeedUpForFiveDiamondsUpTo1500Seconds()
        {
            // Each purchase costs 5 diamonds and adds 150 seconds, capped at 1500: 1400 + 150
            // gives 1500. The refused third try is not counted, so the daily counter reads 2.
            var s = new Session(null, Returning(("Diam", "i:10"))).ToMain();
            s.Run("click Canvas/SpeedBtn", "click Canvas/SpeedUpPanel/DiamondBtn");
            Assert.Equal((150, 5), (GameData.Instance.JiaSuLongTime, GameData.Instance.DiamondCount));
            Assert.False(Shown("Canvas/SpeedUpPanel"));
            GameData.Instance.JiaSuLongTime = 1400;
            s.Run("click Canvas/SpeedBtn", "click Canvas/SpeedUpPanel/DiamondBtn");
            Assert.Equal((1500, 0), (GameData.Instance.JiaSuLongTime, GameData.Instance.DiamondCount));
            Assert.Contains("钻石不足", s.Run("click Canvas/SpeedBtn", "click Canvas/SpeedUpPanel/DiamondBtn", "screen"));
            Assert.Equal(2, PlayerPrefs.GetInt("Today_GeuFastmoneyCount"));
            s.NoExceptions();
        }

        [Fact]
        public void SignInOnceADay()
        {
            // Day 1 gives 5 diamonds and clears the dot. Day 2 stays untappable on the same day.
            // After quitting, a sign-in time of yesterday makes day 2 pay 10 more (15 in all).
            // After a full week and a month away, the cycle restarts at day 1.
            var s = new Session().ToMain();
            Assert.True(Shown("Canvas/SetPanel/SevenDayBtn/SmallDot"));
            s.Run("click Canvas/SetPanel/SevenDayBtn", "click Canvas/SevenDayPanel/Day1");
            Assert.Equal(5, GameData.Instance.DiamondCount);
            Assert.True(At("Canvas/SevenDayPanel/Day1/Claimed").activeSelf);
            Assert.False(Shown("Canvas/SetPanel/SevenDayBtn/SmallDot"));
            s.Run("click Canvas/SetPanel/SevenDayBtn");
            Assert.StartsWith("not tappable", s.Run("click Canvas/SevenDayPanel/Day2"));
            Assert.Equal(5, GameData.Instance.DiamondCount);
            s.Run("quit");

            var next = new Session(s.Save, ("SingIntime", "s:" + DateTime.Now.AddDays(-1))).ToMain();
            next.Run("click Canvas/SetPanel/SevenDayBtn", "click Canvas/SevenDayPanel/Day2");
            Assert.Equal(15, GameData.Instance.DiamondCount);
            Assert.True(At("Canvas/SevenDayPanel/Day2/Claimed").activeSelf);

            var week = new Session(null, Returning(("SignIn", "i:7"), ("SingIntime", "s:" + DateTime.Now.AddMonths(-1)))).ToMain();
            week.Run("click Canvas/SetPanel/SevenDayBtn", "click Canvas/SevenDayPanel/Day1");
            Assert.Equal(1, PlayerPrefs.GetInt("SignIn"));
            week.NoExceptions();
        }

        [Fact]
        public void AFullTaskIsClaimedOnceAndTasksResetOnANewDay()
        {
            // A fast-money count of 3 completes task 3. A relive count of 1 shows task 1 at one
            // third. Claiming pays 5 diamonds once, marks it done, makes it untappable and clears
            // the red dot. Setting Today to yesterday's day of the month resets the finished tasks
            // and the counter on the next start.
            var s = new Session(null, Returning(("Today_GeuFastmoneyCount", "i:3"), ("Today_ReLiveCount", "f:1"))).ToMain();
            Assert.Equal(1f / 3, Session.At<Slider>("Canvas/RaskPanel/List/Task1/Content/Slider").value, 3);
            Assert.True(At("Canvas/SetPanel/TaskBtn/RaskSmallRed").activeSelf);
            s.Run("click Canvas/SetPanel/TaskBtn", "click Canvas/RaskPanel/List/Task3/Content/ClaimBtn");
            Assert.Contains("Canvas/RaskPanel/TaskAwardPanel/Frame/Amount: X5", s.Run("screen"));
            s.Run("click Canvas/RaskPanel/TaskAwardPanel/GetBtn", "frames 1");
            Assert.Equal(5, GameData.Instance.DiamondCount);
            Assert.True(Shown("Canvas/RaskPanel/List/Task3/Content/ClaimBtn/Done"));
            Assert.StartsWith("not tappable", s.Run("click Canvas/RaskPanel/List/Task3/Content/ClaimBtn"));
            Assert.False(At("Canvas/SetPanel/TaskBtn/RaskSmallRed").activeSelf);
            s.Run("quit");

            new Session(s.Save, ("Today", "i:" + DateTime.Now.AddDays(-1).Day)).ToMain();
            Assert.Equal("", PlayerPrefs.GetString("TaskFinish"));
            Assert.Equal(0, PlayerPrefs.GetInt("Today_GeuFastmoneyCount"));
        }

        [Fact]
        public void OfflineEarningsOnANewDayCappedAtThirtyMinutes()
        {
            // Five hours away are capped at 1800 seconds, paid as 900 two-second ticks of the
            // board's income. At 100 per tick that is 90000, shown through Store.GetFileSize.
            // Doubling costs 2 diamonds, which this save lacks.
            var save = Board(100, 0, 1, 0, (5, "Cell1"));
            var s = new Session(save, Returning(("CarMaxLv", "i:5"), ("CarPortCount", "i:6"), ("Today", "i:" + DateTime.Now.AddDays(-1).Day),
                ("LastTime", "s:" + DateTime.Now.AddHours(-5)), ("NowMoney", "f:0")));
            s.ToMain(keepOffline: true);
            var shown = s.Run("screen");
            Assert.Contains("Canvas/OffLinePanel/Frame/Amount: " + Store.GetFileSize(1800 / 2d * 100), shown);
            Assert.Contains("Canvas/OffLinePanel/Frame/DoubleBtn/Cost: 2", shown);
            Assert.Contains("钻石不足", s.Run("click Canvas/OffLinePanel/Frame/DoubleBtn", "screen"));
            double money = GameData.Instance.MyMoney;
            s.Run("click Canvas/OffLinePanel/Frame/TakeBtn");
            Assert.Equal(money + 1800 / 2d * GameData.Instance.CarMoney, GameData.Instance.MyMoney, 0);
            Assert.False(Shown("Canvas/OffLinePanel"));
            s.NoExceptions();
        }

        [Fact]
        public void ChooseACarFromTheListAndTurnTheStand()
        {
            // CarMaxLv 5 lists five cars. Dragging the list 620 units left selects level 3, which
            // is saved and placed on the stand. A swipe high on the screen turns the stand. The
            // low swipe is only checked for not throwing.
            var s = new Session(null, Returning(("CarMaxLv", "i:5"), ("CarPortCount", "i:6"))).ToMain();
            s.Run("click Canvas/ChangeCarBtn");
            Assert.Equal(5, At("Canvas/ChangeCarPanel/CarList/Content").transform.childCount);
            s.Run("drag Canvas/ChangeCarPanel/CarList -620 0", "click Canvas/ChangeCarPanel/ChooseBtn");
            Assert.Equal(3, PlayerPrefs.GetInt("ChoseCarLv"));
            Assert.Equal("m3_Sled3(Clone)", At("ZhanTai").transform.GetChild(1).name);
            Assert.False(Shown("Canvas/ChangeCarPanel"));
            var before = At("ZhanTai").transform.localEulerAngles.y;
            s.Run("swipe 200 1700 900 1700");
            Assert.NotEqual(before, At("ZhanTai").transform.localEulerAngles.y);
            s.Run("swipe 200 600 900 600");
            s.NoExceptions();
        }

        [Fact]
        public void SettingsSlideSoundIsRememberedAndTheBackKeyAsks()
        {
            // The settings panel slides 200 units right and back. The voice button mutes every
            // AudioSource, and the next start keeps them muted from the saved voice pref. Escape
            // opens the exit panel, and its quit button sets Application.quitting.
            var s = new Session().ToMain();
            float x = At("Canvas/SetPanel").transform.localPosition.x;
            s.Run("click Canvas/SetPanel/SetPanelBtn");
            Assert.Equal(x + 200, At("Canvas/SetPanel").transform.localPosition.x, 1);
            s.Run("click Canvas/SetPanel/SetPanelBtn");
            Assert.Equal(x, At("Canvas/SetPanel").transform.localPosition.x, 1);
            s.Run("click Canvas/SetPanel/VoiceBtn");
            Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => Assert.True(a.mute));
            s.Run("click Canvas/SetPanel/OtherBtn");
            Assert.True(Shown("Canvas/OtherPanel"));
            s.Run("click Canvas/OtherPanel/CloseBtn", "key Escape");
            Assert.True(Shown("Canvas/ExitPanel"));
            s.Run("click Canvas/ExitPanel/CloseBtn");
            Assert.False(Shown("Canvas/ExitPanel"));
            s.Run("key Escape", "click Canvas/ExitPanel/QuitBtn");
            Assert.True(Application.quitting);

            new Session(s.Save).ToMain();
            Assert.Equal(1, PlayerPrefs.GetInt("voice"));
            Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => Assert.True(a.mute));
        }

        [Fact]
        public void TheBoardAndCountersSurviveARestart()
        {
            // Board(7, 2, 10) sets diamonds, level and XP. Losing focus writes Game.txt at once,
            // so the moved car's new cell is already saved before quitting. The restart restores
            // the cars, the counters and the money held at quit.
            var s = new Session(Board(7, 2, 10, (3, "Cell2"), (1, "Cell4")), Returning(("CarMaxLv", "i:3"), ("CarPortCount", "i:4"), ("NowMoney", "f:500"))).ToMain();
            s.Run("drop Canvas/CompoundPanel/Cell4/0 Canvas/CompoundPanel/Cell1", "frames 1");
            Host.Focus(false);
            Assert.Contains("\"posParent\":\"Cell1\"", File.ReadAllText(Path.Combine(s.Save, "Game.txt")));
            s.Run("frames 120", "quit");
            double money = GameData.Instance.MyMoney;
            new Session(s.Save).ToMain(keepOffline: true);
            Assert.Equal((3, 1, 0), (Car("Cell2"), Car("Cell1"), Car("Cell4")));
            Assert.Equal((7, 2, 10d), (GameData.Instance.DiamondCount, GameData.Instance.MyLv, GameData.Instance.NowXP));
            Assert.Equal(money, GameData.Instance.MyMoney, 0);
        }

        [Fact]
        public void TheTestPanelSetsTheNextRaceAndRefusesANonNumber()
        {
            var s = new Session().ToMain();
            // A speed that is not a number keeps the panel open and saves no speed. A valid one
            // closes it, and the next race loads road 3 at speed 20.
            s.Run("click Canvas/SetPanel/TestBtn", "type Canvas/TestPanel/GuanInput 3", "type Canvas/TestPanel/SpeedInput fast", "click Canvas/TestPanel/OkBtn");
            Assert.True(Shown("Canvas/TestPanel"));
            Assert.False(PlayerPrefs.HasKey("speed"));
            s.Run("type Canvas/TestPanel/SpeedInput 20", "click Canvas/TestPanel/OkBtn");
            Assert.False(Shown("Canvas/TestPanel"));
            s.Run("click Canvas/StartBtn", "frames 2");
            Assert.Equal("3(Clone)", GameController.Instance.WinRoad.root.name);
            Assert.Equal(20, PlayerMove.Instance.CarSpeed);
        }

        [Fact]
        public void StartOpensWaitingBoxesSavesAndLoadsTheRace()
        {
            // Start opens the waiting box before saving, so Game.txt holds two carLv entries, the
            // starting car and the opened box, and the Game scene loads.
            var s = new Session().ToMain();
            s.Run("click Canvas/FastbuyBtn", "click Canvas/StartBtn", "frames 2");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Contains("\"carLv\":1", File.ReadAllText(Path.Combine(s.Save, "Game.txt")));
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(Path.Combine(s.Save, "Game.txt")), "carLv").Count);
            s.NoExceptions();
        }
    }
}
