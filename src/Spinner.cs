using UnityEngine;

public class Spinner : MonoBehaviour 
{
	private float m_Time;

	// Update is called once per frame
	void Update () 
	{
		// Turns 2 degrees per second; subtracting 360 keeps the angle small instead of letting it
		// grow forever.
		m_Time += Time.deltaTime * 2;

		transform.eulerAngles = new Vector3(0, 0, m_Time);

		if(m_Time >= 360)
		{
			m_Time -= 360;
		}
	}
}
