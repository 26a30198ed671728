using UnityEngine;

public class LeagueFetchData : MonoBehaviour 
{
	public UILabel rankLabel;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// A missing label leaves the text as it was and raises no error.
	/// </summary>
	public void SetRankText( string text )
	{
		if( rankLabel != null )
		{
			rankLabel.text = text;
		}
	}
}
