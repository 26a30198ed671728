using UnityEngine;

public class ChatButtonGameOver : MonoBehaviour
{
	public GameObject chatBubble;
	public UILabel chatLabel;
	
	void Awake()
	{
		// Registered in Awake and removed in OnDestroy, so the listeners stay active while the
		// object is inactive.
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
		GameOverController gameOver = NGUITools.FindInParents<GameOverController>(this.gameObject);
		
		if(gameOver != null)
		{
			int count = gameOver.getUnreadChatCount();
			if(count > 0 )
			{
				ShowBubble(count);
			}
			else
			{
				HideBubble();
			}

			// Offline games have no chat, so the button hides itself after the count is applied.
			if(!gameOver.isOnlineGame()){
				OnGoOffline();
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
		// The bubble is shown again at zero scale and pops in after a 1 second delay.
		chatBubble.SetActive(true);
		Go.to(t, 0.3f, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut).setDelay(1f));
	}
	
	
	// Use this for initialization
	void Start()
	{
		OnUpdateChatCount();
	}
	
	// Update is called once per frame
	void Update()
	{	
	}
	
	
}
