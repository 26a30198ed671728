using UnityEngine;

public class UICameraHelper : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	} // Start
	
	// Update is called once per frame
	void Update ()
	{
	} // Update


    /// <summary>
    /// Projects through the main camera's viewport into the UI camera's world space; this needs an
    /// object tagged "UICamera" that has a Camera component.
    /// </summary>
    public static Vector3 WorldToUISpace(Vector3 worldPos)
    {
        Vector3 ViewportPosition = Camera.main.WorldToViewportPoint(worldPos);
        GameObject ui = GameObject.FindGameObjectWithTag("UICamera");
        Camera uiCam = ui.GetComponent<Camera>();
        return uiCam.ViewportToWorldPoint(ViewportPosition);
    }// WorldToUISpace
}
