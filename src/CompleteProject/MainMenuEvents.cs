/*
 * Connects the menu to Google Play Games. Start builds a default client configuration, enables the
 * plugin's debug logging, initializes and activates the platform, and then tries a silent sign-in.
 * SignInCallback sets the button and status texts for either outcome. SignIn signs in
 * interactively when the user is not authenticated and otherwise signs out. ShowAchievements opens
 * the achievements screen only for a signed-in user. Each step also appends a short marker to
 * logText and the console, so the progress of startup can be followed on screen.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

namespace CompleteProject
{
    public class MainMenuEvents : MonoBehaviour
    {
        [SerializeField]
        Text signInButtonText;
        [SerializeField]
        Text authStatus;

        [SerializeField]
        private Text logText;

        public MainMenuEvents()
        {

        }
        public void Start()
        {
            Debug.Log("11111");
            logText.text += "11111";
            // No options are set; the configuration must go to InitializeInstance before Activate,
            // which makes PlayGamesPlatform the Social.Active implementation used by
            // Social.localUser below.
            PlayGamesClientConfiguration config = new
            PlayGamesClientConfiguration.Builder()
                    .Build();
            Debug.Log("22222");
            logText.text += "22222";
            PlayGamesPlatform.DebugLogEnabled = true;
            Debug.Log("333333");
            logText.text += "3333333";
            PlayGamesPlatform.InitializeInstance(config);
            Debug.Log("44444");
            logText.text += "4444444444";
            PlayGamesPlatform.Activate();
            Debug.Log("555555");
            logText.text += "5555555";

            // Authenticate silently and register a SignInCallback
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);
            // Authenticate reports through its callback, so this marker can appear before
            // SignInCallback runs.
            Debug.Log("6666666666");
            logText.text += "6666666";
        }

        /// <summary>
        /// A false result covers a failed interactive sign-in as well as a silent attempt that
        /// could not complete.
        /// </summary>
        public void SignInCallback(bool success)
        {
            if (success)
            {
                Debug.Log("Signed in!");
                logText.text += "signed in";
                // Change sign-in button text
                signInButtonText.text = "Sign out";

                // Show the user's name
                authStatus.text = "Signed in as: " + Social.localUser.userName;
                // The user name comes from Social.localUser, which the activated platform
                // supplies.
                logText.text += "nm " + Social.localUser.userName;
            }
            else
            {
                Debug.Log("Sign-in failed...");
                logText.text += "failed";
                // Show failure message
                signInButtonText.text = "Sign in";
                authStatus.text = "Sign-in failed";
            }
        }


        public void SignIn()
        {
            // This text is temporary: SignInCallback or the sign-out branch overwrites it.
            signInButtonText.text = "Sign1 In";
            Debug.Log("sssssssssssss");
            logText.text += "sssssssss";
            // check if the users is not signed in yet
            if (!PlayGamesPlatform.Instance.localUser.authenticated)
            {
                Debug.Log("cccccccccccc");
                logText.text += "ccccccccccc";
                // Sign in with Play Game Services, showing the consent dialog
                // by setting the second parameter to isSilent=false.
                PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
            }
            else
            {
                Debug.Log("mmmmmmmmmmm");
                logText.text += "mmmmmmmmmmm";
                // Sign out of play games
                PlayGamesPlatform.Instance.SignOut();

                // Reset UI
                signInButtonText.text = "Sign In";
                // After sign-out, the status line is cleared rather than set to a failure message.
                authStatus.text = "";
            }
            Debug.Log("llllllllllll");
            logText.text += "llllllllll";
        }

        public void ShowAchievements()
        {
            logText.text += "aaaaaaacccccccccc";
            // The achievements screen opens only for an authenticated user; otherwise only a log
            // line is written.
            if (PlayGamesPlatform.Instance.localUser.authenticated)
            {
               
                logText.text += "gjfnyuimy";
                PlayGamesPlatform.Instance.ShowAchievementsUI();
                logText.text += "qweqwqwrew";
            }
            else
            {
                logText.text += "not logg";
                Debug.Log("Cannot show Achievements, not logged in");
            }
        }
    }
}
