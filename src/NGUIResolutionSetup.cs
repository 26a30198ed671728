/*
 * In Awake, points each NGUI atlas and font in use at a resolution-specific replacement loaded
 * from Resources. The replacement set is chosen by device: iPad retina, iPad, other retina, or
 * standard. The path arrays are matched to usedAtlasses and usedFonts by index, so each chosen
 * array needs at least as many entries.
 */
using System;

using UnityEngine;

public class NGUIResolutionSetup : MonoBehaviour {
	public UIAtlas[] usedAtlasses;
	public String[] sdAtlasses;
	public String[] retinaAtlasses;
	public String[] hdAtlasses;
	public String[] hdretAtlasses;
	public UIFont[] usedFonts;
	public String[] sdFonts;
	public String[] retFonts;
	public String[] hdFonts;
	public String[] udFonts;
	

	private void Awake()
	{
		// Only the standard and iPad-retina arrays are compared here, and a mismatch stops all
		// replacement.
		if (sdAtlasses.Length != hdretAtlasses.Length || sdFonts.Length != udFonts.Length)
		{
			Debug.LogError("Low res and high res atlasses do not fit!");
			return;
		}
		
		String[] atlasPaths = null;
		String[] fontPaths = null;

		if (DeviceInfo.IsOniPad)
		{
			if (DeviceInfo.IsRetina)
			{
				atlasPaths = hdretAtlasses;
				fontPaths = udFonts;
			}
			else
			{
				Debug.Log("sd");
				atlasPaths = hdAtlasses;
				fontPaths = hdFonts;
			}
		}
		else if (DeviceInfo.IsRetina)
		{
			atlasPaths = retinaAtlasses;
			fontPaths = retFonts;
		}
		else
		{
			//SD
			atlasPaths = sdAtlasses;
			fontPaths = sdFonts;
		}	

		for (int i = 0; i < usedAtlasses.Length; i++)
		{			
			UIAtlas uiAtlas = usedAtlasses[i];
			uiAtlas.replacement = LoadAtlas("nguiatlases/" + atlasPaths[i]);
			
			if (uiAtlas.replacement == null)
			{
				Debug.Log("failed to load?");
			}
		}
		
		for (int i = 0; i < usedFonts.Length; i++)
		{
			UIFont uiFont = usedFonts[i];
			
			uiFont.replacement = LoadFont("nguifonts/Fonts/" + fontPaths[i]);
		}
		
		// Frees loaded assets that nothing references any more.
		Resources.UnloadUnusedAssets();
	}
	
	private void OnDisable()
	{
	}
	
	private UIFont LoadFont(String path)
	{
		GameObject res = Resources.Load(path, typeof(GameObject)) as GameObject;
		return res.GetComponent<UIFont>();
	}
	
	private UIAtlas LoadAtlas(String path)
	{
		GameObject res = Resources.Load(path, typeof(GameObject)) as GameObject;
		UIAtlas atlasObject = res.GetComponent<UIAtlas>();
		
		// An atlas whose material has no texture gets one built from the PNG bytes stored as a
		// TextAsset at the same path plus ".png".
		if (atlasObject.spriteMaterial.mainTexture == null)
		{
			String texLoc = path + ".png";
			
			TextAsset data = Resources.Load<TextAsset>(texLoc);
			
			// 4x4 is only a starting size, since LoadImage resizes the texture to fit the image.
			Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			tex.name = atlasObject.name;
			tex.LoadImage(data.bytes);
			tex.filterMode = FilterMode.Bilinear;
			// Uploads the texture without mipmaps and marks it as no longer readable, which drops
			// its CPU-side copy.
			tex.Apply(false, true);
			
			atlasObject.spriteMaterial.mainTexture = tex;
		}
		
		return atlasObject;
	}
}
