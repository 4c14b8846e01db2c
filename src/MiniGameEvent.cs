/*
 * Holds a balloon prefab reference; Start and Update do nothing.
 */
using UnityEngine;

public class MiniGameEvent : MonoBehaviour {
	
	public GameObject _balloonPrefab;
	
	void Start () {
		
	}
	
	void Update () {
	
	}
}
