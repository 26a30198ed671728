/*
 * Scrolls a tiled background vertically by ySpeed per second, tracking the position in _movingPos.
 */
using UnityEngine;

public class BGTiledScroller : MonoBehaviour 
{
	private float startingYValue;
	
	public float yValueToResetOn = -32;
	public float ySpeed = -3;
	Transform _trans;
	private Vector3 _movingPos;

	// Use this for initialization
	void Start()
	{
		_trans = transform;
		startingYValue = _trans.localPosition.y;
		_movingPos = _trans.localPosition;
	}
	
	// Update is called once per frame
	void Update()
	{		
		Vector3 pos = _movingPos;
		pos.y += ySpeed * TimeManager.deltaTime;
		// Wraps back while keeping the overshoot. With start 0 and reset -32, a y of -33 gives
		// delta 1 and a new y of -1.
		if(pos.y < yValueToResetOn)
		{
			float delta = yValueToResetOn - pos.y;
			pos.y = startingYValue - delta;
		}		
		_movingPos = pos;
		
		float roundValue = Mathf.RoundToInt(pos.y);
		roundValue = pos.y;
		
		_trans.localPosition = new Vector3(pos.x, roundValue, pos.z);
	}
}
