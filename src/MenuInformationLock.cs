/*
 * Describes one lock marker on a menu by name, level lock number, position, rotation and scale.
 */
using UnityEngine;

[System.Serializable]
public class MenuInformationLock
{
    public string m_Name = string.Empty;
    public int m_LevelLock;
    public Vector3 m_Position = Vector3.zero;
    public Vector3 m_Rotation = Vector3.zero;
    public Vector2 m_Scale = Vector2.zero;
}
