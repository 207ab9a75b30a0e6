/*
 * When the sibling Hero's health drops below 20, a coroutine heals 20 every half second until
 * health reaches 100, and the healing flag stops Update from starting a second one.
 */
using System.Collections;
using UnityEngine;

public class AutoHealthRegenerator : MonoBehaviour {

	private Hero myHero;
	private bool healing = false;
	// Use this for initialization
	void Start () {
		myHero = GetComponent<Hero>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!healing && myHero.CurrentHealth < 20) {

			StartCoroutine (HealBackToFullHealth());
		}
	}

	IEnumerator HealBackToFullHealth () {
		healing = true;
		while (myHero.CurrentHealth < 100) {
			myHero.Heal (20);
			yield return new WaitForSeconds (0.5f);
		}
		healing = false;
	}
}
