/*
 * Holds serialized rod settings: a cut flag, a size index and four size labels.
 */
using UnityEngine;

public class SkinChanger_Rod : MonoBehaviour {

    [SerializeField]
    private bool cantCut;
    [SerializeField]
    private int rodSizeIndex;

    private string[] rodText =
    { 
        "2_5",
        "3",
        "5",
        "8"
    };
}
