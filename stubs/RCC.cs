// Stand-in for the Realistic Car Controller: a touch button's state, set by the host from touch, and
// the car controller's canControl switch. The car itself is not simulated.
using UnityEngine;

public class RCCNGUIController : MonoBehaviour
{
	public float input;
	public bool Button_Pressed;
}

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool canControl;
}
