/*
 * Runs the in-game chat panel for one online room. Initialize must supply the player and chat
 * arrays before Start, because viewDidLoad returns at once when there is no player data.
 * viewDidLoad fills the profile icons, picks the send channel and replays the stored history.
 * Outgoing messages are added to the local array, shown in the text list and sent to the room on
 * the chosen channel. ConstructChatData builds the payload that Initialize expects.
 */
using UnityEngine;
using System.Collections;
using TinyJSON;

public class ChatViewController : MonoBehaviour
{
    public ChatProfileIcon player0Icon;
    public ChatProfileIcon player1Icon;
    public ChatProfileIcon player2Icon;
    public ChatProfileIcon player3Icon;
    public UILabel sendButtonLabel;
    public UIButton toggleScopeButton;
    public UIInput chatInputField;
    public UITextList textlist;

    /// <summary>
    /// Player records in icon order, not game order; see ConstructChatData.
    /// </summary>
    private ProxyArray _playerData;
    /// <summary>
    /// Chat records as stored JSON objects; sendChatMessage appends to this array so it keeps
    /// growing for the life of the view.
    /// </summary>
    private ProxyArray _chat;
    private string _roomKey;
    private bool _isGlobal;
    /// <summary>
    /// Either the global channel or a team channel derived from the local player's game index.
    /// </summary>
    private int _chatChannel;

    void Start()
    {
        viewDidLoad();
    }

    void Update()
    {
    }

    public void Initialize(ProxyObject data, string roomKey) {
        _playerData = data["players"] as ProxyArray;
        _chat = data["chat"] as ProxyArray;
        _isGlobal = false;
        _chatChannel = GameConstants.kChatGlobal;
        _roomKey = roomKey;
    }

    /// <summary>
    /// Flips between the two channels: global goes to the partner channel, anything else goes back
    /// to All.
    /// </summary>
    public void OnChannelButtonTap() {

        if (_chatChannel == GameConstants.kChatGlobal) {
            onToPartnerTap();
        }
        else {
            onToAllTap();
        }
    }

    private void onToAllTap () {
        sendButtonLabel.text = "All";
        _isGlobal = true;
        _chatChannel = GameConstants.kChatGlobal;
    }

    private void onToPartnerTap () {
        sendButtonLabel.text = "Partner";
        _isGlobal = false;
        // Looks up the local player's game index, then maps it to a team channel; if no match is
        // found, getPlayerIndex returns 0.
        _chatChannel = GameDataFunctions.GetTeamChatChannelFromIndex(getPlayerIndex(GameCenterService.GetLocalPlayerGCID()));
    }



    public void onTapPlayer0() {
        ProxyObject data = _playerData[0] as ProxyObject;
        viewProfile(data);
    }

    /// <summary>
    /// In a 2-player game the two records sit on icons 1 and 2, so the index shifts down by one.
    /// For example, tapping icon 1 opens _playerData[0].
    /// </summary>
    public void onTapPlayer1() {
        int index =1;
        if (_playerData.Count == 2) {
            index = 0;
        }
        ProxyObject data = _playerData[index] as ProxyObject;
        viewProfile(data);
    }

    /// <summary>
    /// Same shift as icon 1: with 2 players, icon 2 maps to _playerData[1].
    /// </summary>
    public void onTapPlayer2() {
        int index =2;
        if (_playerData.Count == 2) {
            index = 1;
        }
        ProxyObject data = _playerData[index] as ProxyObject;
        viewProfile(data);
    }

    public void onTapPlayer3() {
        ProxyObject data = _playerData[3] as ProxyObject;
        viewProfile(data);
    }

    private void viewProfile (ProxyObject data) {
        string name = (string)data["name"];
        string gcID = (string)data["gcID"];
        ProfileViewController.setGlobalProfileContext(name, gcID, false);
        ScreenManager.instance.AddScreen("UI_ProfileScreen");
    }
	

