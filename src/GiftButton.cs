/*
 * Grants one hint directly through HintManager, only when an instance exists, with no ad.
 */
using UnityEngine;

public class GiftButton : MonoBehaviour
{
    public void ButtonPressed()
    {
        if (HintManager.Instance)
        {
            HintManager.Instance.GetHint(1);

        }
    }
}
