/*
 * Each frame, opens the scene's CharacterGift when a new touch or a mouse click hits this object,
 * or when Submit is pressed. Touch comes first: while any finger is down, mouse and Submit are
 * ignored that frame. The raycast hits only the nearest collider, so anything in front of the gift
 * blocks it. Open disables this component, so later taps do nothing. Submit opens the gift without
 * any raycast.
 */
using UnityEngine;

public class GiftClick : MonoBehaviour {

    void Update() {
        if (Input.touchCount > 0) {
            for (int i = 0; i < Input.touchCount; i++) {
                var touch = Input.touches[i];
                // Only a touch that begins this frame counts, so holding a finger down does not
                // call Open again each frame.
                if (touch.phase == TouchPhase.Began) {
                    Vector3 position = new Vector3(touch.position.x, touch.position.y, 0);
                    Ray raycast = Camera.main.ScreenPointToRay(position);
                    RaycastHit raycastHit;
                    if (Physics.Raycast(raycast, out raycastHit)) {
                        if (raycastHit.transform == transform) {
                            FindObjectOfType<CharacterGift>().Open();
                        }
                    }
                }
            }
        } else if (Input.GetMouseButtonDown(0)) {
            Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            Ray raycast = Camera.main.ScreenPointToRay(position);
            RaycastHit raycastHit;
            if (Physics.Raycast(raycast, out raycastHit)) {
                if (raycastHit.transform == transform) {
                    FindObjectOfType<CharacterGift>().Open();
                }
            }
        } else if (Input.GetButtonDown("Submit")) {
            FindObjectOfType<CharacterGift>().Open();
        }
    }

}
