using UnityEngine;

public class Object_Destroyer : MonoBehaviour {
 // Use this for initialization

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Objects more than 20 units below the main camera are destroyed each frame.
		if(transform.position.y + 20 < Camera.main.transform.position.y)
		{
			Destroy (gameObject);
		}
	}
}
