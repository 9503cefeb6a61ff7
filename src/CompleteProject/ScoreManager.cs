/*
 * Holds the current score and a high score persisted in PlayerPrefs under "HighScore", and keeps
 * the score label under allGameArrays.scoreObject in step. SetScore and ResetScore stop any
 * running count, clamp negatives to 0 and write the final value at once. IncScore instead starts
 * AnimateScoreFun, which steps the label from the old score to the new one, one point every 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    public class ScoreManager : MonoBehaviour
    {
        [SerializeField] AllGameArrays allGameArrays;
        private int score = 0;
        private int highScore = 0;
        private int oldScore = 0;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public int GetScore()
        {
            return score;
        }

        public int GetHighScore()
        {
            // Reread from PlayerPrefs on every call; the in-memory value is the default when the
            // key is missing, and negatives are clamped to 0.
            highScore = PlayerPrefs.GetInt("HighScore", highScore);
            if (highScore < 0)
            {
                highScore = 0;
            }
            return highScore;
        }

        public void ResetScore()
        {
            StopAllCoroutines();
            oldScore = 0;
            score = 0;

            // The label is written directly because the coroutines that would update it were just
            // stopped.
            allGameArrays.scoreObject.GetComponentInChildren<Text>().text = "Score: " + score.ToString();
        }

        public void SetScore(int scr)
        {
            StopAllCoroutines();
            oldScore = score;
            score = scr;
            if (score < 0)
            {
                score = 0;
            }

            allGameArrays.scoreObject.GetComponentInChildren<Text>().text = "Score: " + score.ToString();
        }

        public void SetHighScore(int scr)
        {
            highScore = scr;
            if (highScore < 0)
            {
                highScore = 0;
            }
            PlayerPrefs.SetInt("HighScore", highScore);
        }

        public void IncScore(int increment)
        {
            oldScore = score;
            // Unlike SetScore there is no clamp here, so a negative increment can take the score
            // below zero.
            score = score + increment;
            // A new count replaces one still running, stepping 0.1 s per point from the old score.
            StopAllCoroutines();
            StartCoroutine(AnimateScoreFun());
        }

        IEnumerator AnimateScoreFun()
        {
            if (score > oldScore)
            {
                int points = score - oldScore;
                // The count includes both ends: from 10 to 13 it shows 10, 11, 12 and 13 over
                // about 0.4 s.
                for (int i = 0; i <= points; i++)
                {
                    allGameArrays.scoreObject.GetComponentInChildren<Text>().text = "Score: " + (oldScore + i).ToString();
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                // Counts down, again including both ends: from 5 to 3 it shows 5, 4 and 3; equal
                // scores show the value once.
                for (int i = oldScore; i >= score; i--)
                {
                    allGameArrays.scoreObject.GetComponentInChildren<Text>().text = "Score: " + i.ToString();
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
    }
}
