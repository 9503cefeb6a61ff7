/*
 * Builds every object of the scene with Obj, gives each its components with Add, and fills their
 * fields by name through Set, private ones included. The AllGameArrays wiring comes last, once
 * every manager it names exists. Build calls no Awake, Start or Update. The scripts wake on the
 * host's next RunFrame, and only those under active objects, so a panel made inactive keeps its
 * scripts asleep until something shows it. Object names matter, since the host finds objects by
 * name for click and select.
 */
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's one scene in code, as Unity would load it: the objects, their components, and the
/// fields that the scene sets (private [SerializeField] ones too). Objects only, no art.
/// </summary>
public static class Scene
{
    public static AllGameArrays Build()
    {
        // Clears the objects, coroutines, wake and start records and player prefs of any earlier
        // build, so a second Build starts from nothing.
        EngineLoop.Reset();
        GameObject managers = Obj("AllGameArrays");
        AllGameArrays all = Add<AllGameArrays>(managers);

        // The menu.
        GameObject background = Obj("BackgroundCanvas", null, false);
        GameObject modeSetup = Obj("ModeSetupScreen");
        GameObject modeButtons = Obj("ModeButtonsObject", modeSetup);
        GameObject quickButtons = Obj("QuickButtonsObject", modeSetup, false);
        GameObject optionButtons = Obj("OptionButtonsObject", modeSetup, false);
        GameObject challenge = AnimatedPanel("ChallengeScreen");
        GameObject tutorial = AnimatedPanel("TutorialScreen");
        GameObject quality = AnimatedPanel("QualPanel");
        GameObject credits = AnimatedPanel("CredPanel");
        // The credits text sits under the inactive credits panel, so its SetCreditsText wakes only
        // once that panel is shown.
        Add<SetCreditsText>(Label("CreditsText", credits).gameObject);
        GameObject quit = Obj("QuitPanel", null, false);
        GameObject pause = Obj("PauseScreen", null, false);
        Opener("QuickPlayButton", modeButtons, quickButtons);
        Opener("OptionModesButton", modeButtons, optionButtons);
        Opener("ChallengeButton", modeButtons, challenge);
        Opener("TutorialButton", null, tutorial);
        Opener("QualButton", null, quality);
        Opener("CredButton", null, credits);
        Add<GetVersion>(Label("Version", null).gameObject);

        // Two expandable menu items; the first one opens a child.
        UIObjectManager selection = Add<UIObjectManager>(Obj("UIObjectManager"));
        GameObject menuItem = Obj("MenuItemA");
        GameObject subMenu = Obj("SubMenu", menuItem, false);
        // The field pairs follow the object. selectionMan gets the shared UIObjectManager and
        // childObject gets the hidden SubMenu. MenuItemB below is given no childObject, so that
        // field stays unset.
        Add<HideOnDeselect>(menuItem, "selectionMan", selection, "childObject", subMenu);
        Add<ShowCanvas>(menuItem, "openPanel", subMenu);
        Add<HideOnDeselect>(Obj("MenuItemB"), "selectionMan", selection);

        // Play Games.
        GameObject playGames = Obj("PlayGames");
        Add<MainMenuEvents>(playGames, "signInButtonText", Label("SignInButtonText", playGames, "Sign in"),
            "authStatus", Label("AuthStatus", playGames), "logText", Label("LogText", playGames));

        // The game screen.
        GameObject gameScreen = Obj("GameScreen", null, false);
        GameObject playButton = Opener("PlayButton", null, gameScreen);
        Animator startAnimator = Add<Animator>(Obj("StartAnimator", gameScreen, false));
        GameObject scoreObject = Obj("ScoreObject", gameScreen);
        Label("ScoreText", scoreObject, "Score: 0");
        Image timerImage = Add<Image>(Obj("TimerImage", gameScreen));
        Text timerText = Label("TimerText", gameScreen, "60 s");
        GameObject panel = Obj("GameScreenPanel", gameScreen, false);
        GameObject options = Obj("OptionsObject", panel);
        GameObject bonusBg = Obj("BonusBg", panel);
        Add<Animator>(bonusBg);
        Add<DisableOnEndAnim>(bonusBg);
        Text scoreLabel = Label("ScoreLabel", panel);
        Add<Animator>(scoreLabel.gameObject);
        Add<SelftDestroyableScore>(scoreLabel.gameObject);
        // Each Boxed text lies under its own box object, and the four option labels are children
        // of OptionsObject.
        SubmitAnswer submitAnswer = Add<SubmitAnswer>(panel, "allGameArrays", all,
            "quickPlayObject", Obj("QuickPlayObject", panel), "optionsObject", options,
            "fillResultObject", Obj("FillResultObject", panel), "bonusBg", bonusBg, "scoreLabel", scoreLabel.gameObject,
            "num1Text", Boxed("Num1Text", panel), "signText", Boxed("SignText", panel), "num2Text", Boxed("Num2Text", panel),
            "resultText", Boxed("ResultText", panel), "quesText", Boxed("QuesText", panel),
            "optionTexts", new[] { Label("Option0", options), Label("Option1", options), Label("Option2", options), Label("Option3", options) });

        // The end of a round.
        GameObject failed = Obj("LevelFailedCanvas", gameScreen, false);
        Add<Animator>(failed);
        GameObject completed = Obj("LevelCompCanvas", gameScreen, false);
        GameObject[] stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Obj("Star" + i, gameScreen, false);
            Add<Animator>(stars[i]);
        }
        GameManager gameManager = Add<GameManager>(Obj("GameManager"), "allGameArrays", all, "levelStars", stars,
            "startAnim", startAnimator, "timerImage", timerImage, "timerText", timerText,
            "gameOverModeText", Label("GameOverModeText", failed), "gameOverScoreText", Label("GameOverScoreText", failed),
            "gameOverHighest", Label("GameOverHighest", failed), "gameOverSummary", Label("GameOverSummary", failed),
            "levelFailedCanvas", failed, "levelCompCanvas", completed, "winnerText", Label("WinnerText", completed));

