using UnityEngine;

/// <summary>
/// Singleton kept across scene loads: the first instance survives, and later copies destroy their
/// own game object.
/// </summary>
public class SingletonMonoBehaviourWithDestroy<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    protected override void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Init();
    }
}
