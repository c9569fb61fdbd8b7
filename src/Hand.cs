using UnityEngine;

/// <summary>
/// Empty component with empty Start and Update.
/// </summary>
public class Hand : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
