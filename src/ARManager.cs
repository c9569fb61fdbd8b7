using UnityEngine;

/// <summary>
/// Kept across scene loads until a cleared scene closes it.
/// </summary>
public class ARManager : SingletonMonoBehaviourWithDestroy<ARManager>
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
