/*
 * Shows a status dialog and posts a Facebook feed story, reporting the outcome in the player's
 * language. SendingScreenShot stores the caption and starts the TakeScreenshot coroutine. The
 * coroutine hides the SNS button row, shows a "sending" dialog with the waiting animation, then
 * calls FB.Feed with Callback. Callback restores the button row, decides success or failure, and
 * swaps the dialog text for a result message with a close button. ShowDialog finds the dialog's
 * child objects once and reuses the cached references on every later call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour {

	public bool login;
	public GameObject facebookSending;

	/// <summary>
	/// Caption for the pending post; it is written before the coroutine starts and read after the
	/// frame wait.
	/// </summary>
	string text;

	Infomation info;
	Collection collection;

	TextMesh txtMesh;
	GameObject hamAnim;
	GameObject closeButton;

	//----------------------------------------------------------------------

	void Awake(){
		// GameObject.Find only returns active objects, so FacebookSendingItem must be active when
		// the scene loads. It is hidden at once, and ShowDialog turns it back on.
		facebookSending = GameObject.Find ("FacebookSendingItem");
		facebookSending.SetActive (false);
	}

	void Start(){
		info = SingleTon<GameManager>.Instance.info;
		collection = SingleTon<GameManager>.Instance.collection;

		login = false;
	}

	//----------------------------------------------------------------------

	public void SendingScreenShot(string message){
		text = message;

		StartCoroutine ("TakeScreenshot");
	}

	IEnumerator TakeScreenshot(){
		facebookSending.SetActive (false);

		// While the collection screen is open, the info panel is hidden so the sending dialog is
		// the only overlay.
		if (SingleTon<GameManager>.Instance.collection.gameObject.activeSelf) {
			SingleTon<GameManager>.Instance.info.gameObject.SetActive (false);
		}

		yield return new WaitForEndOfFrame ();

		if (collection.gameObject.activeSelf) {
			collection.snsButtons[0].transform.parent.gameObject.SetActive (false);
		}

		string sendingMsg = "Transfering";
		if (SingleTon<GameManager>.Instance.language == 2) {
			sendingMsg = "发送中";
		} else if (SingleTon<GameManager>.Instance.language == 3) {
			sendingMsg = "發送中";
		} else if (SingleTon<GameManager>.Instance.language == 0) {
			sendingMsg = "送信中";
		}

		ShowDialog (sendingMsg, true, false, false);

		// When the caption equals the fourth message template, the post is sent with an empty
		// caption instead.
		if (text == SingleTon<GameManager>.Instance.messageTemplate[3]) {
			text = string.Empty;
		}

		FB.Feed(
		    toId: string.Empty,
		    link: SNSManager.storeLink,
		    linkName: "ハムケツ",
		    linkCaption: text,
		    linkDescription: "ハムスターのケツをつんつんしよう！無料ハムケツアプリ",
		    picture: "https://lh6.ggpht.com/iFRukoW3TXWQNihKhDOdwZSCUph5_FhLpXh9pe3E-yLH1pGnjOkiX3kDtxotGM0WZ9Sy=w300",
		    mediaSource: string.Empty,
		    actionName: string.Empty,
		    actionLink: string.Empty,
		    reference: string.Empty,
		    properties: null,
		    callback: Callback);
	}

	void Callback(FBResult result){
		if (collection.gameObject.activeSelf) {
			collection.snsButtons[0].transform.parent.gameObject.SetActive (true);
		}

		// A "cancelled" key in the JSON response decides the result on its own and result.Error is
		// not checked. For example, {"cancelled":false} counts as success even when Error is set.
		// Without that key, only a non-empty Error means failure, so a response that is not JSON
		// and has no error also counts as success.
		var responseObject = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
		object obj = 0;
		string message = string.Empty;

		bool isSuccess = true;

		if (responseObject != null && responseObject.TryGetValue("cancelled", out obj)) {
			if ((bool)obj) {
				isSuccess = false;
			}
		} else if (!string.IsNullOrEmpty (result.Error)) {
			isSuccess = false;
		}

		if (isSuccess) {
			if (collection.gameObject.activeSelf) {
				collection.snsButtons[0].transform.parent.gameObject.SetActive (true);
			}

			message = "Transfer success";
			if (SingleTon<GameManager>.Instance.language == 2) {
				message = "发送成功";
			} else if (SingleTon<GameManager>.Instance.language == 3) {
				message = "發送成功";
			} else if (SingleTon<GameManager>.Instance.language == 0) {
				message = "投稿しました";
			}

			// The secretOpen flag only moves from 0 to 1 here and is never reset.
			if (SingleTon<GameManager>.Instance.secretOpen == 0) {
				SingleTon<GameManager>.Instance.secretOpen = 1;
			}
		} else {
			info.OpenInfomation (0.5f, 0, false, false, false, 0, true);
			message = "Transfer failed";
			if (SingleTon<GameManager>.Instance.language == 2) {
				message = "发送失败";
			} else if (SingleTon<GameManager>.Instance.language == 3) {
				message = "發送失敗";
			} else if (SingleTon<GameManager>.Instance.language == 0) {
				message = "投稿に失敗しました";
			}
		}

		ShowDialog (message, false, true, false);
	}

	/// <summary>
	/// If the info panel is closed, it is opened with empty text so the dialog has a backdrop. The
	/// sending item is then re-found if the field was lost. The text, the waiting animation and the
	/// close button are set from the arguments.
	/// </summary>
	public void ShowDialog(string mess, bool isHamAnimShow, bool isCloseBtnShow, bool sendingClose){
		if (!SingleTon<GameManager>.Instance.info.gameObject.activeSelf) {
			SingleTon<GameManager>.Instance.info.OpenInfomation (0.5f, 0, false, false, false, 0, false);
			SingleTon<GameManager>.Instance.info.SetText (string.Empty, string.Empty, 300, string.Empty, 0);
		}

		if (facebookSending == null) {
			facebookSending = GameObject.Find ("FacebookSendingItem");
		}
		facebookSending.SetActive (true);

		if (txtMesh == null) {
			txtMesh = facebookSending.transform.FindChild ("sendingText").GetComponent<TextMesh>();
		}
		txtMesh.text = mess;
		txtMesh.fontSize = 300;

		if (hamAnim == null) {
			hamAnim = facebookSending.transform.FindChild ("WaitAnim").gameObject;
		}
		hamAnim.SetActive (isHamAnimShow);

		// The close button is renamed FBCloseSending for the login-success dialog and FBClose
		// otherwise. Later calls reach it through the cached field, because a lookup by the name
		// "FBClose" would miss it after a rename.
		string objName = sendingClose ? "FBCloseSending" : "FBClose";
		if (closeButton == null) {
			closeButton = facebookSending.transform.FindChild ("FBClose").gameObject;
		}
		closeButton.name = objName;
		closeButton.SetActive (isCloseBtnShow);
	}
}
