/*
 * Shows the details of the character picked by a UICharacterButton, listening for the selection
 * message only while enabled.
 */
using UnityEngine;

public class CharacterSpawnSelectListener : MonoBehaviour 
{
	public UILabel roleLabel;
	public UILabel descriptLabel;
	public UILabel moveLabel;
	public UILabel abilityLabel;
	public UISprite abilitySprite;
	private CharacterSpawnData _currentData;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	void OnEnable()
	{
		Messenger<CharacterSpawnData>.AddListener(UICharacterButton.MSG_ON_CHAR_SELECT, OnDescriptionUpdate);
	}

	void OnDisable()
	{
		Messenger<CharacterSpawnData>.RemoveListener(UICharacterButton.MSG_ON_CHAR_SELECT, OnDescriptionUpdate);
	}

	void OnDescriptionUpdate(CharacterSpawnData data)
	{
		// A repeat selection of the same data is ignored, so the flip animation does not replay.
		if(_currentData == data)
		{
			return;
		}
		_currentData = data;
		Transform trans = transform;
		trans.localScale = new Vector3(1,1,1);
		// Squashes vertically to 0.01 over 0.2 s, fills the labels while flat, then springs back.
		// For example, movement 3 is shown as "3 Spaces".
		Go.to(trans, 0.2f, new GoTweenConfig().scale(new Vector3(1,0.01f,1)).setEaseType(GoEaseType.BackIn).onComplete((AbstractGoTween absTween) => 
		       {
			Transform t = transform;
			roleLabel.text = GameDataFunctions.GetClassName(data.role).Capitalize();
			descriptLabel.text = data.description;
			moveLabel.text = data.movement.ToString()+" Spaces" ;
			abilityLabel.text = data.ability;
			abilitySprite.spriteName = data.iconAbility;
			Go.to(t, 0.2f, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut));
		}));
	}
}
