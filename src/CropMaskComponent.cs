/*
 * A dfControl subclass with empty Awake and Start; m_ui_manager is static, so every instance
 * shares one value.
 */
using UnityEngine;

public class CropMaskComponent : dfControl {

	//-----------------------------
	//PUBLIC VARS
	//-----------------------------
	public static UIManager m_ui_manager;

	//-----------------------------
	//PRIVATE FUNCTIONS
	//-----------------------------
	private void Awake()
	{		
	}

	private void Start()
	{
	}

}
