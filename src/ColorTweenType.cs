/// <summary>
/// Five named cases with implicit values from zero (sprite2D) through four (uisprite).
/// </summary>
public enum ColorTweenType
{
	sprite2D,
	text2D,
	guiLabel,
	meshrenderer,
	uisprite,
}
