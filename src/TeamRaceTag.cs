using UnityEngine;

/// <summary>
/// Marks an object as belonging to one race; screens show the tagged object of the race they
/// need.
/// </summary>
public class TeamRaceTag : MonoBehaviour
{
	public TeamRace race;
}
