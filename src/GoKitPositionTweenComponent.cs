using UnityEngine;

[AddComponentMenu("SYVEVO/GoKit/Position Tween")]
[RequireComponent(typeof (GoKitTweenFlowComponent))]
public class GoKitPositionTweenComponent : MonoBehaviour
//cheating for ease of editor use, and since we really want a sequenced tween.
{
	public bool isRelative; // should transition be relative to current position anchor
	public Vector3 endingPosition = Vector3.one; // where we are transitioning to
	public float startingTime; // delay before transitioning
	public float tweenTime = 1; // time of transition
	public bool isFrom; // if true, transition will start from endingPosition and end at the gameObject's current position
	public GoEaseType curveType; // movement easy function	
	private GoTween _tween;
	
	private void Start()
	{
		GoTweenConfig ourConfig = new GoTweenConfig();
		ourConfig.setEaseType(curveType);
		// With isFrom the object jumps to endingPosition and tweens back to where it was placed.
		if(isFrom)
		{
			ourConfig.setIsFrom();	
		}
		
		PositionTweenProperty prop = new PositionTweenProperty(endingPosition, isRelative); //forced local because we're (almost) only using this in ngui
		ourConfig.addTweenProperty(prop);
		
		// The tween is inserted into the shared flow at startingTime rather than added to Go
		// directly; the flow component plays it.
		_tween = new GoTween(this.gameObject.transform, tweenTime, ourConfig);
		
		GoKitTweenFlowComponent flow = this.GetComponent<GoKitTweenFlowComponent>();
		// Requires the flow to exist already, which the flow component's Awake guarantees before
		// this Start.
		flow.flow.insert(startingTime, _tween);
		_tween.autoRemoveOnComplete = false;
	}
	
	private void Update()
	{
		
	}
}
