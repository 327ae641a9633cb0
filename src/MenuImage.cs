using UnityEngine;

/// <summary>
/// Empty behaviour with no code of its own.
/// </summary>
public class MenuImage : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
