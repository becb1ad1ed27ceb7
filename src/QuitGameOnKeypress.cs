/*
 * Quits the application on the frame the configured key, Escape by default, is pressed.
 */
using UnityEngine;

public class QuitGameOnKeypress : MonoBehaviour
{
	public KeyCode key = KeyCode.Escape;

	void Update()
	{
		if (Input.GetKeyDown(key))
			Application.Quit();
	}
}
