/*
 * Keeps a static reference to the pinch tutorial; on completion it marks the tutorial done in the
 * save data, clears the reference and destroys its object.
 */
using UnityEngine;

public class PinchTutorialManager : MonoBehaviour
{
    public Animator m_Animator;

    private static PinchTutorialManager m_Instance;

    void Awake()
    {
        m_Instance = this;
    }

    public static PinchTutorialManager GetInstance()
    {
        return m_Instance;
    }

    public void TutorialCompleted()
	{
        SaveManager.GetInstance().TutorialCompleted = true;
        m_Instance = null;
        GameObject.Destroy(gameObject);
	}
}
