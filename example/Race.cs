// The Game scene (the snow race) and the race's prefabs: the sleds (Prefabs/GameCar/m3_Sled{N}),
// the roads (Prefabs/InsRoads/{level}) and the effects (Prefabs/EfffectsPrefab/...), built in code
// with blank placeholder art. Object names, child order and field values are what the scripts read.
using System;
using UnityEngine;
using static Example.Make;

namespace Example
{
    public static class Race
    {
        /// <summary>Scene 2: GameController (builds the road in Awake) before the camera, the race UI, the sounds.</summary>
        public static void Scene()
        {
            var game = Obj("GameController").AddComponent<GameController>();
            game.AllMaterials = new[] { new Material("snow0"), new Material("snow1"), new Material("snow2") };
            game.meshes = new[] { Straight, Corner, Finish };
            game.Win_effect = Prefab("Prefabs/EfffectsPrefab/Win_effect");
            game.Sun_effect = Prefab("Prefabs/EfffectsPrefab/Sun_effect");
            game.EmptyGame = Prefab("Prefabs/Empty");

            // The camera follows the car from behind on its left, looking down; child 0 is the snowfall.
            var camera = Obj("Main Camera", null, -11, 12.8f, -7.1f);
            camera.tag = "MainCamera";
            camera.transform.localEulerAngles = new Vector3(50, 48, 0);
            camera.AddComponent<Camera>();
            camera.AddComponent<CamFollow1>().time = 0.1f;
            Make.Effect("SnowFall", camera.transform, 5, true).transform.localPosition = new Vector3(0, 2, 8);

            // The snowfield far below the road: no collider, so a car that leaves the road falls past it.
            var ground = Obj("Ground", null, 0, -40, 0);
            ground.transform.localScale = new Vector3(1000, 1, 1000);
            ground.AddComponent<MeshRenderer>().sharedMaterial = new Material("snowfield");
            ground.AddComponent<NewBehaviourScript>();

            var canvas = Scenes.Canvas();
            var ui = canvas.gameObject.AddComponent<StartUI>();
            var top = Ui("TopBar", canvas, 0, 880, 1080, 160).transform;
            Img(top, "MoneyIcon", "coin", -480, 0, 60, 60);
            ui.Money_text = Label(top, "Money", "0", -380, 0);
            var diamond = Img(top, "DiamondIcon", "diamond", -150, 0, 60, 60);
            ui.Dim_text = Label(top, "Diamond", "0", -80, 0);
            ui.ProgressText = Label(canvas, "Progress", "0%", 0, 760);
            // The countdown shows 3, then sprites[0] (2) and sprites[1] (1); sprites[2] (3) restarts it after a revive.
            ui.TimeImage = Img(canvas, "TimeImage", "count3", 0, 200, 300, 300);
            ui.sprites = Sprites("count2", "count1", "count3");
            ui.RightGuide = Guide(canvas, "RightGuide", "按住屏幕 向右转");
            ui.LeftGuide = Guide(canvas, "LeftGuide", "松开屏幕 向左转");

            // The result: level, snowmen, the diamonds to claim (they fly from the icon to the top bar, 800 px away).
            var win = Img(canvas, "BanancePanel", "panel", 0, 0, 900, 1200, false).transform;
            ui.BanancePanel = win.gameObject;
            Label(win, "Title", "恭喜过关", 0, 450);
            ui.BalanceGuanqiaText = Label(win, "GuanQia", "第<b>1</b>关", 0, 350);
            ui.SnowMan_text = Label(win, "SnowMan", "成功碰撞雪人:0个\n额外获得钻石:0个", 0, 200);
            ui.diamflyPos = Img(win, "DiamondIcon", "diamond", -50, 80, 80, 80).transform;
            ui.diamFinPos = diamond.transform;
            ui.CountText = Label(win, "Count", "X2", 50, 80);
            Label(Btn(win, "ClaimBtn", ui, "OnBackMainSceneClick", 0).transform, "Text", "领取");
            Label(Btn(win, "AdBtn", ui, "OnBackMainSceneClick", 1).transform, "Text", "三倍领取");
            win.Find("ClaimBtn").localPosition = new Vector3(-200, -400, 0);
            win.Find("AdBtn").localPosition = new Vector3(200, -400, 0);
            ui.diamfly = Prefab("Prefabs/UI/DiamFly");

            var failed = Img(canvas, "FailedPanel", "panel", 0, 0, 900, 1200, false).transform;
            ui.FailedPanel = failed.gameObject;
            Label(failed, "Title", "挑战失败", 0, 450);
            ui.FailedPanelText = Label(failed, "GuanQia", "第<b>1</b>关", 0, 350);
            Img(failed, "MoneyIcon", "coin", -100, 100, 60, 60);
            ui.F_Money_text = Label(failed, "Money", "0", 0, 100);
            Img(failed, "DiamondIcon", "diamond", -100, 0, 60, 60);
            ui.F_Diam_text = Label(failed, "Diamond", "0", 0, 0);
            Label(Btn(failed, "BackBtn", ui, "OnBackMainClick").transform, "Text", "返回");
            failed.Find("BackBtn").localPosition = new Vector3(0, -400, 0);

            // The revive offer: a ring that empties in about 200 frames, counting 3, 2, 1.
            var relive = Img(canvas, "reLivePanel", "panel", 0, 0, 900, 1200, false).transform;
            ui.reLivePanel = relive.gameObject;
            Label(relive, "Title", "是否复活?", 0, 450);
            ui.reLiveImage = Img(relive, "Ring", "ring", 0, 100, 300, 300);
            ui.reLiveTimeSprite = Img(relive, "Count", "count3", 0, 100, 120, 120);
            Label(Btn(relive, "ReLiveBtn", game, "On_reLiveClick").transform, "Text", "看视频复活");
            relive.Find("ReLiveBtn").localPosition = new Vector3(0, -300, 0);

            // The race music (one of two tracks by level) and the drift sound. The other sounds live on with GameData.
            var music = Obj("GameAudio").AddComponent<AudioSource>();
            music.gameObject.AddComponent<GameAudio>().audioClip = new[] { Clip("race0", 60), Clip("race1", 60) };
            ui.Source = music;
            var drift = Obj("CarPiaoAudio").AddComponent<AudioSource>();
            drift.clip = Clip("drift", 1);
            drift.gameObject.AddComponent<CarPiaoAudio>();
        }