        ScoreManager scoreManager = Add<ScoreManager>(Obj("ScoreManager"), "allGameArrays", all);
        UIManager uiManager = Add<UIManager>(Obj("UIManager"), "GameScreen", gameScreen, "GameScreenPanel", panel,
            "ModeSetupScreen", modeSetup, "ModeButtonsObject", modeButtons, "QuickButtonsObject", quickButtons,
            "OptionButtonsObject", optionButtons);
        Add<MainMenu>(Obj("MainMenu"), "allGameArrays", all, "backgCanvas", background, "playButton", playButton,
            "pauseScreen", pause, "qualPanel", quality, "credPanel", credits, "quitPanel", quit,
            "tutorialScreen", tutorial, "challengeScreen", challenge);
        // This Set needs every component it names, so it comes after all of them are made. It
        // returns the filled AllGameArrays, which becomes Host.game.
        return Set(all, "StartAnimator", startAnimator, "submitAnswer", submitAnswer, "uiManager", uiManager,
            "scoreManager", scoreManager, "scoreObject", scoreObject, "gameManager", gameManager);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        // Without a parent the object is a root, which Host's show lists. SetActive sets only the
        // object's own flag, so a child of an inactive object stays hidden whatever its own flag
        // says.
        gameObject.transform.SetParent(parent ? parent.transform : null);
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        return Set(gameObject.AddComponent<T>(), fields);
    }

    // Sets each named field to the value that follows it.
    static T Set<T>(T component, params object[] fields)
    {
        // Arguments come in name and value pairs: Set(all, "uiManager", uiManager) stores
        // uiManager in that field. Fields are looked up on T, the type given at the call, public
        // or not. A name that the type lacks makes GetField return null, and the call then throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        return Add<Text>(Obj(name, parent), "text", text);
    }

    // A text under its own box, which StartGame shows or hides.
    static Text Boxed(string name, GameObject parent)
    {
        // The box takes the text's name with Text changed to Box, so Num1Text lies under Num1Box
        // and QuesText under QuesBox.
        return Label(name, Obj(name.Replace("Text", "Box"), parent));
    }

    static GameObject AnimatedPanel(string name)
    {
        // A root panel that starts hidden. It carries the Animator whose state length
        // DisableOnEndAnim reads to time the panel's own deactivation.
        GameObject panel = Obj(name, null, false);
        Add<Animator>(panel);
        Add<DisableOnEndAnim>(panel);
        return panel;
    }

    // A button that opens, closes or toggles a panel.
    static GameObject Opener(string name, GameObject parent, GameObject panel)
    {
        GameObject button = Obj(name, parent);
        Add<ShowCanvas>(button, "openPanel", panel);
        return button;
    }
}
