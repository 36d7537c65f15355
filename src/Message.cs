using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds a next-button reference for the guide message panel and does nothing else.
/// </summary>
public class Message : MonoBehaviour
{
    public DaldanexButton nextBtn;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
