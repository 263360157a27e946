/*
 * Holds references to a next and a retry control; enabling it runs no code.
 */
using UnityEngine;

public class PazzleClearUI : MonoBehaviour {
	
	[SerializeField] GameObject nextBtn;
	[SerializeField] Transform retryBtn;

	void OnEnable() {
	}
}
