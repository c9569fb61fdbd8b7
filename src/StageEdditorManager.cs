/*
 * Runs the stage editor for a 2D physics puzzle. It places, drags, rotates, scales and deletes
 * pieces, and switches the scene between editing and play. A tap selects the front-most sprite
 * under the pointer. Dragging moves that sprite and keeps the grab offset. Two fingers rotate it
 * in 30-degree steps and scale it in fifths, and letting go below y -28 destroys it. Layouts
 * travel as rows of numbers held in UserStageManager: SetObjs builds pieces from the rows and
 * GetCurrentObjInfoByDoubleArrayList reads them back. StartStage saves the layout before physics
 * starts, and StopStage and RetryStage rebuild from that saved copy.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StageEdditorManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the most recently awakened editor is the one other scripts reach.
	/// </summary>
	public static StageEdditorManager Instance;

	/// <summary>
	/// Counting, saving and deleting walk this transform two levels deep, groups then pieces, so a
	/// piece counts only if it sits under one of its child groups.
	/// </summary>
	[SerializeField] private Transform inGameObjectsTra;
	[SerializeField] private Transform physicsObjectsTra;
	[SerializeField] private Transform axesTra;
	[SerializeField] private Transform ballsTra;

	/// <summary>
	/// Read by instantiateShapeOf: Balls by index -1 and -2, Axes by 0-9, then Rods, Rods_Cant,
	/// Cubes and Specials by index % 10 within the ranges 10-19, 20-29, 30-39 and 40 upwards.
	/// </summary>
	[SerializeField] private GameObject[] Balls;
	[SerializeField] private GameObject[] Axes;
	[SerializeField] private GameObject[] Rods;
	[SerializeField] private GameObject[] Rods_Cant;
	[SerializeField] private GameObject[] Cubes;
	[SerializeField] private GameObject[] Specials;

	[SerializeField] private GameObject InEditUI;
	[SerializeField] private GameObject DemoManagerObj;

	[SerializeField] private GameObject[] PartsCategory;
	[SerializeField] private Image[] PartsCategoryButtons;

	[SerializeField] private GameObject weightUI;
	[SerializeField] private GameObject[] WeightUIPositions;
	[SerializeField] private Image weightUIButton;

	[SerializeField] private GameObject trashBox;
	[SerializeField] private GameObject underMenu;
	[SerializeField] private GameObject topMenu;

	[SerializeField] private InputField titleInputField;
	[SerializeField] private Text titleInputFieldPlaceholder;
	[SerializeField] private GameObject saveCheck;
	[SerializeField] private GameObject idButton;
	[SerializeField] private Text idText;
	[SerializeField] private GameObject playStartButton;
	[SerializeField] private GameObject playStopButton;
	[SerializeField] private GameObject layerChangeButton;
	[SerializeField] private GameObject FavoUI;
	[SerializeField] private GameObject shareButton;
	[SerializeField] private GameObject remainButton;
	[SerializeField] private GameObject quitButton;

	[SerializeField] private GameObject panel_CantAdd;
	[SerializeField] private GameObject selectMark;

	[SerializeField] private GameObject activatePanel;

	[SerializeField] private Image[] CantCutArias;

	/// <summary>
	/// selectedObj is the piece being dragged and is cleared on release. preSelectedObj stays set
	/// after release and receives weight and layer changes until StartStage clears it.
	/// </summary>
	GameObject selectedObj;
	GameObject preSelectedObj;
	/// <summary>
	/// Captured when the second finger touches down. Later rotation and pinch scale are measured
	/// from these values, so they do not build up frame by frame.
	/// </summary>
	float originalRotationZ;
	float originalDir;
	float originalDisOfFins;
	Vector3 screenToWorldPointPosition;
	Vector2 gapToCenter = Vector2.zero;//タッチしている場所とオブジェクトの中心の距離
	Vector3 originalScale = Vector3.one;
	/// <summary>
	/// Converts pixels of change in finger spread into a change of scale factor: 0.003 per pixel,
	/// so a spread about 333 px wider adds 1.0 before snapping.
	/// </summary>
	float scaleUpRatio = 0.003f;
	/// <summary>
	/// Sorting order given to the next piece, so the newest piece draws on top. SetObjs resets it,
	/// then raises it past every loaded order.
	/// </summary>
	int currentSortingOrder;

	/// <summary>
	/// Set when a piece is created from a button, so that the first release afterwards reopens the
	/// menus.
	/// </summary>
	public bool IsFirstTapByGene;

	/// <summary>
	/// Blocks BackButtonPressed from starting a second scene change while one is already under way.
	/// </summary>
	public bool IsBackLoading;

	GameObject buttons;

	void Awake() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		MainSoundScript.Instance.Play(2);
		// The saved layout is built first, so the StartStage call below for released stages has
		// pieces to save and activate.
		SetObjs(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentStageInfoList);
		SetTitle(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentStageTitle);

		RemainChanger.Instance.ChangeRemain(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentPossibleCut);
		// A released stage opens straight into play with its editing buttons hidden, and shows its
		// ID and favourite controls instead.
		if(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentIsReleased) {
			playStartButton.SetActive(false);
			layerChangeButton.SetActive(false);
			StartStage();
			idButton.SetActive(true);
			idText.text = "ID : " + SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentStageID;
			FavoUI.SetActive(true);
			SingletonMonoBehaviour<FavoriteManager>.Instance.SetFavo();
			MainSoundScript.Instance.Play(1);
		}
		SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.DestroyBanner();
	}
	
	// Update is called once per frame
	void Update () {
		hitCheck();
	}

	/// <summary>
	/// Handles press, hold and release of the primary pointer. A press selects a piece, a hold
	/// moves it through objMove, and a release drops it or deletes it.
	/// </summary>
	void hitCheck() {
		if(Input.GetMouseButtonDown(0)) {
			Vector2 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// This overlap test only decides whether anything was touched; the raycast below
			// chooses which piece.
			Collider2D objectHit = Physics2D.OverlapPoint (mp);

			if(objectHit) {

				// A ray of length 1 collects every collider at or just above the point. The hit
				// whose SpriteRenderer has the highest sortingOrder wins, and hits with no
				// SpriteRenderer or named "no_raycast" are skipped.
				RaycastHit2D[] hitObjs = Physics2D.RaycastAll(mp, Vector2.up, 1f);

				print("HitObjects.Length : " + hitObjs.Length);
				RaycastHit2D hitObj;
				hitObj = new RaycastHit2D();//最前面にいるオブジェクト
				// Starting at -1 lets a sprite with sortingOrder 0 still win. With orders 2 and 5
				// under the pointer, 5 is chosen. If no hit qualifies, hitObj keeps its default
				// value and nothing is selected.
				int maxSortOrder = -1;
				foreach (RaycastHit2D hit in hitObjs) {
					SpriteRenderer sr = hit.collider.gameObject.GetComponent<SpriteRenderer>();
					if(sr != null) {
						if(sr.gameObject.name == "no_raycast") continue;
					}
					if(sr) {
						int sortOrder = sr.sortingOrder;
						if(sortOrder > maxSortOrder) {
							hitObj = hit;
							maxSortOrder = sortOrder;
						}
					}
				}

				if(hitObj) {
					selectedObj = hitObj.collider.gameObject;

					// The menus slide out of view while a piece is being handled.
					SwitchUnderMenuPosition(false);

					setPreSelectObj(selectedObj);

					//タッチポイントの座標とオブジェクトの座標との差をあらかじめ求める
					gapToCenter = (Vector2)selectedObj.transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
				}
			} else {
				// A tap on empty space brings the menus back.
				SwitchUnderMenuPosition(true);
			}
		} else if(Input.GetMouseButton(0)) {
			objMove();
		} else if(Input.GetMouseButtonUp(0)) {
			if(selectedObj) {
				// Dropping a piece below y -28 destroys it, except for an object named "Trash".
				if(selectedObj.transform.position.y < -28f) {//底部へ ゴミ箱以外
					if(selectedObj.name != "Trash") {
						Destroy(selectedObj);
					}
				}

				selectedObj = null;

				if(IsFirstTapByGene) {
					IsFirstTapByGene = false;
					SwitchUnderMenuPosition(true);
				}
			}
		}
	}

	/// <summary>
	/// Records the piece as the target for later weight and layer changes and shows its values in
	/// those two UIs. A piece without ObjInfo is still recorded, but the UIs are left as they were.
	/// </summary>
	void setPreSelectObj(GameObject obj) {
		preSelectedObj = obj;
		ObjInfo objInfo = preSelectedObj.GetComponent<ObjInfo>();
		if(objInfo != null) {
			int weight = objInfo.Weight;
			WeightManager.Instance.UpdateWeight(weight);

			int layerIndex = objInfo.LayerIndex;
			LayerManager.Instance.UpdateLayer(layerIndex);
		}
	}

	/// <summary>
	/// Only the stored value changes here. ActivateStageObjs later turns it into Rigidbody2D mass
	/// or OffKineScript weight.
	/// </summary>
	public void ChangeWeight(int weight) {
		if(preSelectedObj) {
			if(preSelectedObj.GetComponent<ObjInfo>()) {
				preSelectedObj.GetComponent<ObjInfo>().Weight = weight;
			}
		}
	}

	/// <summary>
	/// Layer changes are refused when nothing is selected, for children of ballsTra, and for pieces
	/// carrying OffKineScript.
	/// </summary>
	public bool CanChangeLayer() {
		if(preSelectedObj == null) return false;
		if(preSelectedObj.transform.parent == ballsTra) {
			//IntroStageの玉は台に乗せたかを判定するのに利用してるので奥行きは変えられない
			return false;
		}
		if(preSelectedObj.GetComponent<OffKineScript>() != null) {
			//水流の台には乗れなくする
			return false;
		}

		return true;
	}

	/// <summary>
	/// The index is stored even for balls, but only other pieces change look and physics layer.
	/// Index 2 tints the piece grey and puts it on layer 10; any other index makes it white on
	/// layer 9.
	/// </summary>
	public void ChangeLayerIndex(int index) {
		if(preSelectedObj) {
			ObjInfo objInfo = preSelectedObj.GetComponent<ObjInfo>();
			if(objInfo != null) {
				objInfo.LayerIndex = index;
				if(preSelectedObj.transform.parent == ballsTra) {
					//ボールの奥行きを変えて台から離れると本質的に意味ないけど
					//IntroStageの玉は台に乗せたかを判定するのに利用してるので奥行きは変えられない
					return;
				}
				if(index == 2) {
					preSelectedObj.GetComponent<SpriteRenderer>().color = new Color(0.65f, 0.65f, 0.65f);
					preSelectedObj.layer = 10;
				} else {
					preSelectedObj.GetComponent<SpriteRenderer>().color = Color.white;
					preSelectedObj.layer = 9;
				}
			}
		}
	}
    
	/// <summary>
	/// Called on every frame the pointer is held. In the editor it follows the mouse, arrow keys
	/// rotate and scale, and only one key acts per frame, in the order right, left, up, down. On
	/// devices it follows touches.
	/// </summary>
	void objMove() {
		if(selectedObj) {
			if(Application.isEditor) {
				Vector3 currentPosition = Input.mousePosition;
				currentPosition.z = 0;
				screenToWorldPointPosition = Camera.main.ScreenToWorldPoint(currentPosition);
				Vector2 targetPosition = new Vector2(screenToWorldPointPosition.x, screenToWorldPointPosition.y) + gapToCenter;
				selectedObj.transform.position = targetPosition;
				if (Input.GetKey("right"))
				{
					// Keys act every frame they are held: 4 degrees of rotation per frame, or 0.2
					// of scale per frame within the size limits.
					selectedObj.transform.Rotate(0, 0, -4);
				}
				else if (Input.GetKey("left"))
				{
					selectedObj.transform.Rotate(0, 0, 4);
				}
				else if (Input.GetKey("up"))
				{
					var tmpScale = selectedObj.transform.localScale;
					if(canChangeScale(selectedObj) && canChangeScaleBig(selectedObj))
						selectedObj.transform.localScale = new Vector3(tmpScale.x + 0.2f, tmpScale.y + 0.2f, 1);
				}
				else if (Input.GetKey("down"))
				{
					var tmpScale = selectedObj.transform.localScale;
					if(canChangeScale(selectedObj) && canChangeScaleSmall(selectedObj))
						selectedObj.transform.localScale = new Vector3(tmpScale.x - 0.2f, tmpScale.y - 0.2f, 1);
				}
			} else {
				// Without a touch there is nothing to follow this frame.
				if (Input.touchCount < 1) {
					return;
				}

				Touch touch = Input.GetTouch(0);
				Vector2 baseTouchPos = touch.position;

				// Only a moving first touch drags the piece. The two-finger code below still runs
				// when the first touch is stationary.
				if(touch.phase == TouchPhase.Moved) {
					Vector3 currentPosition = (Vector3)touch.position;
					currentPosition.z = 0;
					screenToWorldPointPosition = Camera.main.ScreenToWorldPoint(currentPosition);
					Vector2 targetPosition = new Vector2(screenToWorldPointPosition.x, screenToWorldPointPosition.y) + gapToCenter;
					selectedObj.transform.position = targetPosition;
				}

				if (Input.touchCount < 2) {
					return;
				}

				Touch touch2 = Input.GetTouch(1);
				Vector2 nextTouchPos = touch2.position;

				//２点の座標から方向を求める
				float dir = getDirection(baseTouchPos, nextTouchPos);
				//2点の座標から距離を求める
				float nextDisOfFins = Vector2.Distance(baseTouchPos, nextTouchPos);
				// On the second finger's first frame, the angle, distance, rotation and scale are
				// taken as the baseline. Later frames compare against them.
				if(touch2.phase == TouchPhase.Began) {
					originalDir = dir;//ビギンの瞬間のゆび２本の方向をoriginalDir（元の方向）として保持
					originalRotationZ = selectedObj.transform.rotation.eulerAngles.z;
					originalDisOfFins = nextDisOfFins;
					originalScale = selectedObj.transform.localScale;
				} else if(touch.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved) {
					//動かした時
					//ビギン時からどれだけ回転させたか求める
					float rotDir = originalRotationZ + (dir - originalDir);

					// Snaps rotation to the nearest 30-degree step, so 40 becomes 30 and 359.93 (a
					// stored 0) stays 360; the -0.07 offset is applied after snapping.
					int rotationStep = Mathf.RoundToInt(rotDir / 30);
					selectedObj.transform.rotation = Quaternion.Euler(0, 0, rotationStep * 30 + -0.07f);

					//ビギン時からどれだけ指と指を遠くしたか求める
					float disGapToOriginal = nextDisOfFins - originalDisOfFins;// ビギン時から今までの増加値
					// Which way to grow or shrink is chosen by the sign of the spread change, and
					// each direction has its own size limit.
					if(canChangeScale(selectedObj)) {
						if(disGapToOriginal > 0) {
							if(canChangeScaleBig(selectedObj)) {
								// Snaps scale to fifths of the size at the second finger's
								// touch-down, truncating toward zero: fingers 100 px further apart
								// gives (1 + 0.3) * 5 = 6.5, so 6, so 6/5 of the original; 100 px
								// closer gives 3.5, so 3, so 3/5, and never less than 1/5.
								int amount = (int)((1 + disGapToOriginal * scaleUpRatio) * 5);
								selectedObj.transform.localScale = originalScale * amount / 5;
							}
						} else {
							if(canChangeScaleSmall(selectedObj)) {
								int amount = Mathf.Max(1, (int)((1 + disGapToOriginal * scaleUpRatio) * 5));
								selectedObj.transform.localScale = originalScale * amount / 5;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Balls (-1, -2) and shapes 0 and 1 are never scaled, and neither is a piece without ObjInfo.
	/// Every other shape can be.
	/// </summary>
	bool canChangeScale(GameObject obj) {
		ObjInfo objInfo = obj.GetComponent<ObjInfo>();
		if(objInfo == null) {
			return false;
		}
		if((objInfo.ShapeIndex == 0 || objInfo.ShapeIndex == 1)) {
			return false;
		} else if(objInfo.ShapeIndex == -1 || objInfo.ShapeIndex == -2) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// For shapes that can be scaled, both axes must be above 0.5. A piece at 0.6 can take one more
	/// 0.2 editor step, to 0.4, and then stops.
	/// </summary>
	bool canChangeScaleSmall(GameObject obj) {
		//0.5f以上ならtrueできまり
		ObjInfo objInfo = obj.GetComponent<ObjInfo>();
		if(objInfo == null) {
			return false;
		}

		if(objInfo.ShapeIndex == 0 || objInfo.ShapeIndex == 1) {
			return obj.transform.localScale.y >= 0.8f;
		} else if (objInfo.ShapeIndex == -1 || objInfo.ShapeIndex == -2) {
			return obj.transform.localScale.y >= 1.4f;
		} else {
			return obj.transform.localScale.x > 0.5f && obj.transform.localScale.y > 0.5f;
		}
	}

	/// <summary>
	/// Allows growth while either axis is at most 3, so a uniform piece at 3.0 can still take one
	/// 0.2 editor step, to 3.2.
	/// </summary>
	bool canChangeScaleBig(GameObject obj) {
		ObjInfo objInfo = obj.GetComponent<ObjInfo>();
		if(objInfo == null) {
			return false;
		}
		return obj.transform.localScale.x <= 3f || obj.transform.localScale.y <= 3f;
	}

	/// <summary>
	/// Angle in degrees of the line from p1 to p2, 0 along screen +x; only differences of this
	/// value are used, so the reference direction cancels out.
	/// </summary>
	float getDirection(Vector2 p1, Vector2 p2) {
		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;
		float rad = Mathf.Atan2(dy, dx);
		float degree = rad * Mathf.Rad2Deg;
		return degree;
	}

	/// <summary>
	/// Used by the part buttons. It does nothing once the piece limit is reached. The new piece
	/// appears at the world origin as selectedObj, so a pointer still held can drag it, and the
	/// next release reopens the menus.
	/// </summary>
	public void InstantiateObj(int index) {
		if(!IsEnableAddObj()) return;
		IsFirstTapByGene = true;

		selectedObj = instantiateShapeOf(index);

		setPreSelectObj(selectedObj);

		selectedObj.transform.position = Vector3.zero;

		selectedObj.GetComponent<SpriteRenderer>().sortingOrder = currentSortingOrder;

		currentSortingOrder++;
	}

	/// <summary>
	/// Places a piece at a given position. It has no piece limit check and does not set
	/// IsFirstTapByGene.
	/// </summary>
	public void InstantiateObj(int index, Vector3 posi) {

		selectedObj = instantiateShapeOf(index);

		setPreSelectObj(selectedObj);

		selectedObj.transform.position = posi;

		selectedObj.GetComponent<SpriteRenderer>().sortingOrder = currentSortingOrder;

		currentSortingOrder++;
	}

	/// <summary>
	/// Switches from editing to play. The layout is saved into UserStageManager before any physics
	/// starts, which is what StopStage and RetryStage rebuild from. A released stage then waits
	/// behind activatePanel; any other stage becomes active at once.
	/// </summary>
	public void StartStage() {
		SEManager.Instance.Click.Play();

		trashBox.GetComponent<TrashManager>().IsTrashEnable = false;
		trashBox.SetActive(false);

		preSelectedObj = null;

		SwitchUnderMenuPosition(false);

		SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.DestroyBanner();

		if(!SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentIsReleased) {
			playStartButton.SetActive(false);
			playStopButton.SetActive(true);
			layerChangeButton.SetActive(false);
			quitButton.SetActive(false);
		}

		remainButton.SetActive(false);

		SpriteSlicer2DDemoManager.Instance.ChangeRemainBefore();

		SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentStageInfoList = Utility.DoubleArrayListToArrayList(GetCurrentObjInfoByDoubleArrayList());
		Time.timeScale = 1.0f;

		InEditUI.SetActive(false);
		// Turning off this GameObject stops Update, so pieces cannot be picked or dragged during
		// play.
		gameObject.SetActive(false);

		if(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentIsReleased) {
			activatePanel.SetActive(true);
		} else {
            ActivateStageObjs();
		}
	}

    /// <summary>
    /// Looks up and caches the demo manager's Buttons on first use, then shows or hides the cutting
    /// controls and the demo manager object.
    /// </summary>
    void activateCutSystem(bool active) {
        if(buttons == null) {
            buttons = SpriteSlicer2DDemoManager.Instance.Buttons;
        }
		if(buttons != null) {
			buttons.SetActive(active);
		}

		GameObject inputSupporter = SpriteSlicer2DDemoManager.Instance.inputSupporter;
		if(inputSupporter != null && !active) inputSupporter.SetActive(active);//オンにするときはまだなりたってない
		DemoManagerObj.SetActive(active);
    }

    /// <summary>
    /// Turns the frozen layout into a live simulation. Axes become white, lose their edit colliders
    /// and get their weight. Balls and the other pieces become non-kinematic, with mass taken from
    /// ObjInfo.Weight.
    /// </summary>
    public void ActivateStageObjs() {
	    activateCutSystem(true);

		activatePanel.SetActive(false);

		foreach (Transform axisTra in axesTra) {
			SpriteRenderer sr = axisTra.GetComponent<SpriteRenderer>();
			if(sr) {
				sr.color = Color.white;
			}
			ObjInfo objInfo = axisTra.GetComponent<ObjInfo>();
			objInfo.DeleteForEditCollider();
			OffKineScript offKineScript = axisTra.GetComponent<OffKineScript>();
			if(offKineScript) {
				offKineScript.OffKine();
				offKineScript.Weight(objInfo.Weight);
			}
		}

		foreach(Transform ball in ballsTra) {
			Rigidbody2D rig = ball.GetComponent<Rigidbody2D>();
			ObjInfo objInfo = ball.GetComponent<ObjInfo>();
			if(rig != null && objInfo != null) {
				rig.isKinematic = false;
				rig.mass = objInfo.Weight;
			}
		}

		foreach (Transform physicsObjectTra in physicsObjectsTra) {
			SpriteRenderer sr = physicsObjectTra.GetComponent<SpriteRenderer>();
			if(sr) {
				sr.color = Color.white;
			}
			// Pieces on layer 30 get their colour reset but no physics, joint or cut settings.
			if(physicsObjectTra.gameObject.layer == 30) {
				//cant cut object
				continue;
			}
			//棒だった場合
			Rigidbody2D rig = physicsObjectTra.GetComponent<Rigidbody2D>();
			ObjInfo objInfo = physicsObjectTra.GetComponent<ObjInfo>();
			if(objInfo == null) {
				print("objInfoないぞ : " + physicsObjectTra.gameObject.name);
			}
			if(rig != null && objInfo != null) {
				rig.isKinematic = false;
				rig.mass = objInfo.Weight;
			}

			// Each piece gets a new RodScript whose candidate list holds the Rigidbody2D of every
			// axis. The list is filled before MakeJoint runs.
			RodScript rod = physicsObjectTra.gameObject.AddComponent<RodScript>();
			foreach(Transform axisTra in axesTra) {
				rod.CandidateAxisRigs.Add(axisTra.GetComponent<Rigidbody2D>());
			}
			rod.MakeJoint();
			if(objInfo != null) {
				int shapeIndex = objInfo.ShapeIndex;
				// Shapes 20-29 come from Rods_Cant.
				if(20 <= shapeIndex && shapeIndex < 30) {
					//斬れない棒
					rod.CantCut = true;
				}
			}

			//進路方向
			Fly fly = physicsObjectTra.gameObject.GetComponent<Fly>();
			if(fly != null) {
				fly.SetMass();
			}
		}
    }

	/// <summary>
	/// Returns from play to editing. Every simulated piece is destroyed, the saved layout is
	/// rebuilt, and the edit UI, trash box and this component are turned back on.
	/// </summary>
	public void StopStage() {
		SEManager.Instance.Click.Play();

		WeightManager.Instance.ChangeWeight(1f);

		if(Everyplay.IsSupported()) {
			Everyplay.StopRecording();
		}

		
		SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.DestroyBanner();

		if(!SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentIsReleased) {
			playStartButton.SetActive(true);
			playStopButton.SetActive(false);
			layerChangeButton.SetActive(true);
			quitButton.SetActive(true);
		}

		remainButton.SetActive(true);

		// Time scale is set back to 1 whatever it was during play.
		Time.timeScale = 1.0f;

		DeleteAllObjs();
		SetObjs(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentStageInfoList);

		InEditUI.SetActive(true);
		gameObject.SetActive(true);

		activateCutSystem(false);

		trashBox.GetComponent<TrashManager>().IsTrashEnable = true;
		trashBox.SetActive(true);
	}

	/// <summary>
	/// Stays in play mode. The saved layout is rebuilt with cutting turned off, and activatePanel
	/// is shown so the stage is started again from its initial state.
	/// </summary>
	public void RetryStage() {
		SEManager.Instance.Click.Play();

		SpriteSlicer2DDemoManager.Instance.ChangeRemainBefore();

		Time.timeScale = 1.0f;

		DeleteAllObjs();
		SetObjs(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentStageInfoList);

		activateCutSystem(false);

		activatePanel.SetActive(true);
	}

	/// <summary>
	/// Produces one row per piece, read from each piece's ObjInfo, in hierarchy order. StartStage
	/// stores this list.
	/// </summary>
	public List<double[]> GetCurrentObjInfoByDoubleArrayList() {
		List<double[]> currentObjInfoList = new List<double[]>();
		foreach(Transform groupTra in inGameObjectsTra) {
			foreach(Transform objTra in groupTra) {
				currentObjInfoList.Add(objTra.GetComponent<ObjInfo>().GetObjInfoByDoubleArray());
			}
		}
		return currentObjInfoList;
	}

	public void DeleteAllObjs() {
		foreach (Transform groupTra in inGameObjectsTra) {
			foreach(Transform ObjTra in groupTra) {
				Destroy(ObjTra.gameObject);
			}
		}
	}

	/// <summary>
	/// Rows hold shape, x, y, rotation, sorting order, rod speed, weight and layer, plus optional
	/// scale x and y. A row longer than 10 or a shape of 50 or more asks for an app update and
	/// stops loading; pieces already built stay.
	/// </summary>
	public void SetObjs(ArrayList Info) {
		currentSortingOrder = 0;
		foreach(ArrayList objInfo in Info) {
			//Info :shapeIndex, posiX, posiY, rotZ, SR.sortingOrder, RodRot.Speed, offKine()...offKine()
			if(objInfo.Count > 10) { //おかしい
				//update
				SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.PleaseUpdateActive(true);
				return;
			}

			int shapeIndex = (int)Convert.ToDouble(objInfo[0]);
			if(shapeIndex >= 50) {
				//update
				SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.PleaseUpdateActive(true);
				return;
			}
			float posiX = (float)Convert.ToDouble(objInfo[1]);
			float posiY = (float)Convert.ToDouble(objInfo[2]);
			float rotZ = (float)Convert.ToDouble(objInfo[3]);
			int sortingOrder = (int)Convert.ToDouble(objInfo[4]);
			float rodRotSpeed = (float)Convert.ToDouble(objInfo[5]);
			int weight = (int)Convert.ToDouble(objInfo[6]);
			int layerIndex = (int)Convert.ToDouble(objInfo[7]);

			GameObject shape = instantiateShapeOf(shapeIndex);
			shape.transform.position = new Vector3(posiX, posiY, 0f);
			shape.transform.rotation = Quaternion.Euler(0f, 0f, rotZ);
			shape.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
			// Keeps the next new piece above all loaded ones: with loaded orders 3 and 7, the
			// counter ends at 8.
			currentSortingOrder = Mathf.Max(currentSortingOrder, sortingOrder + 1);
			if(shape.GetComponent<RodRotation>() != null) {
				shape.GetComponent<RodRotation>().speed = rodRotSpeed;
			}
			if(shape.GetComponent<OffKineScript>() != null) {
				shape.GetComponent<OffKineScript>().Rotate(rodRotSpeed);
				shape.GetComponent<OffKineScript>().Weight(weight);
			}
			shape.GetComponent<ObjInfo>().Weight = weight;
			// Balls keep their defaults. For other pieces, layer index 1 means layer 9; any other
			// value means layer 10 with a grey tint.
			if(shapeIndex >= 0) {//statusを持つそれ以外を除き
				shape.GetComponent<ObjInfo>().LayerIndex = layerIndex;
				if(layerIndex == 1) {
					shape.layer = 9;
				} else {
					shape.layer = 10;
					shape.GetComponent<SpriteRenderer>().color = new Color(0.65f, 0.65f, 0.65f);
				}
			}

			// Only a 10-value row carries scale. Shorter rows keep the prefab's scale.
			if(objInfo.Count >= 10) {
				float scaleX = (float)Convert.ToDouble(objInfo[8]);
				float scaleY = (float)Convert.ToDouble(objInfo[9]);
				shape.transform.localScale = new Vector3(scaleX, scaleY, 1);
			}
		}
	}

	/// <summary>
	/// Chooses the prefab and parent from the index range. For example, 23 gives Rods_Cant[3] under
	/// physicsObjectsTra, and 45 gives Specials[5].
	/// </summary>
	public GameObject instantiateShapeOf(int index) {
		GameObject instantiatedObj = null;
		if(index == -1) {
			instantiatedObj = Instantiate(Balls[0], ballsTra);
		} else if(index == -2) {
			instantiatedObj = Instantiate(Balls[1], ballsTra);
			instantiatedObj.name = "Ball_B";
		}else if(index < 10) {
			instantiatedObj = Instantiate(Axes[index], axesTra);
		} else if(index < 20) {
			instantiatedObj = Instantiate(Rods[index % 10], physicsObjectsTra);
		} else if(index < 30) {
			instantiatedObj = Instantiate(Rods_Cant[index % 10], physicsObjectsTra);
		} else if(index < 40) {
			instantiatedObj = Instantiate(Cubes[index % 10], physicsObjectsTra);
		} else {
			instantiatedObj = Instantiate(Specials[index % 10], physicsObjectsTra);
		}
		return instantiatedObj;
	}

	/// <summary>
	/// Shows only the chosen parts page and dims every other category button to partial alpha. It
	/// also reopens the menus and closes the weight panel.
	/// </summary>
	public void ChangeCategory(int index) {
		SEManager.Instance.Click.Play();

		SwitchUnderMenuPosition(true);
		foreach (GameObject category in PartsCategory) {
			category.SetActive(false);
		}

		foreach (Image button in PartsCategoryButtons) {
			button.color = new Color(1f, 1f, 1f, 0.3137255f);
		}

		PartsCategory[index].SetActive(true);
		PartsCategoryButtons[index].color = Color.white;

		if(weightUIOpen) {
			SwitchWeightUIPosition();
		}
	}

	/// <summary>
	/// Records which of the two WeightUIPositions the panel is moving to. It flips as soon as the
	/// tween starts.
	/// </summary>
	bool weightUIOpen = false;

	/// <summary>
	/// Position 0 is the closed height and position 1 the open height, with a 0.5 s tween either
	/// way.
	/// </summary>
	public void SwitchWeightUIPosition() {
		if(weightUIOpen == false) {
			weightUIButton.color = Color.white;
			weightUI.transform.DOLocalMoveY(WeightUIPositions[1].transform.localPosition.y, 0.5f);
		} else {
			weightUIButton.color = new Color(1f, 1f, 1f, 0.3137255f);
			weightUI.transform.DOLocalMoveY(WeightUIPositions[0].transform.localPosition.y, 0.5f);
		}
		weightUIOpen = !weightUIOpen;
	}

	/// <summary>
	/// true slides the bottom and top menus into view at -300 and 270. false pushes each one 60
	/// units further out and also closes the weight panel.
	/// </summary>
	public void SwitchUnderMenuPosition(bool open) {
		if(open) {
			underMenu.transform.DOLocalMoveY(-300, 0.5f);
			topMenu.transform.DOLocalMoveY(270, 0.5f);
		} else {
			underMenu.transform.DOLocalMoveY(-360, 0.5f);
			topMenu.transform.DOLocalMoveY(330, 0.5f);
			if(weightUIOpen) {
				SwitchWeightUIPosition();
			}
		}
	}

	/// <summary>
	/// Adding is allowed up to 100 pieces in total. With 100 pieces one more can be added; with
	/// 101, the warning panel is shown and false is returned.
	/// </summary>
	public bool IsEnableAddObj() {
		int objsCount = 0;
		foreach (Transform groupTra in inGameObjectsTra) {
			foreach(Transform ObjTra in groupTra) {
				objsCount++;
			}
		}
		if(objsCount > 100) {
			panel_CantAdd.SetActive(true);
		}
		return objsCount <= 100;
	}

	/// <summary>
	/// "No Title" marks a stage without a title, so it is never shown as placeholder text.
	/// </summary>
	public void SetTitle(string title) {
		if(title != "No Title") {
			titleInputFieldPlaceholder.text = title;
		}
	}

	/// <summary>
	/// An empty entry is stored as "No Title". The field is cleared so the new title shows only as
	/// its placeholder.
	/// </summary>
	public void ChangeTitle(string newTitle) {//this is OnEndEdit()
		if(newTitle.Length == 0) {
			newTitle = "No Title";
		}
		print("ChangeTitle");
		SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentStageTitle = newTitle;
		titleInputField.text = string.Empty;
		titleInputFieldPlaceholder.text = newTitle;
	}

	public void BackToUserStageScene() {
		SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.BackToUserStageScene();
	}

	public void SaveStage_Overwrite() {
		StageDataSaveSystem.SaveStage_Overwrite();
	}

	public void SaveStage_New() {
		StageDataSaveSystem.SaveStage_New();
	}

	/// <summary>
	/// A released stage leaves at once, and IsBackLoading blocks repeated presses. An editable
	/// stage instead toggles the save confirmation panel.
	/// </summary>
	public void BackButtonPressed() {
		SEManager.Instance.Roll.Stop();

		if(IsBackLoading) {
			print("IsBackLoading = true");
			return;
		}

		SingletonMonoBehaviour<FavoriteManager>.Instance.FavoCheckInBack(false);
		if(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentIsReleased) {
			IsBackLoading = true;
			BackToUserStageScene();
		} else {
			saveCheck.SetActive(!saveCheck.activeSelf);
		}
	}
	/// <summary>
	/// Each area darkens to alpha 150/255 over 0.2 s, then eases to 100/255 over 0.5 s.
	/// SetUpdate(true) applies only to the first tween, so only that part ignores Time.timeScale.
	/// </summary>
	public void CantCutAlert() {//ボール
		foreach(Image cantCutAria in CantCutArias) {
			DOTween.To(() => cantCutAria.color, color => cantCutAria.color = color, new Color(0f, 0f, 0f, 150f / 255f), 0.2f).OnComplete(() => {
				DOTween.To(() => cantCutAria.color, color => cantCutAria.color = color, new Color(0f, 0f, 0f, 100f / 255f), 0.5f);
			}).SetUpdate(true);
		}
	}
}
