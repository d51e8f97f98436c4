/*
 * Runs a four-choice quiz screen for test 2: an English word is shown with four Chinese options,
 * and the player picks one by clicking or by pressing keys 1 to 4. Start resets this test's
 * counters in the shared static pubvar fields and loads a first question through GenItems and
 * X2test, or ends the test if none can be built. Each pick goes to modifyoxs, which scores it by
 * comparing dictionary indexes, records it in mypick and loads the next question. Records are
 * written at xitem plus the offset xitembase, so they sit after the entries written by test 1 in
 * the same mypick arrays. Update ends the test when the timer reports that time is over.
 */
using UnityEngine;
using System.Collections;

public class t2SceneCode : MonoBehaviour {

public Texture2D specIcon;
public Texture2D p2Texture;
public Texture2D t2Icon;
public Texture2D btn2Texture;
public GUISkin testGUIskin;
public string stringOfKeyin;
public Texture2D btnTexture;

string bottomBtnTxt;

pubvar quiz = new pubvar ();
HHFtimer myTimer = new HHFtimer ();
int testnum = 2;
/// <summary>
/// The field initializer reads mypicknum once, when the component is created and before Start runs;
/// if mypicknum is 21, xitembase is 20, so the first question is stored at slot 20.
/// </summary>
int xitembase = 1 * (pubvar.mypicknum - 1);

GUIStyle guiStyle = new GUIStyle ();
GUIStyle guiStyle2 = new GUIStyle ();
GUIStyle guiStyle3 = new GUIStyle ();

void Start () {
	pubvar.myScreenW = Screen.width;
	quiz.AdjScale ();
		
	if (pubvar.xmode == 2) {
		pubvar.PreventRemoteControl ();
	}
	// Counters are reset before the first GenItems call so that a new visit starts from zero.
	pubvar.xitem = 0;
	pubvar.oxs [0, testnum] = 0;
	pubvar.oxs [1, testnum] = 0;
	pubvar.oxs [2, testnum] = 0;
	pubvar.xEnd = false;
	if (quiz.GenItems (false, testnum) == true) {
		X2test ();
	} else {
		pubvar.xEnd = true;
		quiz.EndofTestX (testnum);
	}

	pubvar.timeRemaining = pubvar.timeLimit [testnum];
	pubvar.MyMsgBox = true;
}

void OnApplicationQuit() {
	// Every quit request is cancelled while this component is active.
	Application.CancelQuit (); 
}

void Update () {
	if (pubvar.xEnd == false) {	
	// xEnd becomes true on timeout, so EndofTestX runs only once.
	if (myTimer.TestXOver () == true) {
		pubvar.xEnd = true;
		quiz.EndofTestX (testnum);
	}
 }
}

void Awake() {
}

void OnGUI() {
	// The scale is applied first, so all fixed Rects are in base coordinates.
	GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
	GUI.skin =  testGUIskin;
	GUI.DrawTexture(new Rect(0, 0, pubvar.baseW,pubvar.baseH), p2Texture);
	GUI.DrawTexture (new Rect (910, 70, 60, 60), specIcon);	
	guiStyle.richText = true;	
	guiStyle.alignment = TextAnchor.MiddleCenter;
	guiStyle.fontSize = 28;
	guiStyle.normal.textColor = pubvar.myBlue;
	GUI.Label (new Rect (250, 55, 600, 40), pubvar.myTitle + pubvar.StrTable [57] + "\n" + pubvar.myTitle2, guiStyle); 
	GUI.DrawTexture (new Rect (300, 105, 40, 40), t2Icon);
	guiStyle.fontSize = 36;
	guiStyle.alignment = TextAnchor.MiddleLeft;
	GUI.Label (new Rect (350, 105, 550, 40), pubvar.testTitles [testnum], guiStyle); 	
	guiStyle.alignment = TextAnchor.MiddleCenter;
	guiStyle.wordWrap = true;
	guiStyle.fontSize = 32;
	Event e = Event.current;
	// This sound button sits at x 616, and F10 also triggers it; each press adds another
	// AudioSource.
	if ((GUI.Button(new Rect(616, 625, 200, 50), btnTexture)) || ((e.type == EventType.KeyDown) && (e.keyCode == KeyCode.F10))) {
		StartCoroutine(PlaySingleSound(0));
	}	
	guiStyle.alignment = TextAnchor.UpperLeft;
	guiStyle.normal.textColor = pubvar.mycolor2;
	GUI.Label (new Rect (40, 160, pubvar.baseW-200, 36), "Question:", guiStyle);
	guiStyle.normal.textColor = pubvar.mycolor6;
	guiStyle.fontSize = pubvar.dynamicfontsize (pubvar.xtarget);
	GUI.Label (new Rect (40, 202, pubvar.baseW-200, 100), pubvar.xtarget, guiStyle);	
	// The five ResetAllmyWin buttons use indexes 0 to 4 and line up with the question row and the
	// four option rows at y 300, 345, 390 and 435.
	if (GUI.Button (new Rect (pubvar.baseW-100, 200, 60, 40), btn2Texture, testGUIskin.customStyles [1])) {
		quiz.ResetAllmyWin (0);
	}
	if (GUI.Button (new Rect (pubvar.baseW-100, 300, 60, 40), btn2Texture, testGUIskin.customStyles [1])) {
		quiz.ResetAllmyWin (1);
	}
	if (GUI.Button (new Rect (pubvar.baseW-100, 345, 60, 40), btn2Texture, testGUIskin.customStyles [1])) {
		quiz.ResetAllmyWin (2);
	}
	if (GUI.Button (new Rect (pubvar.baseW-100, 390, 60, 40), btn2Texture, testGUIskin.customStyles [1])) {
		quiz.ResetAllmyWin (3);
	}
	if (GUI.Button (new Rect (pubvar.baseW-100, 435, 60, 40), btn2Texture, testGUIskin.customStyles [1])) {
		quiz.ResetAllmyWin (4);
	}
	// This takes a reference, so these settings change the skin's own button style.
	guiStyle3 = GUI.skin.button;
	guiStyle3.fontSize = 36;
	guiStyle3.alignment = TextAnchor.MiddleLeft;
	guiStyle.wordWrap = false;
	GUI.Label (new Rect (35, 300, 65, 40), "1.", guiStyle);
	// A key counts only on KeyDown, and the xEnd guard keeps picks from being scored after the
	// test has ended.
	if ((GUI.Button (new Rect (65, 300, pubvar.baseW-170, 40), pubvar.xoopt1, testGUIskin.customStyles [1])) || ((e.type == EventType.KeyDown) && ((e.keyCode == KeyCode.Alpha1) || (e.keyCode == KeyCode.Keypad1)))) {
		if (pubvar.xEnd == false) {
		modifyoxs (testnum, 1, pubvar.xoopt1);
		}
	}
	GUI.Label (new Rect (35, 345, 65, 40), "2.", guiStyle);
	if ((GUI.Button (new Rect (65, 345, pubvar.baseW-170, 40), pubvar.xoopt2, testGUIskin.customStyles [1])) || ((e.type == EventType.KeyDown) && ((e.keyCode == KeyCode.Alpha2) || (e.keyCode == KeyCode.Keypad2)))) {
		if (pubvar.xEnd == false) {
		modifyoxs (testnum, 2, pubvar.xoopt2);
		}
	}
	GUI.Label (new Rect (35, 390, 65, 40), "3.", guiStyle);
	if ((GUI.Button (new Rect (65, 390, pubvar.baseW-170, 40), pubvar.xoopt3, testGUIskin.customStyles [1])) || ((e.type == EventType.KeyDown) && ((e.keyCode == KeyCode.Alpha3) || (e.keyCode == KeyCode.Keypad3)))) {
		if (pubvar.xEnd == false) {
		modifyoxs (testnum, 3, pubvar.xoopt3);
		}
	}
	GUI.Label (new Rect (35, 435, 65, 40), "4.", guiStyle);
	if ((GUI.Button (new Rect (65, 435, pubvar.baseW-170, 40), pubvar.xoopt4, testGUIskin.customStyles [1])) || ((e.type == EventType.KeyDown) && ((e.keyCode == KeyCode.Alpha4) || (e.keyCode == KeyCode.Keypad4)))) {
		if (pubvar.xEnd == false) {
		modifyoxs (testnum, 4, pubvar.xoopt4);
		}
	}
	GUI.Label (new Rect (730, 160, 250, 32), pubvar.StrTable[1] + myTimer.timeStr(pubvar.timeRemaining), guiStyle);	
	quiz.showRightWrong (600, 500, testnum, guiStyle);
	bottomBtnTxt = quiz.CngBtnTxt (testnum);
	guiStyle2 = GUI.skin.button;
	guiStyle2.fontSize = 32;
	guiStyle2.alignment = TextAnchor.MiddleCenter;
	if (GUI.Button (new Rect (208, 625, 200, 50), bottomBtnTxt, guiStyle2)) {	
		if ((pubvar.xEnd == false) && (pubvar.MyYNdiag == false)) {
			pubvar.MyYNdiag = true;			
		}		
		quiz.JmpNxtTstScn (testnum, guiStyle2);						
     }
	if ((pubvar.xEnd == false) && (pubvar.MyYNdiag == true)) {
	  pubvar.myMsg = pubvar.StrTable [155];
	  quiz.myDrawYNWin ();
	}
	if (pubvar.MyYesBtn) {
	  quiz.JmpNxtTstScn (testnum, guiStyle2);
    }
	pubvar.LowTitle2(guiStyle);
}

void X2test(){
	// Each option shows the Chinese word of its own dictionary index, myoptions[1] to
	// myoptions[4], while the question uses myoptions[0].
	pubvar.xtarget = pubvar.mydic.engword[pubvar.myoptions[0]];
	pubvar.xoopt1 = pubvar.mydic.chnword[pubvar.myoptions[1]];
	pubvar.xoopt2 = pubvar.mydic.chnword[pubvar.myoptions[2]];
	pubvar.xoopt3 = pubvar.mydic.chnword[pubvar.myoptions[3]];
	pubvar.xoopt4 = pubvar.mydic.chnword[pubvar.myoptions[4]];
	int slot = pubvar.xitem + xitembase;
	// Unlike test 1, tx receives myoptions[5] from GenItems rather than testnum.
	pubvar.mypick.tx [slot] = pubvar.myoptions [5];
	pubvar.mypick.pwid [slot] = pubvar.myoptions [0];
	pubvar.mypick.myopt1num [slot] = pubvar.myoptions [1];
	pubvar.mypick.myopt1 [slot] = pubvar.xoopt1;		
	pubvar.mypick.myopt2num [slot] = pubvar.myoptions [2];
	pubvar.mypick.myopt2 [slot] = pubvar.xoopt2;
	pubvar.mypick.myopt3num [slot] = pubvar.myoptions [3];
	pubvar.mypick.myopt3 [slot] = pubvar.xoopt3;
	pubvar.mypick.myopt4num [slot] = pubvar.myoptions [4];
	pubvar.mypick.myopt4 [slot] = pubvar.xoopt4;
}

void modifyoxs(int testNo, int option, string answer){
	// The same slot formula as X2test makes the answer land on the record of the question that was
	// shown.
	int slot = pubvar.xitem + xitembase;	
	StopAllCoroutines();		
	foreach (AudioSource a in GetComponents<AudioSource>()) Destroy(a);
	// Scoring compares dictionary indexes, not text: with myoptions {12, 40, 12, 7, 9}, picking
	// option 2 is right and options 1, 3 and 4 are wrong, even if another option's Chinese text
	// matches.
	if (pubvar.myoptions [0] == pubvar.myoptions [option]) {
		pubvar.oxs [0, testNo] = pubvar.oxs [0, testNo] + 1;
		pubvar.mypick.rightwrong [slot] = true;
	} else {
		pubvar.oxs [1, testNo] = pubvar.oxs [1, testNo] + 1;
		pubvar.mypick.rightwrong [slot] = false;
	}
	// The option number is stored as text, such as "3", rather than the chosen word as test 1
	// does.
	pubvar.mypick.youranswer [slot] = option.ToString();
	// The next question is generated only after the current one has been recorded at its slot.
	if (quiz.GenItems (false, testnum) == true) {
		X2test ();
	} else {
		pubvar.xEnd = true;
		quiz.EndofTestX (testNo);
	}
}

IEnumerator PlaySingleSound(int which){
	// A new AudioSource is always added.
	AudioSource source = gameObject.AddComponent("AudioSource") as AudioSource;
	// which indexes myoptions; 0 plays the English word being asked.
	string soundFile = pubvar.mydic.fn [pubvar.myoptions [which]];
	source.clip = Resources.Load("voices/"+soundFile) as AudioClip;
	source.Play();
	// The source added here is destroyed after the clip ends, or by modifyoxs when
	// StopAllCoroutines cuts it short.
	yield return new WaitForSeconds(source.clip.length);
	Destroy(source);
}
}
