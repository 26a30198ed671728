/*
 * Fades the GameObject's UIPanel alpha from fromAlpha to toAlpha on Start with an iTween value
 * tween, whose per-frame value UpdateAlpha applies to the panel.
 */
using UnityEngine;

public class AlphaUIPanelTweenHelper : MonoBehaviour
{
	
	void Start()
	{
		m_panel = gameObject.GetComponent<UIPanel>();

		// Sets the start alpha right away, so the panel does not show its current alpha while the
		// tween waits out its delay.
		if(initializeAtFromAlpha)
		{
			m_panel.alpha = fromAlpha;
		}
		iTween.ValueTo (gameObject, iTween.Hash(
			"time", 				time, 
			"easetype",			easeType, 
			"delay",				delay, 
			"from",				fromAlpha, 
			"to",	 				toAlpha,
			"onupdatetarget",		gameObject,
			"onupdate",			"UpdateAlpha"));
	}
	
	/// <summary>
	/// The tween calls this by the name given in "onupdate", so renaming it stops the fade.
	/// </summary>
	void UpdateAlpha(float val)
	{
		m_panel.alpha = val;
	}
	
	void Update()
	{
	}
	
	public	float toAlpha = 1f;
	public	float fromAlpha;
	public	float time = 1f;
	public	float delay;
	public	bool initializeAtFromAlpha = true;
	public 	iTween.EaseType easeType = iTween.EaseType.easeInCubic;
	
	private	UIPanel m_panel;

}
