using UnityEngine;

/// <summary>
/// Keeps a reference to an object that is set aside, such as the main navigation screen while a
/// match is played.
/// </summary>
public class GameObjectReferenceHolder : MonoBehaviour
{
	public GameObject reference;
}
