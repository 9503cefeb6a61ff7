using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    /// <summary>
    /// Shows the app version on this object's Text, for example "v1.2".
    /// </summary>
    public class GetVersion : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            GetComponent<Text>().text = "v"+Application.version;
        }
    }
}
