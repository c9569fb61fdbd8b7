/*
 * Singleton whose RequestReview opens the Android store listing for the inspector-set package id
 * through a market-scheme URL.
 */
using UnityEngine;

public class ReviewManager : SingletonMonoBehaviour<ReviewManager>
{
    [SerializeField]
    [Header("-----各OSのID-----")]
    int _iosID;
    [SerializeField]
    string _androidID;
    bool _canReviewInApp;

    public bool CanReviewInApp { get { return _canReviewInApp; } }

    protected override void Init()
    {
        base.Init();

    }

    public void RequestReview()
    {


        Application.OpenURL("market://details?id=" + _androidID);
    }
}
