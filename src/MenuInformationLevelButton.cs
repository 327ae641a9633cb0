/*
 * Describes one level button on a menu: spin flag, name, placement, scale, the level asset's name
 * and its click sound, which defaults to Woosh.
 */
using UnityEngine;

[System.Serializable]
public class MenuInformationLevelButton
{
    public bool m_Spin = false;
    public string m_Name = string.Empty;
    public Vector3 m_Position = Vector3.zero;
    public Vector3 m_Rotation = Vector3.zero;
    public Vector2 m_Scale = Vector2.zero;
    public string m_LevelName = string.Empty;
    public SoundEffect m_SoundEffect = SoundEffect.Woosh;
}
