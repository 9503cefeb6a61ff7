/*
 * Runs one timed round of the maths game. StartGame shows the answer panels the selected playMode
 * needs and resets the timer, the SubmitAnswer counters and the score. It then starts
 * AnimateStartFun, which waits about four seconds before it sets isStarted and asks SubmitAnswer
 * for the first numbers. While waitForNextTurn is true, Update counts down a shared 60-second pool
 * and drains the bonus timer image over bonusTime seconds; while it is false, Update pauses the
 * pool for two seconds and then re-arms the bonus background. When the pool reaches zero, GameOver
 * writes the summary, stores a higher high score through ScoreManager and shows the failed canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    public class GameManager : MonoBehaviour
    {
        public AllGameArrays allGameArrays;
        /// <summary>
        /// Filled from levelStars in Awake; every loop over it assumes exactly the indices 0 to 2.
        /// </summary>
        private Animator[] levelAnim = new Animator[3];
        public GameObject[] levelStars = new GameObject[3];
        public Animator startAnim;
        public Image timerImage;
        /// <summary>
        /// Seconds left in the round; StartGame sets it to 60, AddTime changes it, and it only
        /// falls while waitForNextTurn is true.
        /// </summary>
        float timeRemaining = 60f;
        /// <summary>
        /// Seconds the timer image takes to drain from full to empty: at 5, fillAmount drops by 0.2
        /// per second, so it empties after 5 seconds of running play.
        /// </summary>
        public float bonusTime = 5f;
        public bool isStarted = false;
        /// <summary>
        /// While true the clock and bonus drain run; while false Update counts a two-second pause
        /// and then sets it back to true.
        /// </summary>
        public bool waitForNextTurn = false;
        [SerializeField] public Text timerText;
        public Text gameOverModeText;
        public Text gameOverScoreText;
        public Text gameOverHighest;
        public Text gameOverSummary;
        public PlayMode playMode;
        public GameObject levelFailedCanvas;
        public GameObject levelCompCanvas;
        public Text winnerText;

        /// <summary>
        /// Makes the bonus background's "Gone" animation fire only once, until StartGame or
        /// GameOver clears it.
        /// </summary>
        public bool triggered = false;
        /// <summary>
        /// Shared accumulator: a half-second refresh tick while the clock runs, and the two-second
        /// pause counter while it waits.
        /// </summary>
        float tim;

        /// <summary>
        /// Adds every started frame, pauses included; GameOver shows it truncated to whole seconds.
        /// </summary>
        public float totalTimeUserPlay;

        void Awake()
        {
            // Each of the three levelStars entries must be assigned here, because GetComponent is
            // called on every entry without a null check.
            for (int i = 0; i <= 2; i++)
            {
                levelAnim[i] = levelStars[i].GetComponent<Animator>();
            }
        }

        void Start()
        {

        }

        // Use this for initialization
        public void StartGame()
        {
            // Hides any stars left from a previous round; entries that are not assigned are
            // skipped.
            for (int i = 0; i <= 2; i++)
            {
                if (levelStars[i])
                {
                    levelStars[i].SetActive(false);
                }
            }
            allGameArrays.StartAnimator.gameObject.SetActive(true);
            allGameArrays.StartAnimator.Play(0);
            // All three answer panels are switched off first and only those that playMode needs
            // are switched on again; AscDsc and Ques1min leave all three hidden.
            levelFailedCanvas.SetActive(false);
            levelCompCanvas.SetActive(false);
            allGameArrays.submitAnswer.quickPlayObject.SetActive(false);
            allGameArrays.submitAnswer.optionsObject.SetActive(false);
            allGameArrays.submitAnswer.fillResultObject.SetActive(false);

            if (playMode == PlayMode.Quickplay)
            {
                allGameArrays.submitAnswer.quickPlayObject.SetActive(true);
            }
            if (playMode == PlayMode.Options)
            {
                allGameArrays.submitAnswer.optionsObject.SetActive(true);
            }
            if (playMode == PlayMode.FillSign || playMode == PlayMode.FillNumber)
            {
                allGameArrays.submitAnswer.optionsObject.SetActive(true);
                allGameArrays.submitAnswer.fillResultObject.SetActive(true);
            }
            // These three modes show only the question text. Every other mode, Quickplay included,
            // shows the two number boxes, the sign box and the result box, and hides the question
            // text.
            if (playMode == PlayMode.SmallLarge || playMode == PlayMode.EvenOdd || playMode == PlayMode.SquareCube)
            {
                allGameArrays.submitAnswer.optionsObject.SetActive(true);
                allGameArrays.submitAnswer.fillResultObject.SetActive(false);
                allGameArrays.submitAnswer.num1Text.transform.parent.gameObject.SetActive(false);
                allGameArrays.submitAnswer.num2Text.transform.parent.gameObject.SetActive(false);
                allGameArrays.submitAnswer.signText.transform.parent.gameObject.SetActive(false);
                allGameArrays.submitAnswer.resultText.transform.parent.gameObject.SetActive(false);
                allGameArrays.submitAnswer.quesText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                allGameArrays.submitAnswer.num1Text.transform.parent.gameObject.SetActive(true);
                allGameArrays.submitAnswer.num2Text.transform.parent.gameObject.SetActive(true);
                allGameArrays.submitAnswer.signText.transform.parent.gameObject.SetActive(true);
                allGameArrays.submitAnswer.resultText.transform.parent.gameObject.SetActive(true);
                allGameArrays.submitAnswer.quesText.transform.parent.gameObject.SetActive(false);
            }

            // The game panel stays hidden until AnimateStartFun turns it on after the intro wait.
            allGameArrays.uiManager.GameScreenPanel.SetActive(false);
            allGameArrays.submitAnswer.bonusBg.SetActive(true);
            // The bonus image starts full and the pool goes back to 60 s, so a replay does not
            // inherit the last round's clock.
            timerImage.fillAmount = 1f;
            timeRemaining = 60f;
            tim = 0;
            totalTimeUserPlay = 0f;
            // These SubmitAnswer counters are what GameOver reports, so they are cleared for each
            // round.
            allGameArrays.submitAnswer.tmpCheckConsec5Right = 0;
            allGameArrays.submitAnswer.tmpCheckConsec2Wrong = 0;
            allGameArrays.submitAnswer.consec5Right = 0;
            allGameArrays.submitAnswer.consec2Wrong = 0;
            allGameArrays.submitAnswer.answerInBonussTime = 0;
            allGameArrays.submitAnswer.totalCorrect = 0;
            allGameArrays.submitAnswer.totalWrong = 0;
            triggered = false;


            // Besides writing 0, SetScore stops any score-count animation that is still running in
            // ScoreManager.
            allGameArrays.scoreManager.SetScore(0);
            // isStarted stays false until this coroutine ends, so Update does nothing during the
            // intro.
            StartCoroutine(AnimateStartFun());
        }

        /// <summary>
        /// Moves the pool by nSec seconds; a negative value can take it to zero or below, and the
        /// next Update then ends the round.
        /// </summary>
        public void AddTime(int nSec)
        {
            timeRemaining += nSec;
        }

        // Update is called once per frame
        void Update()
        {
            if (isStarted)
            {
                // GameOver clears isStarted, but the rest of this frame still runs, so this
                // frame's delta is added to totalTimeUserPlay after the summary has been written.
                if (timeRemaining <= 0f)
                {
                    GameOver();
                }
                totalTimeUserPlay += Time.deltaTime;
                if (waitForNextTurn)
                {
                    timeRemaining -= Time.deltaTime;
                    tim = tim + Time.deltaTime;
                    // The image drains at 1/bonusTime per second, independently of the 60-second
                    // pool.
                    timerImage.fillAmount = timerImage.fillAmount - (1f / bonusTime) * Time.deltaTime;
                    // The label and the empty check only update every half second, so the empty
                    // check can lag by up to 0.5 s.
                    if (tim >= 0.5f)
                    {

                        // The cast truncates, so 12.9 s left shows as "12 s".
                        timerText.text = ((int)(timeRemaining)).ToString() + " s";
                        tim = 0;
                        if (timerImage.fillAmount <= 0)
                        {
                            // While the image stays empty this passes 4 to SetCurAnsScore on every
                            // half-second tick, not only once.
                            allGameArrays.submitAnswer.SetCurAnsScore(4);
                            if (!triggered)
                            {
                                triggered = true;
                                allGameArrays.submitAnswer.bonusBg.GetComponent<Animator>().SetTrigger("Gone");
                                allGameArrays.submitAnswer.bonusBg.GetComponent<DisableOnEndAnim>().StopAnimWithoutRev();
                            }
                        }
                    }
                }
                else
                {
                    // While waiting, the pool and the bonus image are frozen; only tim advances.
                    tim += Time.deltaTime;
                    // After two seconds the countdown resumes, and the bonus background is reset,
                    // returned to unit scale and shown again.
                    if (tim >= 2)
                    {
                        tim = 0;
                        waitForNextTurn = true;
                        allGameArrays.submitAnswer.bonusBg.GetComponent<DisableOnEndAnim>().ResetFun();
                        allGameArrays.submitAnswer.bonusBg.transform.localScale = new Vector3(1f, 1f, 1f);
                        allGameArrays.submitAnswer.bonusBg.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the game-over texts, stores a new high score and shows the failed canvas.
        /// </summary>
        private void GameOver()
        {
            triggered = false;
            isStarted = false;
            // Quickplay and any mode not listed fall to the default case, which appends
            // uiManager.playType to the label.
            switch (playMode)
            {
                case PlayMode.Options:
                    gameOverModeText.text = "Options";
                    break;
                case PlayMode.FillSign:
                    gameOverModeText.text = "Fill-D-Sign";
                    break;
                case PlayMode.FillNumber:
                    gameOverModeText.text = "Fill-D-Number";
                    break;
                case PlayMode.SmallLarge:
                    gameOverModeText.text = "Smallest Largest";
                    break;
                case PlayMode.EvenOdd:
                    gameOverModeText.text = "Even Odd";
                    break;
                case PlayMode.SquareCube:
                    gameOverModeText.text = "Square Cube";
                    break;
                case PlayMode.AscDsc:
                    gameOverModeText.text = "Ascending Descending";
                    break;
                case PlayMode.Ques1min:
                    gameOverModeText.text = "1 min Ques";
                    break;
                default:
                    gameOverModeText.text = "Quick Play - "+ allGameArrays.uiManager.playType.ToString();
                    break;
            }
            gameOverScoreText.text = "Score: " + allGameArrays.scoreManager.GetScore().ToString();
            // The high score is replaced only when the new score is strictly greater; an equal
            // score shows the stored value instead.
            if (allGameArrays.scoreManager.GetScore() > allGameArrays.scoreManager.GetHighScore())
            {
                gameOverHighest.text = "New Highest!";
                allGameArrays.scoreManager.SetHighScore(allGameArrays.scoreManager.GetScore());
            }
            else
            {
                gameOverHighest.text = "High Score: " + allGameArrays.scoreManager.GetHighScore().ToString();
            }
            gameOverSummary.text = "Total correct: " + allGameArrays.submitAnswer.totalCorrect.ToString()
                + "\nTotal wrong: " + allGameArrays.submitAnswer.totalWrong.ToString()
                + "\nPlaying time: " + ((int)(totalTimeUserPlay)).ToString() + " sec"
                + "\nConsecutive 5 Right: " + allGameArrays.submitAnswer.consec5Right.ToString() + " times"
                + "\nConsecutive 2 Wrong: " + allGameArrays.submitAnswer.consec2Wrong.ToString() + " times"
                + "\nAnswer in bonus time: " + allGameArrays.submitAnswer.answerInBonussTime.ToString() + " times";
            // The pool is left at zero; only StartGame restores it.
            timeRemaining = 0;

            // The failed canvas must have an Animator for the "GameOver" trigger.
            levelFailedCanvas.SetActive(true);
            levelFailedCanvas.GetComponent<Animator>().SetTrigger("GameOver");

        }

        public PlayMode GetPlayMode()
        {
            return playMode;
        }

        /// <summary>
        /// This setter and the ones below only record the mode; StartGame and GameOver read it.
        /// </summary>
        public void SetQuickMode()
        {
            playMode = PlayMode.Quickplay;
        }

        public void SetOptionsMode()
        {
            playMode = PlayMode.Options;
        }

        public void SetSignMode()
        {
            playMode = PlayMode.FillSign;
        }

        public void SetNumberMode()
        {
            playMode = PlayMode.FillNumber;
        }
        public void SetSmallLargeMode()
        {
            playMode = PlayMode.SmallLarge;
        }
        public void SetEvenOddMode()
        {
            playMode = PlayMode.EvenOdd;
        }
        public void SetSquareCubeMode()
        {
            playMode = PlayMode.SquareCube;
        }
        public void SetAscDscMode()
        {
            playMode = PlayMode.AscDsc;
        }
        public void SetQues1minMode()
        {
            playMode = PlayMode.Ques1min;
        }

        private IEnumerator AnimateLevelFun()
        {
            if (levelAnim.Length > 0 && levelStars.Length > 0)
            {
                // Reveals the stars in order, 1.1 s apart, and clears the previous star's Animate
                // flag so that only the newest one animates.
                for (int i = 0; i <= 2; i++)
                {
                    // Fetches the Animator lazily if Awake did not cache it.
                    if (!levelAnim[i])
                    {
                        levelAnim[i] = levelStars[i].GetComponent<Animator>();
                    }
                    if (levelStars[i])
                    {
                        levelStars[i].SetActive(true);
                        if (i != 0)
                        {
                            levelAnim[i - 1].SetBool("Animate", false);
                        }
                        levelAnim[i].SetBool("Animate", true);
                        yield return new WaitForSeconds(1.1f);
                    }
                    levelAnim[2].SetBool("Animate", false);
                }
            }
        }
        /// <summary>
        /// Four one-second waits give about a four-second intro; WaitForSeconds uses scaled time,
        /// so pausing with timeScale 0 stretches it.
        /// </summary>
        private IEnumerator AnimateStartFun()
        {
            for (int i = 0; i < 4; i++)
            {
                
                yield return new WaitForSeconds(1f);
            }
            allGameArrays.uiManager.GameScreenPanel.SetActive(true);
            // waitForNextTurn starts as true, so the first question's clock runs at once without
            // the two-second pause.
            isStarted = true;
            waitForNextTurn = true;
            // GameScreenPanel must carry the SubmitAnswer component that supplies the first
            // question.
            allGameArrays.uiManager.GameScreenPanel.GetComponent<SubmitAnswer>().NewNums();
        }
    }
}
