/*
 * Opens, closes or toggles the panel held in openPanel. OpenPanel turns the panel off and on
 * again, so its enable handling and animator restart even if it was already open. Opening with
 * TogglePanel activates the panel and plays its animator forward from the start. Closing with
 * TogglePanel uses DisableOnEndAnim.StopAnim when the panel has an animator, and otherwise just
 * deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCanvas : MonoBehaviour
{
    public GameObject openPanel;
    public float speed = 1f;

    // Update is called once per frame
    void Update()
    {

    }

    //OpenPanel always
    public void OpenPanel()
    {
        // The off-then-on order matters: without it an already open panel would not restart.
        openPanel.SetActive(false);
        openPanel.SetActive(true);
    }

    //Close the panel
    public void ClosePanel()
    {
        openPanel.SetActive(false);
    }

    //Toggle the panel
    public void TogglePanel()
    {
        bool isActive = openPanel.activeSelf;
        Animator anim = openPanel.GetComponent<Animator>();
        if (!isActive)
        {
            openPanel.SetActive(!isActive);
        }
        if (anim)
        {
            if (!isActive)
            {
                // A speed of zero or below is replaced by 1 and stored, so the opening animation
                // always plays forward.
                if (speed <= 0)
                {
                    speed = 1;
                }
                anim.speed = speed;
                anim.SetBool("reverse", false);
                anim.Play(0);
            }
            else
            {
                // A panel with an Animator must also carry DisableOnEndAnim, which handles the
                // closing.
                openPanel.GetComponent<DisableOnEndAnim>().StopAnim();
            }
        }
        else if (isActive)
        {
            openPanel.SetActive(false);
        }
    }
}