    /// <summary>
    /// View Did Load
    /// </summary>
    private void viewDidLoad() {
        // With no Initialize call there is no player data, and even the chat history is skipped.
        if (_playerData == null) {
            return;
        }
        if (_playerData.Count == 4) {

            //Make the Icons Match
            ChatProfileIcon[] icons = {player0Icon,player1Icon,player2Icon,player3Icon};

            // Placeholder seats hide their icon; real seats get name, colour and race from the
            // record strings.
            for (int x =0; x < _playerData.Count; x++) {
                ProxyObject data = _playerData[x] as ProxyObject;
                ChatProfileIcon icon = icons[x];
                if ((bool)data["placeHolder"] == true) {
                    //its a placeholder
                    icon.gameObject.SetActive(false);
                }
                else {
                    icon.PlayerName = (string)data["name"];
                    string colorString = (string)data["color"];
                    icon.Raceolor = this.getColor(colorString);
                    string raceString = (string)data["race"];
                    icon.Race = GameDataFunctions.GetRaceFromString(raceString);
                }
            }



            //Select My team
            this.onToPartnerTap();
        }

        else if (_playerData.Count == 2) {

            //Make the Icons Match
            ChatProfileIcon[] icons = {player1Icon,player2Icon};

            // Only icons 1 and 2 are filled, from records 0 and 1.
            for (int x =0; x < _playerData.Count; x++) {
                ProxyObject data = _playerData[x] as ProxyObject;
                ChatProfileIcon icon = icons[x];
                if ((bool)data["placeHolder"] == true) {
                    //its a placeholder
                    icon.gameObject.SetActive(false);
                }
                else {
                    icon.PlayerName = (string)data["name"];
                    string colorString = (string)data["color"];
                    icon.Raceolor = this.getColor(colorString);
                    string raceString = (string)data["race"];
                    icon.Race = GameDataFunctions.GetRaceFromString(raceString);
                }
            }

            //hide the player 0 and 3
            player0Icon.gameObject.SetActive(false);
            player3Icon.gameObject.SetActive(false);
            // Two-player games have no partner, so the scope button is disabled and chat stays
            // global.
            toggleScopeButton.isEnabled = false;
            _isGlobal = true;
            onToAllTap();

        }

        if (_chat.Count > 0) {
            loadLocalChat();
        }

    }


    #region GAME CHAT LOGIC
    private void loadLocalChat() {
        // Each record must carry sender, globalScope, message, timestamp and gcID, because every
        // one is cast directly.
        foreach (ProxyObject chatObject in _chat) {
            string sender = (string)chatObject["sender"];
            bool gScope = (bool)chatObject["globalScope"];
            string msg = (string)chatObject["message"];
            string timestamp = (string)chatObject["timestamp"];
            string gcID = (string)chatObject["gcID"];

            this.AddToLocalChat(msg,sender,gcID,timestamp,gScope);
        }
    }

    private TeamColor getColor(string color) {
        return GameDataFunctions.GetTeamColorFromFullString(color);
    }


    /// <summary>
    /// Gets the player index.
    /// </summary>
    /// <returns>The player index.</returns>
    /// <param name="gcID">Gc I.</param>
    private int getPlayerIndex(string gcID)
    {
        // Matches on gcID and skips placeholders. It returns the stored game index, not the
        // position in _playerData, because the 4-player order is permuted.
        for (int i = 0; i < _playerData.Count; i++) {
            ProxyObject data = _playerData[i] as ProxyObject;
            string idCheck = (string)data["gcID"];
            bool placeHolder = (bool)data["placeHolder"];
            if (idCheck == gcID && placeHolder == false) {
                return (int)data["playerIndex"];
            }
        }
        return 0;
    }
    #endregion

    #region SEND CHAT LOGIC
    public void sendChatMessage() {

        // Without a GameCenterService the raw input is echoed locally under a fixed sender and id.
        // It is not sent or stored, and the field is not cleared.
        if (GameCenterService.instance == null) {
            AddToLocalChat(chatInputField.value, "me", "12389", System.DateTime.Now.ToString(GameConstants.kTimestampFormat), true);

        }
        else {
            // Strips NGUI markup first, so user text cannot inject colour or style tags into the
            // list.
            string value = NGUIText.StripSymbols(chatInputField.value);
            value = value.Trim();//no more leading and tailing whitespace

            if (!string.IsNullOrEmpty (value)) {
                Hashtable chatData = new Hashtable();
                chatData.Add("message",value);
                // Scope is sent as 1 or 0; loadLocalChat later reads it back as a bool.
                chatData.Add("globalScope",_isGlobal ? 1 : 0);
                chatData.Add("sender",GameCenterService.GetLocalPlayerGCAlias());
                chatData.Add("gcID",GameCenterService.GetLocalPlayerGCID());


                System.DateTime currentTime = System.DateTime.Now;
                string timeStamp = currentTime.ToString(GameConstants.kTimestampFormat);
                chatData.Add("timestamp",timeStamp);

                // Appended before sending, so the in-memory history already holds the message even
                // though the send call passes no callback.
                _chat.Add(TinyJSON.Extensions.ToJSONValue(JSON.Dump(chatData)));

                this.AddToLocalChat(value,GameCenterService.GetLocalPlayerGCAlias(), GameCenterService.GetLocalPlayerGCID(), timeStamp, _isGlobal);
                chatInputField.value = string.Empty;
                chatInputField.isSelected = false;

                OutwittersOnlineService.instance.sendChatMessage(_roomKey,_chatChannel,JSON.Dump(chatData),null);
            }
        }



    }
    
    
    #endregion

