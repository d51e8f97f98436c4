/*
 * Runs test 4, a spelling test: each item plays the target word's recording and offers four
 * spellings, the real engword entry and three fakes made by changing one letter. Start, Update,
 * OnGUI and modifyoxs follow the same flow as in t3SceneCode, with X4test in place of X3test.
 * X4test calls genfakewords, which fills fakestr with one-letter variants taken from faketable and
 * then picks three of them into selectedfakestr. For a phrase, getLongestWord splits it into
 * rntstr and marks the longest word, genfakewords alters only that word, and addPrePost puts the
 * altered word back into the phrase.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class t4SceneCode : MonoBehaviour
{
    public Texture2D specIcon;
    public Texture2D p2Texture;
    public Texture2D t3Icon;
    public Texture2D btn2Texture;
    public GUISkin testGUIskin;
    public string stringOfKeyin;
    public Texture2D btnTexture;
    private string bottomBtnTxt;

    pubvar quiz = new pubvar(); HHFtimer myTimer = new HHFtimer();
    private int testnum = 4;
    /// <summary>
    /// Test 4's block in the mypick arrays starts one block past test 3's base, so the two tests
    /// write to different slots for the same xitem.
    /// </summary>
    private int xitembase = 3 * (pubvar.mypicknum - 1);
    private GUIStyle guiStyle = new GUIStyle();
    private GUIStyle guiStyle2 = new GUIStyle();
    // 偽造的假的List, 這兩個陣列使用於電腦隨機找到一個單字, 該單字單字母替換後隨機的假造假單字
    // 該假單字會與真實的單字在 該考卷中同時存在, 所以要挑四個假的單子, 將該單字也選入成為四個選項
    //------
    public string[,] faketable = new string [26, 4] {{"a","e","i","o"},
{"b","d","p","g"},
{"c","k","ch","ci"},
{"d","t","de","q"},
{"e","a","i","ea"},
{"f","v","e","h"},
{"g","k","i","p"},
{"h","f","p","n"},
{"i","a","e","l"},
{"j","l","i","g"},
{"k","c","ch","e"},
{"l","r","ll","rl"},
{"m","n","mn","nm"},
{"n","m","mn","nm"},
{"o","u","d","oa"},
{"p","b","ph","pr"},
{"q","d","p","k"},
{"r","l","er","e"},
{"s","z","es","se"},
{"t","d","b","te"},
{"u","ue","ur","ir"},
{"v","f","vr","ve"},
{"w","u","wr","wh"},
{"x","s","eks","aks"},
{"y","i","j","ry"},
{"z","s","zr","zl"}
    };
    /// <summary>
    /// fakestr holds the candidates from genfakewords, three per varied letter in slots 0 to 8;
    /// selectedfakestr receives the three chosen for the options.
    /// </summary>
    public string[] fakestr = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                             string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    //------
    public string[] selectedfakestr = new string[] { string.Empty, string.Empty, string.Empty };

    // 當要選的字中有空格, 亦即該字是為片語及慣用語
    public bool xxflag;
    /// <summary>
    /// Filled by getLongestWord for phrases; genfakewords then ends every word but the last with a
    /// space, and addPrePost joins the words back.
    /// </summary>
    public string[] rntstr; // real name tokenized strings
    /// <summary>
    /// Set to -1 and then to the index of the first longest word by getLongestWord.
    /// </summary>
    public int whichrnt; // 最長者之字串編號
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

        pubvar.oxs[0, testnum] = 0;

        pubvar.oxs[1, testnum] = 0;

        pubvar.oxs[2, testnum] = 0;

        pubvar.xEnd = false;

        // Same start-up as t3SceneCode, with X4test building the first item.
        if (quiz.GenItems(false, testnum))
            X4test();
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
        Application.CancelQuit();
    }

    void Update()
    {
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

    /// <summary>
    /// Screen drawing, answer keys and bottom-button handling match t3SceneCode; only the option
    /// texts differ.
    /// </summary>
    void OnGUI()
    {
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
        guiStyle.alignment = TextAnchor.MiddleCenter;

        guiStyle.fontSize = 32;

        Event e = Event.current;

        if (GUI.Button(new Rect(100, 240 - 38, 300, 80), btnTexture)
            || ((e.type == EventType.KeyDown) && (e.keyCode == KeyCode.F10)))
        {
            StartCoroutine(PlaySingleSound(0)); //第一個音
        }

        guiStyle.alignment = TextAnchor.UpperLeft;
        guiStyle.normal.textColor = pubvar.mycolor2;
        GUI.Label(new Rect(40, 200 - 40, (pubvar.baseW - 200), 36), @"Question:", guiStyle);

        guiStyle.normal.textColor = pubvar.mycolor6;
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
        GUI.Label(new Rect(35, 300, 65, 40), @"1.", guiStyle);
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
        // As in t3SceneCode, an unfinished test gets the yes/no dialog via MyYNdiag before the
        // jump.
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
            quiz.JmpNxtTstScn(testnum, guiStyle2);
        }

        pubvar.LowTitle2(guiStyle);
    }

    private void X4test()
    {
        pubvar.xoopt1 = string.Empty;
        pubvar.xoopt2 = string.Empty;
        pubvar.xoopt3 = string.Empty;
        pubvar.xoopt4 = string.Empty;
        // Only myoptions[0] is looked up, in engword; myoptions[1] to [4] only decide which
        // position shows the real spelling, and fakes fill the rest.
        pubvar.xtarget = pubvar.mydic.engword[pubvar.myoptions[0]];
        genfakewords(pubvar.xtarget);
        // e.g. with myoptions {7, 3, 7, 12, 5, ...}, option 2 shows engword[7] and options 1, 3
        // and 4 show selectedfakestr[0], [1] and [2].
        int fakesUsed = 0;
        // The option whose index equals myoptions[0] shows the real spelling. The others take
        // fakes in order, so fakesUsed counts how many fakes are used, at most three if exactly one
        // option is right.
        if (pubvar.myoptions[1] == pubvar.myoptions[0])
        {
            pubvar.xoopt1 = pubvar.xtarget; // 正確答案
        }
        else
        {
            pubvar.xoopt1 = selectedfakestr[fakesUsed++];
        }
        if (pubvar.myoptions[2] == pubvar.myoptions[0])
        {
            pubvar.xoopt2 = pubvar.xtarget; // 正確答案
        }
        else
        {
            pubvar.xoopt2 = selectedfakestr[fakesUsed++];
        }
        if (pubvar.myoptions[3] == pubvar.myoptions[0])
        {
            pubvar.xoopt3 = pubvar.xtarget; // 正確答案
        }
        else
        {
            pubvar.xoopt3 = selectedfakestr[fakesUsed++];
        }
        if (pubvar.myoptions[4] == pubvar.myoptions[0])
        {
            pubvar.xoopt4 = pubvar.xtarget; // 正確答案
        }
        else
        {
            pubvar.xoopt4 = selectedfakestr[fakesUsed++];
        }
        int slot = pubvar.xitem + xitembase;
        // Stored as in t3SceneCode, except that each myoptN holds a spelling shown on screen, fake
        // or real.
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
        // Same steps as t3SceneCode: stop the recording, score by option index, store the answer,
        // then build the next item with X4test or end the test.
        int slot = pubvar.xitem + xitembase;

        StopAllCoroutines();
        foreach (AudioSource a in GetComponents<AudioSource>())
        {
            Destroy(a);
        }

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

        pubvar.mypick.youranswer[slot] = option.ToString();

        // When GenItems returns false, xEnd is set so the option buttons stop answering and Update
        // stops polling the timer.
        if (quiz.GenItems(false, testnum))
        {
            X4test();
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
        // Same playback as in t3SceneCode: one AudioSource per call, destroyed after the clip's
        // length if the coroutine is not stopped first.
        AudioSource source = (AudioSource)gameObject.AddComponent("AudioSource");
        string soundFile = pubvar.mydic.fn[pubvar.myoptions[which]];
        source.clip = (AudioClip)Resources.Load("voices/" + soundFile);
        source.Play();
        yield return new WaitForSeconds(source.clip.length);
        Destroy(source);
    }// end: play sound

    // 產生假的單字, 為另一項的問答題提供加試題的機會
    private void genfakewords(string word)
    {
        // Builds three fake spellings of word into selectedfakestr by changing one letter at a
        // time; tmpst is what gets altered, the whole word or a phrase's longest word.
        string tmpst = string.Empty; int chv = 0, i, x, y, j;
        xxflag = false;
        // A space marks a phrase; getLongestWord also fills rntstr and whichrnt, which the phrase
        // steps below and addPrePost rely on.
        if (word.Contains(" "))
        {
            // 如果功能字有2個字以上時 該原始字串為rntstr之陣列, 判斷而來
            tmpst = getLongestWord(word);
            xxflag = true; // 代表原始字串為兩個字以上
        }
        else
        {
            tmpst = word; // 若是字串僅只有一個單字
        }
        // -----------------------------------------------

        int length = tmpst.Length;
        // 清除陣列首先
        for (i = 0, x = 0; i <= 9; i++)
        {
            // Cleared on every call, because the start-index check below treats an empty slot as
            // the end of the candidates.
            fakestr[i] = string.Empty;
        }
        // -----------------------------------------------
        // 顯示出這十個做為假的字首
        for (i = 0, chv = 0, x = 0; i < length; i++)
        {
            // chv is the UTF-16 code of the character; only a to z and A to Z have a faketable
            // row, so digits, hyphens or apostrophes add no candidates.
            chv = tmpst[i]; // 轉成Unicode
            // Each letter gives three candidates, putting columns 1 to 3 of its faketable row in
            // place of the letter (column 0 is the letter itself); e.g. for "cat" the c row gives
            // kat, chat, ciat and the a row gives cet, cit, cot.
            if ((chv <= (97 + 25)) && (chv >= 97))//符合英文小寫字母之範圍
            {
                // 儲存第一個假字
                fakestr[x++] = tmpst.Substring(0, i) + faketable[(chv - 97), 1] + tmpst.Substring(i + 1, (length - i - 1));
                // 儲存第二個假字
                fakestr[x++] = tmpst.Substring(0, i) + faketable[(chv - 97), 2] + tmpst.Substring(i + 1, (length - i - 1));
                // 儲存第三個假字
                fakestr[x++] = tmpst.Substring(0, i) + faketable[(chv - 97), 3] + tmpst.Substring(i + 1, (length - i - 1));
            }
            // Capitals use the same row upper-cased, so "Cat" gives Kat, CHat, CIat.
            if ((chv <= (65 + 25)) && (chv >= 65))//符合英文大寫字母之Unicode範圍
            {
                fakestr[x++] = tmpst.Substring(0, i) + faketable[(chv - 65), 1].ToUpper() + tmpst.Substring(i + 1, (length - i - 1));
                fakestr[x++] = tmpst.Substring(0, i) + faketable[(chv - 65), 2].ToUpper() + tmpst.Substring(i + 1, (length - i - 1));
                fakestr[x++] = tmpst.Substring(0, i) + faketable[(chv - 65), 3].ToUpper() + tmpst.Substring(i + 1, (length - i - 1));
            }
            // x grows by three per letter, so the loop stops after three letters with slots 0 to 8
            // filled; for "cat" the t row adds cad, cab, cate.
            if (x >= 9)
            {
                break;
            }
        }
        // -----------------------------------------------
        // 應功能字有可能是片語或慣用語
        // 修改 real name tokenized string array, 只修改到最長者
        // 在挑選時判斷, 先清除先前的假單字空白, 再做修改
        if (xxflag)
        {
            // Runs once per call, and getLongestWord rebuilds rntstr first, so the spaces never
            // pile up; e.g. {"good", "luck"} becomes {"good ", "luck"}.
            for (j = 0; j < (rntstr.Length - 1); j++)
            {
                rntstr[j] = rntstr[j] + " "; // 修改之前空一格
            }
        }
        // -----------------------------------------------
        // 先隨機選一個亂數給答案1, 再檢查後二個是否與答案1不一樣
        // 至於挑選陣列的那個字串, 則要看該字串是否是最長字串
        x = 0; // 選取後挑出的假單字配置計數器
        // The start index is random in 1..3, so the first fake chosen does not always come from
        // the first letter's first entry; it moves back while fewer than three fakes follow it, as
        // for a one-letter word, whose fakes are only in slots 0 to 2.
        y = Random.Range(1, 4);
        // For "cat" any y from 1 to 3 is kept, and y = 2 gives ciat, cet, cit; for a two-letter
        // word y = 3 still has slots 3 to 5 filled.
        while (y > 0 && fakestr[y + 2] == string.Empty)
        {
            y--;
        }
        for (i = y; i <= 9; i++)
        {
            for (j = 0; j < x; j++) // 前面是已選上者
            {
                tmpst = string.Empty;
                // tmpst is rebuilt for each earlier pick and compared with it, phrases in their
                // full rebuilt form, since selectedfakestr holds full phrases.
                if (!xxflag)
                {
                    tmpst = fakestr[i];
                }
                else
                {
                    tmpst = addPrePost(fakestr[i]);
                }
                // On a match the index moves to the next candidate; at the last slot, fakestr[9]
                // is overwritten with a fixed word instead.
                if (tmpst == selectedfakestr[j])
                {
                    // 相同的挑到重複, 僅只應該是最後的index (9)是罕見情形
                    if (i < 9)
                    {
                        i++;
                    }
                    else
                    {
                        fakestr[9] = "computer"; // 替換上任意字
                    }
                }
            }
            // A single word is taken as it is; for a phrase, addPrePost puts the fake back in the
            // longest word's place.
            if (!xxflag)
            {
                selectedfakestr[x] = fakestr[i];
            }
            else
            {
                selectedfakestr[x] = addPrePost(fakestr[i]);
            }
            x++;
            // Three fakes fill the three options that do not show the real spelling.
            if (x >= 3)
            {
                break;
            }
        }
    }// genfakewords

    // 找出最長的字
    public string getLongestWord(string phrase)
    {
        string longest = string.Empty;
        whichrnt = -1;
        // maxw starts at 0, so a phrase made only of spaces leaves longest empty and whichrnt at
        // -1.
        int maxw = 0;
        // 分離字元劃分
        rntstr = phrase.Split(' ');
        // The strict greater-than keeps the first of equal-length words, so "good luck" gives
        // "good" and whichrnt 0; empty pieces from repeated spaces have length 0 and are never
        // picked.
        for (int i = 0; i < rntstr.Length; i++) // bingo 挑到最長英文字
        {
            // 若新字串長度大於原來長度時v, 則以新字串是為最長 bob,goodbye==>goodbye
            if (rntstr[i].Length > maxw)
            {
                longest = rntstr[i];
                maxw = longest.Length;
                if (i >= 0) { whichrnt = i; } // save index successful
            }
        }
        return (longest);
    }// getLongestWord

    /// <summary>
    /// Rebuilds the phrase using fake in place of the longest word. The other words already end in
    /// the space added by genfakewords, which is why only fake gets a space added here.
    /// </summary>
    private string addPrePost(string fake)
    {
        string tmpw = string.Empty;
        // e.g. rntstr {"good ", "luck"}, whichrnt 0 and fake "kood" give "kood luck".
        for (int i = 0; i < rntstr.Length; i++)
        {
            if (i == whichrnt)
            {
                tmpw = tmpw + fake + " ";
            }
            else
            {
                tmpw = tmpw + rntstr[i];
            }
        }
        return tmpw;
    }// addPrePost
}
