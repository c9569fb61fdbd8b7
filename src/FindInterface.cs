/*
 * Extension that calls an action on every component implementing T on each ancestor of a
 * transform, starting with the nearest parent. The transform itself is not searched.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static class FindInterface
{
    public static void DoParentEventSystemHandler<T>(this Transform self, System.Action<T> action)
        where T : IEventSystemHandler
    {
        for (var parent = self.transform.parent; parent != null; parent = parent.parent)
        {
            foreach (var component in parent.GetComponents<Component>())
            {
                if (component is T)
                {
                    action((T)(IEventSystemHandler)component);
                }
            }
        }
    }
}
