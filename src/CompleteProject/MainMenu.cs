using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CompleteProject
{
	public class MainMenu : MonoBehaviour {

        public AllGameArrays allGameArrays;

		//Background canvas
		public GameObject backgCanvas;
		public GameObject playButton;
		//Pause screen for gameplay
		public GameObject pauseScreen;
		//Panel with the gameQualities sliders
		public GameObject qualPanel;
		//Panel with the crew names
		public GameObject credPanel;
		//Panel for quit confirmation
        public GameObject quitPanel;
        // Tutorial panel
        public GameObject tutorialScreen;
        public GameObject challengeScreen;
        // Use this for initialization
        void Start () {
		}

		//Activate backgrounds and set back the time scale to 1
		void Awake () {
			// Resets the time scale when the menu loads, in case a previous scene left it changed.
			Time.timeScale = 1.0f;
           
            //Activate backgrounds
            if (backgCanvas)
		   	{
				backgCanvas.SetActive(true);
			}
		}

		// Update is called once per frame
		void Update () {
			//Back button
			if(Input.GetKeyDown("escape"))
			{
				//If at least 1 of the UI left are in foreground change it to inactive
				if(qualPanel && credPanel && quitPanel && tutorialScreen && challengeScreen 
                    && allGameArrays.uiManager.QuickButtonsObject && allGameArrays.uiManager.OptionButtonsObject)
				{
                    if (allGameArrays.uiManager.QuickButtonsObject.activeSelf)
                    {
                        allGameArrays.uiManager.QuickButtonsObject.SetActive(false);
                        allGameArrays.uiManager.ModeButtonsObject.SetActive(true);
                        return;
                    }
                    if (allGameArrays.uiManager.OptionButtonsObject.activeSelf)
                    {
                        allGameArrays.uiManager.OptionButtonsObject.SetActive(false);
                        allGameArrays.uiManager.ModeButtonsObject.SetActive(true);
                        return;
                    }
                    if (challengeScreen.activeSelf)
                    {
                        allGameArrays.uiManager.ModeButtonsObject.SetActive(true);
                        challengeScreen.SetActive(false);
                        return;
                    }
                    if (tutorialScreen.activeSelf)
                    {
                        tutorialScreen.SetActive(false);
                        return;
                    }
                    if (qualPanel.activeSelf)
                    {
                        qualPanel.SetActive(false);
                        return;
                    }
                    if (credPanel.activeSelf)
                    {
                        credPanel.SetActive(false);
                        return;
                    }
                    if (quitPanel)
					{
						if(allGameArrays.uiManager.GameScreen.activeSelf)
						{
							//If is playing in a level, pause game and gives pause screen
							pauseScreen.SetActive(!pauseScreen.activeSelf);
							Time.timeScale = pauseScreen.activeSelf ? 0f : 1f;
						}
						else
						{
							//Otherwise give quit confirmation panel
							quitPanel.SetActive(!quitPanel.activeSelf);
						}
						return;
					}
				}
			}
            // Makes sure a set of mode buttons is always showing, so the menu cannot end up with
            // none.
            if (!allGameArrays.uiManager.ModeButtonsObject.activeSelf && !allGameArrays.uiManager.QuickButtonsObject.activeSelf && !allGameArrays.uiManager.OptionButtonsObject.activeSelf)
            {
                allGameArrays.uiManager.ModeButtonsObject.SetActive(true);
            }
		}

		//Resume game to previous state
		public void ResumeGame()
		{
			pauseScreen.SetActive(false);
			Time.timeScale = 1.0f;
		}

		//Go back to main menu canvas
		public void ReturnMainMen()
		{
			// Clearing isStarted stops the GameManager timer from running behind the menu.
			pauseScreen.SetActive(false);
			Time.timeScale = 1.0f;
            allGameArrays.gameManager.isStarted = false;
            allGameArrays.uiManager.GameScreen.SetActive(false);
            allGameArrays.uiManager.GameScreenPanel.SetActive(false);
            allGameArrays.uiManager.ModeSetupScreen.SetActive(true);
            allGameArrays.uiManager.QuickButtonsObject.SetActive(false);
            allGameArrays.uiManager.OptionButtonsObject.SetActive(false);
            allGameArrays.uiManager.ModeButtonsObject.SetActive(true);
		}	

		//Quit application
		public void QuitGame()
		{
			Application.Quit();
		}
	}
}
