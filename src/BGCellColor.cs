/*
 * Colors a list cell's background by row parity, using a lighter pair of colors for new rows.
 */
using UnityEngine;

public class BGCellColor : MonoBehaviour 
{
	public Color even = new Color(0.15625f, 0.36328125f, 0.6328125f);
	public Color odd = new Color(0.08984375f, 0.2734375f, 0.50390625f);
	public Color newEven = new Color(0.404f, 0.663f, 0.969f);
	public Color newOdd = new Color(0.184f, 0.529f, 0.898f);
	int _index = 0;
	public UISprite cellBG;

	public bool isNew = false;

	public int index
	{
		get
		{
			return _index;
		}
		set
		{
			// Setting the index renames the object with a zero-padded five-digit number and
			// recolors it. For example, 42 gives "00042 Cell".
			_index = value;
			gameObject.name = _index.ToString("D5") + " Cell";
			UpdateColor();
		}
	}

	// Use this for initialization
	void Start () {
		UpdateColor();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void UpdateColor()
	{
		if(isNew)
		{
			if(index%2 == 0)
			{
				SetColor(newEven);
			}else
			{
				SetColor(newOdd);
			}
		}else
		{
			if(index % 2 == 0)
			{
				SetColor(even);
			}else
			{
				SetColor(odd);
			}
		}
	}

	void SetColor(Color c)
	{
		cellBG.color = c;
		// Every button state color is set to the same tint, so hovering or pressing does not
		// change it.
		UIButton b = cellBG.gameObject.GetComponent<UIButton>();
		if(b != null)
		{
			b.hover = c;
			b.pressed = c;
			
			b.defaultColor = c;
			b.disabledColor = c;
			
			b.UpdateColor(true);
		}
	}
}
