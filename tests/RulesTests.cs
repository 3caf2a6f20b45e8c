/*
 * Checks the rules the race and shop behaviour rests on by calling the game's own code. Some tests
 * create game classes with new and call one method, with no scene loaded. Others start a Session
 * with crafted prefs or a saved board, enter MainScene and read the state that Store and GameData
 * loaded.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests
{
    /// <summary>Rules the jobs rest on, through the game's own code.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Each unit step divides by 1024 and the result has two decimals, so 1536/1024 = 1.5 is
        /// shown as "1.50K". Amounts below 1024 stay whole.
        /// </summary>
        [Theory]
        [InlineData(1023, "1023")]
        [InlineData(1536, "1.50K")]
        [InlineData(2 * 1024 * 1024, "2.00M")]
        [InlineData(3.0 * 1024 * 1024 * 1024, "3.00B")]
        public void MoneyIsShownIn1024Steps(double amount, string shown) => Assert.Equal(shown, Store.GetFileSize(amount));

        /// <summary>
        /// Speed stays 17 up to level 15, rises from 16 on and is capped at 22, as level 500 shows.
        /// </summary>
        [Theory]
        [InlineData(15, 17f)]
        [InlineData(16, 17.02f)]
        [InlineData(101, 18.713f)]
        [InlineData(500, 22f)]
        public void RaceSpeedRisesAfterLevel15UpTo22(int level, float speed)
        {
            var controller = new GameController();
            var car = new PlayerMove();
            controller.GetCarSpeed(car, level);
            Assert.Equal(speed, car.CarSpeed, 3);
            // GetCarSpeed writes the same value to the car and to the controller's NowCarSpeed.
            Assert.Equal(car.CarSpeed, controller.NowCarSpeed);
        }

        [Fact]
        public void ClaimedTasksAreReadFromTheSavedList()
        {
            // A fresh empty save folder, so no TaskFinish value exists and task 0 reads as
            // unclaimed.
            Host.Reset(Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N")));
            var tasks = new TaskManager();
            Assert.False(tasks.IsFinishTask(0));
            // Ids are separated by "/": "0/2/" marks 0 and 2 as claimed and leaves 1 out.
            PlayerPrefs.SetString("TaskFinish", "0/2/");
            Assert.True(tasks.IsFinishTask(0));
            Assert.False(tasks.IsFinishTask(1));
            Assert.True(tasks.IsFinishTask(2));
        }

        [Fact]
        public void TablesLoadIntoTheLookups()
        {
            new Session().ToMain();
            Assert.Equal(30, GameData.Instance.Allcar.Count);
            Assert.Equal(30, GameData.Instance.AllCarName.Count);
            Assert.Equal(6, GameData.Instance.ZhuanPan.Count);
            Assert.Equal(30, Store.Instance.ShopDic.Count);
            Assert.Equal(30, Store.Instance.DropDic.Count);
            Assert.True(Store.Instance.GetShezhi(4) >= Store.Instance.ShopDic[1].shopbuy);
            Assert.True(Store.Instance.ShopDic[2].shopbuy > Store.Instance.ShopDic[1].shopbuy);
        }
    
        [Theory]
        [InlineData(2, 3)]
        [InlineData(5, 6)]
        [InlineData(20, 12)]
        public void SlotsOpenByTheTopLevel(int top, int slots)
        {
            // The number of open slots equals CarPortCount, and each slot position is active
            // exactly when it is among the open ones.
            new Session(null, Returning(("CarMaxLv", "i:" + top), ("CarPortCount", "i:" + slots))).ToMain();
            Assert.Equal(slots, Store.Instance.carss.Count);
            Assert.All(Store.Instance.carspos, c => Assert.Equal(Store.Instance.carss.Contains(c), c.activeSelf));
        }

        [Theory]
        [InlineData(5, "Count1", 1)]
        [InlineData(8, "Count1", 2)]
        [InlineData(12, "Count3", 4)]
        public void FastBuyTakesTheQuickestPayback(int top, string bought, int best)
        {
            new Session(null, Returning(("CarMaxLv", "i:" + top), ("CarPortCount", "i:12"), (bought, "i:6"))).ToMain();
            Assert.Equal(best, PlayerPrefs.GetInt("bestLv"));
        }

        [Theory]
        [InlineData(10, 1)]
        [InlineData(11, 2)]
        public void PricesGrowFasterAfterPlayerLevel10(int level, int row)
        {
            // A board at player level 10 takes its coefficient from shezhibiao row 1, and level 11
            // takes it from row 2.
            new Session(Board(0, level, 0), Returning()).ToMain();
            Assert.Equal((float)InitData.shezhi.shezhibiao[row].setvalue, Store.Instance.BuyCoefficient);
        }
    }
}
