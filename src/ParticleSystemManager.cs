using UnityEngine;

/// <summary>
/// Spawns copies of one particle template for a one-off coloured burst.
/// </summary>
public class ParticleSystemManager : MonoBehaviour
{
    public GameObject m_ParticleSystemGameObject;
    private ParticleSystem m_ParticleSystem;
    private static ParticleSystemManager m_Instance;

    // Start is called before the first frame update
    void Start()
    {
        m_ParticleSystem = m_ParticleSystemGameObject.GetComponent<ParticleSystem>();
    }

    void Awake()
    {
        // Set in Awake so other scripts can call GetInstance from their own Start.
        m_Instance = this;
    }

    public static ParticleSystemManager GetInstance()
    {
        return m_Instance;
    }

    public void SpawnParticles(Vector3 aPosition, Color aColor)
    {
        Color t_Colour = aColor;
        // Alpha is forced to 1, so a transparent input colour still gives visible particles.
        t_Colour.a = 1.0f;

        // Change particle system seed so not all are the same
        m_ParticleSystem.randomSeed = (uint)Random.Range(0, int.MaxValue);

        // Spawn the instance
        GameObject t_ParticleSystemGameObject = GameObject.Instantiate(m_ParticleSystemGameObject);
        ParticleSystem t_ParticleSystem = t_ParticleSystemGameObject.GetComponent<ParticleSystem>();

        // Set position and colour
        t_ParticleSystemGameObject.transform.position = aPosition;
        t_ParticleSystem.startColor = t_Colour;
    }
}
