// The Cleared scene after a numbered stage: the stage label, the clear count, the Next button
// (or the skip offer) and sharing; the screenshot panel comes from Prefabs/Canvas_ScreenShot.
using UnityEngine;

public static class ClearedScene
{
    public static void Build()
    {
        B.Camera();
        var t = B.Canvas().transform;
        B.Add<TransitionerManager>(B.Go("TransitionerManager"));
        B.Add<SpriteSlicer2DDemoManager>(B.Go("SpriteSlicer2DDemoManager"), new { isClearedScene = true, inputSupporter = Prefabs.InputSupporter });
        B.Add<SocialConnector.SocialC>(B.Go("SocialConnector"));
        B.Add<Cleared>(B.UI("Cleared", t), new { scShoImage = B.Image("ScShoImage", t) });
        B.Add<StageIndex>(B.Text("StageIndex", t).gameObject);
        B.Add<ClearedCount>(B.Text("ClearedCount", t).gameObject);
        var next = B.Button("NextButton", t);
        next.onClick.AddListener(B.Add<NextButton>(next.gameObject).NextPressed);
        var replay = B.Button("ReplayButton", t);
        replay.onClick.AddListener(B.Add<EveryPlayShare>(replay.gameObject).Share);
        Prefabs.HintPopups(B.UI("HintManager", t), null, B.UI("PopupUIs", t).transform);
    }
}
