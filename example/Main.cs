// MainScene, built in code: the board with its 12 slots, the top bar, the buttons and every panel
// the scripts open, with the child order their GetChild paths read.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Make;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Every panel is a 900×1200 image on the "panel" sprite, created inactive (Img's last
        /// argument false) so it stays hidden until a script shows it. It returns the GameObject
        /// because that is the type the panel fields and ui.AllUIPanel hold.
        /// </summary>
        static GameObject Panel(Transform canvas, string name) => Img(canvas, name, "panel", 0, 0, 900, 1200, false).gameObject;

        /// <summary>
        /// AddComponent on an active object runs the component's Awake at once. Each field assigned
        /// after an AddComponent here is therefore not yet set during that Awake, but it is set
        /// before Start runs on the first frame.
        /// </summary>
        public static void MainScene()
        {
            // Managers first: UIManager wakes before Store, which may open the new-slot panel in Awake.
            var ui = Obj("UIManager").AddComponent<UIManager>();
            var store = Obj("Store").AddComponent<Store>();
            // The inspector's growth factor: the settings row Store.Update reads up to player level 10.
            store.BuyCoefficient = (float)InitData.shezhi.shezhibiao[1].setvalue;
            var manager = Obj("GameManager").AddComponent<GameManager>();
            var chose = manager.gameObject.AddComponent<ChoseCar>();
            manager.gameObject.AddComponent<ClickTwiceToQuitApp>();
            var test = Obj("TextGame").AddComponent<TextGame>();
            var first = Obj("FirstLogin").AddComponent<FirstLogin>();
            var tasks = Obj("TaskManager").AddComponent<TaskManager>();
            var effects = Obj("SpawnEffects").AddComponent<SpawnEffects>();

            // The camera sits 10 units behind the origin and the stand is at z 5, so the stand is
            // 15 units ahead along the camera's default forward axis.
            var camera = Obj("Main Camera", null, 0, 1, -10).AddComponent<Camera>();
            // The MainCamera tag is what Camera.main looks for.
            camera.tag = "MainCamera";
            ui.MainCamera = camera;
            var stand = Obj("ZhanTai", null, 0, 0, 5);
            stand.AddComponent<ExhibitionStand>();
            var depth = stand.AddComponent<UIDepth>();
            (depth.isUI, depth.order) = (false, 1);
            var standBase = Obj("Base", stand.transform);
            standBase.AddComponent<MeshRenderer>().sharedMaterial = new Material("stand");
            standBase.AddComponent<NewBehaviourScript>();
            // One assignment chain gives GameManager and ChoseCar the same transform, so a car one
            // of them places on the stand is the car the other sees.
            manager.ZhanTai = chose.ZhanTai = stand.transform;

            var canvas = Canvas();
            // The background is sized 1080×1920. All positions below are local pixel offsets from
            // the parent's origin, which is why the Title at y 800 is placed relative to BG.
            var bg = Img(canvas, "BG", "main_bg", 0, 0, 1080, 1920);
            Img(bg.transform, "Title", "title", 0, 800, 600, 100).gameObject.AddComponent<StartUIMove>();

            // Top bar: money (with its pulse), income, diamonds, level, XP, race level, buffs.
            var top = Ui("TopBar", canvas, 0, 880, 1080, 160).transform;
            var moneyIcon = Img(top, "MoneyIcon", "coin", -480, 0, 60, 60);
            ui.AllMoney_animator = moneyIcon.gameObject.AddComponent<Animator>();
            moneyIcon.gameObject.AddComponent<MoneyJump>();
            ui.MoneyText = Label(top, "Money", "0", -380, 0);
            ui.addmoneyText = Label(top, "Income", "0/s", -380, -40);
            var diamondIcon = Img(top, "DiamondIcon", "diamond", -150, 0, 60, 60);
            ui.DiamondText = Label(top, "Diamond", "0", -80, 0);
            ui.myLvText = Label(top, "Level", "1", 100, 0);
            // The XP slider is a bare Slider component on a 200×30 element; UIManager drives it
            // through ui.XPSlider.
            ui.XPSlider = Ui("XP", top, 200, 0, 200, 30).AddComponent<Slider>();
            ui.GuanQiaShu = Label(top, "GuanQia", "", 400, 0);
            var buffs = Ui("Buffs", canvas, 0, 700, 1080, 100).transform;
            ui.ShouYi_Text = Label(buffs, "ShouYi", "", -300, 0);
            ui.ShouYiTime_text = Label(buffs, "ShouYiTime", "", -100, 0);
            ui.JiaSu_Text = Label(buffs, "JiaSu", "", 100, 0);
            ui.JiaShuTime_text = Label(buffs, "JiaSuTime", "", 300, 0);

            // The board: 12 slots, the first three open; cars are dragged above them.
            var board = Img(canvas, "CompoundPanel", "board", 0, 0, 1000, 900).transform;
            // Cell i takes column (i-1)%3 and row (i-1)/3, giving x in -300, 0 and 300 and y in
            // 300, 100, -100 and -300. For example, i = 5 gives column 1 and row 1, so (0, 100).
            // Only i ≤ 3 is created active. store.carspos index 0 holds Cell1 and index 11 holds
            // Cell12.
            store.carspos = Enumerable.Range(1, 12).Select(i =>
            {
                var cell = Img(board, "Cell" + i, "cell", -300 + (i - 1) % 3 * 300, 300 - (i - 1) / 3 * 200, 180, 180, i <= 3).gameObject;
                // All 12 slots share the "cell" tag.
                cell.tag = "cell";
                return cell;
            }).ToArray();
            store.Carport = Img(canvas, "Carport", "carport", 450, 450, 80, 80);
            // A null target means Btn adds no listener, so tapping the remove button calls nothing
            // by itself. It also starts non-interactable.
            var remove = Btn(canvas, "RemoveBtn", null, null);
            remove.tag = "remove";
            remove.interactable = false;
            remove.transform.localPosition = new Vector3(400, -500, 0);

            // Buttons along the bottom.
            var fast = Btn(canvas, "FastbuyBtn", null, null);
            fast.transform.localPosition = new Vector3(0, -650, 0);
            var fastGoods = fast.gameObject.AddComponent<Goods>();
            Host.Listen(fast, fastGoods, "OnBuyClick", 1);
            fastGoods.FastBuy_Text = Label(fast.transform, "Price", "", 0, -40);
            store.FastBuyImage = Img(fast.transform, "Car", "1", 0, 20, 100, 100);
            ui.FastText = Label(fast.transform, "Lv", "1", 60, 40);
            ui.FastBtn = fast;
            var shopBtn = Btn(canvas, "ShopBtn", ui, "OnShowStoreClick");
            ui.VideoBuyIndex = Img(shopBtn.transform, "VideoBuyIndex", "video", 40, 40, 30, 30, false).gameObject;
            Btn(canvas, "StartBtn", manager, "OnStartGameClick").transform.localPosition = new Vector3(0, -820, 0);
            Btn(canvas, "ChangeCarBtn", ui, "OnOpenChangeCarPanel");
            var luckBtn = Btn(canvas, "LuckBtn", ui, "OnShowLuckPanelClick");
            ui.LuckIndex = Img(luckBtn.transform, "LuckIndex", "red_dot", 40, 40, 30, 30).gameObject;
            Btn(canvas, "SpeedBtn", ui, "OnShowAddSpeedPanel");

            // The settings bar slides out by its width; it holds sound, sign-in, tasks, other, test.
            var set = Ui("SetPanel", canvas, 640, 300, 200, 700).transform;
            ui.SetPanelBtn = Btn(set, "SetPanelBtn", ui, "OnMoveSetPanel");
            // This red dot is parented to the settings toggle button and starts hidden.
            // TaskManager is the component that holds it.
            tasks.SetBtnSmallRed = Img(ui.SetPanelBtn.transform, "SetBtnSmallRed", "red_dot", 40, 40, 30, 30, false).gameObject;
            ui.VoiceBtn = Btn(set, "VoiceBtn", ui, "ChooseVoiceState").gameObject;
            // The order matters: index 0 is the sound-on sprite and index 1 is the sound-off
            // sprite.
            ui.voiceSprite = Sprites("sound_on", "sound_off");
            var sevenBtn = Btn(set, "SevenDayBtn", ui, "OnShowSevenDayClick");
            var taskBtn = Btn(set, "TaskBtn", ui, "OpenRaskPanelClick", 0);
            Btn(set, "OtherBtn", ui, "OtherPanelSet", 0);
            Btn(set, "TestBtn", test, "OpenTestPanel", 0);

            // Tutorial fingers.
            first.fingerOne_Object = Img(fast.transform, "FingerOne", "finger", 60, -60, 80, 80, false).gameObject;
            first.FingerTwo_Object = Img(board, "FingerTwo", "finger", 0, 0, 80, 80, false).gameObject;
            first.FingerStart = Img(canvas, "FingerStart", "finger", 60, -880, 80, 80, false).gameObject;

            // Store panel: a scroll view of shop rows.
            var shop = Panel(canvas, "StorePanel");
            ui.StorePanel = store.ShopPanel = shop;
            // The scroll view fills most of the panel. Its content is assigned next, and setting
            // horizontal off leaves only vertical scrolling.
            store.shopView = Ui("ScrollView", shop.transform, 0, 0, 900, 1000).AddComponent<ScrollRect>();
            var content = Ui("Content", store.shopView.transform, 0, 0, 900, 1000);
            store.shopView.content = (RectTransform)content.transform;
            store.shopView.horizontal = false;
            store.ShopParent = content.transform;
            // Cells are 900×150, the same size as a ShopItem row, and spacing is 10, so
            // consecutive rows start 160 pixels apart.
            var grid = content.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(900, 150);
            grid.spacing = new Vector2(0, 10);
            content.AddComponent<LockVideoBuy>();
            Btn(shop.transform, "CloseBtn", store, "OnCloseStoreClick");
            // Each path here and below matches a case in Prefabs.Resolve.
            store.ShopItem = Prefab("Prefabs/UI/ShopItem");
            store.goods = Prefab("Prefabs/UI/CarTile");
            store.airBox = Prefab("Prefabs/UI/Box");
            store.NoDimaPre = Prefab("Prefabs/UI/Toast");
            store.textJump = Prefab("Prefabs/UI/JumpText");
            // Scripts index these sprite arrays by position, so the order of the names is
            // significant.
            store.temp = Sprites("carport0", "carport1");
            store.sprites = Sprites("1", "2", "3");
            store.MoneySprites = Sprites("coin", "diamond", "video");
            store.dropImage = Sprites("box0", "box1");
            store.CarportPanel = Panel(canvas, "CarportPanel");

            // Lucky wheel.
            var luck = Panel(canvas, "LuckRotaPanel");
            ui.LuckRotaPanel = luck;
            var wheel = luck.AddComponent<RotateAward>();
            wheel.rotaAward = Img(luck.transform, "Wheel", "wheel", 0, 100, 700, 700).gameObject;
            // SpinBtn and FreeBtn call the same OnRotateAwardClick, with 0 and 1 respectively.
            Btn(luck.transform, "SpinBtn", wheel, "OnRotateAwardClick", 0);
            wheel.FreeBtn = Btn(luck.transform, "FreeBtn", wheel, "OnRotateAwardClick", 1);
            wheel.freeCountText = Label(luck.transform, "FreeCount", "", 0, -400);
            wheel.RecoverTime = Label(luck.transform, "RecoverTime", "", 0, -450);
            Btn(luck.transform, "IntroBtn", wheel, "OnOpenIntroducePanel");
            Btn(luck.transform, "CloseBtn", wheel, "OnCloseLuckPanelClick");
            wheel.IntroPanel = Panel(luck.transform, "IntroPanel");
            // AwardText is called for prizes 1 to 6 while the scene is being built, before the
            // inactive panel has run RotateAward's Awake. The six lines are joined with newlines.
            Label(wheel.IntroPanel.transform, "Prizes", string.Join("\n", Enumerable.Range(1, 6).Select(wheel.AwardText)));
            Btn(wheel.IntroPanel.transform, "CloseBtn", wheel, "OnCloseIntroPanel");
            wheel.ShowAwardPanel = Panel(luck.transform, "ShowAwardPanel");
            // Title is the frame's child 0 and Prize its child 1, with the prize text at Prize's
            // child 0.
            var prizeFrame = Img(wheel.ShowAwardPanel.transform, "Frame", "frame").transform;
            Label(prizeFrame, "Title", "恭喜获得");
            Label(Img(prizeFrame, "Prize", "prize").transform, "Text");
            Btn(wheel.ShowAwardPanel.transform, "CloseBtn", wheel, "OnCloseAwardIndexPanel");
            wheel.AllRotaAward = Sprites("prize1", "prize2", "prize3", "prize4", "prize5", "prize6");

            // Airdrop panel: child 0/0/1 is the prize text.
            var air = Panel(canvas, "AirPanel");
            ui.AirPanel = air;
            // Frame is child 0 of the panel and Inner is child 0 of Frame. Icon then becomes
            // Inner's child 0 and Award its child 1, which gives the 0/0/1 path.
            var airInner = Img(Img(air.transform, "Frame", "frame").transform, "Inner", "frame").transform;
            Img(airInner, "Icon", "airdrop");
            Label(airInner, "Award");
            // The diamond claim passes 1 to OnGetAirAwardClick and the ad claim passes 0.
            Btn(air.transform, "DiamondBtn", ui, "OnGetAirAwardClick", 1);
            Btn(air.transform, "AdBtn", ui, "OnGetAirAwardClick", 0);
            Btn(air.transform, "CloseBtn", ui, "OnCloseAirPanel");
            manager.award = Prefab("Prefabs/UI/AirDrop");

            // Seven-day sign-in: each day's button holds its amount at child 2 and its mark at child 3.
            var seven = Panel(canvas, "SevenDayPanel");
            ui.SevenDayPanel = seven;
            // The sign-in manager lives on its own active element, not on the hidden panel, so its
            // Awake runs now.
            var signIn = Ui("SevenDayManager", canvas).AddComponent<SevenDayManager>();
            // Btn's image has no children of its own, so Icon, Day, Amount and Claimed become
            // children 0 to 3. The amount is d*5: day 1 shows 5 and day 7 shows 35. toggles[0] is
            // day 1.
            signIn.toggles = Enumerable.Range(1, 7).Select(d =>
            {
                var day = Btn(seven.transform, "Day" + d, signIn, "ToSignIn", 0);
                Img(day.transform, "Icon", "diamond");
                Label(day.transform, "Day", "第" + d + "天");
                Label(day.transform, "Amount", (d * 5).ToString());
                Img(day.transform, "Claimed", "tick", 0, 0, 50, 50, false);
                return day;
            }).ToArray();
            signIn.DoubleBtn = Btn(seven.transform, "DoubleBtn", signIn, "ToSignIn", 1);
            Btn(seven.transform, "CloseBtn", ui, "OnCloseSevenClick");
            signIn.SmallDot = Img(sevenBtn.transform, "SmallDot", "red_dot", 40, 40, 30, 30, false).gameObject;
            // dimPos and dimaStart both point at the top bar's diamond icon.
            signIn.dimPos = signIn.dimaStart = diamondIcon.transform;
            signIn.diamfly = Prefab("Prefabs/UI/DiamFly");

            // Level-up panel: 1 level, 2/0 coins, 3/0 diamonds.
            var levelUp = Panel(canvas, "LevelUpPanel");
            ui.LevelUpPanel = levelUp;
            // The children are in this order: Frame 0, Level 1, Gold 2 (its text at 2/0), Diam 3
            // (its text at 3/0), ClaimBtn 4 and DoubleBtn 5. ClaimBtn passes 0 and DoubleBtn
            // passes 1.
            Img(levelUp.transform, "Frame", "frame");
            Label(levelUp.transform, "Level");
            Label(Img(levelUp.transform, "Gold", "coin").transform, "Text");
            Label(Img(levelUp.transform, "Diam", "diamond").transform, "Text");
            Btn(levelUp.transform, "ClaimBtn", ui, "OnGetLevelUpAwardClick", 0);
            Btn(levelUp.transform, "DoubleBtn", ui, "OnGetLevelUpAwardClick", 1);

            var speed = Panel(canvas, "SpeedUpPanel");
            ui.SpeedUpPanel = speed;
            ui.SpeedUp_Slider = Ui("Slider", speed.transform, 0, 0, 600, 40).AddComponent<Slider>();
            Label(speed.transform, "Text", "5钻石加速150秒");
            // Here the diamond button passes 0 and the ad button passes 1 to OnGetSpeedAward.
            Btn(speed.transform, "DiamondBtn", ui, "OnGetSpeedAward", 0);
            Btn(speed.transform, "AdBtn", ui, "OnGetSpeedAward", 1);
            Btn(speed.transform, "CloseBtn", ui, "OnCloseSpeedPanelClick");

            // Change-car panel: the car list snaps to a car; choose puts it on the stand.
            var change = Panel(canvas, "ChangeCarPanel");
            ui.ChangeCarPanel = chose.ChoseCarPanel = change;
            var list = Ui("CarList", change.transform, 0, 100, 900, 400);
            // With vertical turned off, the car list scrolls only sideways. Its content is a
            // 900×400 element.
            var listScroll = list.AddComponent<ScrollRect>();
            listScroll.vertical = false;
            listScroll.content = (RectTransform)Ui("Content", list.transform, 0, 0, 900, 400).transform;
            // ScrollRectCenter is given the same content RectTransform as the ScrollRect and fills
            // it from the CarListItem prefab.
            var center = list.AddComponent<ScrollRectCenter>();
            center.content = listScroll.content;
            center.item = Prefab("Prefabs/UI/CarListItem");
            Btn(change.transform, "ChooseBtn", chose, "OnChoesCarClick");
            Btn(change.transform, "CloseBtn", ui, "OnCloseChangeCarPanel");

            // New-slot panel: 3/0 holds the diamond reward.
            var port = Panel(canvas, "NewCarPortPanel");
            ui.NewCarPortPanel = port;
            // Frame, Title and Icon take children 0 to 2, so Reward is child 3 and its text is
            // 3/0. Close passes 0 and ad passes 1 to the same handler.
            Img(port.transform, "Frame", "frame");
            Label(port.transform, "Title", "新车位");
            Img(port.transform, "Icon", "carport1");
            Label(Img(port.transform, "Reward", "diamond").transform, "Text");
            Btn(port.transform, "CloseBtn", ui, "OnGetNewCarPortAwardClick", 0);
            Btn(port.transform, "AdBtn", ui, "OnGetNewCarPortAwardClick", 1);

            // Free upgrade: 0/0 diamond button with its fee, 0/1 ad, 0/2 old car, 0/3 new car, 0/4 decline.
            var freeUp = Panel(canvas, "FreeUpCarPanel");
            ui.FreeUpCarPanel = freeUp;
            // Inside the frame, DiamondBtn is child 0 (its Fee label at 0/0/0), AdBtn 1, OldCar 2,
            // NewCar 3 and NoBtn 4. Their arguments are 0, 1 and 2 for diamond, ad and no.
            var freeFrame = Img(freeUp.transform, "Frame", "frame").transform;
            Label(Btn(freeFrame, "DiamondBtn", ui, "OnFreeCarLvUpCilck", 0).transform, "Fee");
            Btn(freeFrame, "AdBtn", ui, "OnFreeCarLvUpCilck", 1);
            Label(Img(freeFrame, "OldCar", "1").transform, "Lv");
            Label(Img(freeFrame, "NewCar", "1").transform, "Lv");
            Btn(freeFrame, "NoBtn", ui, "OnFreeCarLvUpCilck", 2);

            // New top car: 0/0 picture, 0/3 level, 0/4 name, 4 diamond reward.
            var newCar = Panel(canvas, "NewCarAwardPanel");
            ui.NewCarAwardPanel = newCar;
            // The frame's children are Car 0, Title 1, Light 2, Lv 3 and Name 4. Under the panel
            // come Frame 0, CloseBtn 1, AdBtn 2, Hint 3 and Reward 4.
            var newFrame = Img(newCar.transform, "Frame", "frame").transform;
            Img(newFrame, "Car", "1");
            Label(newFrame, "Title", "解锁新车");
            Img(newFrame, "Light", "light");
            Label(newFrame, "Lv");
            Label(newFrame, "Name");
            Btn(newCar.transform, "CloseBtn", ui, "OnNewCarClick", 0);
            Btn(newCar.transform, "AdBtn", ui, "OnNewCarClick", 1);
            Label(newCar.transform, "Hint", "看视频领取钻石");
            Label(newCar.transform, "Reward");

            // Offline earnings: 0/2 double button with its diamond cost at 0/2/1, 0/4 the amount.
            var offLine = Panel(canvas, "OffLinePanel");
            ui.offLinePanel = offLine;
            // The frame's children are Title 0, Icon 1, DoubleBtn 2 (Icon 0, Cost 1), AdBtn 3,
            // Amount 4 and TakeBtn 5. OnGetOffLineClick receives 0 to take, 1 to double with
            // diamonds and 2 to use the ad.
            var offFrame = Img(offLine.transform, "Frame", "frame").transform;
            Label(offFrame, "Title", "离线收益");
            Img(offFrame, "Icon", "coin");
            var twice = Btn(offFrame, "DoubleBtn", ui, "OnGetOffLineClick", 1);
            Img(twice.transform, "Icon", "diamond");
            Label(twice.transform, "Cost");
            Btn(offFrame, "AdBtn", ui, "OnGetOffLineClick", 2);
            Label(offFrame, "Amount");
            Btn(offFrame, "TakeBtn", ui, "OnGetOffLineClick", 0);

            // Daily tasks: List/TaskN/Content holds title, slider and claim button (its child 2 the claimed mark).
            var rask = Panel(canvas, "RaskPanel");
            ui.RaskPanel = tasks.RaskPanel = rask;
            var taskList = Ui("List", rask.transform).transform;
            string[] titles = { "今日通关3次", "复活3次", "使用免费转盘", "加速3次" };
            // Task i sits at y 300 - i*200, which gives 300, 100, -100 and -300. Each row's
            // Content has Title 0, Slider 1 and ClaimBtn 2, and the claim button's children are
            // Reward 0, Icon 1 and Done 2.
            var sliders = Enumerable.Range(0, 4).Select(i =>
            {
                var row = Ui("Content", Ui("Task" + i, taskList, 0, 300 - i * 200).transform).transform;
                Label(row, "Title", titles[i]);
                var slider = Ui("Slider", row, 0, -40, 500, 30).AddComponent<Slider>();
                // The claim button passes its task index 0 to 3 and starts non-interactable. Only
                // task 0's reward label reads X2.
                var claim = Btn(row, "ClaimBtn", tasks, "OnShowGetTaskAwardPanelClick", i);
                claim.interactable = false;
                Label(claim.transform, "Reward", i == 0 ? "X2" : "X5");
                Img(claim.transform, "Icon", "diamond");
                Img(claim.transform, "Done", "tick", 0, 0, 50, 50, false);
                return slider;
            }).ToArray();
            (tasks.t1_slider, tasks.t2_slider, tasks.t3_slider, tasks.t4_slider) = (sliders[0], sliders[1], sliders[2], sliders[3]);
            Btn(rask.transform, "CloseBtn", ui, "OpenRaskPanelClick", 1);
            // The award panel is nested inside the task panel, so it can only be seen while the
            // task panel is shown.
            tasks.TaskAwardPanel = Panel(rask.transform, "TaskAwardPanel");
            Label(Img(tasks.TaskAwardPanel.transform, "Frame", "frame").transform, "Amount");
            Btn(tasks.TaskAwardPanel.transform, "GetBtn", tasks, "OnGetAwardClick");
            Btn(tasks.TaskAwardPanel.transform, "AdBtn", tasks, "OnGet3AwardClick");
            tasks.sprite = Sprite("claim");
            // This red dot is parented to the task button in the settings bar and starts hidden.
            tasks.RaskSmallRed = Img(taskBtn.transform, "RaskSmallRed", "red_dot", 40, 40, 30, 30, false).gameObject;

            var exit = Panel(canvas, "ExitPanel");
            ui.exitPanel = exit;
            Label(exit.transform, "Text", "确定退出游戏吗？");
            Btn(exit.transform, "CloseBtn", ui, "closeExitGamePanel");
            Btn(exit.transform, "QuitBtn", ui, "ExitGame");
            var other = Panel(canvas, "OtherPanel");
            ui.OtherPanel = other;
            Label(other.transform, "Text", "更多游戏");
            Btn(other.transform, "CloseBtn", ui, "OtherPanelSet", 1);

            // Test panel: a level and a speed for the next race.
            var testPanel = Panel(canvas, "TestPanel");
            test.TestPanel = testPanel;
            // Player's "type" command writes straight into these fields' text.
            test.GuanInputField = Ui("GuanInput", testPanel.transform, 0, 100, 400, 80).AddComponent<InputField>();
            test.SpeedInputField = Ui("SpeedInput", testPanel.transform, 0, 0, 400, 80).AddComponent<InputField>();
            Btn(testPanel.transform, "OkBtn", test, "ChooseShuJu");
            Btn(testPanel.transform, "CloseBtn", test, "OpenTestPanel", 1);

            // The array holds 15 panels. CarportPanel and the panels nested inside others (intro,
            // prize, task award) are not in it.
            ui.AllUIPanel = new[] { shop, luck, air, seven, levelUp, speed, change, port, freeUp, newCar, offLine, rask, exit, other, testPanel };
            // Store's three panels are level-up, new car and free upgrade, in that order.
            store.ThreePanel = new[] { levelUp, newCar, freeUp };

            effects.Gold = Prefab("Prefabs/UI/Coin");
            effects.ClickBoxEff = Prefab("Prefabs/UI/ClickEffect");
            effects.RemoveEff = Prefab("Prefabs/UI/RemoveEffect");
            effects.DropGlodEffect = Prefab("Prefabs/UI/GoldBurst");
            // The three coin sprites are stored in this order; SpawnEffects indexes them by
            // position.
            effects.allMoney = Sprites("coin", "coin2", "coin3");
        }
    }
}
