/*
 * A floating score label that plays a "Right" or "Wrong" animator trigger and then removes itself.
 * After RiseUpPlay or DownPlay, Update adds up time until it passes the current animator state's
 * length plus two seconds, then deactivates and destroys the object. ResetFun cancels a pending
 * removal.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    public class SelftDestroyableScore : MonoBehaviour
    {
        public Text scrText;
        bool destroyPending = false;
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
            if (destroyPending)
            {
                tim += Time.deltaTime;
                // The state length is read again each frame, so a transition moves the deadline;
                // with a 1 s clip the object goes after about 3 s.
                if (tim >= anim.GetCurrentAnimatorStateInfo(0).length + 2f)
                {
                    gameObject.SetActive(false);
                    destroyPending = false;
                    Destroy(gameObject);
                }
            }
        }

        public void RiseUpPlay()
        {
            // The call is ignored without an Animator or while the object is inactive, so no
            // removal is scheduled.
            if (anim && gameObject.activeSelf)
            {
                anim.SetTrigger("Right");

                tim = 0;
                destroyPending = true;
            }
        }

        public void DownPlay()
        {
            if (anim && gameObject.activeSelf)
            {
                anim.SetTrigger("Wrong");

                tim = 0;
                destroyPending = true;
            }
        }

        public void ResetFun()
        {
            destroyPending = false;
        }
    }
}
