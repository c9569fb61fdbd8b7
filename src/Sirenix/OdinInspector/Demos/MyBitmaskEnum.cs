/*
 * Bitmask flags whose members each occupy one bit and can be combined.
 */
namespace Sirenix.OdinInspector.Demos
{
    using System;

    [Flags]
    public enum MyBitmaskEnum
    {
        A = 2,
        B = 4,
        C = 8,
        /// <summary>
        /// ALL is the union of the three flags: 2 | 4 | 8 = 14.
        /// </summary>
        ALL = 14,
    }
}
