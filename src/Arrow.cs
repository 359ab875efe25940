using UnityEngine;

public class Arrow : MonoBehaviour {
	public Transform[] Levels;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		 // Arguments must parse as an integer index into Levels, else throws.
		 int index = int.Parse(MadLevelManager.MadLevel.arguments);
		 transform.LookAt(Levels[index]);
	}
}
