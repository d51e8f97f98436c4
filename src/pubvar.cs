using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// The quiz state that the six test screens share: layout, look, texts, the word list, each test's
/// score and the record of each item. All of it is static, so it carries from one screen to the
/// next; each screen holds an instance for the methods.
/// </summary>
public class pubvar {

public class worddic {
	public string[] engword, chnword, fn;
}

/// <summary>
/// One slot an item: item i of test k goes in slot (k-1)*(mypicknum-1)+i.
/// </summary>
public class pickrec {
	public int[] tx, pwid, myopt1num, myopt2num, myopt3num, myopt4num;
	public string[] myopt1, myopt2, myopt3, myopt4, youranswer;
	public bool[] rightwrong;

	public pickrec (int n) {
		tx = new int [n]; pwid = new int [n];
		myopt1num = new int [n]; myopt2num = new int [n]; myopt3num = new int [n]; myopt4num = new int [n];
		myopt1 = new string [n]; myopt2 = new string [n]; myopt3 = new string [n]; myopt4 = new string [n];
		youranswer = new string [n]; rightwrong = new bool [n];
	}
}

public static int baseW = 1024, baseH = 768, myScreenW = 1024;
public static Vector2 scale = new Vector2 (1, 1), pivotPoint = new Vector2 (0, 0);
public static Color myBlue = new Color (0.1f, 0.3f, 0.8f), mycolor2 = new Color (0.3f, 0.3f, 0.3f), mycolor6 = new Color (0.8f, 0.2f, 0.1f);
// aa6 is the highlight of the recording now playing in tests 5 and 6.
public static Texture2D aa1, aa2, aa3, aa6;
public static string myTitle = "English Vocabulary ", myTitle2 = "英文單字測驗";
public static string[] testTitles = { "", "Test 1: type the word", "Test 2: pick the meaning", "Test 3: listen, pick the meaning",
	"Test 4: listen, pick the spelling", "Test 5: pick the recording of the meaning", "Test 6: pick the recording of the word" };
public static string[] StrTable;
public static worddic mydic;

// xmode 1 is practice, 2 an exam.
public static int xmode = 1, xitem, mypicknum = 11;
// Row 0 right, 1 wrong, 2 left unanswered; the column is the test number.
public static int[,] oxs = new int [3, 7];
public static bool xEnd, MyMsgBox, MyYNdiag, MyYesBtn;
public static float timeRemaining;
public static float[] timeLimit = { 0, 180, 120, 120, 150, 180, 180 };
public static string xtarget, xoopt1, xoopt2, xoopt3, xoopt4, myMsg;
// 0 the asked word, 1-4 the options' words, 5 the test number.
public static int[] myoptions = new int [6];
public static pickrec mypick = new pickrec (6 * (mypicknum - 1) + 1);

// The open popup: 0 the question, 1-4 the options, -1 none.
static int myWin = -1;
static List<int> asked = new List<int> ();
static string[] remotePrograms = { "TeamViewer", "AnyDesk", "mstsc", "vncviewer" };

// Texts, words and textures are loaded on first use: the engine allows neither in a field initializer.
static void LoadData () {
	if (StrTable == null) {
		StrTable = new string [200];
		foreach (string[] row in ReadTable ("strtable")) {
			StrTable [int.Parse (row [0])] = row [1];
		}
		aa1 = new Texture2D (1, 1); aa2 = new Texture2D (1, 1); aa3 = new Texture2D (1, 1); aa6 = new Texture2D (1, 1);
		aa6.name = "playing";
	}
	if (mydic == null) {
		List<string[]> rows = ReadTable ("words");
		mydic = new worddic ();
		mydic.engword = new string [rows.Count]; mydic.chnword = new string [rows.Count]; mydic.fn = new string [rows.Count];
		for (int i = 0; i < rows.Count; i++) {
			mydic.engword [i] = rows [i] [0]; mydic.chnword [i] = rows [i] [1]; mydic.fn [i] = rows [i] [2];
		}
	}
}

// One row a line of a tab-separated Resources text.
static List<string[]> ReadTable (string path) {
	List<string[]> rows = new List<string[]> ();
	foreach (string line in ((TextAsset)Resources.Load (path)).text.Split ('\n')) {
		if (line.Trim () != string.Empty) rows.Add (line.TrimEnd ('\r').Split ('\t'));
	}
	return rows;
}

public void AdjScale () {
	LoadData ();
	scale = new Vector2 ((float)myScreenW / baseW, (float)Screen.height / baseH);
	pivotPoint = new Vector2 (0, 0);
}

// A smaller font for a longer text, so the question fits its box.
public static int dynamicfontsize (string text) {
	int n = (text == null) ? 0 : text.Length;
	return (n <= 12) ? 48 : (n <= 24) ? 40 : 32;
}

/// <summary>
/// Builds the next item: a word not yet asked in this test at myoptions[0] and at a random one of
/// myoptions[1..4], three other different words in the rest. False when mypicknum - 1 items were
/// asked, no word is left, or the list has fewer than four words.
/// </summary>
public bool GenItems (bool x, int testnum) {
	LoadData ();
	xitem++;
	if (xitem == 1) asked.Clear ();
	int n = mydic.engword.Length;
	if (xitem > mypicknum - 1 || n < 4 || asked.Count >= n) return false;
	int w;
	do { w = Random.Range (0, n); } while (asked.Contains (w));
	asked.Add (w);
	myoptions [0] = w;
	int right = Random.Range (1, 5);
	List<int> used = new List<int> { w };
	for (int i = 1; i <= 4; i++) {
		if (i == right) {
			myoptions [i] = w;
			continue;
		}
		int o;
		do { o = Random.Range (0, n); } while (used.Contains (o));
		used.Add (o);
		myoptions [i] = o;
	}
	myoptions [5] = testnum;
	return true;
}

// The test is over: what was not answered is counted, and the popup and the dialog close.
public void EndofTestX (int testnum) {
	oxs [2, testnum] = System.Math.Min (mypicknum - 1, mydic.engword.Length) - oxs [0, testnum] - oxs [1, testnum];
	MyYNdiag = false;
	myCloseWin ();
}

public void showRightWrong (int x, int y, int testnum, GUIStyle style) {
	string s = StrTable [2] + oxs [0, testnum] + "  " + StrTable [3] + oxs [1, testnum];
	if (xEnd) s = s + "  " + StrTable [4] + oxs [2, testnum];
	GUI.Label (new Rect (x, y, 400, 40), s, style);
}

public string CngBtnTxt (int testnum) {
	return xEnd ? StrTable [6] + (testnum % 6 + 1) : StrTable [5];
}

// Opens the next test's scene once the test is over or Yes was pressed; test 6 leads to test 1.
public void JmpNxtTstScn (int testnum, GUIStyle style) {
	if (xEnd || MyYesBtn) {
		MyYesBtn = false;
		MyYNdiag = false;
		Application.LoadLevel ("t" + (testnum % 6 + 1) + "Scene");
	}
}

public void myDrawYNWin () {
	GUI.Box (new Rect (312, 515, 400, 100), myMsg);
	if (GUI.Button (new Rect (332, 565, 160, 40), StrTable [7])) MyYesBtn = true;
	if (GUI.Button (new Rect (532, 565, 160, 40), StrTable [8])) MyYNdiag = false;
}

public void ResetAllmyWin (int n) {
	myWin = n;
}

public void myCloseWin () {
	myWin = -1;
}

// The footer, then the open popup on top: the text its button stands beside, in large type.
public static void LowTitle2 (GUIStyle style) {
	GUI.Label (new Rect (0, 720, baseW, 40), StrTable [10] + StrTable [10 + xmode], style);
	if (MyMsgBox && myWin >= 0) {
		string[] texts = { xtarget, xoopt1, xoopt2, xoopt3, xoopt4 };
		GUIStyle big = new GUIStyle ();
		big.fontSize = 72;
		big.wordWrap = true;
		big.alignment = TextAnchor.MiddleCenter;
		GUI.Box (new Rect (100, 150, 824, 460), string.Empty);
		GUI.Label (new Rect (100, 150, 824, 400), texts [myWin], big);
		if (GUI.Button (new Rect (820, 560, 100, 40), StrTable [9])) myWin = -1;
	}
}

// In an exam, ends every running program whose name is on the remote-control list.
public static void PreventRemoteControl () {
	foreach (Process p in Process.GetProcesses ()) {
		foreach (string name in remotePrograms) {
			if (string.Equals (p.ProcessName, name, System.StringComparison.OrdinalIgnoreCase)) {
				try { p.Kill (); } catch (System.Exception) { }
			}
		}
	}
}
}
