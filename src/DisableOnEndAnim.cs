using UnityEngine;

/// <summary>
/// Deactivates this object once its Animator's current state has played out.
/// </summary>
public class DisableOnEndAnim : MonoBehaviour
{
    bool pending = false;
    float tim;

    // Update is called once per frame
    void Update()
    {
        if (pending)
        {
            tim += Time.deltaTime;
            if (tim >= GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
            {
                pending = false;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Plays the closing animation (the state reversed), then deactivates.
    /// </summary>
    public void StopAnim()
    {
        GetComponent<Animator>().SetBool("reverse", true);
        StopAnimWithoutRev();
    }

    public void StopAnimWithoutRev()
    {
        tim = 0;
        pending = true;
    }

    /// <summary>
    /// Cancels a pending deactivation.
    /// </summary>
    public void ResetFun()
    {
        pending = false;
    }
}
