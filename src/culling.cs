/*
 * Turns on each renderer whose collider stays inside this trigger, and turns it off once the
 * collider leaves.
 */
using UnityEngine;



	public class culling : MonoBehaviour {
	public SphereCollider coll;
	void Start () {
	
	}
	public void OnTriggerStay(Collider col) 
	{
		if(col.gameObject.GetComponent<Renderer>())
			col.gameObject.GetComponent<Renderer>().enabled = true;		
	}
	
	public void OnTriggerExit(Collider col) 
	{
		if(col.gameObject.GetComponent<Renderer>() )
			col.gameObject.GetComponent<Renderer>().enabled = false;		
	}
}
