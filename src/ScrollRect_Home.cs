using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scroll view of Home's world panels. StageTab holds it and stops it while TitleSetting rebuilds
/// the panels; it drags as ScrollRect does and adds no member of its own (none is called).
/// </summary>
public class ScrollRect_Home : ScrollRect
{
}
