/*
 * Counts the delay down with TimeManager.deltaTime, then sends one camShake message with amount,
 * time and the "2D UI" layer index.
 */
using UnityEngine;

public class UIScreenShakeTransition : MonoBehaviour 
{
    public float amount;
    public float time;
    public float delay;

    private float delayLeft;

	// Use this for initialization
	void Start () 
    {
        delayLeft = delay;
	}
	
	// Update is called once per frame
	void Update () 
    {
        delayLeft -= TimeManager.deltaTime;
        if (delayLeft <= 0)
        {
            Messenger<float, float, int>.Invoke("camShake", amount, time, LayerMask.NameToLayer("2D UI"));
            // Disabling stops Update, so the shake fires once.
            enabled = false;
        }
	}
}
