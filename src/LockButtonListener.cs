/*
 * Enables or disables the UIButton on this object whenever a "ToggleStartViaRaceSelect" message
 * arrives while it is enabled; the button is looked up once in Awake.
 */
using UnityEngine;

public class LockButtonListener : MonoBehaviour 
{
	private UIButton _button;

	void Awake()
	{
		_button = GetComponent<UIButton> ();
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnEnable()
	{
		Messenger<bool>.AddListener ("ToggleStartViaRaceSelect", ToggleStartMatchButton);
	}

	void OnDisable()
	{
		Messenger<bool>.RemoveListener ("ToggleStartViaRaceSelect", ToggleStartMatchButton);
	}

	private void ToggleStartMatchButton( bool enable )
	{
		_button.isEnabled = enable;
	}
}
