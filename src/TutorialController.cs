/*
 * Steps through a list of tutorial slides, showing one at a time. On passing the last slide it
 * records the tutorial named by tutorialName as complete and exits its screen. onNext and Skip
 * both go through AdvanceSlide, whose index starts before the first slide. Once this screen has
 * finished leaving, the tutorial-done screen may open.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour
{
    public List<GameObject> slides;
    public string tutorialName;

    int _customI;
    int _customJ;
    /// <summary>
    /// -1 means no slide is shown yet, so the first advance only activates slide 0.
    /// </summary>
    int _index = -1;

    public int CustomI
    {
        get
        {
            return _customI;
        }
    }

    public int CustomJ
    {
        get
        {
            return _customJ;
        }
    }

    void OnEnable()
    {
        Messenger<GameObject>.AddListener("FinishedTransitionOff", FinishedTransitionOff);
    }

    void OnDisable()
    {
        Messenger<GameObject>.RemoveListener("FinishedTransitionOff", FinishedTransitionOff);
    }

    // Use this for initialization
    void Start ()
    {
	} // Start
	
	// Update is called once per frame
	void Update ()
    {
	} // Update

    public void Skip()
    {
        // Setting the index to the last slide makes the next advance step past the end, so the
        // tutorial completes at once.
        _index = slides.Count - 1;
        AdvanceSlide();
    } // Skip

    public void onNext()
    {
        AdvanceSlide();
    } // onNext

    void AdvanceSlide()
    {
        int prevIndex = _index;
        _index++;

        // With three slides, the first three advances take the index to 0, 1 and 2. The fourth
        // makes it 3, which is clamped back to 2 so the last slide can be deactivated before
        // completing.
        if (_index >= slides.Count)
        {
            _index = slides.Count - 1;
            slides[_index].SetActive(false);

            completeTutorial();

            return;
        }

        if (prevIndex >= 0)
        {
            TransitionSlideOff(slides[prevIndex]);
        }
        else
        {
            slides[0].SetActive(true);
        }
    } // AdvanceSlide

    void TransitionSlideOff(GameObject slide)
    {
        Transform t = slide.transform;
        Vector3 pos = t.localPosition;

        pos.y -= 10f;
        GoTweenConfig c = new GoTweenConfig()
            .localPosition( pos, false )
            .onComplete( delegate(AbstractGoTween target)
        {
            slide.SetActive(false);
            // The next slide is looked up by _index when the tween finishes, not when it starts.
            slides[_index].SetActive(true);
        });
        Go.to(t, 0.2f, c);

        tk2dBaseSprite[] sprites = slide.GetComponentsInChildren<tk2dBaseSprite>();
        foreach(tk2dBaseSprite sprite in sprites)
        {
                Go.to(sprite, 0.2f, new GoTweenConfig().colorProp("color", new Color(1f, 1f, 1f, 0f), false));
        }
    } // TransitionSlideOff

    void onExit()
    {
        GameScreen gs = GetComponent<GameScreen>();
        gs.ExitScreen();
    } // onExit

    public void FinishedTransitionOff(GameObject obj)
    {
        if (obj != gameObject)
        {
            return;
        }

        if(Preferences.BasicTutorialsComplete() && !Preferences.IsTutorialComplete(Preferences.kDoneTutorial))
        {
            ScreenManager.instance.AddScreen("UI_TutorialDone");
        }
    }

    public void setTileOfInterest(int customI, int customJ)
    {
        _customI = customI;
        _customJ = customJ;
    }

    void preprocess()
    {
        
    }

    public void completeTutorial()
    {
        Preferences.CompleteTutorial(tutorialName);
        onExit();
    }

    
} // TutorialController
