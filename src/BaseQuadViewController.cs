/*
 * Shows one team's home base choice with its name, image and lock state, and lets a tap cycle
 * through three bases. viewDidLoad reads the saved base number for the team, builds the per-race
 * name table, and loads the image, name and lock. onCycleBaseTap saves the next choice, then
 * tweens the image and name out and swaps them in the tween callbacks before tweening back in.
 */
using UnityEngine;
using System.Collections.Generic;
public class BaseQuadViewController : MonoBehaviour 
{

	public UISprite baseImage;
	public GameObject baseImageContainer;
	public UILabel teamLabel;
	public UILabel baseNameLabel;
	public GameObject lockImage;

	public TeamRace teamRace;

	
	private Dictionary<string, List<string>> _metaData;
	/// <summary>
	/// Base number from Preferences, used as 1 to 3. Names are indexed by it minus one, and cycling
	/// wraps 3 to 1.
	/// </summary>
	private int _selectedBase = 0;
	private string _color = "r";
	// Use this for initialization
	void Start () 
	{
		viewDidLoad();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void viewDidLoad()
	{
		// setTeam must run first because the image name, base name and lock check all read
		// _selectedBase.
		setTeam(teamRace);
		buildMetaData();
		string team = GameDataFunctions.GetRaceToString(teamRace);
		teamLabel.text = "[i]"+team.ToUpper()+"[/i]";
		loadBaseImage(buildImageName());
		loadBaseName();
		if(Preferences.IsBasePrefUnlocked(teamRace, _selectedBase))
		{
			lockImage.SetActive(false);
		}else
		{
			lockImage.SetActive(true);
		}
	}

	public void setTeam(TeamRace teamID)
	{
		teamRace = teamID;
		_selectedBase = Preferences.GetLocalPlayerBasePref(teamRace);
	}

	/// <summary>
	/// Maps each race's string to its three base names, in base-number order.
	/// </summary>
	void buildMetaData()
	{
		_metaData = new Dictionary<string, List<string>>();

		List<string> aquarius = new List<string>();
		aquarius.Add("Aquarius I");
		aquarius.Add("Sea Bastion");
		aquarius.Add("Aquarius II");
		
		List<string> feedback = new List<string>();
		feedback.Add("Recursor");
		feedback.Add("Master Control");
		feedback.Add("The Processor");
		
		List<string> adorable = new List<string>();
		adorable.Add("Sugarpop Palace");
		adorable.Add("Castle Cutenstein");
		adorable.Add("Fructose Fortress");
		
		List<string> veggie = new List<string>();
		veggie.Add("Everwood");
		veggie.Add("Vine Temple");
		veggie.Add("Fort Gourd");
		
		_metaData.Add(GameDataFunctions.GetRaceToString(TeamRace.TR_SCALLYWAGS), aquarius);
		_metaData.Add(GameDataFunctions.GetRaceToString(TeamRace.TR_FEEDBACK), feedback);
		_metaData.Add(GameDataFunctions.GetRaceToString(TeamRace.TR_ADORABLES), adorable);
		_metaData.Add(GameDataFunctions.GetRaceToString(TeamRace.TR_VEGGIENAUTS), veggie);

	}

	/// <summary>
	/// The sprite name joins the race string, base number and color with underscores. _color is "r"
	/// throughout this class, so base 2 ends in "_2_r".
	/// </summary>
	string buildImageName()
	{
		string team = GameDataFunctions.GetRaceToString(teamRace);
		string selectedBase = _selectedBase.ToString();
		return team + "_" + selectedBase + "_" + _color;
	}

	void loadBaseImage(string baseGraphic)
	{
		baseImage.spriteName = baseGraphic;
		baseImage.MakePixelPerfect();
	}

	void loadBaseName()
	{
		List<string> nameList = _metaData[GameDataFunctions.GetRaceToString(teamRace)];
		baseNameLabel.text = nameList[_selectedBase-1];
	}

	public void onCycleBaseTap()
	{
		// Example: base 3 becomes 4, which wraps to 1. The choice is saved even when that base is
		// locked.
		int current = _selectedBase + 1;
		if(current > 3)
		{
			current = 1;
		}

        Preferences.SetLocalPlayerBasePref(teamRace, current);
		_selectedBase = current;

		AudioService.PlaySoundWithVolume("ui_dragtile", 0.5f);

		bool fadeImage = false;
		if(Preferences.IsBasePrefUnlocked(teamRace, current))
		{
			lockImage.SetActive(false);
		}else
		{
			fadeImage = true;
			lockImage.SetActive(true);
		}

		//animate out label and base
		Transform trans = baseImageContainer.transform;
		// The image shrinks over 0.1 s. Its callback sets half alpha for a locked base, swaps the
		// sprite and scales back in over 0.2 s.
		Go.to(trans, 0.1f, new GoTweenConfig().scale(0).setEaseType(GoEaseType.SineIn).onComplete((AbstractGoTween tween) => 
		                                                                                   {
			if(fadeImage)
			{
				baseImage.alpha = 0.5f;
			}else
			{
				baseImage.alpha = 1f;
			}

			loadBaseImage(buildImageName());
			Go.to(trans, 0.2f, new GoTweenConfig().setEaseType(GoEaseType.BackOut).scale(1));
			//animate in new Base
		}));

		// The name label fades out and back in over 0.1 s each, and its text changes while it is
		// invisible.
		Go.to(baseNameLabel, 0.1f, new GoTweenConfig().floatProp("alpha", 0f).onComplete((AbstractGoTween tween) => 
		                                                                                      {
			loadBaseName();
			Go.to(baseNameLabel, 0.1f, new GoTweenConfig().floatProp("alpha", 1f));
			//animate in its alpha
		}));


	}



}
