using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rod that the cut line can slice. It is joined to the candidate axes it overlaps, and an
/// uncuttable rod (CantCut) is never sliced.
/// </summary>
public class RodScript : MonoBehaviour, ISliceableSprite
{
    public List<Rigidbody2D> CandidateAxisRigs = new List<Rigidbody2D>();
    public bool CantCut;

    public bool CanSlice { get { return !CantCut; } }

    /// <summary>
    /// Adds a hinge to every candidate axis whose centre lies on this rod.
    /// </summary>
    public void MakeJoint()
    {
        Collider2D col = GetComponent<Collider2D>();
        foreach (Rigidbody2D axis in CandidateAxisRigs)
        {
            if (axis == null || col == null || !col.OverlapPoint(axis.transform.position))
            {
                continue;
            }
            HingeJoint2D joint = gameObject.AddComponent<HingeJoint2D>();
            joint.connectedBody = axis;
            joint.anchor = transform.InverseTransformPoint(axis.transform.position);
        }
    }
}
