/*
 * Forwards presses, releases and drags on this object to the puzzle manager.
 */
using UnityEngine;

public class PazzleController : MonoBehaviour {

	[SerializeField] PazzleManager manager;

	void OnPress(bool isDown) {
		if (isDown) {
			manager.PazzleDown();
		}
		else {
			manager.PazzleUp();
		}
	}

	void OnDrag(Vector2 delta) {
		manager.PazzleDrag();
	}
}
