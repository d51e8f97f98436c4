/*
 * Runs a typed-answer quiz screen for test 1, with all question and score state kept in static
 * pubvar fields. Start clears this test's counters and asks GenItems for a first question; if it
 * gets one, X1test loads it, otherwise the test ends. OnGUI redraws the screen on every pass: the
 * question, a text field, a count of typed letters and the timer. Submitting sends the text to
 * modifyoxs, which scores it, records it in mypick and requests the next question through GenItems
 * and X1test. Update ends the test once the timer reports it is over.
 */
using UnityEngine;
using System.Collections;

public class t1SceneCode : MonoBehaviour {

public Texture2D specIcon;
public Texture2D p2Texture;
public Texture2D t1Icon;
public Texture2D btn2Texture;
public GUISkin testGUIskin;
public string stringOfKeyin;
public Texture2D btnTexture;

string bottomBtnTxt;
string lettersTyped;

/// <summary>
/// Only the instance methods are used through quiz; question state such as xitem, xtarget and oxs
/// is read and written as static pubvar fields.
/// </summary>
pubvar quiz = new pubvar ();
HHFtimer myTimer = new HHFtimer ();
/// <summary>
/// testnum picks this test's column in oxs and its entries in timeLimit and testTitles.
/// </summary>
int testnum = 1;

GUIStyle guiStyle = new GUIStyle ();
GUIStyle guiStyle2 = new GUIStyle ();
GUIStyle guiStyle4 = new GUIStyle ();

void Start () {
	pubvar.myScreenW = Screen.width;
	quiz.AdjScale ();	
	if (pubvar.xmode == 2) {
		pubvar.PreventRemoteControl ();
	}
	// Clearing xitem and this test's three oxs counters before GenItems runs makes a new visit
	// start from zero.
	pubvar.xitem = 0;
	pubvar.oxs [0, testnum] = 0;
	pubvar.oxs [1, testnum] = 0;
	pubvar.oxs [2, testnum] = 0;
	pubvar.xEnd = false;
	// GenItems false means no question could be built; the test then ends at once.
	if (quiz.GenItems (false, testnum) == true) {
		X1test ();
	} else {
		pubvar.xEnd = true;
		quiz.EndofTestX (testnum);
	}

	pubvar.timeRemaining = pubvar.timeLimit [testnum];
	pubvar.MyMsgBox = true;
	guiStyle4.normal.background = pubvar.aa1;
	guiStyle4.hover.background = pubvar.aa2;
	guiStyle4.active.background = pubvar.aa3;	
}

void OnApplicationQuit() {
	// Every quit request is cancelled while this component is active.
	Application.CancelQuit (); 
}

void Update () {
	if (pubvar.xEnd == false) {	
	// The xEnd check makes EndofTestX run only once when time runs out, because xEnd stays true
	// afterwards.
	if (myTimer.TestXOver () == true) {
		pubvar.xEnd = true;
		quiz.EndofTestX (testnum);
	}
 }
}

void Awake() {
}

void OnGUI() {
	// The scale is applied first, so every fixed Rect below is laid out in base coordinates.
	GUIUtility.ScaleAroundPivot (pubvar.scale, pubvar.pivotPoint);
	GUI.skin =  testGUIskin;
	GUI.DrawTexture(new Rect(0, 0, pubvar.baseW,pubvar.baseH), p2Texture);
	GUI.DrawTexture (new Rect (910, 70, 60, 60), specIcon);	
	guiStyle.richText = true;	
	guiStyle.alignment = TextAnchor.MiddleCenter;
	guiStyle.fontSize = 28;
	guiStyle.normal.textColor = pubvar.myBlue;
	GUI.Label (new Rect (250, 55, 600, 40), pubvar.myTitle + pubvar.StrTable [57] + "\n" + pubvar.myTitle2, guiStyle); 
	GUI.DrawTexture (new Rect (300, 105, 40, 40), t1Icon);
	guiStyle.fontSize = 36;
	guiStyle.alignment = TextAnchor.MiddleLeft;
	GUI.Label (new Rect (350, 105, 550, 40), pubvar.testTitles [testnum], guiStyle); 	
	guiStyle.fontSize = 22;
	guiStyle.richText = true;
	if (pubvar.xitem == 1) {
	GUI.Label(new Rect (40, 450, 900, 100), pubvar.StrTable[158], guiStyle);
	}	
	Event e = Event.current;
	// Each press starts a new coroutine for myoptions[0], the word being asked, so several clips
	// can play at once.
	if ((GUI.Button(new Rect(718, 625, 200, 50), btnTexture)) || ((e.type == EventType.KeyDown) && (e.keyCode == KeyCode.F10))) {
		StartCoroutine(PlaySingleSound(0));
	}	
	guiStyle.wordWrap = true;
	guiStyle.normal.textColor = pubvar.mycolor2;
	guiStyle.alignment = TextAnchor.UpperLeft;
	guiStyle.fontSize = 32;
	GUI.Label (new Rect (40, 160, pubvar.baseW-200, 36), "Question:", guiStyle);
	guiStyle.normal.textColor = pubvar.mycolor6;
	guiStyle.fontSize = pubvar.dynamicfontsize (pubvar.xtarget);		
	GUI.Label (new Rect (40, 202, pubvar.baseW-200, 200), pubvar.xtarget, guiStyle);
	guiStyle.wordWrap = false;
	guiStyle.alignment = TextAnchor.MiddleLeft;
	if (GUI.Button (new Rect (pubvar.baseW-105, 160, 60, 40), btn2Texture, testGUIskin.customStyles [1])) {
		quiz.ResetAllmyWin (0);
	}
	guiStyle.fontSize = 32;
	guiStyle.normal.textColor = pubvar.mycolor6;	
	// For example, typing "ab" when xoopt1 is "apple" shows StrTable[35] followed by "2/5)".
	lettersTyped = pubvar.StrTable [35] + stringOfKeyin.Length + "/" + pubvar.xoopt1.Length + ")";	
	GUI.Label (new Rect (40, 330, pubvar.baseW, 32), lettersTyped, guiStyle);
	GUI.Label (new Rect (730, 330, 100, 32), pubvar.StrTable[1] + myTimer.timeStr (pubvar.timeRemaining), guiStyle);
	// GUIStyle is a class, so this takes a reference, and the settings below change the skin's own
	// text field style.
	guiStyle4 = GUI.skin.textField;
	guiStyle4.fontSize = 50;
	guiStyle4.alignment = TextAnchor.MiddleLeft;
	guiStyle4.hover.textColor = pubvar.mycolor6;
	if (stringOfKeyin == string.Empty) {
		guiStyle4.normal.background = pubvar.aa1;
	} else {
		guiStyle4.normal.background = pubvar.aa2;
	}
	if (pubvar.xEnd == false) {
	stringOfKeyin = GUI.TextField(new Rect(30,  370, pubvar.baseW-60, 70), stringOfKeyin, guiStyle4);
	// Any event with Command or Control held empties the field after TextField has run, so text
	// entered through such a shortcut does not stay.
	if ((Event.current.command || Event.current.control)) {
		stringOfKeyin = string.Empty;
		}
	}	
	guiStyle2 = GUI.skin.button;
	guiStyle2.fontSize = 32;
	guiStyle2.alignment = TextAnchor.MiddleCenter;
	if (pubvar.xEnd == false) {
	// Only a non-empty answer is scored; the field is cleared in both cases.
	if (GUI.Button (new Rect (412, 625, 200, 50), pubvar.StrTable[36], guiStyle2) || (e.keyCode == KeyCode.Return)) {
		if (stringOfKeyin != string.Empty) {
			if (pubvar.xEnd == false) {
			modifyoxs (testnum, 1, stringOfKeyin);
			}
		}
		stringOfKeyin = string.Empty;
		}
	}	
	quiz.showRightWrong (600, 550, testnum, guiStyle);	
	bottomBtnTxt = quiz.CngBtnTxt (testnum);
	// While the test is running, the first click only opens the yes/no dialog; JmpNxtTstScn is
	// still called on every click.
	if (GUI.Button (new Rect (106, 625, 200, 50), bottomBtnTxt, guiStyle2)) {	
		if ((pubvar.xEnd == false) && (pubvar.MyYNdiag == false)) {
			pubvar.MyYNdiag = true;			
		}		
		quiz.JmpNxtTstScn (testnum, guiStyle2);						
     }
	if ((pubvar.xEnd == false) && (pubvar.MyYNdiag == true)) {
	  pubvar.myMsg = pubvar.StrTable [155];
	  quiz.myDrawYNWin ();
	}
	// JmpNxtTstScn is called on each OnGUI pass for as long as MyYesBtn stays set.
	if (pubvar.MyYesBtn) {
	  quiz.JmpNxtTstScn (testnum, guiStyle2);
    }
	pubvar.LowTitle2(guiStyle);
}

void X1test(){
	// The Chinese word is shown as the question, and the English word at the same index,
	// myoptions[0], is the expected answer.
	pubvar.xtarget = pubvar.mydic.chnword[pubvar.myoptions[0]];
	pubvar.xoopt1 = pubvar.mydic.engword[pubvar.myoptions[0]];
	// The question is recorded at the current xitem so that it can be matched with the answer that
	// modifyoxs stores at the same index.
	pubvar.mypick.tx [pubvar.xitem] = testnum;
	pubvar.mypick.pwid [pubvar.xitem] = pubvar.myoptions [0];
	pubvar.mypick.myopt1num [pubvar.xitem] = pubvar.myoptions [1];
	pubvar.mypick.myopt1 [pubvar.xitem] = pubvar.xoopt1;		
	quiz.myCloseWin ();	
}

void modifyoxs(int testNo, int option, string answer){
	// Stops the playing recording and removes the AudioSources it added, so it is not heard over
	// the next word.
	StopAllCoroutines();		
	foreach (AudioSource a in GetComponents<AudioSource>()) Destroy(a);
	// The comparison is an exact, case-sensitive string match, so "Apple" typed for "apple" is
	// counted in oxs[1] as wrong.
	if (pubvar.mydic.engword [pubvar.myoptions [0]] == answer) {
		pubvar.oxs [0, testNo] = pubvar.oxs [0, testNo] + 1;
		pubvar.mypick.rightwrong [pubvar.xitem] = true;
	} else {
		pubvar.oxs [1, testNo] = pubvar.oxs [1, testNo] + 1;
		pubvar.mypick.rightwrong [pubvar.xitem] = false;
	}
	// The answer is stored at the current xitem before GenItems is asked for the next question.
	pubvar.mypick.youranswer [pubvar.xitem] = answer;
	if (quiz.GenItems (false, testnum) == true) {
		X1test ();
	} else {
		pubvar.xEnd = true;
		quiz.EndofTestX (testNo);
	}
}

IEnumerator PlaySingleSound(int which){
	// A new AudioSource is always added.
	AudioSource source = gameObject.AddComponent("AudioSource") as AudioSource;
	// which indexes myoptions; 0 selects the sound file of the word being asked.
	string soundFile = pubvar.mydic.fn [pubvar.myoptions [which]];
	source.clip = Resources.Load("voices/"+soundFile) as AudioClip;
	source.Play();
	// Waits for the clip length, then removes only the source it added (modifyoxs removes it when
	// an answer cuts the wait short); a missing resource leaves clip null and fails here.
	yield return new WaitForSeconds(source.clip.length);
	Destroy(source);
}
}
