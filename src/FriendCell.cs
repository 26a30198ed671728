/*
 * One row in a friend list, showing a name and league badge. When a league load message names this
 * row's id, the badge shrinks, is reloaded from GameCenterService and grows back. GCID must be set
 * before Start for the first lookup to match.
 */
using UnityEngine;

public class FriendCell : MonoBehaviour
{
    public UILabel nameLabel;
    public LeagueRankSelector leagueSelector;
    string _playerName;
    /// <summary>
    /// Set by the message handler and consumed in Update, so the animation starts on the next
    /// frame. Several messages before that frame collapse into one animation.
    /// </summary>
    bool _triggerUpdate;
    /// <summary>
    /// Starts empty, so lookups before assignment match no friend id.
    /// </summary>
    string _gcid = string.Empty;

    public string PlayerName
    {
        get { return _playerName;}
        set {
            _playerName = value;
            nameLabel.text = _playerName;
        }
    }

    public string GCID
    {
        get { return _gcid;}
        set {
            _gcid = value;
        }
    }

    void Start()
    {
        GameCenterService service = GameCenterService.instance;
        if (service != null)
        {
            leagueSelector.SetLeagueRankData(service.LeagueForFriendID(GCID), string.Empty);
        }
    }

    void OnEnable()
    {
        Messenger <string, string>.AddListener("FriendLeagueLoaded",OnLeagueUpdated);
    }

    void OnDisable()
    {
        Messenger <string, string>.RemoveListener("FriendLeagueLoaded",OnLeagueUpdated);
    }

    void Update()
    {
        if (_triggerUpdate)
        {
            _triggerUpdate = false;
            Transform theTransform = leagueSelector.gameObject.transform;
            Go.to(theTransform, 0.5f, new GoTweenConfig()
                .scale(0f)
                .setEaseType(GoEaseType.BackIn)
                .onComplete((AbstractGoTween tw) =>
                    {
                        GameCenterService service = GameCenterService.instance;
                        if (service != null)
                        {
                            // The league is re-read from the service; the name carried by the
                            // message is not used.
                            leagueSelector.SetLeagueRankData(service.LeagueForFriendID(GCID), string.Empty);
                        }
                        Go.to(theTransform, 0.5f, new GoTweenConfig()
                            .scale(1f)
                            .setEaseType(GoEaseType.BackOut));
                    }));
        }
    }

    void OnLeagueUpdated(string id, string leagueName)
    {
        if (id == GCID)
        {
            _triggerUpdate = true;
        }
    }

    public void OnSelectFriend()
    {
        // Only works when the row sits under a search view; otherwise the tap does nothing.
        SearchPlayerViewController parentViewController = NGUITools.FindInParents<SearchPlayerViewController>(base.gameObject.transform);
        if (parentViewController != null)
        {
            parentViewController.searchForPlayerWithGCID(_gcid, true);
        }
    }
}
