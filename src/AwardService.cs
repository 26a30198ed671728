/*
 * Lazily created singleton that unlocks achievements and opens the achievements screen through
 * GooglePlayManager. Each call goes through only when GameCenterService reports the player signed
 * in; otherwise it does nothing. The AWARD_ fields are the achievement IDs passed to UnlockAward.
 */
using UnityEngine;


public class AwardService : IService {
    
    
    private static AwardService _instance;
    private string _name;
    
    public AwardService() {}

    /// <summary>
    /// These are public static fields rather than constants, so any code can reassign them;
    /// UnlockAward forwards whatever string it gets unchanged.
    /// </summary>
    public static string AWARD_FLUFFY = "ACHIEVEMENT_ID_FLUFFY";
    public static string AWARD_CLEVER = "ACHIEVEMENT_ID_CLEVER";
    public static string AWARD_GIFTED = "ACHIEVEMENT_ID_GIFTED";
    public static string AWARD_MASTER = "ACHIEVEMENT_ID_MASTER";
    public static string AWARD_SUPER = "ACHIEVEMENT_ID_SUPER";
    public static string AWARD_SCRAMBLE = "ACHIEVEMENT_ID_SCRAMBLE";
    public static string AWARD_MOBI = "ACHIEVEMENT_ID_MOBI";
    public static string AWARD_BOMBSHELL = "ACHIEVEMENT_ID_BOMBSHELL";
    public static string AWARD_THORN = "ACHIEVEMENT_ID_THORN";
    public static string AWARD_WIN = "ACHIEVEMENT_ID_WIN";

    public static AwardService instance {
        get {
            if(_instance == null) { _instance = new AwardService(); }
            return _instance;
        }
    }
    
    public void init() {
    }
    
    public void onRemove() {
    }
    
    public void cleanUp() {
        
    }
    
    public void onResumeFromBackground() {
        
    }
    
    public string Name {
        get { return _name; }
        set { _name = value; }
    }

    public void UnlockAward(string awardID) {
        
        // Nothing is queued: an unlock requested while signed out is dropped, not retried later.
        if(GameCenterService.instance.isSignedIn()) {
            GooglePlayManager.instance.UnlockAchievementById(awardID);
        }
    }

    public void ViewAwards() {
        
        if(GameCenterService.instance.isSignedIn()) {
            GooglePlayManager.instance.ShowAchievementsUI();
        }
    }
}
