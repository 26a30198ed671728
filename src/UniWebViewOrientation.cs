/// <summary>
/// Two orientation choices, Portrait being the default value 0.
/// </summary>
public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}
