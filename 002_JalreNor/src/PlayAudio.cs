/*
 * A component with a private playSound method whose body is empty.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour {
	private void playSound(string source)
	{
		
	}
}