        static GameObject Guide(Transform canvas, string name, string hint)
        {
            var g = Img(canvas, name, "guide", 0, -300, 600, 300, false);
            g.raycastTarget = false;
            Label(g.transform, "Text", hint);
            return g.gameObject;
        }

        // ---- the sled: child order as PlayerMove reads it ----

        /// <summary>A sled: its box (bottom at the pivot) rests on the road; the model's box keeps it there after the win turns the first off.</summary>
        public static GameObject Car(int level)
        {
            var car = Obj("m3_Sled" + level);
            car.tag = "Player";
            var move = car.AddComponent<PlayerMove>();
            move.rayDes = 3;
            move.Mask = 1 << 9;
            car.AddComponent<Rigidbody>();
            Box(car, 0, 0.5f, 0, 1.2f, 1, 1.2f);
            float s = level == 27 || level == 28 ? 1.35f : 1;   // the two big sleds, shown smaller in the showroom
            var model = Obj("Sled" + level, car.transform);
            model.transform.localScale = new Vector3(s, s, s);
            model.AddComponent<MeshRenderer>().sharedMaterial = new Material("sled" + level);
            model.AddComponent<Animator>();
            model.AddComponent<AniController>();
            Box(model, 0, 0.4f, 0, 1, 0.8f, 1);
            var probe = Obj("GroundCheck", car.transform, 0, 0.2f, 0.3f);
            Box(probe, 0, 0, 0, 0.6f, 0.6f, 0.6f).isTrigger = true;
            probe.AddComponent<UpRoad>();
            Part(Make.Effect("DriftLeft", car.transform, 1, true), -0.5f, 0.1f, -0.6f);
            Part(Make.Effect("DriftRight", car.transform, 1, true), 0.5f, 0.1f, -0.6f);
            for (int i = 0; i < 3; i++) Part(Make.Effect("Exhaust" + i, car.transform, 1, true), -0.3f + 0.3f * i, 0.3f, -0.7f);
            Obj("GroundCheck2", car.transform, 0, 0.2f, -0.5f);
            Obj("Shadow", car.transform, 0, 0.01f, 0).AddComponent<MeshRenderer>().sharedMaterial = new Material("shadow");
            Obj("RoadCheck", car.transform, 0, 0.3f, 0);
            return car;
        }

