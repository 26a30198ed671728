/*
 * Keeps a label showing the wit amount from TopMenuController messages, or "??" when wits are
 * hidden, and plays a tween on each update.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class WitValueListener : MonoBehaviour
{

    public UIPlayTween tweener;
    UILabel _label;

    // Use this for initialization
    void Start()
    {
       _label = GetComponent<UILabel>();
    }

    /// <summary>
    /// Listeners are added in Awake and removed in OnDestroy, so a message can arrive before Start
    /// caches the label, which is why both handlers fetch the label when it is null.
    /// </summary>
    void Awake()
    {
        Messenger<int>.AddListener(TopMenuController.MSG_ChangeTopMenuWitAmount, OnWitChange);
        Messenger.AddListener(TopMenuController.MSG_HideWits, OnWitHide);

    }

    void OnDestroy()
    {
        Messenger<int>.RemoveListener(TopMenuController.MSG_ChangeTopMenuWitAmount, OnWitChange);
        Messenger.RemoveListener(TopMenuController.MSG_HideWits, OnWitHide);
    }

    void OnWitHide()
    {
        if(_label == null)
        {
            _label = GetComponent<UILabel>();
        }
         _label.text = "??";
         // The tween plays only while the object is active in the hierarchy, but the text is
         // updated either way.
         if (gameObject.activeInHierarchy)
        {
            tweener.Play(true);
        }
    }

    void OnWitChange(int value)
    {
        if(_label == null)
        {
            _label = GetComponent<UILabel>();
        }
         _label.text = value.ToString();

         if (gameObject.activeInHierarchy)
         {
             tweener.Play(true);
         }
    }

  

    // Update is called once per frame
    void Update()
    {

    }
}
