/*
 * Raises OnDispose when Unity destroys the component.
 */
using UnityEngine;
using System;

public class CustomMonoBehaviour : MonoBehaviour {

	public event Action OnDispose; 

	void OnDestroy(){
		if (OnDispose != null) OnDispose();
	}
}
