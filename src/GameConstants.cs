using UnityEngine;
using System.IO;

/// <summary>
/// Static fields rather than const, so callers read these values at run time and a change here
/// reaches every reader with no inlined copies left behind.
/// </summary>
public partial class GameConstants {
   

	//COST OF MOVING
	public static int kCostOfMoving = 1;

  //NUM LOGICAL TYles
  public static int kNUMOFLOGICALTYPES = 17;

  //CHAT TEAMS
  public static int kChatGlobal = 0;
  /// <summary>
  /// Team channels start at 1 because 0 is the global channel, so team 0 maps to 1 and team 1 maps
  /// to 2.
  /// </summary>
  public static int kChatTeam0 = 1;
  public static int kChatTeam1 = 2;

  //Explosion duration
  public static float baseExplosionDuration = 4.8f;
  public static float explosionCamZoom = 4.0f;

  //------------------LAYOUT-------------------//
  //MAX LENGTH OF PLAYER NAME 
  public static int kMaxPlayerNameLength = 25;
  
  //MAX WIDTH, HEIGHT, MAX PLAYERS, MAX BASE HEALTH
  public static int kMaxMapWidth  = 16;
  /// <summary>
  /// Together with the width cap, this allows at most 16 x 16 = 256 hexes on a map.
  /// </summary>
  public static int kMaxMapHeight = 16;
  public static int kMaxPlayers   = 4;
  public static int kMaxBaseHealth = 5;

  public static int kHexViewLayer = 5;
  //Hex View Layers 
  public static int kLayer_StaticTiles   = 10;
  public static int kLayer_Overlays      = 11;
  public static int kLayer_Overlays_2    = 12;
  public static int kLayer_TileBorders   = 13;
  public static int kLayer_Units 		 = 14;
  /// <summary>
  /// Units, walls, HQs and unit health bars all share layer 14, so the layer number alone does not
  /// order them.
  /// </summary>
  public static int kLayer_Walls         = 14;
  public static int kLayer_HQs    	     = 14;
  public static int kLayer_UnitHealthHuds= 14;
  public static int kLayer_BaseHealthHuds= 15;
  /// <summary>
  /// Death beams, unit effects, runner jumps and pop-outs all share layer 16, so the layer number
  /// alone does not order them.
  /// </summary>
  public static int kLayer_BaseDeathBeams= 16;
  public static int kLayer_UnitEffectLayer= 16;//We can change this layer later if we discover confilcts, but we don't think there will be
    public static int kLayer_JumpLayer= 16; //Runner Jump Layer
    public static int kLayer_PopOutLayer = 16; //This is the layer that the bar splash shit is on. Should never show up with something important on it.
  public static int kLayer_InteractiveOverlays = 18;
  public static int kLayer_TipOverlays = 25;
  public static int kLayer_BlackOut = 26;
  public static int kLayer_WhiteOut = 27;

  //------------------GAMEPLAY-------------------//

  public static int kCostOfRangeAttack = 1;//now only used in GLOBAL list.

  //POINTS PER CAPTURE EVER TURN A PAWN IS ON A POINTS 
  //FI TWO PAWNS ARE ON A POINT *1.5
  //IF THREE *2
  public static int kPointsPerCaptureTile   = 1;
  public static int kHPForPassiveHeal   = 1;

  //POINTS EACH PLAYER RECEIVES ON TURN START BASE
  public static int kPointsPerStartTurn  = 5;
  
  //POINTS THAT P2 or P4(if 2v2) RECEIVES: 2X SCALING FACTOR
  public static int kPointsForPlayer2 = 3;

  public static int k2v2PointsForP2 = 2;
  public static int k2v2PointsForP4 = 1;

  //Vision Range
  public static int kVisionRangeOfFlagPoints = 3;

  //commonly needed cost: 
  public static int kCostOfSpawningSpecial = 7;


  //COSTS OF ACTIONS
  public static int kCostOfThorns = 1;


  //COSTS OF PAWNS
  //Should now only grab my cost


  public static int kCostOfRunner   = 1;
  public static int kCostOfSoldier  = 2;
  public static int kCostOfMedic    = 2;

