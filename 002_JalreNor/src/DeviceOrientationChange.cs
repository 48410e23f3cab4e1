using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires OnOrientationChange when the screen orientation or size has changed since the last frame.
/// The event exists from construction, so a caller of AddComponent can take it at once.
/// </summary>
public class DeviceOrientationChange : MonoBehaviour
{
	public UnityEvent OnOrientationChange = new UnityEvent();

	private ScreenOrientation lastOrientation;
	private int lastWidth;
	private int lastHeight;

	void Awake()
	{
		lastOrientation = Screen.orientation;
		lastWidth = Screen.width;
		lastHeight = Screen.height;
	}

	void Update()
	{
		if (Screen.orientation != lastOrientation || Screen.width != lastWidth || Screen.height != lastHeight)
		{
			lastOrientation = Screen.orientation;
			lastWidth = Screen.width;
			lastHeight = Screen.height;
			OnOrientationChange.Invoke();
		}
	}
}
