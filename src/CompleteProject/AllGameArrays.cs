using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// The scene's shared references, read by the other scripts.
    /// </summary>
    public class AllGameArrays : MonoBehaviour
    {
        public Animator StartAnimator;
        public SubmitAnswer submitAnswer;
        public UIManager uiManager;
        public ScoreManager scoreManager;
        public GameObject scoreObject;
        public GameManager gameManager;
    }
}
