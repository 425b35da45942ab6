using UnityEngine;

public class ControlAnimation : MonoBehaviour {
	private Animator anim;
    private Renderer[] children_renderers;
	private int direction = 2;
	

	private string[] weapons = {"punchUp","punchRight","punchDown","punchLeft"};

	void Awake(){
		anim = GetComponent<Animator> ();
		DisableAllWeapons ();
	}

	/**
	Sets all weapons to invisible.
	**/
	void DisableAllWeapons(){
		foreach (string word in weapons) {
			GameObject weaponGameObject = Search(transform, word).gameObject;
			weaponGameObject.SetActive(false);
		}
	}

	/**
	Sets one weapon to visible and the others to invisible. Name of Weapon is passed in as param inside weaponName.
	Possible Params are described in "weapons" variable in this class.
	**/
	void EnableWeapon(string weaponName){
		DisableAllWeapons ();
		GameObject weaponGameObject = Search(transform, weaponName).gameObject;
		weaponGameObject.SetActive(true);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		float h = Input.GetAxis ("Horizontal");
        float v = Input.GetAxis("Vertical");
		// Left, or up / down with no horizontal input.
		if (h < -0.1 || (h <= 0.1 && Mathf.Abs(v) > 0.1)) {
			if(Mathf.Abs(v) > Mathf.Abs(h)){
				if(v > 0) {
					if(direction != 0){
						anim.SetTrigger("Up");
						direction = 0;
						EnableWeapon("punchUp");
					}
				}
				else {
					if(direction != 2){
						anim.SetTrigger("Down");
						direction = 2;
						EnableWeapon("punchDown");
					}
				}
			}
			else {
				if(direction != 3){
					anim.SetTrigger("Left");
					direction = 3;
					EnableWeapon("punchLeft");
				}
			}
		}
		else if (h > 0.1) {
			if(Mathf.Abs(v) > Mathf.Abs(h)){
				if(v > 0.0f) {
					if(direction != 0)
					{
						anim.SetTrigger("Up");
						direction = 0;
						EnableWeapon("punchUp");
					}
				}
				else {
					if(direction != 2){
						anim.SetTrigger("Down");
						direction = 2;
						EnableWeapon("punchDown");
					}
				}
			}
			else {
				if(direction != 1){
					anim.SetTrigger("Right");
					direction = 1;
					EnableWeapon("punchRight");
				}
			}
		}

	}

	/**
	Searches for named child recursively. Ex: "punchRight"
	Returns Transform(Weapon in this example)
	**/
	public Transform Search(Transform target, string name) {
		if(target.name == name) return target;
		for(int i = 0 ; i < target.childCount ; i ++) {
			Transform result = Search(target.GetChild(i), name);
			if(result != null) return result;
		}
		return null;
	}
	
}