        static BoxCollider Box(GameObject g, float x, float y, float z, float sx, float sy, float sz)
        {
            var b = g.AddComponent<BoxCollider>();
            b.center = new Vector3(x, y, z);
            b.size = new Vector3(sx, sy, sz);
            return b;
        }

        static void Part(ParticleSystem p, float x, float y, float z) => p.transform.localPosition = new Vector3(x, y, z);

        // ---- the road: a staircase of straights along z ("H") and x ("S") joined by corners ----

        // Unit meshes from the pivot towards -x and +z, top at the pivot; each piece is scaled to its size.
        static readonly Mesh Straight = MeshOf("lu01_0", new Vector3(-0.5f, -0.5f, 0.5f), Vector3.one);
        static readonly Mesh Corner = MeshOf("lu02_0", new Vector3(-0.5f, -0.5f, 0.5f), Vector3.one);
        // The finish reaches far along +x (the car drives through the win box along x) and a little behind its pivot.
        static readonly Mesh Finish = MeshOf("zhongdian", new Vector3(9.5f, -0.5f, 0.375f), new Vector3(21, 1, 1.25f));
        static readonly Material RoadMaterial = new Material("road"), FinishMaterial = new Material("finish");

        static Mesh MeshOf(string name, Vector3 center, Vector3 size) => new Mesh { name = name, bounds = new Bounds(center, size) };

        const float Width = 6;

        /// <summary>
        /// The road of a level: the start run of four straights along z, then 2 + level/3 (at most 8) pairs of
        /// corners, right then left, with three or four straights along z after each pair (the revive point is
        /// three of them back), and the finish. Holding the screen as the car comes within about a unit of the
        /// end of a z run takes the right corner; letting go likewise at the end of the x run takes the left one.
        /// Snowmen stand in the straights, on the car's line or beside it. On level 1 the guides stop the car
        /// where each of the first two turns starts.
        /// </summary>
        public static GameObject Road(int level)
        {
            var road = Obj(level.ToString()).transform;
            int turns = Math.Min(2 + level / 3, 8);
            float x = 0, z = 0;   // the right edge and the far end of the road so far
            for (int t = 0; ; t++)
            {
                int count = t == 0 ? 4 : 3 + (t + level) % 2;
                Transform piece = null;
                for (int i = 0; i < count; i++)
                {
                    float length = 10 + (t * 3 + i + level) % 4 * 2;
                    piece = Piece(road, Straight, "H", x, z, Width, length);
                    // Snowmen (Snow2: a snow fort) in the middle straights, on the car's line or beside it.
                    int k = t * 5 + i + level;
                    if (i > 0 && i < count - 1)
                        SnowMan(piece, k % 3 == 1 ? "Snow2" : "Snow1", x - Width / 2 + (k % 4 == 1 ? 2.5f : 0), z + length / 2);
                    z += length;
                }
                if (t == turns) break;
                if (level == 1 && t == 0) Inside(piece, "FirstPlay", x - Width / 2, z, Width, 1).AddComponent<FirstPlay>();
                Piece(road, Corner, "W", x, z, Width, Width);
                z += Width;
                int runs = 2 + (t + level) % 3;
                for (int i = 0; i < runs; i++)
                {
                    float length = 10 + (t + i * 3 + level) % 3 * 3;
                    piece = Piece(road, Straight, "S", x + length, z - Width, length, Width);
                    if (i == 0) SnowMan(piece, "Snow1", x + length / 2, z - Width / 2 + 2.5f);
                    x += length;
                }
                if (level == 1 && t == 0) Inside(piece, "LeftGuide", x, z - Width / 2, 1, Width).AddComponent<LeftGuide>();
                Piece(road, Corner, "W", x + Width, z - Width, Width, Width);
                x += Width;
            }
            // The finish (GameController gives it its RoadTag "Z"): its box is swapped for the win box, x 0.5..12.5 and
            // z -0.045..0.805 of the piece's scale, so the car, turned along x there, slows to a stop inside it.
            var finish = Piece(road, Finish, null, x - Width - 1.75f, z, 3.5f, 6);
            finish.GetComponent<MeshRenderer>().sharedMaterial = FinishMaterial;
            var box = finish.gameObject.AddComponent<BoxCollider>();
            box.center = Finish.bounds.center;
            box.size = Finish.bounds.size;
            return road.gameObject;
        }

