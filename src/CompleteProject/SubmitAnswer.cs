/*
 * Runs the question loop of a round. NewNums picks an operation (the player's in quick play, a
 * random one otherwise) and builds a question for the current PlayMode into the sum texts, the
 * question text or the four option texts. It stores the expected answer as text. Submit and
 * SubmitOption both end in Check, which ignores answers outside a started round and compares the
 * answer with that text. Check then updates the run counters, score and time through ScoreManager
 * and GameManager, spawns a floating score label, refills the bonus bar and at once poses the next
 * question. The class needs allGameArrays wired to gameManager, uiManager and scoreManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    /// <summary>
    /// Poses the round's questions for the current mode and takes the answers, typed through Submit or
    /// picked through SubmitOption; each answer is scored, timed and counted for the summary.
    /// </summary>
    public class SubmitAnswer : MonoBehaviour
    {
        public AllGameArrays allGameArrays;
        public GameObject quickPlayObject;
        public GameObject optionsObject;
        public GameObject fillResultObject;
        public GameObject bonusBg;
        // Copied for each answer as the floating "+N" or "-2" label.
        public GameObject scoreLabel;
        public Text num1Text;
        public Text num2Text;
        public Text signText;
        public Text resultText;
        public Text quesText;
        public Text[] optionTexts = new Text[4];

        // The current runs of right and wrong answers, and how many runs of 5 right and 2 wrong there were.
        public int tmpCheckConsec5Right;
        public int tmpCheckConsec2Wrong;
        public int consec5Right;
        public int consec2Wrong;
        /// <summary>
        /// Counts right answers given while the bonus bar still had fill left.
        /// </summary>
        public int answerInBonussTime;
        public int totalCorrect;
        public int totalWrong;

        static readonly string[] signs = { "+", "-", "x", "/" };
        static readonly System.Random random = new System.Random();
        // 5 while the bonus bar lasts; GameManager lowers it to 4 once the bar is empty.
        int curAnsScore = 5;
        /// <summary>
        /// Holds the expected answer as text, set by NewNums and compared in Check.
        /// </summary>
        string rightAnswer;

        public void SetCurAnsScore(int score)
        {
            curAnsScore = score;
        }

        public void NewNums()
        {
            // Every new question starts back at the full score.
            curAnsScore = 5;
            PlayMode mode = allGameArrays.gameManager.GetPlayMode();
            // An index into signs. In quick play it is the PlayType number, and the order
            // Addition, Subtraction, Multiplication, Division matches "+", "-", "x", "/".
            int op = mode == PlayMode.Quickplay ? (int)allGameArrays.uiManager.playType : random.Next(signs.Length);
            (int a, int b, int r) = Sum(op);
            switch (mode)
            {
                case PlayMode.Options:
                    ShowSum(a, signs[op], b, "?");
                    Ask(r, Near(r));
                    break;
                case PlayMode.FillSign:
                    // Asked again until only one sign fits, as with 2 + 2 and 2 x 2.
                    while (Enumerable.Range(0, signs.Length).Count(s => Holds(a, s, b, r)) > 1)
                    {
                        (a, b, r) = Sum(op);
                    }
                    ShowSum(a, "?", b, r);
                    // The other three signs are the wrong options, so the four option texts hold
                    // all four signs.
                    Ask(signs[op], signs.Where(s => s != signs[op]));
                    break;
                case PlayMode.FillNumber:
                    ShowSum(a, signs[op], "?", r);
                    Ask(b, Near(b));
                    break;
                case PlayMode.SmallLarge:
                    List<int> numbers = Distinct(4, () => random.Next(1, 100));
                    bool smallest = random.Next(2) == 0;
                    quesText.text = smallest ? "Find the smallest number" : "Find the largest number";
                    int pick = smallest ? numbers.Min() : numbers.Max();
                    Ask(pick, numbers.Where(n => n != pick));
                    break;
                case PlayMode.EvenOdd:
                    int odd = random.Next(2);
                    quesText.text = odd == 0 ? "Find the even number" : "Find the odd number";
                    // The right number has the asked parity and the three wrong ones the other, so
                    // none can equal it. With odd = 1, 2 * 7 + 1 = 15 could be right while the
                    // wrong ones are even numbers from 2 to 98.
                    Ask(2 * random.Next(1, 50) + odd, Distinct(3, () => 2 * random.Next(1, 50) + 1 - odd));
                    break;
                case PlayMode.SquareCube:
                    bool square = random.Next(2) == 0;
                    // The upper bound is exclusive, so squares cover 2 to 15 and cubes 2 to 10: at
                    // most 225 or 1000.
                    int n = random.Next(2, square ? 16 : 11);
                    quesText.text = (square ? "Square of " : "Cube of ") + n + " = ?";
                    int power = square ? n * n : n * n * n;
                    Ask(power, Near(power));
                    break;
                case PlayMode.AscDsc:
                    List<int> three = Distinct(3, () => random.Next(1, 100));
                    bool ascending = random.Next(2) == 0;
                    // The three numbers fill the sum's slots, with < or > between the first two.
                    // The typed answer is the three numbers sorted and joined with spaces: 42, 7
                    // and 63 in ascending order give "7 42 63".
                    ShowSum(three[0], ascending ? "<" : ">", three[1], three[2]);
                    rightAnswer = string.Join(" ", ascending ? three.OrderBy(x => x) : three.OrderByDescending(x => x));
                    break;
                default:
                    // Quickplay and Ques1min: the result is typed.
                    ShowSum(a, signs[op], b, "?");
                    rightAnswer = r.ToString();
                    break;
            }
        }

        // A typed answer; for Ascending/Descending the three numbers separated by spaces.
        public void Submit(string answer)
        {
            // A blank answer is dropped without penalty.
            if (answer.Trim().Length > 0)
            {
                Check(answer);
            }
        }

        // An option button answers with its option's text.
        public void SubmitOption(int index)
        {
            Check(optionTexts[index].text);
        }

        void Check(string answer)
        {
            GameManager gameManager = allGameArrays.gameManager;
            // Answers outside a started round change nothing, not even the question.
            if (!gameManager.isStarted)
            {
                return;
            }
            // Runs of spaces collapse and the ends are dropped, so "7  42 63 " equals "7 42 63".
            // The match is an exact text match with no number parsing, so "07" counts as wrong.
            bool right = string.Join(" ", answer.Split(' ', StringSplitOptions.RemoveEmptyEntries)) == rightAnswer;
            if (right)
            {
                totalCorrect++;
                tmpCheckConsec2Wrong = 0;
                // Each fifth answer of an unbroken right run counts once: twelve right answers in
                // a row add 2.
                if (++tmpCheckConsec5Right % 5 == 0)
                {
                    consec5Right++;
                }
                if (gameManager.timerImage.fillAmount > 0)
                {
                    answerInBonussTime++;
                }
            }
            else
            {
                totalWrong++;
                tmpCheckConsec5Right = 0;
                // Likewise, each second wrong answer in a row counts once: five wrong answers in a
                // row add 2.
                if (++tmpCheckConsec2Wrong % 2 == 0)
                {
                    consec2Wrong++;
                }
            }
            int score = right ? curAnsScore : -2;
            allGameArrays.scoreManager.IncScore(score);
            gameManager.AddTime(right ? 2 : -2);

            // A copy of the template label, placed under the same parent. The template itself
            // stays for the next answer.
            SelftDestroyableScore label = Instantiate(scoreLabel, scoreLabel.transform.parent).GetComponent<SelftDestroyableScore>();
            // A negative score already carries its minus, so only right answers get a "+": "+5" or
            // "-2".
            label.scrText.text = (right ? "+" : "") + score;
            if (right)
            {
                label.RiseUpPlay();
            }
            else
            {
                label.DownPlay();
            }

            // The turn ends: GameManager pauses 2 s before the fresh bonus bar drains.
            gameManager.waitForNextTurn = false;
            gameManager.timerImage.fillAmount = 1f;
            gameManager.triggered = false;
            NewNums();
        }

        // Small whole numbers: division exact, subtraction never below 0.
        static (int, int, int) Sum(int op)
        {
            int a = random.Next(1, 13);
            int b = random.Next(1, 13);
            switch (op)
            {
                case 0:
                    a = random.Next(1, 51);
                    b = random.Next(1, 51);
                    return (a, b, a + b);
                case 1:
                    a = random.Next(1, 51);
                    // b ranges from 0 to a, so the difference is never below 0: a = 7 and b = 7
                    // give 0.
                    b = random.Next(0, a + 1);
                    return (a, b, a - b);
                case 2:
                    return (a, b, a * b);
                default:
                    // Division is shown as a*b / b = a, so it is always exact: a = 3 and b = 4
                    // give 12 / 4 = 3.
                    return (a * b, b, a);
            }
        }

        static bool Holds(int a, int op, int b, int r)
        {
            switch (op)
            {
                case 0: return a + b == r;
                case 1: return a - b == r;
                case 2: return a * b == r;
                // Multiplies back instead of dividing, so a remainder cannot pass: 13 / 4 = 3
                // fails because 4 * 3 is 12.
                default: return b != 0 && a == b * r;
            }
        }

        void ShowSum(object num1, string sign, object num2, object result)
        {
            num1Text.text = num1.ToString();
            signText.text = sign;
            num2Text.text = num2.ToString();
            resultText.text = result.ToString();
        }

        // Puts the right answer among the wrong ones, in a random place.
        void Ask<T>(T right, IEnumerable<T> wrong)
        {
            rightAnswer = right.ToString();
            // Shuffles by sorting on random keys. Every caller passes three wrong values, so there
            // are exactly four, one for each text.
            List<T> options = wrong.Append(right).OrderBy(o => random.Next()).ToList();
            for (int i = 0; i < optionTexts.Length; i++)
            {
                optionTexts[i].text = options[i].ToString();
            }
        }

        // Three other whole numbers close to right, none below 0.
        static List<int> Near(int right)
        {
            // Draws from right - 5 to right + 5, floored at 0, and leaves out right. Even right =
            // 0 leaves 1 to 5, which is enough for three distinct values.
            return Distinct(3, () => random.Next(Math.Max(0, right - 5), right + 6), right);
        }

        static List<int> Distinct(int count, Func<int> pick, int except = -1)
        {
            // Draws until count distinct values are found. The default except of -1 excludes
            // nothing, since every pick here is at least 0.
            HashSet<int> found = new HashSet<int>();
            while (found.Count < count)
            {
                int n = pick();
                if (n != except)
                {
                    found.Add(n);
                }
            }
            return found.ToList();
        }
    }
}
