/*
 * Serializable value type holding two float fields, X and Y.
 */
namespace Sirenix.OdinInspector.Demos
{
    using System;
    using UnityEngine;

    [Serializable]
    public struct MyStruct
    {
        public float X;

        public float Y;
    }
}
