// The scenes the engine would load, built in code: scene 0 (loading) and MainScene. The Game scene
// is in Race.cs. Object names, child order and field values are what the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Make;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A screen canvas: 100 pixels a world unit, facing the camera at the origin.</summary>
        public static Transform Canvas()
        {
            var c = Ui("Canvas", null, 0, 0, 1080, 1920);
            c.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            c.AddComponent<Canvas>();
            c.AddComponent<CanvasScaler>();
            c.AddComponent<Full>();
            return c.transform;
        }

        /// <summary>Scene 0: the progress bar, and the objects that live on (GameData, UnityUseSDK, UnityAndAD).</summary>
        public static void Loading()
        {
            var canvas = Canvas();
            Img(canvas, "BG", "loading_bg", 0, 0, 1080, 1920);
            var slider = Ui("Slider", canvas, 0, -600, 800, 40).AddComponent<Slider>();
            Img(slider.transform, "Fill", "bar", 0, 0, 800, 40);
            var progress = Label(canvas, "Progress", "0 %", 0, -660);
            var press = Img(canvas, "PressAnyKey", "press_any_key", 0, -760, 600, 80, false);
            progress.gameObject.AddComponent<JinDuTiao>().IndexImage = press.gameObject;
            // The sounds live on with GameData, which mutes them at its start when the player turned them off.
            var data = Obj("GameData").AddComponent<GameData>();
            data.gameObject.AddComponent<AudioSource>();
            data.gameObject.AddComponent<AudioController>().audioClip = Enumerable.Range(0, 14).Select(i => Clip("sound" + i, 1)).ToArray();
            data.image = Prefab("Prefabs/UI/CarTile");
            data.sprite = Sprite("1");
            Obj("UnityUseSDK").AddComponent<UnityUseSDK>();
            Obj("UnityAndAD").AddComponent<UnityAndAD>();
        }
    }
}
