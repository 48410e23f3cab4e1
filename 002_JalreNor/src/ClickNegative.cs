/*
 * On Awake, attaches an empty listener to this object's Button, so clicks run nothing here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityEngine.Events;


public class ClickNegative : MonoBehaviour
{
	private void Awake()
	{
		gameObject.GetComponent<Button>().onClick.AddListener(delegate()
		{
			
		});
    }
}
