using UnityEngine;

[AddComponentMenu("SYVEVO/GoKit/Scale Tween")]
[RequireComponent(typeof (GoKitTweenFlowComponent))]
public class GoKitScaleTweenComponent : MonoBehaviour 
//cheating for ease of editor use, and since we really want a sequenced tween.
{
	public Vector3 endingScale = Vector3.one; //where we are transitioning to. defaults to the ngui default size
	public float startingTime; // delay before transitioning
	public float tweenTime = 1; // time of transition
	public GoEaseType curveType; // scale easy function
	public bool isTimeScaleIndependent;
	private GoTween _scale;
	
	private void Start()
	{
		GoTweenConfig ourConfig = new GoTweenConfig();
		ourConfig.setEaseType(curveType);
		
		ScaleTweenProperty prop = new ScaleTweenProperty(endingScale);
		ourConfig.addTweenProperty(prop);
		if (isTimeScaleIndependent)
		{
			ourConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		}
		
		_scale = new GoTween(this.gameObject.transform, tweenTime, ourConfig);
		
		GoKitTweenFlowComponent flow = this.GetComponent<GoKitTweenFlowComponent>();
		// Placed on the flow timeline at startingTime seconds; several tween components on one
		// object share this flow.
		flow.flow.insert(startingTime, _scale);
		_scale.autoRemoveOnComplete = false;
	}
	
	private void Update()
	{
		
	}
}
