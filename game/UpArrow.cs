/*
 * Each frame, every touch is turned into a 2D physics hit, and on-screen arrow and button objects
 * on the UserControls layer drive the avatars of PlayerStates[0] (tag Player0) and PlayerStates[3]
 * (tag Player1). Arrows set the Move component's touchInputX and touchInputY to 1 or -1, and the
 * "hitbutton 3" object sets PlayerBlockManipulator.putBlockDown. The eight flags record which
 * directions were touched this frame, so that after the touch loop any untouched axis is set to
 * zero and the flags are cleared.
 */
using UnityEngine;

public class UpArrow : MonoBehaviour {
    private Move moveComponent;
    private Move moveComponent2;
    public ParticleSystem DestructionEffect;
    private GameObject myObject;
    /// <summary>
    /// Per-frame press flags, set in the touch loop and cleared at the end of Update, so they never
    /// carry over between frames.
    /// </summary>
    bool p0up, p0down, p0left, p0right, p1up, p1down, p1left, p1right;
	// Use this for initialization
	void Start () {
       
    }
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < Input.touchCount; i++) {
            int userControlsLayer = LayerMask.NameToLayer("UserControls");
            Camera mainCamera = Camera.main;
            Vector3 touchPos = mainCamera.ScreenToWorldPoint(Input.GetTouch(i).position);
            // A zero direction makes the cast report only the collider under the touch point.
            RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero, 100f);
            if (hit && hit.transform.gameObject.layer == userControlsLayer) {
                //P0
                if (hit.transform.gameObject.tag == "Player0" && hit.transform.gameObject.name == "arrowright") {
                    GameRules.PlayerStates[0].Avatar.GetComponent<Move>().touchInputX = 1f;
                    p0right = true;
                }
                else if (hit.transform.gameObject.tag == "Player0" && hit.transform.gameObject.name == "arrowleft") {
                    GameRules.PlayerStates[0].Avatar.GetComponent<Move>().touchInputX = -1f;
                    p0left = true;
                }
                //P1
                if (hit.transform.gameObject.tag == "Player1" && hit.transform.gameObject.name == "arrowleft") {
                    // Player1 controls are routed to PlayerStates[3], not PlayerStates[1].
                    GameRules.PlayerStates[3].Avatar.GetComponent<Move>().touchInputX = -1f;
                    p1left = true;
                }
                else if (hit.transform.gameObject.tag == "Player1" && hit.transform.gameObject.name == "arrowright") {
                    GameRules.PlayerStates[3].Avatar.GetComponent<Move>().touchInputX = 1f;
                    p1right = true;
                }
                //Y

                //P0
                if (hit.transform.gameObject.tag == "Player0" && hit.transform.gameObject.name == "arrowup") {
                    GameRules.PlayerStates[0].Avatar.GetComponent<Move>().touchInputY = 1f;
                    p0up = true;
                }
                else if (hit.transform.gameObject.tag == "Player0" && hit.transform.gameObject.name == "arrowdown") {
                    GameRules.PlayerStates[0].Avatar.GetComponent<Move>().touchInputY = -1f;
                    p0down = true;
                }
                //P1
                if (hit.transform.gameObject.tag == "Player1" && hit.transform.gameObject.name == "arrowup") {
                    GameRules.PlayerStates[3].Avatar.GetComponent<Move>().touchInputY = 1f;
                    p1up = true;
                }
                else if (hit.transform.gameObject.tag == "Player1" && hit.transform.gameObject.name == "arrowdown") {
                    GameRules.PlayerStates[3].Avatar.GetComponent<Move>().touchInputY = -1f;
                    p1down = true;
                }

                // putBlockDown is only ever set true here, so a release does not clear it.
                if (hit.transform.gameObject.tag == "Player0" && hit.transform.gameObject.name == "hitbutton 3") {
                    GameRules.PlayerStates[0].Avatar.GetComponent<PlayerBlockManipulator>().putBlockDown = true;
                }

                if (hit.transform.gameObject.tag == "Player1" && hit.transform.gameObject.name == "hitbutton 3") {
                    GameRules.PlayerStates[3].Avatar.GetComponent<PlayerBlockManipulator>().putBlockDown = true;
                }
            }
        }
        // Without this, an axis would keep its last value after the finger lifts and the avatar
        // would keep moving.
        if (!(p0right || p0left)) {
            GameRules.PlayerStates[0].Avatar.GetComponent<Move>().touchInputX = 0f;
        }
        if (!(p1left || p1right)) {
            GameRules.PlayerStates[3].Avatar.GetComponent<Move>().touchInputX = 0f;
        }
        if (!(p0up || p0down)) {
            GameRules.PlayerStates[0].Avatar.GetComponent<Move>().touchInputY = 0f;
        }
        if (!(p1up || p1down)) {
            GameRules.PlayerStates[3].Avatar.GetComponent<Move>().touchInputY = 0f;
        }

        // Clearing here means the next frame's checks see only that frame's touches.
        p0right = p0left = p0up = p0down = p1right = p1left = p1up = p1down = false;
    }

}
