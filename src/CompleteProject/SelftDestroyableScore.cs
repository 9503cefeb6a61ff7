using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    /// <summary>
    /// A floating score label that plays a "Right" or "Wrong" animation and then destroys its
    /// object.
    /// </summary>
    public class SelftDestroyableScore : MonoBehaviour
    {
        public Text scrText;
        bool funcCalled = false;
        float tim;
        Animator anim;
        void Awake()
        {
            anim = gameObject.GetComponent<Animator>();
            scrText = gameObject.GetComponent<Text>();
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (funcCalled)
            {
                tim += Time.deltaTime;
                AnimatorStateInfo animSt = anim.GetCurrentAnimatorStateInfo(0);
                // The object is removed 2 seconds after the length of the current animation state,
                // timed from the trigger.
                if (tim >= animSt.length + 2f)
                {
                    gameObject.SetActive(false);
                    funcCalled = false;
                    Destroy(gameObject);
                }
            }
        }

        public void RiseUpPlay()
        {
            bool isAc = gameObject.activeSelf;
            // Inactive objects do not run Update, so the trigger is only set when the object is
            // active and the timer can run.
            if (anim && isAc)
            {
                anim.SetTrigger("Right");

                tim = 0;
                funcCalled = true;
            }
        }

        public void DownPlay()
        {
            bool isAc = gameObject.activeSelf;
            if (anim && isAc)
            {
                anim.SetTrigger("Wrong");

                tim = 0;
                funcCalled = true;
            }
        }

        /// <summary>
        /// Stops the pending destroy; a later trigger restarts it.
        /// </summary>
        public void ResetFun()
        {
            funcCalled = false;
        }
    }
}
