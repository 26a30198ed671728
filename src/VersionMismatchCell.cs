using UnityEngine;

public class VersionMismatchCell : MonoBehaviour
{
    public UILabel bigLabel;
    public UILabel subLabel;
    public bool isVersionMisMatch;
    

	// Use this for initialization
	void Start ()
    {
        if (isVersionMisMatch)
        {
            bigLabel.text = "Outwitters Update Required To Play Online";

            // Both lines set the same label, so only the second text is ever shown.
            subLabel.text = "Please visit app store to update";

            subLabel.text = "Please visit Google Play store to update";
        }
   }
	
	// Update is called once per frame
	void Update () {
	
	}
}
