using UnityEngine;

/// <summary>
/// The pop-up that asks to confirm a move; its buttons call TopMenuController.onConfirmMove and
/// onCancelMove.
/// </summary>
public class MoveConfirmHandler : MonoBehaviour
{
	public void ShowPopUp(Vector3 uiPos)
	{
		transform.position = uiPos;
		gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		gameObject.SetActive(false);
	}
}
