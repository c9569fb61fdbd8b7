/*
 * Builds the ball skin picker. Awake clones one button per atlas sprite, and Start marks ball 0,
 * selects the saved ball and flags any newly unlocked ones. While the menu is open, Update takes
 * the selected index from the scroll position and refreshes the unlock text. ChangeSkin_Ball saves
 * the choice and reloads the scene. currentIndex_ball is the shared selection that all these paths
 * read and write.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using DG.Tweening;
using Message;

public partial class SkinChangerManager : SingletonMonoBehaviourWithDestroy<SkinChangerManager>
{
    [SerializeField]
    private Transform content_ball_tra;
    [SerializeField]
    private GameObject ballButton_original;
    [SerializeField]
    private PageScrollRect_Item psr_ball;
    [SerializeField]
    private GameObject lockedObj;
    [SerializeField]
    private SkinUnlocker skinUnlocker;
    [SerializeField]
    private Text unlockText;
    [SerializeField]
    private GameObject alert;
    [SerializeField]
    private GameObject skinMenu;
    [SerializeField]
    private SpriteAtlas Atlas_Ball;

    private GameObject selectedBall;
    private int currentIndex_ball;
    private Tween tween;

    void Awake()
    {
        generateBallButtons();
    }
    void Start()
    {
        // Sets ball 0's status to 2 before CheckUnlockedAll_Ball reads the statuses.
        PlayerPrefs.SetInt("status_ball" + 0, 2);

        int index_ball = PlayerPrefs.GetInt("index_SelectedBall", 0);
        SelectSkin_Ball(index_ball, true);
        CheckUnlockedAll_Ball();
    }

    private void Update()
    {
        if(skinMenu.activeSelf)
        {
            unlockText.text = skinUnlocker.UnlockText(currentIndex_ball);
            SelectSkin_Ball();
        }
    }

    private void generateBallButtons()
    {
        // Clones the button for ball_1, ball_2 and so on, until GetSprite_Ball returns null; a gap
        // in the atlas numbering ends the loop there.
        int i = 1;//０は右下の再生マークアイコンがついているxを使う。

        while (true)
        {
            Sprite sprite = GetSprite_Ball(i);

            if (sprite == null)
            {
                break;
            }

            GameObject ballButton = Instantiate(ballButton_original, ballButton_original.transform.parent);
            ballButton.GetComponent<Image>().sprite = sprite;

            i++;
        }
    }

    private void CheckUnlockedAll_Ball()
    {
        for (int i = 0; i < content_ball_tra.childCount; i++)
        {
            // Locked balls are tinted black. An unlocked ball not yet marked Cleared is set to
            // NotCompleted, selected, and gets the alert and its child-1 badge; because the loop
            // counts upward, the highest such index ends up selected.
            var status = PlayerPrefs.GetInt("status_ball" + i, (int)StatusSave.MissionStatus.NotYet);

            if(skinUnlocker.CheckIsUnlocked_Ball(i) == false)
            {
                content_ball_tra.GetChild(i).GetComponent<Image>().color = new Color(0f, 0f, 0);
            }
            else
            {
                content_ball_tra.GetChild(i).GetComponent<Image>().color = Color.white;

                if(status != (int)StatusSave.MissionStatus.Cleared)
                {
                    PlayerPrefs.SetInt("status_ball" + i, (int)StatusSave.MissionStatus.NotCompleted);
                    SelectSkin_Ball(i, true);
                    alert.SetActive(true);
                    content_ball_tra.GetChild(i).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    content_ball_tra.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
        }
    }

    public void SelectSkin_Ball()
    {
        // Page from the scroll offset, rounded up from a quarter page: with pageHeight 200, y 60
        // gives 0.3+0.25=0.55, page 1, while y 40 gives 0.45, page 0. Returning when unchanged
        // keeps Update from redoing the selection every frame.
        int index = Mathf.RoundToInt((psr_ball.content.anchoredPosition.y / psr_ball.pageHeight) + 0.25f);
        if(index == currentIndex_ball)
        {
            return;
        }
        SelectSkin_Ball(index, false);
    }

    public void SelectSkin_Ball(Transform t)
    {
        SelectSkin_Ball(t.GetSiblingIndex(), true);
        contentMove(t.GetSiblingIndex());
    }

    public void SelectSkin_Ball(int index, bool isContentMove)
    {
        // Scroll overshoot is clamped to the first or last button.
        index = Mathf.Clamp(index, 0, content_ball_tra.childCount - 1);
        currentIndex_ball = index;
        // Every button goes back to normal size with its child-0 marker hidden; then only the
        // chosen one is scaled to 1.2 and shows its marker.
        foreach (Transform tra in content_ball_tra)
        {
            tra.localScale = Vector3.one;
            tra.GetChild(0).gameObject.SetActive(false);
        }

        selectedBall = content_ball_tra.GetChild(index).gameObject;
        selectedBall.transform.GetChild(0).gameObject.SetActive(true);
        selectedBall.transform.localScale = Vector3.one * 1.2f;

        if(skinUnlocker.CheckIsUnlocked_Ball(index) == false)
        {
            unlockText.text = skinUnlocker.UnlockText(index);
            lockedObj.SetActive(true);
        }
        else
        {
            lockedObj.SetActive(false);
        }

        if (isContentMove)
        {
            contentMove(index);
        }
    }

    public void ChangeSkin_Ball()
    {
        // Marking it Cleared keeps its new badge off after the reload, and the saved index is what
        // Start selects again.
        PlayerPrefs.SetInt("status_ball" + currentIndex_ball, (int)StatusSave.MissionStatus.Cleared);
        PlayerPrefs.SetInt("index_SelectedBall", currentIndex_ball);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ContentMove()
    {
        contentMove(currentIndex_ball);
    }

	public void TweenKill()
	{
		// Guarded because no tween may have been started yet.
		if( tween != null )
		{
			tween.Kill();
		}
	}

    public Sprite GetSprite_Ball(int index)
    {
        // Sprites are looked up by name, for example "ball_3" for index 3.
        string key = "ball_" + index;
        return Atlas_Ball.GetSprite(key);
    }

    private Vector2 GetContentPosition()
    {
        return psr_ball.content.anchoredPosition;
    }

    private void SetContentPosition(Vector2 position)
    {
        psr_ball.content.anchoredPosition = position;
    }
}
