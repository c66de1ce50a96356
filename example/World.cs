// Registers what the game is made of: the scenes by build index and the Resources the scripts load.
using UnityEngine;

namespace Example
{
    public static class World
    {
        public static void Setup()
        {
            Host.Build(Assets.Register);
            Host.RegisterScene(0, "MainMenu", MenuScene.Build);
            Host.RegisterScene(1, "Level", LevelScene.Build);
            Host.RegisterScene(2, "LevelDino", LevelScene.Build);
        }
    }
}
