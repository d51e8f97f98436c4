/*
 * Runs test 3, a four-option listening test: each item plays the recording of a target word and
 * shows four chnword entries, answered by click or by the keys 1 to 4. Start zeroes the counters
 * and asks quiz.GenItems for the first item. X3test copies that item into the shown options and
 * into the mypick record, and modifyoxs scores each answer and asks GenItems for the next until it
 * returns false. Update ends the test when myTimer.TestXOver returns true, and OnGUI draws the
 * screen and hands the bottom button and the yes/no dialog to quiz. The state these steps share is
 * held in static pubvar fields.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class t3SceneCode : MonoBehaviour
{
    public Texture2D specIcon;
    public Texture2D p2Texture;
    public Texture2D t3Icon;
    public Texture2D btn2Texture;
    public GUISkin testGUIskin;
    public string stringOfKeyin;
    public Texture2D btnTexture;
    private string bottomBtnTxt;

    /// <summary>
    /// quiz gives access to pubvar's instance methods, while shared state is read through pubvar's
    /// static members.
    /// </summary>
    pubvar quiz = new pubvar(); HHFtimer myTimer = new HHFtimer();
    /// <summary>
    /// Index of this test in oxs, timeLimit and testTitles, and the test number passed to the quiz
    /// calls that take one.
    /// </summary>
    private int testnum = 3;
    /// <summary>
    /// Start of this test's block in the mypick arrays, read once when the component is created;
    /// with mypicknum 11, for example, xitem 0 goes to slot 20 and xitem 1 to slot 21.
    /// </summary>
    private int xitembase = 2 * (pubvar.mypicknum - 1);
    private GUIStyle guiStyle = new GUIStyle();
    private GUIStyle guiStyle2 = new GUIStyle();
    //---------------------
    void Start()
    {
        pubvar.myScreenW = Screen.width;

        quiz.AdjScale();

        if (pubvar.xmode == 2)
        {
            pubvar.PreventRemoteControl();
        }

        pubvar.xitem = 0;

        // Row 0 of oxs counts right answers and row 1 wrong ones (see modifyoxs); all three rows
        // restart at zero each time the scene starts.
        pubvar.oxs[0, testnum] = 0;

        pubvar.oxs[1, testnum] = 0;

        pubvar.oxs[2, testnum] = 0;

        pubvar.xEnd = false;

        // When GenItems returns false, no first item is drawn, and the test ends at once.
        if (quiz.GenItems(false, testnum))
            X3test();
        else
        {
            pubvar.xEnd = true;
            quiz.EndofTestX(testnum);
        }

        pubvar.timeRemaining = pubvar.timeLimit[testnum];

        pubvar.MyMsgBox = true;
    }

    void OnApplicationQuit()
    {
        // Asks Unity to cancel the quit, so closing the player does not end the program while this
        // scene runs.
        Application.CancelQuit();
    }

    void Update()
    {
        // Once Start, modifyoxs or this check has set xEnd, the timer is no longer polled and
        // EndofTestX is not called again from here.
        if (!pubvar.xEnd)
        {
            if (myTimer.TestXOver())
            {
                pubvar.xEnd = true;
                quiz.EndofTestX(testnum);
            }
        }
    }

    void Awake()
    {
    }

    void OnGUI()
    {
        // All rectangles below use a fixed baseW by baseH layout; this maps it onto the real
        // screen with pubvar.scale and pivotPoint.
        GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);

        GUI.skin = testGUIskin;

        GUI.DrawTexture(new Rect(0, 0, pubvar.baseW, pubvar.baseH), p2Texture);
        GUI.DrawTexture(new Rect(900 + 10, 70, 60, 60), specIcon);
        guiStyle.richText = true;
        guiStyle.alignment = TextAnchor.MiddleCenter;
        guiStyle.fontSize = 28;
        guiStyle.normal.textColor = pubvar.myBlue;
        GUI.Label(new Rect(250, 55, 900 - 300, 40), pubvar.myTitle + pubvar.StrTable[57] + "\n" + pubvar.myTitle2, guiStyle);

        GUI.DrawTexture(new Rect(300, 105, 40, 40), t3Icon);
        guiStyle.fontSize = 36;
        guiStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(new Rect(350, 105, 550, 40), pubvar.testTitles[testnum], guiStyle);

        guiStyle.fontSize = 32;

        // OnGUI runs several times per frame; the key checks act only on the KeyDown event, so a
        // key press is handled in the pass that carries it.
        Event e = Event.current;

        // The large button and F10 replay the target recording, each press starting its own
        // PlaySingleSound coroutine.
        if (GUI.Button(new Rect(100, 240 - 38, 300, 80), btnTexture)
            || ((e.type == EventType.KeyDown) && (e.keyCode == KeyCode.F10)))
        {
            StartCoroutine(PlaySingleSound(0)); //第一個音
        }

        guiStyle.alignment = TextAnchor.UpperLeft;
        guiStyle.normal.textColor = pubvar.mycolor2;
        GUI.Label(new Rect(40, 200 - 40, (pubvar.baseW - 200), 36), @"Question:", guiStyle);

        guiStyle.normal.textColor = pubvar.mycolor6;
        // Each small button at the right edge matches one option row (y 300, 345, 390, 435) and
        // passes that row number to ResetAllmyWin.
        if (GUI.Button(new Rect(pubvar.baseW - 100, 300, 60, 40), btn2Texture, testGUIskin.customStyles[1]))
        {
            quiz.ResetAllmyWin(1);
        }
        if (GUI.Button(new Rect(pubvar.baseW - 100, 300 + 45, 60, 40), btn2Texture, testGUIskin.customStyles[1]))
        {
            quiz.ResetAllmyWin(2);
        }
        if (GUI.Button(new Rect(pubvar.baseW - 100, 300 + 45 * 2, 60, 40), btn2Texture, testGUIskin.customStyles[1]))
        {
            quiz.ResetAllmyWin(3);
        }
        if (GUI.Button(new Rect(pubvar.baseW - 100, 300 + 45 * 3, 60, 40), btn2Texture, testGUIskin.customStyles[1]))
        {
            quiz.ResetAllmyWin(4);
        }

        // OPTION 1, 索引0為正確答案
        guiStyle.fontSize = 36;
        guiStyle.normal.textColor = pubvar.myBlue;
        GUI.Label(new Rect(35, 300, 65, 40), @"1.", guiStyle);
        // A click, or 1 on the number row or keypad, answers with option 1; after the test has
        // ended, answers are ignored.
        if (GUI.Button(new Rect(65, 300, pubvar.baseW - 170, 40), pubvar.xoopt1, testGUIskin.customStyles[1])
            || ((e.type == EventType.KeyDown) && ((e.keyCode == KeyCode.Alpha1) || (e.keyCode == KeyCode.Keypad1))))
        {
            if (!pubvar.xEnd)
                modifyoxs(testnum, 1, pubvar.xoopt1);
        }

        // OPTION 2 
        GUI.Label(new Rect(35, 300 + 45 * 1, 65, 40), @"2.", guiStyle);
        if (GUI.Button(new Rect(65, 300 + 45 * 1, pubvar.baseW - 170, 40), pubvar.xoopt2, testGUIskin.customStyles[1])
            || ((e.type == EventType.KeyDown) && ((e.keyCode == KeyCode.Alpha2) || (e.keyCode == KeyCode.Keypad2))))
        {
            if (!pubvar.xEnd)
                modifyoxs(testnum, 2, pubvar.xoopt2);
        }

        // OPTION 3
        GUI.Label(new Rect(35, 300 + 45 * 2, 65, 40), @"3.", guiStyle);
        if (GUI.Button(new Rect(65, 300 + 45 * 2, pubvar.baseW - 170, 40), pubvar.xoopt3, testGUIskin.customStyles[1])
            || ((e.type == EventType.KeyDown) && ((e.keyCode == KeyCode.Alpha3) || (e.keyCode == KeyCode.Keypad3))))
        {
            if (!pubvar.xEnd)
                modifyoxs(testnum, 3, pubvar.xoopt3);
        }

        // OPTION 4
        GUI.Label(new Rect(35, 300 + 45 * 3, 65, 40), @"4.", guiStyle);
        if (GUI.Button(new Rect(65, 300 + 45 * 3, pubvar.baseW - 170, 40), pubvar.xoopt4, testGUIskin.customStyles[1])
            || ((e.type == EventType.KeyDown) && ((e.keyCode == KeyCode.Alpha4) || (e.keyCode == KeyCode.Keypad4))))
        {
            if (!pubvar.xEnd)
                modifyoxs(testnum, 4, pubvar.xoopt4);
        }

        guiStyle.fontSize = 32;
        GUI.Label(new Rect(730, 160, 250, 32), pubvar.StrTable[1] + myTimer.timeStr(pubvar.timeRemaining), guiStyle);


        // -------------------------------------------------------------------
        // 選對選錯的判斷以及顯示
        quiz.showRightWrong(600, 500, testnum, guiStyle);


        // -------------------------------------------------------------------
        //  下面兩個按鈕代表測驗的兩個功能, 還有下一個測驗按鈕
        //  1. 本次測驗的結束 若以點過則是改成下一項測驗
        //  2. 結束所有的測驗
        //  3. 下一個測驗 若有下一個測驗, 則會顯示出來
        guiStyle2 = GUI.skin.button;
        guiStyle2.fontSize = 32;
        guiStyle2.alignment = TextAnchor.MiddleCenter;

        bottomBtnTxt = quiz.CngBtnTxt(testnum); // 如果本站所有題目已結束, 則顯示挑戰下一站
        // While the test runs, the button also raises MyYNdiag so the yes/no dialog below is
        // drawn; JmpNxtTstScn is called whether or not the test has ended.
        if (GUI.Button(new Rect(80 + 128, 625, 200, 50), bottomBtnTxt, guiStyle2))
        {
            if (!pubvar.xEnd)
            {
                if (!pubvar.MyYNdiag)
                {
                    // 只要是沒有結束的時候, 此時要強迫過完
                    pubvar.MyYNdiag = true;
                }
            }
            quiz.JmpNxtTstScn(testnum, guiStyle2);
        }

        // -------------------------------------------------------------------
        // 若是未完成時要求結束
        // 跳出對話盒, 由玩家決定
        if (!pubvar.xEnd)
        {
            if (pubvar.MyYNdiag)
            {
                pubvar.myMsg = pubvar.StrTable[155]; // go next test?
                quiz.myDrawYNWin();
            }
        }

        // 經由對話盒來決定進入下一站
        if (pubvar.MyYesBtn)
        {
            // Driven by the shared MyYesBtn flag rather than by a button in this method.
            quiz.JmpNxtTstScn(testnum, guiStyle2);
        }

        pubvar.LowTitle2(guiStyle);
    }

    private void X3test()
    {
        // The four options are chnword entries of myoptions[1] to [4], and the right one is
        // whichever has the index in myoptions[0], which is how modifyoxs scores.
        pubvar.xtarget = pubvar.mydic.engword[pubvar.myoptions[0]];
        pubvar.xoopt1 = pubvar.mydic.chnword[pubvar.myoptions[1]];
        pubvar.xoopt2 = pubvar.mydic.chnword[pubvar.myoptions[2]];
        pubvar.xoopt3 = pubvar.mydic.chnword[pubvar.myoptions[3]];
        pubvar.xoopt4 = pubvar.mydic.chnword[pubvar.myoptions[4]];
        int slot = pubvar.xitem + xitembase;
        // Records the item at slot: tx gets myoptions[5], pwid the right index, and each myoptNnum
        // and myoptN the option's index and text.
        pubvar.mypick.tx[slot] = pubvar.myoptions[5];
        // 1234567890 正確答案
        pubvar.mypick.pwid[slot] = pubvar.myoptions[0];
        // 1234567890 亂數不為正確答案的其他選項都要顯示出來
        pubvar.mypick.myopt1num[slot] = pubvar.myoptions[1];
        pubvar.mypick.myopt1[slot] = pubvar.xoopt1;
        pubvar.mypick.myopt2num[slot] = pubvar.myoptions[2];
        pubvar.mypick.myopt2[slot] = pubvar.xoopt2;
        pubvar.mypick.myopt3num[slot] = pubvar.myoptions[3];
        pubvar.mypick.myopt3[slot] = pubvar.xoopt3;
        pubvar.mypick.myopt4num[slot] = pubvar.myoptions[4];
        pubvar.mypick.myopt4[slot] = pubvar.xoopt4;
        // 不使用關閉彈跳視窗
        quiz.myCloseWin();
        // 測驗項目按鈕 (每題開頭)
        StartCoroutine(PlaySingleSound(0)); // 因為是單選題
    }

    // test number, optionN, option n string
    private void modifyoxs(int testNo, int option, string answer)
    {
        // Computed before GenItems runs, with the same formula X3test used, so it points at the
        // item being answered.
        int slot = pubvar.xitem + xitembase;

        // Stops the current recording and removes its AudioSource, so it does not run on over the
        // next item, whose sound starts in X3test.
        StopAllCoroutines();
        foreach (AudioSource a in GetComponents<AudioSource>())
        {
            Destroy(a);
        }

        // Judged by option index, not by text; e.g. with myoptions {7, 3, 7, 12, 5, ...} only
        // option 2 is right and adds to oxs[0, testNo], while the others add to oxs[1, testNo].
        if (pubvar.myoptions[0] == pubvar.myoptions[option])
        {
            pubvar.oxs[0, testNo]++;

            pubvar.mypick.rightwrong[slot] = true;
        }
        else
        {
            pubvar.oxs[1, testNo]++;

            pubvar.mypick.rightwrong[slot] = false;
        }

        // Stored as the option number in text, "1" to "4".
        pubvar.mypick.youranswer[slot] = option.ToString();

        if (quiz.GenItems(false, testnum))
        {
            X3test();
        }
        else
        {
            pubvar.xEnd = true;

            quiz.EndofTestX(testNo);
        }

    }

    // begin: play sound
    IEnumerator PlaySingleSound(int which)
    {
        // Every playback adds its own AudioSource and removes it when the clip ends. Pressing
        // replay quickly can leave several playing together until modifyoxs removes them.
        AudioSource source = (AudioSource)gameObject.AddComponent("AudioSource");
        // The file name comes from the fn list at myoptions[which]; every call in this class
        // passes 0, the target word.
        string soundFile = pubvar.mydic.fn[pubvar.myoptions[which]];
        source.clip = (AudioClip)Resources.Load("voices/" + soundFile);
        source.Play();
        // If the file is missing from Resources/voices, Load returns null and clip.length throws.
        // Playback then stops, and its source stays until modifyoxs removes it.
        yield return new WaitForSeconds(source.clip.length);
        Destroy(source);
    }// end: play sound
}
