// Stand-in for the car controller asset: only the inputs the level scripts set. No physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl = true;
	public float brakeInput;
}
