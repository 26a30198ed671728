/*
 * Keeps this object's box collider inside the boundary box by clamping its local position every
 * frame. The clamp runs in LateUpdate, so moves made in Update are corrected before rendering.
 */
using UnityEngine;

public class TutorialHUDBoundary : MonoBehaviour
{
	
	public BoxCollider boundary;

	private BoxCollider _box;
	private Transform _trans;

	// Use this for initialization
	void Awake ()
	{
		_trans = transform;
		_box = collider as BoxCollider;
	} // Awake

	// Use this for initialization
	void Start ()
	{
	} // Start

	// Update is called once per frame
	void Update ()
	{
	} // Update

	void LateUpdate()
	{
		Vector3 myPos = _trans.localPosition;
		Vector3 size = _box.size;
		float halfWidth = size.x / 2f;
		float halfHeight = size.y / 2f;

		Vector3 budPos = boundary.gameObject.transform.localPosition;
		
		// With a boundary 10 wide at x 0 and this box 2 wide, x is held between -4 and 4. If this
		// box is wider than the boundary, the right-edge check runs second and wins.
		if (myPos.x - halfWidth < -boundary.size.x/ 2f + budPos.x)
		{
			myPos.x = -boundary.size.x / 2f + halfWidth + budPos.x;
		} // !

		if(myPos.x + halfWidth > boundary.size.x / 2f +budPos.x)
		{
			myPos.x = boundary.size.x/ 2f - halfWidth + budPos.x;
		}// !

		if(myPos.y  + halfHeight > boundary.size.y/ 2f +budPos.y)
		{
			myPos.y = boundary.size.y/ 2f - halfHeight + budPos.y;
		}// !

		if (myPos.y + -halfHeight < -boundary.size.y / 2f +budPos.y)
		{
			myPos.y = -boundary.size.y / 2f + halfHeight + budPos.y;
		} // !

		_trans.localPosition = myPos;
	} // LateUpdate
}
