// Stand-in for Sirenix Odin Inspector's attributes (Sirenix.OdinInspector) used by the demo types:
// editor-only drawing hints, with no effect at run time.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HorizontalGroupAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class InlinePropertyAttribute : Attribute
    {
        public int LabelWidth { get; set; }
    }
}
