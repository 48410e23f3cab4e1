/*
 * Destroys this object the first time it goes off-camera after having been visible. readyToDie is
 * set by the visibility callback, so an object that starts unseen is not destroyed.
 */
using UnityEngine;

public class PropManager : MonoBehaviour
{
    private bool readyToDie;

    private void Start()
    {
		
	}

	private void Update()
	{		
	}

	public void OnBecameInvisible() {
		Debug.Log("Invisible");
		if (readyToDie) {
			Destroy(gameObject);
		}
	}
 
	public void OnBecameVisible() {
		readyToDie = true;
		Debug.Log("Visible");
	}
}
