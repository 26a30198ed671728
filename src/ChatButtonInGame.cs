/*
 * Shows the unread chat count of the parent TopMenuController as a popping bubble, and deactivates
 * the button when the offline message arrives.
 */
using UnityEngine;

public class ChatButtonInGame : MonoBehaviour
{
	public GameObject chatBubble;
	public UILabel chatLabel;

	/// <summary>
	/// The listeners live from Awake to OnDestroy, so they stay registered while the object is
	/// inactive.
	/// </summary>
	void Awake()
	{
		Messenger.AddListener(TopMenuController.MSG_ChangeTopRightOffline, OnGoOffline);
		Messenger.AddListener(TopMenuController.MSG_UpdateChatCount, OnUpdateChatCount);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener(TopMenuController.MSG_UpdateChatCount, OnUpdateChatCount);
		Messenger.RemoveListener(TopMenuController.MSG_ChangeTopRightOffline, OnGoOffline);
	}

	void OnUpdateChatCount()
	{
		//Called from notification center on device
		TopMenuController tm = NGUITools.FindInParents<TopMenuController>(this.gameObject);

		if(tm != null)
		{
			int count = tm.getUnreadChatCount();
			// Zero hides the bubble. A positive count shows it as bold text, popping in from zero
			// scale after a 1 s delay.
			if(count > 0 )
			{
				ShowBubble(count);
			}
			else
			{
				HideBubble();
			}
		}

	}

	void OnGoOffline()
	{
		this.gameObject.SetActive(false);
	}
	
	void HideBubble()
	{
		chatBubble.SetActive(false);
	}
	
	void ShowBubble(int count)
	{
		Transform t = chatBubble.transform;
		chatLabel.text = "[b]"+count.ToString()+"[/b]";
		t.localScale = Vector3.zero;
		chatBubble.SetActive(true);
		Go.to(t, 0.3f, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut).setDelay(1f));
	}


	// Use this for initialization
	void Start()
	{
		// Syncs the bubble once at start, before any message arrives.
		OnUpdateChatCount();
	}
	
	// Update is called once per frame
	void Update()
	{	
	}


}
