// The scenes the game loads, in build order: the build index of stage "1" is 3.
using UnityEngine;

public static class Scenes
{
    /// <summary>Stages a world ("level_stage") holds.</summary>
    public const int WorldSize = 18;

    public static void Register()
    {
        // Registration order is build order: Start, Title and Home take indices 0 to 2, so stage
        // "1" lands at 3.
        Engine.RegisterScene("Start", StartScene.Build);
        Engine.RegisterScene("Title", StartScene.BuildTitle);
        Engine.RegisterScene("Home", HomeScene.Build);
        for (int i = 1; i <= LevelLockChecker.LastLevel; i++)
        {
            // Declared inside the loop so each lambda captures its own name; capturing i would
            // give every scene the loop's final value.
            string name = "" + i;
            Engine.RegisterScene(name, () => StageScene.Build(name));
        }
        Engine.RegisterScene("Cleared", ClearedScene.Build);
        Engine.RegisterScene("UserStage", UserStageScene.Build);
        Engine.RegisterScene("Editor", EditorScene.Build);
        Engine.RegisterScene("Cleared_Editor", EditorScene.BuildCleared);
        for (int level = 1; level <= 3; level++)
            for (int stage = 1; stage <= WorldSize; stage++)
            {
                string name = level + "_" + stage;
                Engine.RegisterScene(name, () => StageScene.Build(name));
            }
    }
}
