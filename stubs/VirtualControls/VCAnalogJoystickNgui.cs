// Stand-in for the Virtual Controls touch joystick drawn with NGUI: only what the HUD calls.
// Not the library's code.
using UnityEngine;

public class VCAnalogJoystickNgui : MonoBehaviour
{
	/// <summary>
	/// The stick's object, which moves with the thumb.
	/// </summary>
	public GameObject movingPart;

	/// <summary>
	/// Puts the stick back in the centre.
	/// </summary>
	public void Reset ()
	{
		movingPart.transform.localPosition = Vector3.zero;
	}
}
