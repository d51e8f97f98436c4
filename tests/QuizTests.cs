/*
 * Drives the quiz through Program's own entry points. Each test resets the shared static state,
 * opens a scene with Program.Open and feeds it command lines with Program.Do. It then checks the
 * printed screen text, the pubvar counters in oxs and the per-item records in mypick. A test can
 * give its own short word list so the item count is known; otherwise mydic is left null for
 * LoadData to fill from the words table.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The quiz state is static, as in the program: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The quiz through the start's own path: a scene opened as the start opens it, then its commands.
/// </summary>
public class QuizTests
{
    static string Open(string scene, params string[] words)
    {
        // The statics keep whatever an earlier test left, so mode and dialog flags are reset
        // before each scene opens.
        pubvar.xmode = 1;
        pubvar.MyYNdiag = false;
        pubvar.MyYesBtn = false;
        pubvar.mydic = null;
        if (words.Length > 0)
            pubvar.mydic = new pubvar.worddic { engword = words, chnword = words.Select(w => "中" + w).ToArray(), fn = words.Select(w => "apple").ToArray() };
        Assert.True(Program.Open(scene));
        // Returns the text of the first Repaint after Awake and Start.
        return Program.Show();
    }

    /// <summary>
    /// myoptions[0] indexes the word list, so this is the current item's English word.
    /// </summary>
    static string Asked { get { return pubvar.mydic.engword[pubvar.myoptions[0]]; } }
    static string Sound(int option) { return "sound: " + pubvar.mydic.fn[pubvar.myoptions[option]]; }

    static int RightOption()
    {
        // GenItems puts the asked index in exactly one of slots 1-4. For myoptions {7, 3, 7, 12,
        // 0, 2} this returns 2.
        return Enumerable.Range(1, 4).First(i => pubvar.myoptions[i] == pubvar.myoptions[0]);
    }

    /// <summary>
    /// Maps option 1 to y 310 and option 4 to y 445, 45 apart.
    /// </summary>
    static string ClickOption(int option) { return Program.Do("click 100 " + (310 + 45 * (option - 1))); }

    // The recordings' sources on the screen: one while a recording plays, none once all have ended.
    static AudioSource[] Sources { get { return Program.scene.GetComponent<MonoBehaviour>().GetComponents<AudioSource>(); } }

    [Fact]
    public void Test1_ScoresTypedAnswers()
    {
        Open("t1Scene");
        string answer = Asked;
        // Typing two letters shows 2 of the word's length; the next assert expects ctrl with a key
        // to empty the field.
        Assert.Contains("Letters typed: (2/" + answer.Length + ")", Program.Do("type " + answer.Substring(0, 2)));
        Assert.Contains("Letters typed: (0/", Program.Do("key Alpha1 ctrl"));
        Program.Do("type " + answer);
        Program.Do("key Return");
        Assert.Equal(1, pubvar.oxs[0, 1]);
        // Item 1 of test 1 goes in slot (1-1)*10+1 = 1; in test 2 the items use slots 11 and 12.
        Assert.True(pubvar.mypick.rightwrong[1]);
        Assert.Equal(answer, pubvar.mypick.youranswer[1]);
        // The extra letter makes the answer wrong.
        Program.Do("type " + Asked + "x");
        Program.Do("key Return");
        Assert.Equal(1, pubvar.oxs[1, 1]);
        // An empty Return moves on to item 3 without adding to either count.
        Program.Do("key Return");
        Assert.Equal(3, pubvar.xitem);
        Assert.Equal(2, pubvar.oxs[0, 1] + pubvar.oxs[1, 1]);
    }

    [Fact]
    public void Test2_ScoresKeyAndClickChoices()
    {
        Open("t2Scene");
        Program.Do("key Alpha" + RightOption());
        Assert.Equal(1, pubvar.oxs[0, 2]);
        Assert.True(pubvar.mypick.rightwrong[11]);
        // Always a different option: right 4 gives 1, right 2 gives 3.
        int wrong = RightOption() % 4 + 1;
        ClickOption(wrong);
        Assert.Equal(1, pubvar.oxs[1, 2]);
        Assert.Equal(wrong.ToString(), pubvar.mypick.youranswer[12]);
    }

    [Fact]
    public void Test3_PlaysEachItemsWordAndScoresIt()
    {
        string shown = Open("t3Scene");
        Assert.Contains(Sound(0), shown);
        shown = Program.Do("key Keypad" + RightOption());
        Assert.Equal(1, pubvar.oxs[0, 3]);
        Assert.Contains(Sound(0), shown);
        // One audio source remains while the word plays again.
        Assert.Single(Sources);
    }

    [Fact]
    public void Test4_ShowsTheSpellingAmongThreeMisspellings()
    {
        Open("t4Scene", "look after", "get up", "kitchen", "yellow");
        // Four words make exactly four items.
        for (int item = 1; item <= 4; item++)
        {
            string[] options = { pubvar.xoopt1, pubvar.xoopt2, pubvar.xoopt3, pubvar.xoopt4 };
            Assert.Equal(Asked, options[RightOption() - 1]);
            // The fakes are the options other than the right one, with padding trimmed.
            string[] fakes = options.Where((o, i) => i != RightOption() - 1).Select(o => o.Trim()).ToArray();
            // The three fakes and the real spelling are all different.
            Assert.Equal(4, fakes.Concat(new[] { Asked }).Distinct().Count());
            string[] real = Asked.Split(' ');
            foreach (string fake in fakes)
            {
                string[] changed = fake.Split(' ');
                Assert.Equal(real.Length, changed.Length);
                // A fake keeps the word count and changes only the longest word: for "look after"
                // only "after" differs.
                Assert.Equal(new[] { real.OrderByDescending(w => w.Length).First() }, real.Where((w, i) => w != changed[i]));
            }
            Program.Do("key Alpha" + RightOption());
        }
        // The fifth GenItems fails because all four words were asked, so the test ends.
        Assert.Equal(4, pubvar.oxs[0, 4]);
        Assert.True(pubvar.xEnd);
        Assert.Empty(Sources);
    }

    [Theory]
    [InlineData("t5Scene")]
    [InlineData("t6Scene")]
    public void Tests5And6_PlayFourRecordingsInTurnUntilAnswered(string scene)
    {
        string shown = Open(scene);
        MonoBehaviour screen = Program.scene.GetComponent<MonoBehaviour>();
        // These are the six styles Program.Open gave the screen's skin; style k+1 belongs to
        // option k.
        GUIStyle[] styles = ((GUISkin)screen.GetType().GetField("testGUIskin").GetValue(screen)).customStyles;
        Assert.Contains(Sound(1), shown);
        Assert.Same(pubvar.aa6, styles[2].normal.background);
        // 0.5 s is five 0.1 s frames, enough for the next recording to start.
        Assert.Contains(Sound(2), Program.Do("wait 0.5"));
        Assert.Null(styles[2].normal.background);
        Assert.Same(pubvar.aa6, styles[3].normal.background);
        shown = Program.Do("key Alpha" + RightOption());
        Assert.Contains(Sound(1), shown);
        Assert.Equal(1, pubvar.oxs[0, scene == "t5Scene" ? 5 : 6]);
        Assert.Single(Sources);
        Assert.Same(pubvar.aa6, styles[2].normal.background);
        Assert.Null(styles[3].normal.background);
        // Exactly one sound line in the next half second after the answer.
        Assert.Single(Program.Do("wait 0.5").Split('\n'), line => line.StartsWith("sound:"));
    }

    [Fact]
    public void Clock_EndsTheTestAndKeepsTheUnansweredCount()
    {
        Open("t2Scene");
        Program.Do("key Alpha" + RightOption());
        // 121 s is past test 2's 120 s limit. Unanswered is min(10, words) - 1 - 0 = 9.
        string shown = Program.Do("wait 121");
        Assert.True(pubvar.xEnd);
        Assert.Equal(9, pubvar.oxs[2, 2]);
        Assert.Contains("Unanswered: 9", shown);
        // Once the test is over, an answer is no longer counted.
        Program.Do("key Alpha" + RightOption());
        Assert.Equal(1, pubvar.oxs[0, 2] + pubvar.oxs[1, 2]);
    }

    [Fact]
    public void BottomButton_AsksThenLeadsToTheNextTest()
    {
        Open("t1Scene");
        // The bottom button opens the yes/no dialog.
        Assert.Contains(pubvar.StrTable[155], Program.Do("click 200 650"));
        // 600,580 falls in the second button (x 532-692, y 565-605), which closes the dialog.
        Assert.DoesNotContain(pubvar.StrTable[155], Program.Do("click 600 580"));
        Program.Do("click 200 650");
        // 400,580 is in the first button (x 332-492), so JmpNxtTstScn asks for t2Scene and the
        // frame's end opens it.
        Program.Do("click 400 580");
        Assert.Equal("t2Scene", Program.scene.name);
        Open("t6Scene");
        // After test 6's 180 s, CngBtnTxt shows 6 % 6 + 1 = 1. Because xEnd is set, the button
        // jumps without asking.
        Assert.Contains("Next: test 1", Program.Do("wait 181"));
        Program.Do("click 300 650");
        Assert.Equal("t1Scene", Program.scene.name);
    }

    [Fact]
    public void F10_PlaysTheAskedWordAgain()
    {
        Open("t2Scene");
        Assert.Contains(Sound(0), Program.Do("key F10"));
    }

    [Fact]
    public void Popup_ShowsTheTextBesideItsButtonUntilTheNextItem()
    {
        Open("t3Scene");
        string option2 = pubvar.xoopt2;
        // 950,360 opens option 2's popup, which LowTitle2 draws in large type at 100,150.
        Assert.Contains("label 100,150 824x400: " + option2, Program.Do("click 950 360"));
        Assert.DoesNotContain("Close", Program.Do("key Alpha1"));
    }

    [Fact]
    public void Quit_IsCancelledOnATestScreen()
    {
        Open("t4Scene");
        // Do returns null only when the quit was not cancelled.
        Assert.NotNull(Program.Do("quit"));
    }

    [Fact]
    public void ExamMode_EndsRemoteControlProgramsOnly()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // Copies of /bin/sleep run under two names; only AnyDesk is on the remote-control list.
        File.Copy("/bin/sleep", Path.Combine(dir, "AnyDesk"));
        File.Copy("/bin/sleep", Path.Combine(dir, "notebook"));
        Process remote = Process.Start(Path.Combine(dir, "AnyDesk"), "30");
        Process other = Process.Start(Path.Combine(dir, "notebook"), "30");
        pubvar.xmode = 2;
        // Opening a scene in exam mode is expected to end the listed process; xmode is set back
        // for the other tests.
        Program.Open("t1Scene");
        pubvar.xmode = 1;
        Assert.True(remote.WaitForExit(5000));
        Assert.False(other.HasExited);
        // The unlisted process is still running and is ended here by hand.
        other.Kill();
    }

    [Fact]
    public void GenItems_BuildsFourDifferentOptionsAndAsksNoWordTwice()
    {
        Open("t2Scene");
        pubvar quiz = new pubvar();
        // xitem 0 makes the next GenItems call count as item 1, which clears the asked list.
        pubvar.xitem = 0;
        int[] asked = new int[10];
        for (int item = 0; item < 10; item++)
        {
            Assert.True(quiz.GenItems(false, 5));
            Assert.Equal(4, pubvar.myoptions.Skip(1).Take(4).Distinct().Count());
            Assert.Single(pubvar.myoptions.Skip(1).Take(4), option => option == pubvar.myoptions[0]);
            Assert.Equal(5, pubvar.myoptions[5]);
            asked[item] = pubvar.myoptions[0];
        }
        Assert.Equal(10, asked.Distinct().Count());
        // Ten items is mypicknum - 1, so an eleventh is refused.
        Assert.False(quiz.GenItems(false, 5));
    }

    [Fact]
    public void GenItems_StopsWhenTheListRunsOutOrIsTooShort()
    {
        pubvar quiz = new pubvar();
        Open("t2Scene", "one", "two", "three", "four", "five");
        // Open already built item 1, so items 2-5 use the remaining four words.
        for (int item = 2; item <= 5; item++) Assert.True(quiz.GenItems(false, 2));
        // All five words have been asked, so no item is left.
        Assert.False(quiz.GenItems(false, 2));
        Open("t2Scene", "one", "two", "three");
        // A list of fewer than four words gives no item at all.
        Assert.False(quiz.GenItems(false, 2));
    }

    [Fact]
    public void Misspellings_OfACapitalKeepItUpperCase()
    {
        Open("t4Scene", "Monday", "Friday", "Sunday", "Tuesday");
        t4SceneCode screen = Program.scene.GetComponent<t4SceneCode>();
        string word = Asked;
        for (int k = 1; k <= 3; k++)
        {
            // faketable rows are letter offsets: for "Monday", row 'M'-'A' = 12. fakestr 0-2
            // change the capital, and 3-5 change the second letter.
            Assert.Equal(screen.faketable[word[0] - 'A', k].ToUpper() + word.Substring(1), screen.fakestr[k - 1]);
            Assert.Equal(word.Substring(0, 1) + screen.faketable[word[1] - 'a', k] + word.Substring(2), screen.fakestr[k + 2]);
        }
    }
}
