using UnityEngine;

public class VersionLabel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    UILabel label = GetComponent<UILabel>();

        string buildVersion = CoreUtil.GetBuildVersion();
        string version = CoreUtil.GetVersion();

        // For example version "1.2" and build "45" show "1.2.45".
        label.text = version + "." + buildVersion;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
