/*
 * Holds empty Start and Update hooks and keeps no state of its own.
 */
using UnityEngine;

public class ChatCell : MonoBehaviour
{

	void Start()
	{
	}

	void Update()
	{
	}
}
