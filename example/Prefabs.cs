// The prefabs the scripts load or that the scenes hold: built in code, outside any scene, with
// blank placeholder art. The race's prefabs (cars, roads, effects) are in Race.cs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Make;

namespace Example
{
    /// <summary>
    /// Prefabs builds a fresh object for each load path on request. Anything it does not know comes
    /// back as null.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// The three prefix families are tried before the exact UI names, so a race path never
        /// reaches the switch.
        /// </summary>
        public static GameObject Resolve(string path)
        {
            const string car = "Prefabs/GameCar/m3_Sled", road = "Prefabs/InsRoads/", effect = "Prefabs/EfffectsPrefab/";
            // The suffix must be an integer from 0 to 30: "m3_Sled7" gives Race.Car(7). A suffix
            // of "31", or an empty suffix (TryParse fails), falls through to the switch and
            // returns null.
            if (path.StartsWith(car) && int.TryParse(path.Substring(car.Length), out int n) && n >= 0 && n <= 30) return Race.Car(n);
            // Road numbers must be 1 or more and have no upper limit here.
            if (path.StartsWith(road) && int.TryParse(path.Substring(road.Length), out int l) && l >= 1) return Race.Road(l);
            // Any text after the effect prefix is handed on as the effect name, including an empty
            // one.
            if (path.StartsWith(effect)) return Race.Effect(path.Substring(effect.Length));
            return path switch
            {
                "Prefabs/UI/CarTile" => CarTile(),
                "Prefabs/UI/Box" => Box(),
                "Prefabs/UI/AirDrop" => AirDrop(),
                "Prefabs/UI/ShopItem" => ShopItem(),
                "Prefabs/UI/Toast" => Toast(),
                "Prefabs/UI/JumpText" => JumpText(),
                "Prefabs/UI/DiamFly" => DiamFly(),
                "Prefabs/UI/Coin" => Coin(),
                "Prefabs/UI/CarListItem" => CarListItem(),
                "Prefabs/UI/ClickEffect" => ClickEffect(),
                "Prefabs/UI/RemoveEffect" => RemoveEffect(),
                "Prefabs/UI/GoldBurst" => GoldBurst(),
                "Prefabs/Empty" => Obj("Empty"),
                _ => null,
            };
        }

        /// <summary>A car on the board: its level is the text at child 0/0; it merges with itself (CompoundCar).</summary>
        static GameObject CarTile()
        {
            // The tile is tagged "item" and its Compound's CompoundCar points back at the tile
            // itself.
            var g = Img(null, "goods", "1", 0, 0, 150, 150).gameObject;
            g.tag = "item";
            g.AddComponent<CanvasGroup>();
            g.AddComponent<Compound>().CompoundCar = g;
            // LvBg is child 0 and its Lv label is child 0 of that, which gives the 0/0 path.
            // Turning off its raycast target lets pointer hits fall through to the car image.
            var lv = Img(g.transform, "LvBg", "lvbg", 0, -60, 60, 30);
            lv.raycastTarget = false;
            Label(lv.transform, "Lv", "1");
            return g;
        }

        static GameObject Box()
        {
            // The box is tagged "Air" and gets a Button with no listener attached.
            var g = Img(null, "box", "box0", 0, 0, 150, 150).gameObject;
            g.tag = "Air";
            g.AddComponent<Button>();
            return g;
        }

        static GameObject AirDrop()
        {
            var root = Ui("AirDrop", null, 0, 0, 200, 120);
            // The plane button is built without a listener so the Award component exists before it
            // is wired to OnGetAward with no arguments.
            var plane = Btn(root.transform, "Plane", null, null);
            var award = plane.gameObject.AddComponent<Award>();
            award.flySpeed = 3;
            Host.Listen(plane, award, "OnGetAward");
            return root;
        }

        /// <summary>A shop row: car picture, level, buy button (price, coin/diamond icon, lock).</summary>
        static GameObject ShopItem()
        {
            // The row's children are Car 0, Lv 1 and BuyBtn 2, and the buy button's children are
            // Price 0, Icon 1 and Lock 2.
            var g = Ui("ShopItem", null, 0, 0, 900, 150);
            var goods = g.AddComponent<Goods>();
            Img(g.transform, "Car", "1", -300, 0, 150, 150);
            Label(g.transform, "Lv", "1", -150, 0);
            // Shop rows pass 2 to OnBuyClick, whereas the fast-buy button in MainScene passes 1.
            // The buy button starts non-interactable.
            var buy = Btn(g.transform, "BuyBtn", goods, "OnBuyClick", 2);
            buy.interactable = false;
            buy.transform.localPosition = new Vector3(250, 0, 0);
            Label(buy.transform, "Price", "");
            Img(buy.transform, "Icon", "price_icon", -60, 0, 40, 40);
            Img(buy.transform, "Lock", "lock", 0, 0, 200, 100);
            return g;
        }

        static GameObject Toast()
        {
            var g = Img(null, "Toast", "toast", 0, 0, 600, 100).gameObject;
            Label(g.transform, "Text");
            // The toast's UIDepth order is 10, while the stand in MainScene uses 1.
            g.AddComponent<UIDepth>().order = 10;
            return g;
        }

        /// <summary>The "+$" text over a car: its animation ends with OnDestroyOwn.</summary>
        static GameObject JumpText()
        {
            var t = Label(null, "JumpText");
            // The animation event fires at time 1 and calls OnDestroyOwn.
            t.gameObject.AddComponent<Animator>().events.Add(new AnimationEvent { time = 1, functionName = "OnDestroyOwn" });
            t.gameObject.AddComponent<TextJump>();
            return t.gameObject;
        }

        static GameObject DiamFly()
        {
            var g = Img(null, "DiamFly", "diamond", 0, 0, 60, 60).gameObject;
            g.AddComponent<IsFlyOver>();
            return g;
        }

        static GameObject Coin()
        {
            var g = Img(null, "Gold", "coin", 0, 0, 60, 60).gameObject;
            g.AddComponent<GoldDown>();
            return g;
        }

        static GameObject CarListItem()
        {
            var g = Img(null, "CarItem", "1", 0, 0, 250, 250).gameObject;
            Label(g.transform, "Name", "", 0, -150);
            return g;
        }

        static GameObject ClickEffect()
        {
            var p = Effect("ClickEffect", null, 1);
            p.gameObject.AddComponent<AddEffect>();
            return p.gameObject;
        }

        static GameObject RemoveEffect()
        {
            // The effect durations are 1 second for the click effect, 1.5 for removal and 3 for
            // the gold burst. None of them loops, because Effect's loop flag defaults to false.
            var p = Effect("RemoveEffect", null, 1.5f);
            p.gameObject.AddComponent<CFX_AutoDestructShuriken>();
            return p.gameObject;
        }

        /// <summary>Coins bursting in front of the camera: its systems start together a frame late.</summary>
        static GameObject GoldBurst()
        {
            // The Sparks system is a 2-second child of the 3-second burst.
            var p = Effect("GoldBurst", null, 3);
            Effect("Sparks", p.transform, 2);
            p.gameObject.AddComponent<CFX_ShurikenThreadFix>();
            p.gameObject.AddComponent<DesEffect>();
            return p.gameObject;
        }
    }
}
