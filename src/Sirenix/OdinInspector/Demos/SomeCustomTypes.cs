/*
 * Serializable integer vector structs whose fields share an unnamed horizontal group, so the
 * inspector draws them side by side in one row.
 */
namespace Sirenix.OdinInspector.Demos
{
    using System;
    using UnityEngine;

    [Serializable]
    public struct Vector2Int
    {
        [HorizontalGroup]
        public int X;

        [HorizontalGroup]
        public int Y;
    }

    /// <summary>
    /// InlineProperty draws X, Y and Z inline instead of in a foldout, with a label width of 15 for
    /// each field.
    /// </summary>
    [Serializable]
    [InlineProperty(LabelWidth = 15)]
    public struct Vector3Int
    {
        [HorizontalGroup]
        public int X;
        [HorizontalGroup]
        public int Y;
        [HorizontalGroup]
        public int Z;
    }
}
