/*
 * Plays and stops the done-button nag animation and hides the button when the enemy intro begins.
 * Nag start/stop messages are only heard while the object is enabled. Enemy intro messages are
 * subscribed from Awake to OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (UIPlayTween))]
public class DoneNagController : MonoBehaviour {


	UIPlayTween _tweener;

	UIButton _button;

	// Use this for initialization
	void Start () {
	
	}
	void Awake () {
		_button = this.GetComponent<UIButton>();
		Messenger.AddListener(TopMenuController.MSG_EnemyIntro,OnEnemyIntro);
		Messenger<string,string>.AddListener(TopMenuController.MSG_TransitionToEnemyIntro,OnEnemyTransitionIntro);
	}

	void OnDestroy () {
		Messenger.RemoveListener(TopMenuController.MSG_EnemyIntro,OnEnemyIntro);
		Messenger<string,string>.RemoveListener(TopMenuController.MSG_TransitionToEnemyIntro,OnEnemyTransitionIntro);
	}

	void OnEnable () {
		// RequireComponent guarantees that a UIPlayTween exists here.
		_tweener = this.GetComponent<UIPlayTween>();
		Messenger.AddListener(TopMenuController.MSG_StartDoneNag,StartNag);
		Messenger.AddListener(TopMenuController.MSG_StopDoneNag,StopNag);
	}

	void OnDisable () {
		Messenger.RemoveListener(TopMenuController.MSG_StartDoneNag,StartNag);
		Messenger.RemoveListener(TopMenuController.MSG_StopDoneNag,StopNag);
	}

	void StartNag () {
		_tweener.Play(true);
	}

	void StopNag () {
		// Each tween in the nag group is reset, sampled at 0 so the visuals snap back at once, and
		// then disabled so it cannot resume.
		List<UITweener> tweens = new List<UITweener>(this.GetComponents<UITweener>());
		tweens = tweens.FindAll(x => x.tweenGroup == TopMenuController.TWEENGROUP_DONENAG);
		foreach (UITweener tween in tweens) {
			tween.ResetToBeginning();
			tween.Sample(0,true);
			tween.enabled = false;
		}
		_tweener.enabled = false;
	}

	void OnEnemyIntro () {
		_button.isEnabled = false;
		// Disables the button and shrinks it to zero over 0.3 seconds.
		Go.to(this.transform,0.3f,new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackIn));

	}

	void OnEnemyTransitionIntro(string plrName, string colorStr) {
		// Unlike the plain intro, the nag is stopped first; the name and colour arguments are
		// ignored.
		StopNag();
		_button.isEnabled = false;
		Go.to(this.transform,0.3f,new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackIn));
	}

	public void FinishedNag () {

	}

	// Update is called once per frame
	void Update () {
	}
}
