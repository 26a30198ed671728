#undef UNITY_EDITOR

using UnityEngine;

public class UIManager
{	
	//-----------------------------
	//PUBLIC CONSTANTS
	//-----------------------------
#if UNITY_IPHONE

	public const int IPHONE_RETINA_HEIGHT = 1136;
	public const int IPHONE_RETINA_WIDTH = 640;
#endif

#if UNITY_ANDROID
	public const int MAX_TEXT_VERT_POS = 160;	
	public const int MIN_TEXT_VERT_POS = -288;	
	public const int ANDROID_RETINA_HEIGHT = 1136;
	public const int ANDROID_RETINA_WIDTH = 640;
#endif

	//-----------------------------
	//PRIVATE VARS
	//-----------------------------
	public static GameObject m_font_manager_object;	
	private static string m_fontsPackedResourcePath = "UI/fonts/packed";
	private static string m_fontsAnnleXMakerResourcePath = "UI/fonts/annalexMaker";
	private static string m_fontsMathew3ResourcePath = "UI/fonts/mathew3";

	//-----------------------------
	//PRIVATE FUNCTIONS
	//-----------------------------
	public UIManager()
	{
		if(UIManager.m_font_manager_object == null)
			InitFontManager();
	}

	private void InitFontManager()
	{
		m_font_manager_object = new GameObject();
		m_font_manager_object.name = "UIFontHolder";

		GameObject go_from_res = Resources.Load(m_fontsPackedResourcePath) as GameObject;		
		((GameObject)GameObject.Instantiate(go_from_res)).transform.parent = m_font_manager_object.transform;
		go_from_res = Resources.Load(m_fontsAnnleXMakerResourcePath) as GameObject;
		((GameObject)GameObject.Instantiate(go_from_res)).transform.parent = m_font_manager_object.transform;
		go_from_res = Resources.Load(m_fontsMathew3ResourcePath) as GameObject;
		((GameObject)GameObject.Instantiate(go_from_res)).transform.parent = m_font_manager_object.transform;
		
		m_font_manager_object.SetActive(false);
	}
}
