/*
 * Sets its object's local scale and keeps the per-axis reciprocal of that scale in a private
 * vector.
 */
using UnityEngine;

public class CropImageComponent : MonoBehaviour 
{
	private bool m_counterScaling = false;
	private Vector3 m_counterScaleVector = new Vector3(1, 1, 1);

	private void Awake()
	{	
		
	}
	
	private void Start()
	{
		
	}

	public void SetScale(Vector3 newScale)
	{
		this.gameObject.transform.localScale = new Vector3(newScale.x, newScale.y, newScale.z);
		// Float division: a zero axis gives infinity, not an exception.
		m_counterScaleVector.x = 1 / newScale.x;
		m_counterScaleVector.y = 1 / newScale.y;
		m_counterScaleVector.z = 1 / newScale.z;
	}
}
