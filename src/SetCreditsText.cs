/*
 * Writes a fixed credits message into the Text component on the same object when it wakes, and
 * does nothing if there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCreditsText : MonoBehaviour
{
    void Awake()
    {
        Text tx = GetComponent<Text>();
        if (tx)
        {
            tx.text = "\nFill-D-Box is based on maths challenges.\n\nAuthor: Alex Sample\n\nFor more suggestions/queries-\nEmail: contact@studio.example\n\nBy Example Productions > examplelabs > ExampleGames";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
