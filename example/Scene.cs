/*
 * Creates the game's objects in code, in a fixed order, and links the managers through their
 * public fields. In the stubbed engine, AddComponent on an active object runs Awake at once. So
 * any field assigned after that call is still unset during Awake, and is in place by Start, which
 * runs on the first PlayerLoop.Step. The splash object's SpriteRenderer is added before its
 * SplashManager, so it already exists during that manager's Awake.
 */
using UnityEngine;

/// <summary>
/// Builds what the game's Unity scene would hold: the cameras, the managers and every public field
/// the scene sets. The host and the tests start the game through it.
/// </summary>
public class Scene
{
    public Camera MainCamera;
    public CameraManager CameraManager;
    public InputManager InputManager;
    public SplashManager SplashManager;
    public BlurManager BlurManager;
    public BackgroundManager BackgroundManager;
    public SoundManager SoundManager;
    public ParticleSystemManager ParticleSystemManager;
    public HexGridManager HexGridManager;
    public MenuManager MenuManager;

    /// <summary>Stand-in for the blur camera's image effect: it draws nothing.</summary>
    public class BlurEffect : MonoBehaviour { }

    /// <summary>
    /// All scene sprites come from TEXTURES/SCENE; a missing file yields null rather than an error.
    /// </summary>
    private static Sprite SceneSprite(string name)
    {
        return Resources.Load<Sprite>("TEXTURES/SCENE/" + name);
    }

    public static Scene Build()
    {
        Scene scene = new Scene();

        GameObject mainCamera = new GameObject("Main Camera");
        // The tag lets Camera.main find this camera.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        scene.MainCamera = mainCamera.AddComponent<Camera>();
        scene.CameraManager = mainCamera.AddComponent<CameraManager>();

        GameObject blurHolder = new GameObject("Blur Camera Holder");
        GameObject blurCamera = new GameObject("Blur Camera");
        // Parenting ties the blur camera's active state to the holder: deactivating the holder
        // deactivates the camera too.
        blurCamera.transform.parent = blurHolder.transform;
        Camera blurCameraComponent = blurCamera.AddComponent<Camera>();
        BlurEffect blurEffect = blurCamera.AddComponent<BlurEffect>();

        GameObject background = new GameObject("Background");
        background.transform.position = new Vector3(0f, 0f, 10f);
        scene.BackgroundManager = background.AddComponent<BackgroundManager>();
        scene.BackgroundManager.m_Sprite = SceneSprite("BACKGROUND");

        GameObject splash = new GameObject("Splash");
        splash.AddComponent<SpriteRenderer>().sprite = SceneSprite("SPLASH");
        scene.SplashManager = splash.AddComponent<SplashManager>();
        scene.SplashManager.m_LogoSprite = SceneSprite("LOGO");

        scene.InputManager = new GameObject("InputManager").AddComponent<InputManager>();
        scene.InputManager.m_SplashManager = scene.SplashManager;

        scene.BlurManager = new GameObject("BlurManager").AddComponent<BlurManager>();
        scene.BlurManager.m_Camera = blurCameraComponent;
        scene.BlurManager.m_WhiteSprite = SceneSprite("WHITE");
        scene.BlurManager.m_BlurEffect = blurEffect;
        scene.InputManager.m_BlurManager = scene.BlurManager;

        scene.SoundManager = new GameObject("SoundManager").AddComponent<SoundManager>();
        // Lengths are samples per channel, so 44100 * 60 at 44100 Hz is 60 seconds of two-channel
        // music, created in code rather than loaded.
        scene.SoundManager.m_Music = AudioClip.Create("Music", 44100 * 60, 2, 44100, false);
        // One clip and one volume exist per SoundEffect value, indexed by the value cast to int.
        // The clip names therefore match the enum only while its values run from 0 to count-1
        // without gaps.
        int effectCount = System.Enum.GetValues(typeof(SoundEffect)).Length;
        scene.SoundManager.m_SoundEffects = new AudioClip[effectCount];
        scene.SoundManager.m_SoundEffectVolumes = new float[effectCount];
        for (int i = 0; i < effectCount; ++i)
        {
            // Each effect clip is 22050 samples at 44100 Hz, half a second of mono, played at full
            // volume.
            scene.SoundManager.m_SoundEffects[i] = AudioClip.Create(((SoundEffect)i).ToString(), 22050, 1, 44100, false);
            scene.SoundManager.m_SoundEffectVolumes[i] = 1f;
        }

        GameObject particles = new GameObject("Particles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleSystemKiller>();
        // Marked as a prefab, this template's behaviours are never updated and PlayerLoop.Objects
        // leaves it out, so show never lists it.
        PlayerLoop.MakePrefab(particles);
        scene.ParticleSystemManager = new GameObject("ParticleSystemManager").AddComponent<ParticleSystemManager>();
        scene.ParticleSystemManager.m_ParticleSystemGameObject = particles;

        scene.HexGridManager = new GameObject("HexGridManager").AddComponent<HexGridManager>();
        scene.HexGridManager.m_HexSprite = SceneSprite("HEX");
        scene.HexGridManager.m_HandSprite = SceneSprite("HAND");
        scene.HexGridManager.m_GreySprite = SceneSprite("GREY");
        scene.HexGridManager.m_InputManager = scene.InputManager;
        scene.HexGridManager.m_SemiBoldFont = Resources.Load<Font>("FONTS/SemiBold");

        scene.MenuManager = new GameObject("MenuManager").AddComponent<MenuManager>();
        scene.MenuManager.m_HexGridManager = scene.HexGridManager;
        scene.MenuManager.m_BlurManager = scene.BlurManager;
        scene.MenuManager.m_BackgroundManager = scene.BackgroundManager;
        scene.MenuManager.m_CameraManager = scene.CameraManager;
        // This back link closes a cycle between HexGridManager and MenuManager, so it can only be
        // set once both exist.
        scene.HexGridManager.m_MenuManager = scene.MenuManager;

        return scene;
    }
}