  public static int kCostOfSniper   = 3;

  public static int kCostOfHeavy    = 4;


  public static int kBombShellSplashDamage = 1;
  public static int kCostOfActiveHeal = 1;
    public static int kCostOfScramblerSpell = 1;
    public static int kCostOfEating = 1;
    public static int kCostOfSpitting = 1;
    public static int kCostOfBombShellTransform = 1;

  //Data Directories
  public static string kMapsDirectory = "GameData" + System.IO.Path.DirectorySeparatorChar + "Maps";
  /// <summary>
  /// Built with the platform separator, so this becomes GameData/Bases on Unix-like systems and
  /// GameData\Bases on Windows.
  /// </summary>
  public static string kHQImageDirectory = "GameData" + System.IO.Path.DirectorySeparatorChar + "Bases";
  public static string kGameDataDirectory = "GameData";

  //Animations and their bit representations
  public static int kFrameSoundCue = 1;
  public static int kFrameHitFrame = 2;
  /// <summary>
  /// Frame markers are bit flags, so the combined value is 1 + 2 = 3. Adding distinct bits gives
  /// the same result as OR-ing them. A new marker needs the next free bit, 4, or it would collide.
  /// </summary>
  public static int kFrameHitFrameAndCue = kFrameSoundCue + kFrameHitFrame;

  //Animation Constants

  //HACK: This is currently bc the default layers are not z-length apart and 0.1 is not enough to
  //cover up the 2D overcompensation
  public static float kBarrierAndUnitLayerZOffset = .1f;
  public static float kBaseHQLayerZOffset         = .1f;
	public static float kHighlightLayerZOffset = .1f;
	public static float kActionHightlightZOffset = 1.0f;
	public static float kDragLayerZOffset = .2f;
	public static float kJumpLayerZOffset = 3f;
	public static float kJumpMagnitude = 2f;


	//UnitReveal Constants
	public static float kUnitRevealTime = 5f;

  //Central Parse Object Types
  public static string kPawnObjType = "Pawn";
  /// <summary>
  /// These are Parse class names. Renaming one points queries at a different class, and existing
  /// objects are left under the old name.
  /// </summary>
  public static string kHQObjType = "HeadQuarters";

  public static float kHexViewComponentWidthGenerator = 0.63f;

  //Timestamp formatting
  //Don't know if DateTimeOffset is better, but this doesn't display the local time difference
  //I believe Parse has a millisecond resolution only
  public static string kTimestampFormat = "yyyy-MM-dd'T'HH:mm:ss.Fzzz";

  //Audio File Paths
  public static string kSFXAudioDirectory = "TODO";
  public static string kThemeAudioDirectory = "TODO";

  //IAP Consumable Product Codes
  public static string kIAPAdorablesPack = "com.telnetor.outwitters.adorablespack";
  /// <summary>
  /// These must stay exactly as the product identifiers registered with the store.
  /// </summary>
  public static string kIAPFeedbackPack = "com.telnetor.outwitters.feedbackpack";
  public static string kIAPVeggienautsPack = "com.telnetor.outwitters.veggienautspack";
  public static string kIAPAllPacks = "com.telnetor.outwitters.allpacks";
  public static string kIAPGameSlots = "com.telnetor.outwitters.gameslots";
  public static string kIAPMapPack1 = "com.telnetor.outwitters.levelpack1";

  public static string kIAPBaseSeaBastion = "com.telnetor.outwitters.base.seabastion";
  public static string kIAPBaseAquarius2 = "com.telnetor.outwitters.base.aquarius2";
  public static string kIAPBaseTheProcessor = "com.telnetor.outwitters.base.theprocessor";
  public static string kIAPBaseMasterControl = "com.telnetor.outwitters.base.mastercontrol";
  public static string kIAPBaseFructoseFortress = "com.telnetor.outwitters.base.fructosefortress";
  public static string kIAPBaseCastleCutenstein = "com.telnetor.outwitters.base.castlecutenstein";
  public static string kIAPBaseFortGourd = "com.telnetor.outwitters.base.fortgourd";
  public static string kIAPBaseVineTemple = "com.telnetor.outwitters.base.vinetemple";

}
