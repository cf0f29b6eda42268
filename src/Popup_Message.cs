/*
 * Shows stage dialogue for the start, the boss or the end. prepareStageMessages splits the current
 * stage's '|'-separated list of message ids. Each id is looked up in GameData's messageDataList,
 * and its text is broken into pages of up to three lines. OnMsgButtonPressed moves page by page,
 * then dialog by dialog. After the last page of the last dialog it closes the popup, and for end
 * dialogs it first shows the ending. Opening disables the game UI component and pauses 0.3 s after
 * the open tween; closing unpauses and turns the UI back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_Message : EX2D_GUIController {
	
	public enum StartOrEndDialog {start, boss, end};

	private int pageMax;
	private int crntPage;
	private int crntDialog;
	private int dialogMax;
	private string[] dialogArray;
	private MessageData messageData;
	public exSpriteFont messageText;
	public StartOrEndDialog dialogType;
	public exSpriteBorder msgBg;

	private List<string> pageTextList = new List<string>();

	public override void Open(string animationName){
		base.Open(animationName);
		GUIManager.GetGameUI().enabled = false;
	}
	public override void Close(string animationName)
	{
		GameManager.GetInstance().setPause(false);
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings(){
	}
	
	protected override void PlayOpenAnimation(string animationName){
		base.PlayOpenAnimation(animationName);
		
		this.gameObject.transform.localPosition = Vector3.zero;
		
		if (animationName.Equals ("Default")) {
			this.gameObject.transform.localScale = new Vector3(0,0,1);
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1,1,1)
				, "time", 0.3f
				, "looptype", iTween.LoopType.none
				, "easetype", iTween.EaseType.easeInExpo
				, "oncompletetarget", this.gameObject
				, "oncomplete", "OnOpened"
				));
		}
	}
	
	public override void OnOpened(){
		StartCoroutine(waitAndPause(0.3f));
		base.OnOpened();
	}
	
	IEnumerator waitAndPause(float waitSec){
		yield return new WaitForSeconds(waitSec);
		GameManager.GetInstance().setPause(true);
	}
	
	protected override void PlayCloseAnimation(string animationName){
		base.PlayCloseAnimation(animationName);
		
		if (animationName.Equals ("Default")) {
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0,0,0)
				, "time", 0.3f
				, "looptype", iTween.LoopType.none
				, "easetype", iTween.EaseType.easeOutExpo
				, "oncompletetarget", this.gameObject
				, "oncomplete", "OnClosed"
				));
		}
	}
	
	public override void OnClosed(){
		GUIManager.GetGameUI().enabled = true;
		CharacterMotion.isKeyEnabled = false;
		GameManager.GetInstance().StartCoroutine(GameManager.waitAndEnableInput(0.2f));
		base.OnClosed();
	}
	
	public void OnMsgButtonPressed( EX2D_Button iButton ){
				// All pages are shown before the dialog index moves on. nextDialog resets crntPage
				// to 0 through prepareMessage.
				if(crntPage < pageMax-1){
					crntPage++;
					displayMessage(crntPage);
					Debug.Log ("crntPage: "+crntPage+", pageMax: "+pageMax+", crntDialog: "+crntDialog+", dialogMax: "+dialogMax);
				}
				else{
					if(crntDialog < dialogMax-1){
						crntDialog++;
						nextDialog(crntDialog);
						Debug.Log ("crntPage: "+crntPage+", pageMax: "+pageMax+", crntDialog: "+crntDialog+", dialogMax: "+dialogMax);
					}
					else{
						if(dialogType == StartOrEndDialog.end){
							StageDataController.GetInstance().displayTrueNormalEnding();
							Close("None");
						}else{
							Close("None");
						}
					}
				}
		
	}

	public void prepareStageMessages(StartOrEndDialog startOrEnd){
		crntDialog = 0;
		dialogType = startOrEnd;
		if(startOrEnd == StartOrEndDialog.start){
			dialogArray = GameData.currentStage.startDialogList.Split('|');
		}else if(startOrEnd == StartOrEndDialog.boss){
			dialogArray = GameData.currentStage.bossDialogList.Split('|');
		}else{
			dialogArray = GameData.currentStage.endDialogList.Split('|');
		}
		dialogMax = dialogArray.Length;
		nextDialog(crntDialog);
	}
	private void nextDialog(int crntId){
		// Each entry must be a decimal integer, because Convert.ToInt32 throws on other text.
		int messageId = System.Convert.ToInt32(dialogArray[crntId]);
		initDialog(messageId);
	}
	private void initDialog(int messageId){
		// initIdArrayPosHash is called before every getData lookup.
		GameData.GetInstance ().messageDataList.initIdArrayPosHash();
		messageData = GameData.GetInstance ().messageDataList.getData (messageId);
		
		// メッセージフレーム設定
		if(messageData.type == 0) {
			msgBg.scale = new Vector2(1,1);
		} else {
			msgBg.scale = new Vector2(-1,1);
		}
		
		prepareMessage(messageData.text);
	}

	/*
	 * メッセージを設定する
	 */
	private void prepareMessage(string text)
	{
		// "@@" in the message data marks a line break.
		text = text.Replace ("@@", "\n");
		
		var textLines = new List<string>(text.Split('\n'));
		// The page count is the line count divided by 3, rounded up. For example, 7 lines gives 2
		// + 1 = 3 pages, and the last page holds one line. Split always returns at least one
		// element, so even empty text gives one page.
		pageMax = textLines.Count / 3;
		int surplus = textLines.Count % 3;
		
		if(0 < surplus) pageMax++;
		
		crntPage = 0;
		pageTextList.Clear();
		for(int i=0; i<pageMax; i++)
		{
			string addText = string.Empty;
			for(int j=0; j<3; j++)
			{
				// Lines are taken from the front of the list, so each page gets the next three.
				// Every page ends with a newline.
				if(textLines.Count > 0)
				{
					addText = addText + textLines[0] + "\n";
					textLines.RemoveAt(0);
				} else {
					break;
				}
			}
			pageTextList.Add(addText);
		}
		
		displayMessage(0);
	}
	
	private void displayMessage(int crntPage){
		messageText.text = pageTextList[crntPage];
	}
}
