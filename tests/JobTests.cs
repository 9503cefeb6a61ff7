/*
 * Drives the game through a scripted host, one text command at a time (click, select, key, wait),
 * and checks the widgets and answer counters it leaves behind. Helpers find objects by name in the
 * shared EngineLoop world. They answer through whichever widget is visible and work out the right
 * answer from what the question widgets show, so no test reads the game's own answer. Waits
 * advance game time, so the order of commands inside a test decides what each assertion sees.
 */
using System;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene as the start does and drives it with the start's commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own Host from this
    /// initializer.
    /// </summary>
    readonly Host host = new Host();

    SubmitAnswer Answers => host.game.submitAnswer;
    GameManager Game => host.game.gameManager;

    /// <summary>
    /// Runs the commands strictly in order; moving a wait before or after a click changes the state
    /// the next assertion reads.
    /// </summary>
    void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Do(line);
        }
    }

    /// <summary>
    /// First throws when no object has the name; with duplicate names it returns the first in world
    /// order, which is why Labels filters all matches instead.
    /// </summary>
    static GameObject Obj(string name) => EngineLoop.Objects.First(g => g.name == name);
    static string Text(string name) => Obj(name).GetComponent<Text>().text;
    /// <summary>
    /// int.Parse throws on text such as "?", so this is only used on widgets that hold a number.
    /// </summary>
    static int Num(string name) => int.Parse(Text(name));
    /// <summary>
    /// Option0 to Option3 in index order; that index is what SubmitOption is given.
    /// </summary>
    static string[] Options => Enumerable.Range(0, 4).Select(i => Text("Option" + i)).ToArray();

    void StartRound(string modeSetter) =>
        Do("click GameManager " + modeSetter, "click PlayButton OpenPanel", "click GameManager StartGame", "wait 4");

    // As the widgets let the player answer: an option button when the options show, else typed.
    void Answer(string answer) =>
        Do(Obj("OptionsObject").activeInHierarchy
            ? "click GameScreenPanel SubmitOption " + Array.IndexOf(Options, answer)
            : "click GameScreenPanel Submit " + answer);

    /// <summary>
    /// Any sign other than +, - and x is checked as division without remainder: Holds(6, "/", 3, 2)
    /// is true because 6 == 3 * 2, while Holds(7, "/", 2, 3) is false, and b = 0 never holds.
    /// </summary>
    static bool Holds(int a, string sign, int b, int r) =>
        sign == "+" ? a + b == r : sign == "-" ? a - b == r : sign == "x" ? a * b == r : b != 0 && a == b * r;

    // The right answer, read off the question as a player would.
    string Solve()
    {
        string question = Text("QuesText");
        // Sign options fail TryParse and drop out, leaving only the numeric options.
        int[] numbers = Options.Where(o => int.TryParse(o, out _)).Select(int.Parse).ToArray();
        switch (Game.GetPlayMode())
        {
            case PlayMode.FillSign:
                // Single needs exactly one fitting sign; with 2 ? 2 = 4 both + and x hold, and the
                // call throws.
                return Options.Single(sign => Holds(Num("Num1Text"), sign, Num("Num2Text"), Num("ResultText")));
            case PlayMode.FillNumber:
                return numbers.Single(n => Holds(Num("Num1Text"), Text("SignText"), n, Num("ResultText"))).ToString();
            case PlayMode.SmallLarge:
                return (question.Contains("smallest") ? numbers.Min() : numbers.Max()).ToString();
            case PlayMode.EvenOdd:
                return numbers.Single(n => n % 2 == (question.Contains("even") ? 0 : 1)).ToString();
            case PlayMode.SquareCube:
                // The number is the third space-separated word of the question; if that word is 4,
                // a Square question gives 16 and any other gives 64.
                int n = int.Parse(question.Split(' ')[2]);
                return (question.StartsWith("Square") ? n * n : n * n * n).ToString();
            case PlayMode.AscDsc:
                int[] three = { Num("Num1Text"), Num("Num2Text"), Num("ResultText") };
                // For the three numbers 7, 2 and 5, "<" gives "2 5 7" and any other sign gives "7
                // 5 2".
                return string.Join(" ", Text("SignText") == "<" ? three.OrderBy(x => x) : three.OrderByDescending(x => x));
            default:
                // The remaining modes show the result as "?". The answer is the one r in 0 to 199
                // that fits, so a result outside that range would throw.
                Assert.Equal("?", Text("ResultText"));
                return Enumerable.Range(0, 200).Single(r => Holds(Num("Num1Text"), Text("SignText"), Num("Num2Text"), r)).ToString();
        }
    }

    /// <summary>
    /// Every ScoreLabel in world order, including any left blank.
    /// </summary>
    string[] Labels() => EngineLoop.Objects.Where(g => g.name == "ScoreLabel").Select(g => g.GetComponent<Text>().text).ToArray();

    [Fact]
    public void QuickPlayAsksThePickedOperationAfterTheCountdown()
    {
        // Play type 2 picks multiplication, as the "x" sign checked below confirms.
        Do("click UIManager SetPlayType 2", "click GameManager SetQuickMode", "click PlayButton OpenPanel",
            "click GameManager StartGame", "wait 3.9");
        // At 3.9 s the countdown is still running; the 0.1 s after it reaches 4 s and shows the
        // round.
        Assert.False(Obj("GameScreenPanel").activeSelf);
        Do("wait 0.1");
        Assert.True(Obj("QuickPlayObject").activeInHierarchy);
        Assert.Equal("x", Text("SignText"));
        Answer(Solve());
        Assert.Equal(1, Answers.totalCorrect);
    }

    [Theory]
    [InlineData("SetOptionsMode", "OptionsObject")]
    [InlineData("SetSignMode", "FillResultObject")]
    [InlineData("SetNumberMode", "FillResultObject")]
    [InlineData("SetSmallLargeMode", "QuesText")]
    [InlineData("SetEvenOddMode", "QuesText")]
    [InlineData("SetSquareCubeMode", "QuesText")]
    [InlineData("SetAscDscMode", "SignText")]
    [InlineData("SetQues1minMode", "SignText")]
    public void EachModeTakesTheRightAnswerToItsQuestions(string modeSetter, string shown)
    {
        StartRound(modeSetter);
        Assert.True(Obj(shown).activeInHierarchy);
        Answer(Solve());
        Answer(Solve());
        Assert.Equal(2, Answers.totalCorrect);
        Assert.Equal(0, Answers.totalWrong);
    }

    [Fact]
    public void RoundTimerCountsDownIsRaisedByAnAnswerAndEndsTheRoundAtZero()
    {
        StartRound("SetQuickMode");
        Do("wait 0.7");
        // 0.7 s after the round starts, the whole-second display already reads one second down
        // from 60.
        Assert.Equal("59 s", Text("TimerText"));
        // 2 s more, and the clock stands during the 2 s pause after the answer.
        Answer(Solve());
        // Reaching 63.7 s falls inside 60 + 2 + 2 = 64 s, so the round is still on; at 64.7 s it
        // has ended.
        Do("wait 63");
        Assert.True(Game.isStarted);
        Do("wait 1");
        Assert.False(Game.isStarted);
        Assert.True(Obj("LevelFailedCanvas").activeSelf);
    }

    [Fact]
    public void BonusBarScoresFiveUntilEmptyThenFourAndItsBackgroundFadesUntilTheNextTurn()
    {
        StartRound("SetQuickMode");
        Do("wait 2");
        // Two seconds into the round the bonus bar is only partly drained.
        Assert.InRange(Game.timerImage.fillAmount, 0.55f, 0.65f);
        Answer(Solve());
        Do("wait 1.4");
        // Still inside the 2 s pause after the answer, the bar is back to full.
        Assert.Equal(1f, Game.timerImage.fillAmount);
        Do("wait 6.2");
        Assert.True(Game.timerImage.fillAmount <= 0);
        Assert.True(Obj("BonusBg").activeSelf);
        Do("wait 1.4");
        Assert.False(Obj("BonusBg").activeSelf);
        Answer(Solve());
        // Only the first answer counted as inside bonus time, because the bar was empty by the
        // second.
        Assert.Equal(1, Answers.answerInBonussTime);
        Do("wait 2.1");
        Assert.True(Obj("BonusBg").activeSelf);
        // 9 = 5 for the answer inside bonus time + 4 for the one after the bar emptied.
        Assert.Equal("Score: 9", Text("ScoreText"));
    }

    [Fact]
    public void ScoreCountsOnePointAStepAndIsSetAndReset()
    {
        // From 10 the count adds one point per step, so 0.1 s later it reads 11 on the way to 13.
        Do("click ScoreManager SetScore 10", "click ScoreManager IncScore 3", "wait 0.1");
        Assert.Equal("Score: 11", Text("ScoreText"));
        Do("wait 0.2", "click ScoreManager IncScore -2", "wait 0.1");
        Assert.Equal("Score: 12", Text("ScoreText"));
        Do("wait 0.1");
        // After the -2 the display steps down: 12, then 11.
        Assert.Equal("Score: 11", Text("ScoreText"));
        // A new count, a set or a reset replaces a count still running.
        Do("click ScoreManager IncScore 10", "wait 0.2", "click ScoreManager IncScore 1", "wait 1.5");
        // 22 = 11 + 10 + 1, so the replacing count still ends on the sum of both increments.
        Assert.Equal("Score: 22", Text("ScoreText"));
        Do("click ScoreManager IncScore 3", "click ScoreManager SetScore -5", "wait 0.5");
        // After SetScore -5 the display text ends at 0.
        Assert.Equal("Score: 0", Text("ScoreText"));
        Do("click ScoreManager SetScore 4", "click ScoreManager IncScore 3", "click ScoreManager ResetScore", "wait 0.5");
        // ResetScore zeroes the stored score as well as the text.
        Assert.Equal(0, host.game.scoreManager.GetScore());
        Assert.Equal("Score: 0", Text("ScoreText"));
    }

    [Fact]
    public void EachAnswerFloatsAScoreLabelThatRemovesItself()
    {
        StartRound("SetQuickMode");
        Answer(Solve());
        Answer("-1");
        // The blank label is present before any answer; each answer adds one showing its points.
        Assert.Equal(new[] { "", "+5", "-2" }, Labels());
        Do("wait 3.1");
        // After 3.1 s both floated labels have removed themselves and only the blank one remains.
        Assert.Equal(new[] { "" }, Labels());
    }

    [Fact]
    public void GameOverSummarisesTheRoundAndKeepsTheHighScoreForTheNext()
    {
        Do("click UIManager SetPlayType 0");
        StartRound("SetQuickMode");
        for (int i = 0; i < 5; i++)
        {
            Answer(Solve());
        }
        Answer("-1");
        Answer("-1");
        Do("wait 70");
        Assert.Equal("Quick Play - Addition", Text("GameOverModeText"));
        // 21 = 5 right × 5 − 2 wrong × 2.
        Assert.Equal("Score: 21", Text("GameOverScoreText"));
        Assert.Equal("New Highest!", Text("GameOverHighest"));
        Assert.Matches("^Total correct: 5\nTotal wrong: 2\nPlaying time: 6[78] sec\nConsecutive 5 Right: 1 times\n"
            + "Consecutive 2 Wrong: 1 times\nAnswer in bonus time: 5 times$", Text("GameOverSummary"));

        StartRound("SetOptionsMode");
        Answer(Solve());
        Do("wait 70");
        Assert.Equal("Options", Text("GameOverModeText"));
        // The second round scores less than 21, so it reports the kept high score instead of a new
        // one.
        Assert.Equal("High Score: 21", Text("GameOverHighest"));
    }

    [Fact]
    public void BackKeyClosesTheOpenPanelsInOrderThenTogglesTheQuitConfirmation()
    {
        Do("click QuickPlayButton OpenPanel", "click OptionModesButton OpenPanel", "click ChallengeButton OpenPanel",
            "click TutorialButton OpenPanel", "click QualButton OpenPanel", "click CredButton OpenPanel");
        // Each escape closes only the most recently opened panel still shown, in the order listed.
        foreach (string panel in new[] { "QuickButtonsObject", "OptionButtonsObject", "ChallengeScreen", "TutorialScreen", "QualPanel", "CredPanel" })
        {
            Assert.True(Obj(panel).activeSelf, panel);
            Do("key escape");
            Assert.False(Obj(panel).activeSelf, panel);
        }
        Do("key escape");
        Assert.True(Obj("QuitPanel").activeSelf);
        Do("key escape");
        Assert.False(Obj("QuitPanel").activeSelf);
        Obj("ModeButtonsObject").SetActive(false);
        Do("wait 0.1");
        // Hidden mode buttons come back within 0.1 s once no other panel is open.
        Assert.True(Obj("ModeButtonsObject").activeSelf);
    }

    [Fact]
    public void BackKeyInARoundPausesItAndItsClock()
    {
        StartRound("SetQuickMode");
        Do("key escape", "wait 30");
        Assert.True(Obj("PauseScreen").activeSelf);
        // Thirty paused seconds did not count: 59.5 s after resuming the round still runs, and one
        // more second ends it.
        Do("key escape", "wait 59.5");
        Assert.False(Obj("PauseScreen").activeSelf);
        Assert.True(Game.isStarted);
        Do("wait 1");
        Assert.False(Game.isStarted);
    }

    [Fact]
    public void PauseMenuResumesReturnsToTheMenuAndQuits()
    {
        StartRound("SetQuickMode");
        Do("key escape", "click MainMenu ResumeGame");
        Assert.False(Obj("PauseScreen").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Do("key escape", "click MainMenu ReturnMainMen");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Game.isStarted);
        Assert.False(Obj("GameScreen").activeSelf);
        Assert.True(Obj("ModeButtonsObject").activeInHierarchy);
        Do("click MainMenu QuitGame");
        Assert.True(EngineLoop.quitRequested);
    }

    [Fact]
    public void PanelsOpenCloseAndToggleClosingThroughTheirAnimation()
    {
        Do("click TutorialButton OpenPanel");
        Assert.True(Obj("TutorialScreen").activeSelf);
        Do("click TutorialButton ClosePanel");
        Assert.False(Obj("TutorialScreen").activeSelf);
        // The first toggle opens the panel and the second starts its closing animation; it is
        // still active at 0.5 s and gone by 1.1 s.
        Do("click QualButton TogglePanel", "click QualButton TogglePanel", "wait 0.5");
        Assert.True(Obj("QualPanel").activeSelf);
        Do("wait 0.6");
        Assert.False(Obj("QualPanel").activeSelf);
        Do("click MenuItemA TogglePanel");
        Assert.True(Obj("SubMenu").activeSelf);
        Do("click MenuItemA TogglePanel");
        Assert.False(Obj("SubMenu").activeSelf);
    }

    [Fact]
    public void SelectingAnotherItemClosesTheChildThatTheLastItemOpened()
    {
        Do("select MenuItemA", "click MenuItemA OpenPanel");
        Assert.True(Obj("SubMenu").activeSelf);
        Do("select MenuItemB");
        Assert.False(Obj("SubMenu").activeSelf);
    }

    [Fact]
    public void CreditsAndVersionAreShown()
    {
        Do("click CredButton OpenPanel", "wait 0.1");
        Assert.Contains("based on maths challenges", Text("CreditsText"));
        Assert.Equal("v1.0", Text("Version"));
    }

    [Fact]
    public void PlayGamesSignsInOnlyANamedAccountAndOpensAchievementsOnlyThen()
    {
        // With no account variable set, the sign-in at load fails.
        Assert.Equal("Sign-in failed", Text("AuthStatus"));
        Do("click PlayGames ShowAchievements");
        Assert.EndsWith("not logg", Text("LogText"));
        Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "ana");
        try
        {
            Do("click PlayGames SignIn");
            Assert.Equal("Signed in as: ana", Text("AuthStatus"));
            Do("click PlayGames ShowAchievements");
            // Once signed in, showing achievements logs a different tail from the not-signed-in
            // case.
            Assert.EndsWith("gjfnyuimyqweqwqwrew", Text("LogText"));
            // A second SignIn while signed in signs out.
            Do("click PlayGames SignIn");
            Assert.Equal("Sign In", Text("SignInButtonText"));
            Assert.False(Social.localUser.authenticated);
        }
        finally
        {
            // Cleared even when an assertion fails, so later tests start with no account.
            Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", null);
        }
    }

    [Fact]
    public void AWrongAnswerCostsTwoPointsAndTwoSeconds()
    {
        StartRound("SetQuickMode");
        Answer("-1");
        // The wrong answer takes 2 s off the clock, so the round ends before 60.6 s.
        Do("wait 60.6");
        Assert.False(Game.isStarted);
        Assert.Equal(1, Answers.totalWrong);
        Assert.Equal("Score: -2", Text("GameOverScoreText"));
    }

    [Fact]
    public void EmptyAnswersAndAnswersAfterTheRoundAreIgnored()
    {
        StartRound("SetQuickMode");
        // The empty submit counts as neither right nor wrong; after 61 s the round is over.
        Do("click GameScreenPanel Submit", "wait 61");
        Assert.False(Game.isStarted);
        Answer(Solve());
        Assert.Equal(0, Answers.totalCorrect + Answers.totalWrong);
    }

    [Fact]
    public void StreaksCountRunsOfFiveRightAndTwoWrongAndEachBreaksTheOther()
    {
        StartRound("SetQuickMode");
        Answer("-1");
        Answer(Solve());
        Answer("-1");
        // The right answer in between broke the first pair of wrongs.
        Assert.Equal(0, Answers.consec2Wrong);
        Answer("-1");
        Assert.Equal(1, Answers.consec2Wrong);
        for (int i = 0; i < 4; i++)
        {
            Answer(Solve());
        }
        Answer("-1");
        for (int i = 0; i < 10; i++)
        {
            Answer(Solve());
        }
        // The 4 rights after the wrong pair are cut off by a wrong; the 10 that follow make two
        // runs of five.
        Assert.Equal(2, Answers.consec5Right);
        // One wrong alone never completes a pair.
        Assert.Equal(1, Answers.consec2Wrong);
    }
}
