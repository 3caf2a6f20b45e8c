// The Game scene and the race's prefabs (cars, roads, effects). PLACEHOLDER: being written.
using UnityEngine;
using static Example.Make;

namespace Example
{
    public static class Race
    {
        public static void Scene() { }
        public static GameObject Car(int level) => Obj("m3_Sled" + level);
        public static GameObject Road(int level) => Obj(level.ToString());
        public static GameObject Effect(string name) => null;
    }
}
