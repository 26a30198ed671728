using UnityEngine;

/// <summary>
/// Marks an object as belonging to one team colour; screens show the tagged object of the colour
/// they need.
/// </summary>
public class TeamColorTag : MonoBehaviour
{
	public TeamColor color;
}
