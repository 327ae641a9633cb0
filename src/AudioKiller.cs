using UnityEngine;

public class AudioKiller : MonoBehaviour
{
    public AudioSource m_AudioSource;

	// Update is called once per frame
	void Update ()
    {
	    // Destroys the whole object once its sound has stopped, whether it finished or was halted.
	    if (!m_AudioSource.isPlaying)
        {
            Destroy(gameObject);
        }
	}
}
