/*
 * Runs the main scene's touch play. Start finds the three hamsters by name, hooks RestartHamsters
 * to both dialogs' close and starts the music. Update reads only the first touch. A began touch
 * goes to TouchDown, which opens a dialog from the two buttons, counts a push on a fallen hamster
 * or stops a walking one. The release goes to TouchUp, which awards that hamster's exp through
 * AddExp or sets it walking again.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	public int levelUpExp;
	public Panel panel;
	public Sprite[] numbers = new Sprite[10];

	private Character[] hamsters = new Character[3];
	private Character touchHamster;
	private Dialog dialog;

	void Start () {
		dialog = gameObject.AddComponent<Dialog> ();
		dialog.DialogCamera = Camera.main;

		for (int i = 0; i < hamsters.Length; i++) {
			hamsters [i] = GameObject.Find ("Hamster" + i).GetComponent<Character> ();
		}

		SingleTon<GameManager>.Instance.settings.close += RestartHamsters;
		SingleTon<GameManager>.Instance.collection.close += RestartHamsters;

		SingleTon<GameManager>.Instance.SetHamTypeData ();
		SingleTon<SoundControl>.Instance.PlayBGM ("bgm01");
	}

	void Update () {
		GameManager manager = SingleTon<GameManager>.Instance;

		// After a share, the secret hamster is revealed once no dialog shows.
		if (manager.secretOpen == 1 && !manager.isDialogShow) {
			manager.info.SecretOpen ();
		}

		// While a dialog shows, touches belong to it.
		if (manager.isDialogShow || Input.touchCount == 0) {
			return;
		}

		if (Input.touches [0].phase == TouchPhase.Began) {
			TouchDown (Input.touches [0].position);
		} else if (Input.touches [0].phase == TouchPhase.Ended) {
			TouchUp ();
		}
	}

	void TouchDown (Vector3 touchPt) {
		RaycastHit2D hit = dialog.TouchDown (touchPt);

		if (!hit) {
			SingleTon<SoundControl>.Instance.PlaySE ("floorPush");
			return;
		}

		GameObject obj = hit.transform.gameObject;

		if (obj.name == "SettingBtn" || obj.name == "CollectionBtn") {
			for (int i = 0; i < hamsters.Length; i++) {
				hamsters [i].StopAction ();
			}

			GameManager manager = SingleTon<GameManager>.Instance;
			dialog.OpenDialog (obj.name == "SettingBtn" ? manager.settings.gameObject : manager.collection.gameObject);
			return;
		}

		touchHamster = obj.GetComponent<Character> ();
		if (touchHamster == null) {
			SingleTon<SoundControl>.Instance.PlaySE ("floorPush");
			return;
		}

		// A fallen hamster is pushed; a walking one is raised until it is released.
		if (touchHamster.IsFall ()) {
			touchHamster.isTap = true;
			SingleTon<GameManager>.Instance.tapNum++;
			SingleTon<SoundControl>.Instance.PlaySE ("hamPush");
		} else {
			touchHamster.SetStopHamster ();
		}
	}

	void TouchUp () {
		// It is null after every release and after a touch that began on an object without a
		// Character, so such a release does nothing.
		if (touchHamster == null) {
			return;
		}

		if (touchHamster.isTap) {
			// Checked before isTap clears: this release is the one that pushes it in.
			if (touchHamster.IsFallingTap ()) {
				AddExp (touchHamster.exp);
			}
			touchHamster.isTap = false;
		} else {
			touchHamster.SetCorrectWalk ();
		}

		touchHamster = null;
	}

	void AddExp (int exp) {
		GameManager manager = SingleTon<GameManager>.Instance;
		manager.exp += exp;

		// numbers holds one sprite per digit, so exp has to lie between 0 and 9.
		panel.SetNumber (numbers [exp]);
		panel.gameObject.SetActive (true);

		// Levels stop rising at 11, and from there exp just adds up; below that any surplus is
		// dropped: with levelUpExp 10, exp 8 plus 3 gives 11, so the level rises and exp becomes
		// 0.
		if (manager.exp < levelUpExp || manager.level >= 11) {
			return;
		}

		manager.level++;
		manager.exp = 0;
		manager.SetHamTypeData ();
		SingleTon<SoundControl>.Instance.PlaySE ("fanfare");

		// This is read after the increment, so reaching level 4 takes hamName[3]; each "/" in the
		// templates becomes that name, and a literal backslash-n in template 0 becomes a line
		// break.
		string name = manager.hamName [manager.level - 1];
		manager.info.OpenInfomation (0.8f, 0);
		manager.info.SetOpenHamster ();
		manager.info.SetText (manager.messageTemplate [2].Replace ("/", name), manager.messageTemplate [0].Replace ("/", name).Replace ("\\n", "\n"), 300);
	}

	void RestartHamsters () {
		for (int i = 0; i < hamsters.Length; i++) {
			hamsters [i].RestartAction ();
		}
	}
}
