/// <summary>
/// Enums naming tween options: duplicate-property rules, logging level, look-at, loop, shake axes,
/// smoothing, spline and update kinds, and tween states, plus a property-name interface.
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}

public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}

public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}

public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}

[System.Flags]
public enum GoShakeType
{
	/// <summary>
	/// Each member is one bit so they combine; Position | Eulers is 5.
	/// </summary>
	Position = 1 << 0,
	Scale = 1 << 1,
	Eulers = 1 << 2
}

public enum GoSmoothingType
{
	Lerp,
	Slerp
}

public enum GoSplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}

public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}

public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}

public interface IGenericProperty
{
	string propertyName { get; }
}
