// The first-launch scene (first cut tutorial: one rod to cut, then Home) and the title scene.
using UnityEngine;

public static class StartScene
{
    public static void Build()
    {
        B.Camera();
        var canvas = B.Canvas().transform;
        B.Image("Hand", canvas);
        B.Add<TransitionerManager>(B.Go("TransitionerManager"));
        var hand = B.Go("TutorialHand", null, 10, -5);
        hand.AddComponent<SpriteRenderer>();
        B.Add<SpriteSlicer2DDemoManager>(B.Go("SpriteSlicer2DDemoManager"), new
        {
            IsStartScene = true, isFirstScene = true, hand, possibleCount = 1,
            inputSupporter = Prefabs.InputSupporter, m_FadeFragments = true,
        });
        B.Add<RodScript>(B.Sprite("Rod", null, 0, 0, 1, 20));
        var under = B.Sprite("CutStartUnder", null, 0, -12, 20, 4, kinematic: true);
        B.Add<StartSceneManager>(B.Go("StartSceneManager"), new
        {
            cutStartUnder = under, position1 = B.Go("Position1", null, 0, -12), position2 = B.Go("Position2", null, 0, -80),
        });
    }

    public static void BuildTitle()
    {
        B.Camera();
        B.Canvas();
        // The managers Home relies on, placed in the title scene as prefab instances.
        foreach (var p in new[] { "AllAdManager", "FadeManager", "BGM", "SEManager" }) Object.Instantiate(Resources.Load("Prefabs/" + p));
        B.Add<TitleLoading>(B.Go("TitleLoading"));
    }
}