        static Transform Piece(Transform road, Mesh mesh, string direct, float x, float z, float sx, float sz)
        {
            var p = Obj(mesh.name + " (" + road.childCount + ")", road, x, 0, z);
            p.layer = 9;
            p.transform.localScale = new Vector3(sx, 1, sz);
            p.AddComponent<MeshFilter>().sharedMesh = mesh;
            p.AddComponent<MeshRenderer>().sharedMaterial = RoadMaterial;
            p.AddComponent<MeshCollider>();
            if (direct != null) p.AddComponent<RoadTag>().Direct = direct;
            p.AddComponent<RoadTexture>();
            return p.transform;
        }

        /// <summary>A trigger standing on the road at a world point, kept inside a piece (unscaled by it).</summary>
        static GameObject Inside(Transform piece, string name, float x, float z, float sx, float sz)
        {
            var g = Obj(name, null, x, 0, z);
            Box(g, 0, 1, 0, sx, 2, sz).isTrigger = true;
            g.transform.SetParent(piece, true);
            return g;
        }

        static void SnowMan(Transform piece, string tag, float x, float z)
        {
            var g = Inside(piece, tag == "Snow1" ? "SnowMan" : "SnowFort", x, z, 1, 1);
            g.tag = tag;
            g.AddComponent<MeshRenderer>().sharedMaterial = new Material("snowman");
        }

        // ---- effects ----

        public static GameObject Effect(string name)
        {
            switch (name)
            {
                // Pooled by PlayerMove: shown for a second, then hidden and reused.
                case "Effect_Impact_Ground": return Make.Effect(name, null, 1).gameObject;
                case "Effect_Diam":
                    var diam = Make.Effect(name, null, 1);
                    Make.Effect("Diamonds", diam.transform, 1);
                    return diam.gameObject;
                // Snowballs thrown in front of the camera (Pre_Effect for a snowman, Good_Effect for a snow fort): the
                // systems destroy themselves, then the empty container.
                case "Good_Effect":
                case "Pre_Effect":
                    var fort = Obj(name);
                    fort.AddComponent<CFX_AutodestructWhenNoChildren>();
                    Make.Effect("Snowballs", fort.transform, 1.2f).gameObject.AddComponent<CFX_AutoDestructShuriken>();
                    var stars = Make.Effect("Stars", fort.transform, name == "Good_Effect" ? 1.5f : 0.8f);
                    if (name == "Good_Effect") stars.gameObject.AddComponent<DesEffect>();
                    else stars.gameObject.AddComponent<CFX_AutoDestructShuriken>();
                    return fort;
                // Fireworks over the finish: they rise slowly and stop after 2.5 s.
                case "Win_effect":
                    var fireworks = Make.Effect(name, null, 1, true);
                    Make.Effect("Sparks", fireworks.transform, 1, true);
                    fireworks.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>().effectDuration = 2.5f;
                    var rise = fireworks.gameObject.AddComponent<CFX3_Demo_Translate>();
                    rise.speed = 1;
                    rise.axis = Vector3.up;
                    rise.rotation = Vector3.zero;
                    return fireworks.gameObject;
                // Sunshine in front of the camera once the race is won, drawn over the world.
                case "Sun_effect":
                    var sun = Make.Effect(name, null, 5, true);
                    var glow = Obj("Glow", sun.transform, 0.5f, 0, 0);
                    glow.AddComponent<MeshRenderer>().sharedMaterial = new Material("sun");
                    glow.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = sun.transform;   // the glow circles the sun
                    var depth = sun.gameObject.AddComponent<UIDepth>();
                    depth.isUI = false;
                    depth.order = 10;
                    return sun.gameObject;
                default: return null;
            }
        }
    }
}
