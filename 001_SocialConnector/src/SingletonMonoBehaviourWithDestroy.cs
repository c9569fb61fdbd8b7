using UnityEngine;

/// <summary>
/// Singleton kept across scene loads: the first instance survives, and later copies destroy their
/// own game object.
/// </summary>
public class SingletonMonoBehaviourWithDestroy<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Init();
    }

    protected virtual void Init()
    {
    }
}
