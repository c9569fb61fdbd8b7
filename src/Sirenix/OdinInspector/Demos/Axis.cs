/*
 * Combinable axis flags; each member is one bit, so X | Z equals 10.
 */
namespace Sirenix.OdinInspector.Demos
{
    using System;

    [Flags]
    public enum Axis
    {
        X = 2,
        Y = 4,
        Z = 8,
    }
}
