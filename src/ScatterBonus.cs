/*
 * Plays a bottle bonus round: the coroutine picks a random bottle other than the chosen one and
 * bursts the rest first. It then bursts the random bottle and finally reveals the chosen one. The
 * two waits depend on the public complete counter, which other code must raise. Setting fast makes
 * every burst immediate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScatterBonus : MonoBehaviour {

	public Bottle[] _bottle;
	[System.NonSerialized]
	public int complete = 0;
	public bool IsPlay;
	public AudioClip[] sound;
	public AudioSource _audioSource;
	
	private bool fast;

	public static ScatterBonus _instance = null;
	void Awake() {
		if ( _instance == null ) {
			_instance = this;
		}
	}
	void OnDestroy()
	{
		_instance = null;
	}

	public void BottleAniamtion(int select) {
	
		StartCoroutine(_bottleAniamtion(select));
	}

	public void FastBottleAnimation() {
	
		fast = true;
		
		for ( int i =0; i < _bottle.Length; i++ ){
		
			_bottle[i].FastBottleBomb();
		}
	
	}

	IEnumerator _bottleAniamtion( int select ) {
		
		// The integer Random.Range excludes 5, so this rolls 0–4. It rerolls once per frame until
		// the roll differs from select, e.g. select 2 and roll 2, then roll 4.
		int random = Random.Range(0,5);
		while(true) {
		
			if (random != select ) {
				break;
			}
			random = Random.Range(0,5);
			yield return null;
		}
		
		for ( int i =0; i < _bottle.Length; i++ ){
		
			if ( i != select && i != random ) {
				
				
				// Normally bottles burst 0.1 seconds apart; in fast mode there is no wait, and
				// FastBottleBomb runs before BottleBomb.
				if ( !fast ) {
					yield return new WaitForSeconds(0.1f);
				}
				else {
					_bottle[i].FastBottleBomb();			
				}
				_bottle[i].BottleBomb();
			
			
			}
		}
				
		// Waits until complete passes 2 before bursting the random bottle, then until it passes 3
		// before the chosen bottle is revealed.
		while( true ) {
			if ( complete > 2 ) {
				break;
			}	
			yield return null;
		}
		
		
		if ( fast ) {
			_bottle[random].FastBottleBomb();
		}
		
		_bottle[random].BottleBomb();
		
		
		while( true ) {
			if ( complete > 3 ) {
				break;
			}	
			yield return null;
		}
		_bottle[select].BottleSelect();
		
		// IsPlay is set only after the chosen bottle reports isPlay.
		while(true) {
		
			if ( _bottle[select].isPlay ) {
				IsPlay = true;
				break;
			}
			
			yield return null;
		}
		StopCoroutine(_bottleAniamtion(select));
		
		
		
		
		yield return null;
	
	}
	
	
	public void DestroyObject() {
		Destroy(gameObject);
		
	}
	
	public void AudioPlay(AudioClip clip) {
		if ( GameSoundManager._instance != null ) {
			GameSoundManager._instance.EffectAudioPlay(clip);		
		}
	}
}
