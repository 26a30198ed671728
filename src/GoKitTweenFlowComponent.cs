/*
 * Holds one GoTweenFlow that sibling tween components insert into from their Start. The flow is
 * built in Awake so it exists before those inserts. Each enable registers it again and rewinds it,
 * and it starts playing on the next Update.
 */
using UnityEngine;

// Experimental component that uses flows instead of tweens.
public class GoKitTweenFlowComponent : MonoBehaviour
{
	[HideInInspector]
	public GoTweenFlow flow;
	private bool _playing;
	public bool isTimeScaleIndependent;
	
		
	private void Awake()
	{
		SetupFlow();
	}
	
	public void SetupFlow()
	{
		GoTweenCollectionConfig config = new GoTweenCollectionConfig();
		if (isTimeScaleIndependent)
		{
			config.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		}
		flow = new GoTweenFlow(config);
		flow.autoRemoveOnComplete = false;
	}
	
	private void OnEnable()
	{
		_playing = false;
		Go.addTween(flow);
		flow.rewind();
	}
	
	private void OnDisable()
	{
		Go.removeTween(flow);
	}
	
	void Start ()
	{
		
	}

    void Update()
	{
		if(!_playing)
		{
			_playing = true;
			flow.play();	
		}
		
	}
}