    #region LOCAL CHAT LOGIC

    /// <summary>
    /// Builds NGUI markup: a bold sender name in the sender's colour, then the message. Team
    /// messages get an italic "Team: " prefix and grey text instead of black. For example, global
    /// "hi" from a blue player with alias P1 gives "[b][1259AB]P1 [-][/b]\n[000000]hi[-]\n".
    /// </summary>
    private void AddToLocalChat (string msg, string sender, string gcID, string timestamp, bool globalScope) {
        string timeSince = CoreUtil.GetNaturalLanguageTimeAgoShortHand(System.DateTime.Now, timestamp);
        string senderColor = getChatColorForGCID(gcID);
        string scope = string.Empty;
        string msgColor = "[000000]";
        if (!globalScope) {
            scope = "[i]Team: [/i]";
            msgColor = "[797979]";
        }

        string fullMsg = "[b]"+senderColor+sender+" [-][/b]\n"+scope+msgColor+msg+"[-]\n";
        textlist.Add(fullMsg);
    }

    /// <summary>
    /// The first record whose gcID matches decides the colour, placeholders included. Unknown ids,
    /// missing data or TC_NULL all give black.
    /// </summary>
    private string getChatColorForGCID(string gcID) {
        if (_playerData == null) {
            return "[000000]";
        }
        foreach (ProxyObject obj in _playerData) {
            string check = (string)obj["gcID"];
            if (check == gcID) {
                //Same GCID
                TeamColor color = GameDataFunctions.GetTeamColorFromFullString((string)obj["color"]);
                switch (color) {
                    case TeamColor.TC_BLUE:
                        return "[1259AB]";
                    case TeamColor.TC_GREEN:
                        return "[008500]";
                    case TeamColor.TC_YELLOW:
                        return "[D49100]";
                    case TeamColor.TC_RED:
                        return "[A80000]";
                    case TeamColor.TC_NULL:
                        return "[000000]";
                    default:
                        return "[000000]";
                }
            }
        }

        //If nothing found return default datalog color
        return "[000000]";

    }

    #endregion

    //This is used for review turn logic. It turns all game data needed to draw UI into 1 object
    public static ProxyObject ConstructChatData(GameState gs) {

        // Any player count other than 2 or 4 yields an empty players array.
        ProxyObject compiledData = new ProxyObject();
        ProxyArray playerData = new ProxyArray();

        int numPlayers = gs.getPlayerCount();
        if (numPlayers == 4)
        {
            //ORDER MATTERS
            int[] indexArr = {0,2,1,3};

            for (int i= 0 ; i < 4; i++) {
                Player player = gs.getPlayer(indexArr[i]);
                ProxyObject playerdata = new ProxyObject();
                playerdata.Add("name", new ProxyString(player.name));
                playerdata.Add("race", new ProxyString(GameDataFunctions.GetRaceToString(player.race)));
                playerdata.Add("color", new ProxyString(GameDataFunctions.GetTeamColorToString(player.color)));
                playerdata.Add("gcID", new ProxyString(player.gcID));
                playerdata.Add("placeHolder", new ProxyNumber(player.isPlaceHolder == true ? 1 : 0));
                playerdata.Add("playerIndex", new ProxyNumber(indexArr[i]));
                playerData.Add(playerdata);
            }
        }
        else if (numPlayers == 2) {
            int[] indexArr = {0,1};
            
            for (int i= 0 ; i < 2; i++) {
                Player player = gs.getPlayer(indexArr[i]);
                ProxyObject playerdata = new ProxyObject();
                playerdata.Add("name", new ProxyString(player.name));
                playerdata.Add("race", new ProxyString(GameDataFunctions.GetRaceToString(player.race)));
                playerdata.Add("color", new ProxyString(GameDataFunctions.GetTeamColorToString(player.color)));
                playerdata.Add("gcID", new ProxyString(player.gcID));
                playerdata.Add("placeHolder", new ProxyNumber(player.isPlaceHolder == true ? 1 : 0));
                playerdata.Add("playerIndex", new ProxyNumber(indexArr[i]));
                playerData.Add(playerdata);
            }
        }
        compiledData.Add("players",playerData);

        // Building the payload also clears the room's unread message count and refreshes the
        // cached turn-list entry, so calling it has side effects beyond returning data.
        ProxyArray chatData = OutwittersOnlineService.instance.getChatData();

        compiledData.Add("chat",chatData);
        OutwittersOnlineService.instance.clearMessageCount(gs.getOnlineRoomKey());
        TurnListCacheService.instance.updateRoom(gs,true);
        return compiledData;
    }



}
