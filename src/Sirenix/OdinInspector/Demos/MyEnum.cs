/*
 * Plain, non-flag enum of ten values numbered 0 to 9 in declaration order.
 */
namespace Sirenix.OdinInspector.Demos
{
    public enum MyEnum
    {
        FirstNameIsReallyLong,
        Second,
        Third,
        Fourth,
        FifthIsAlsoKindOfLong,
        SixthSense,
        Seventh,
        Eighth,
        Ninth,
        Tenth
    }
}
