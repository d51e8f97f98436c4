/*
 * Runs one timed quiz screen that shows an English word and plays four option clips. Start clears
 * this test's tallies and asks quiz.GenItems for an item. X6test records the item in pubvar and
 * mypick and starts Play4Sound, which highlights each option button while its clip plays. Answers
 * come from buttons or keys 1 to 4 in OnGUI and go to modifyoxs, which scores them and then loads
 * the next item or ends the test. Update ends the test on timeout, and xEnd in pubvar stops
 * answers after the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class t6SceneCode : MonoBehaviour
{
	
	public Texture2D specIcon     = null;
	public Texture2D p2Texture  = null;
	public Texture2D t3Icon = null;
	public Texture2D btn2Texture = null;
	public GUISkin    testGUIskin = null;
	public string stringOfKeyin = null;
	public Texture2D btnTexture = null;
	/// <summary>
	/// This pubvar instance supplies the instance methods, while item and score data go through
	/// pubvar's static fields.
	/// </summary>
	pubvar quiz = new pubvar();
	string bottomBtnTxt;
	
	/// <summary>
	/// TestXOver is checked each frame in Update, and timeStr formats the clock label in OnGUI.
	/// </summary>
	HHFtimer myTimer = new HHFtimer();
	/// <summary>
	/// Index of this test in pubvar.oxs, pubvar.timeLimit and pubvar.testTitles, and it is passed
	/// to each quiz call.
	/// </summary>
	int testnum = 6;
	
	/// <summary>
	/// Normal background captured from custom style 2, used by rePaintBtn and Play4Sound to
	/// un-highlight buttons.
	/// </summary>
	public Texture2D xtmp = null;
	/// <summary>
	/// Highlight background from pubvar.aa6, marking the option whose clip is playing.
	/// </summary>
	public Texture2D ytmp = null;
	
	/// <summary>
	/// Offset added to pubvar.xitem to get a slot in the mypick arrays, read once from the static
	/// mypicknum when the component is created. For mypicknum 2 it is 5, so xitem 1 uses slot 6.
	/// </summary>
	int xitembase = 5 * (pubvar.mypicknum - 1);
	GUIStyle guiStyle = new GUIStyle();
	GUIStyle guiStyle2= new GUIStyle();
	
	
	
	void Start() {
		pubvar.myScreenW = Screen.width;
		quiz.AdjScale ();
		if (pubvar.xmode == 2) {
			pubvar.PreventRemoteControl ();
		}
		pubvar.xitem = 0;
		
		// Row 0 counts right answers and row 1 wrong ones, as modifyoxs increments them; row 2 is
		// reset as well.
		pubvar.oxs[0,testnum] = 0;
		pubvar.oxs[1,testnum] = 0;
		pubvar.oxs[2,testnum] = 0;
		
		pubvar.xEnd = false;
		
		xtmp = testGUIskin.customStyles[2].normal.background;
		ytmp = pubvar.aa6;
		// Clears any highlight left on the skin's option styles before the first item starts
		// playing.
		rePaintBtn();
		// A first item is loaded only when GenItems reports one; otherwise xEnd is set and the
		// test ends at once.
		if (quiz.GenItems(false,testnum)) {X6test ();} else 
		{pubvar.xEnd=true;quiz.EndofTestX(testnum);}
		// Set only after the first item is loaded.
		pubvar.timeRemaining = pubvar.timeLimit[testnum];
		pubvar.MyMsgBox = true;
	}
	
	/// <summary>
	/// Cancels each quit request while this scene is loaded.
	/// </summary>
	void OnApplicationQuit() {
		Application.CancelQuit();
	}
	
	void Update() {
		// Once xEnd is set, here or in modifyoxs, EndofTestX is not called again.
		if (!pubvar.xEnd && myTimer.TestXOver()) {pubvar.xEnd = true; quiz.EndofTestX(testnum);}
	}
	
	void Awake()  {
	}
	
	/// <summary>
	/// Unity runs this once per GUI event, so a key check passes only during its own KeyDown event.
	/// Layout uses base coordinates, scaled by pubvar.scale around pubvar.pivotPoint.
	/// </summary>
	void OnGUI(){
		GUIUtility.ScaleAroundPivot(pubvar.scale,pubvar.pivotPoint); 
		
		GUI.skin = testGUIskin;
		
		GUI.DrawTexture(new Rect(0,0,pubvar.baseW,pubvar.baseH),p2Texture);
		GUI.DrawTexture (new Rect(910, 70, 60, 60), specIcon);
		
		guiStyle.richText = true;
		guiStyle.alignment=TextAnchor.MiddleCenter;
		guiStyle.fontSize = 28;
		guiStyle.normal.textColor = pubvar.myBlue;
		GUI.Label (new Rect(250,55,600,40), pubvar.myTitle + pubvar.StrTable[57] + "\n" + pubvar.myTitle2,guiStyle);
		GUI.DrawTexture (new Rect(300, 105, 40, 40), t3Icon);
		
		guiStyle.fontSize = 36;
		guiStyle.alignment=TextAnchor.MiddleLeft;
		GUI.Label (new Rect(350,105,550,40), pubvar.testTitles[testnum],guiStyle);
		
		Event e = Event.current;
		
		guiStyle.alignment=TextAnchor.UpperLeft;
		guiStyle.normal.textColor = pubvar.mycolor2;	
		GUI.Label (new Rect(40,160,pubvar.baseW-200,36),"Question:",guiStyle);
		
		guiStyle.normal.textColor = pubvar.mycolor6;
		// The question font size comes from pubvar.dynamicfontsize applied to the question text.
		guiStyle.fontSize = pubvar.dynamicfontsize(pubvar.xtarget);
		GUI.Label (new Rect(40,202,pubvar.baseW-200,100), pubvar.xtarget,guiStyle);
		
		if (GUI.Button (new Rect(pubvar.baseW-100, 200, 60, 40), btn2Texture, testGUIskin.customStyles[1])) {
			quiz.ResetAllmyWin(0);
		}
		
		int btnW = 100;
		
		
		GUI.Label (new Rect(35,300,65,40), "1.",guiStyle);
		if (GUI.Button (new Rect(80,300,btnW,50), btnTexture, testGUIskin.customStyles[2]) ){
			// Click button to hear sound.
			StartCoroutine(PlaySingleSound(1));
		}		
		// Key 1 on the top row or the keypad counts as this answer, and after xEnd is set no
		// answer is scored.
		if (GUI.Button (new Rect(85+btnW,300,btnW,50), "1", guiStyle2) || 
		    (e.type == EventType.KeyDown && (e.keyCode == KeyCode.Alpha1 || e.keyCode == KeyCode.Keypad1))  ) {
			if (!pubvar.xEnd) {modifyoxs(testnum,1,pubvar.xoopt1);}
		}
		
		
		GUI.Label (new Rect(35,360,65,40), "2.",guiStyle);                       
		if (GUI.Button (new Rect(80,360,btnW,50), btnTexture, testGUIskin.customStyles[3]) ){
			// Click button to hear sound.
			StartCoroutine(PlaySingleSound(2));
		}		
		if (GUI.Button (new Rect(85+btnW,360,btnW,50), "2", guiStyle2) || 
		    (e.type == EventType.KeyDown && (e.keyCode == KeyCode.Alpha2 || e.keyCode == KeyCode.Keypad2))  ) {
			if (!pubvar.xEnd) {modifyoxs(testnum,2,pubvar.xoopt2);}
		}
		
		
		GUI.Label (new Rect(35,420,65,40), "3.",guiStyle);
		if (GUI.Button (new Rect(80,420,btnW,50), btnTexture, testGUIskin.customStyles[4]) ){
			// Click button to hear sound.
			StartCoroutine(PlaySingleSound(3));
		}		
		if (GUI.Button (new Rect(85+btnW,420,btnW,50), "3", guiStyle2) ||  
		    (e.type == EventType.KeyDown && (e.keyCode == KeyCode.Alpha3 || e.keyCode == KeyCode.Keypad3))  ) {
			if (!pubvar.xEnd) {modifyoxs(testnum,3,pubvar.xoopt3);}
		}
		
		GUI.Label (new Rect(35,480,65,40), "4.",guiStyle);
		if (GUI.Button (new Rect(80,480,btnW,50), btnTexture, testGUIskin.customStyles[5]) ){
			// Click button to hear sound.
			StartCoroutine(PlaySingleSound(4));
		}		
		if (GUI.Button (new Rect(85+btnW,480,btnW,50), "4", guiStyle2) || 
		    (e.type == EventType.KeyDown && (e.keyCode == KeyCode.Alpha4 || e.keyCode == KeyCode.Keypad4))  ) {
			if (!pubvar.xEnd) {modifyoxs(testnum,4,pubvar.xoopt4);}
		}
		
		
		guiStyle.fontSize = 32;
		// Shows StrTable[1] followed by the formatted remaining time.
		GUI.Label (new Rect(730,160,250,32),pubvar.StrTable[1] + myTimer.timeStr(pubvar.timeRemaining),guiStyle);
		
		quiz.showRightWrong(600,500,testnum,guiStyle);
		
		// The answer buttons above read guiStyle2 before this line, so they get the skin's button
		// style only from the second pass on. Because GUIStyle is a reference type, fontSize 32 is
		// written into the skin's button style itself.
		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		
		bottomBtnTxt = quiz.CngBtnTxt(testnum);
		// Clears the highlights, sets MyYNdiag if the test is still running, then calls
		// JmpNxtTstScn.
		if (GUI.Button (new Rect(208,625,200,50),bottomBtnTxt, guiStyle2)) {
			rePaintBtn();
			
			if (!pubvar.xEnd && !pubvar.MyYNdiag) {pubvar.MyYNdiag = true;}
			quiz.JmpNxtTstScn(testnum,guiStyle2);
		}
		// The dialog shows StrTable[155] only while the test runs; MyYesBtn triggers JmpNxtTstScn
		// on every pass while it stays set.
		if (!pubvar.xEnd && pubvar.MyYNdiag) {
			pubvar.myMsg = pubvar.StrTable[155]; 
			quiz.myDrawYNWin();
		}
		if (pubvar.MyYesBtn) {
			quiz.JmpNxtTstScn(testnum,guiStyle2);}
		
		pubvar.LowTitle2(guiStyle);
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Takes the current item from myoptions: index 0 is the target, shown through engword; indexes
	/// 1 to 4 are options whose fn names fill xoopt1 to xoopt4; index 5 is stored as tx. All of
	/// these also go into mypick at slot xitem + xitembase before the option clips play.
	/// </summary>
	void X6test() {
		pubvar.xtarget      = pubvar.mydic.engword[pubvar.myoptions[0]];
		pubvar.xoopt1       = pubvar.mydic.fn[pubvar.myoptions[1]];
		pubvar.xoopt2       = pubvar.mydic.fn[pubvar.myoptions[2]];
		pubvar.xoopt3       = pubvar.mydic.fn[pubvar.myoptions[3]];
		pubvar.xoopt4       = pubvar.mydic.fn[pubvar.myoptions[4]];
		int slot = pubvar.xitem + xitembase;
		pubvar.mypick.tx[slot]=pubvar.myoptions[5];
		pubvar.mypick.pwid[slot]=pubvar.myoptions[0];
		pubvar.mypick.myopt1num[slot]=pubvar.myoptions[1];
		pubvar.mypick.myopt1[slot]=pubvar.xoopt1;
		pubvar.mypick.myopt2num[slot]=pubvar.myoptions[2];
		pubvar.mypick.myopt2[slot]=pubvar.xoopt2;
		pubvar.mypick.myopt3num[slot]=pubvar.myoptions[3];
		pubvar.mypick.myopt3[slot]=pubvar.xoopt3;
		pubvar.mypick.myopt4num[slot]=pubvar.myoptions[4];
		pubvar.mypick.myopt4[slot]=pubvar.xoopt4;
		quiz.myCloseWin();
		StartCoroutine(Play4Sound());
	}
	
	/// <summary>
	/// Scores the chosen option (1 to 4). It is right when that option's index equals myoptions[0].
	/// </summary>
	void modifyoxs(int testNo, int option, string answer) {
		int slot = pubvar.xitem + xitembase;
		// Stop playback and remove its sources first, then clear the highlight, because a stopped
		// Play4Sound never resets it.
		StopAllCoroutines();
		foreach (AudioSource a in GetComponents<AudioSource>()) {Destroy(a);}
		rePaintBtn();
		// Example: with myoptions {4, 8, 8, 2, 4, ...}, option 4 compares 4 with 4 and scores
		// right, while option 3 compares 4 with 2 and scores wrong.
		if (pubvar.myoptions[0] == pubvar.myoptions[option]) {
			pubvar.oxs[0,testNo] = pubvar.oxs[0,testNo]+1;
			pubvar.mypick.rightwrong[slot] = true;
		} else {
			pubvar.oxs[1,testNo] = pubvar.oxs[1,testNo]+1;
			pubvar.mypick.rightwrong[slot] = false;
		}
		pubvar.mypick.youranswer[slot]= option.ToString();
		// testNo always equals testnum here, since both OnGUI callers pass testnum.
		if (quiz.GenItems(false,testnum)) {X6test ();} else 
		{pubvar.xEnd=true;quiz.EndofTestX(testNo);}
	}
	
	
	
	
	/// <summary>
	/// Plays option clips 1 to 4 in order on a single AudioSource, waiting for each clip's length.
	/// Step i moves the highlight from style i to style i+1, so at i = 2 style 2 returns to xtmp
	/// and style 3 takes ytmp. Style 5 is restored and the source destroyed once the fourth clip
	/// ends.
	/// </summary>
	IEnumerator Play4Sound() {
		AudioSource source = (AudioSource)gameObject.AddComponent("AudioSource");
		
		for (int i=1;i<=4;i++) {
			string soundFile = pubvar.mydic.fn[pubvar.myoptions[i]];			
			source.clip = (AudioClip)Resources.Load("voices/" + soundFile);
			source.Play ();
			switch(i) {
			case 1: testGUIskin.customStyles[2].normal.background = ytmp;
				break;
			case 2: testGUIskin.customStyles[2].normal.background = xtmp; 
				testGUIskin.customStyles[3].normal.background = ytmp;
				break;
			case 3: testGUIskin.customStyles[3].normal.background = xtmp; 
				testGUIskin.customStyles[4].normal.background = ytmp;
				break;
			case 4: testGUIskin.customStyles[4].normal.background = xtmp;
				testGUIskin.customStyles[5].normal.background = ytmp;
				break;
			}
			yield return new WaitForSeconds(source.clip.length);
		}
		testGUIskin.customStyles[5].normal.background = xtmp;
		Destroy (source);
	}
	
	/// <summary>
	/// Plays myoptions[which] on its own AudioSource and destroys it after the clip's length.
	/// </summary>
	IEnumerator PlaySingleSound(int which) {
		AudioSource source = (AudioSource)gameObject.AddComponent("AudioSource");
		string soundFile = pubvar.mydic.fn[pubvar.myoptions[which]];			
		source.clip = (AudioClip)Resources.Load("voices/" + soundFile);
		source.Play ();
		yield return new WaitForSeconds(source.clip.length);
		Destroy (source);
	}	
	
	/// <summary>
	/// Sets the backgrounds of option styles 2 to 5 back to xtmp.
	/// </summary>
	void rePaintBtn() {
		for (int i=2;i<=5;i++) {
			testGUIskin.customStyles[i].normal.background = xtmp;
		}
	}	
}
