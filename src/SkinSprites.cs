/*
 * Holds the SlashDotsSkins sprite list, filled in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinSprites : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> SlashDotsSkins;
}
