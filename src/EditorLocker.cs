/*
 * Shows the cleared count against the required count as "cleared/10" and hides its own object once
 * the cleared count reaches 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorLocker : MonoBehaviour
{
    [SerializeField]
    Text requiredText;

    private int requiredCount = 10;

    public void CheckUnlocked(int clearedCount)
    {
        requiredText.text = clearedCount + "/" + requiredCount;
        if (clearedCount >= requiredCount)
        {
            gameObject.SetActive(false);
        }
    }
}
