// One generic builder for every stage scene ("1".."120" and the worlds' "level_stage"): a rod
// hanging from an axis holds the ball Ball_A above the goal; below lies the bottom edge. One cut.
using UnityEngine;

public static class StageScene
{
    public static void Build(string name)
    {
        B.Camera();
        B.Canvas();
        B.Add<TransitionerManager>(B.Go("TransitionerManager"));
        B.Add<SpriteSlicer2DDemoManager>(B.Go("SpriteSlicer2DDemoManager"), new { possibleCount = 1, inputSupporter = Prefabs.InputSupporter, m_FadeFragments = true });
        var axis = B.Sprite("Axis", null, 0, 20, 1, 1, kinematic: true);
        var rod = B.Sprite("Rod", null, 0, 14, 1, 12);
        B.Add<RodScript>(rod, new { CandidateAxisRigs = new System.Collections.Generic.List<Rigidbody2D> { axis.GetComponent<Rigidbody2D>() } }).MakeJoint();
        var ball = B.Sprite("Ball_A", null, 0, 6, 4, 4);
        B.Add<HingeJoint2D>(ball, new { connectedBody = rod.GetComponent<Rigidbody2D>() });
        B.Add<Goal>(Trigger("Goal", -20, 8), new { colorfulBall = Prefabs.ClearBall(0, -20) });
        B.Add<UnderEdge>(Trigger("UnderEdge", -36, 80));
    }

    static GameObject Trigger(string name, float y, float w)
    {
        var g = B.Sprite(name, null, 0, y, w, 2, kinematic: true);
        g.GetComponent<Collider2D>().isTrigger = true;
        return g;
    }
}
