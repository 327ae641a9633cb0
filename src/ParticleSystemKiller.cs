using UnityEngine;

/// <summary>
/// Destroys its own object once its particle system has stopped. It does nothing if the object has
/// no ParticleSystem.
/// </summary>
public class ParticleSystemKiller : MonoBehaviour
{
    private ParticleSystem m_ParticleSystem;

    // Start is called before the first frame update
    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_ParticleSystem != null)
        {
            if (m_ParticleSystem.isStopped == true)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
