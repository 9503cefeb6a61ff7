using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// The operation of a quick-play round.
    /// </summary>
    public enum PlayType
    {
        Addition,
        Subtraction,
        Multiplication,
        Division
    }

    /// <summary>
    /// Holds the menu and game screens, and the quick-play operation that the player picked.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public GameObject GameScreen;
        public GameObject GameScreenPanel;
        public GameObject ModeSetupScreen;
        public GameObject ModeButtonsObject;
        public GameObject QuickButtonsObject;
        public GameObject OptionButtonsObject;
        public PlayType playType;

        // Called by a quick-play button with the operation's number.
        public void SetPlayType(int type)
        {
            playType = (PlayType)type;
        }
    }
}
