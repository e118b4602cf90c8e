/*
 * Saves the game's ObscuredPrefs values to a Google Play Games saved-game slot and restores them
 * from it. A save turns a list of keys into one string and wraps it in GameData with a header and
 * the played time. It then commits the string as bytes. A load reads the bytes back, writes every
 * entry into ObscuredPrefs and loads LoadingScene. Both paths are a chain of callbacks: the slot
 * picker calls SavedGameSelected, then SavedGameOpened, then SavedGameWritten or SavedGameLoaded.
 * The isSaving flag, set by BtnSave or BtnLoad, is the only thing that tells the shared callbacks
 * which path they are on.
 */
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames;
using System;
using GooglePlayGames.BasicApi;
using System.Text;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Needs a scene object named PlayerPrefs with a Prefs component, because Awake looks it up by that
/// name and ValueAdd reads array lengths through it.
/// </summary>
public class CloudManager : MonoBehaviour
{
    /// <summary>
    /// Progress and result popup. Each cloud step shows it and disables popupBtn while a request is
    /// in flight. The final success or failure branch enables the button again, and BtnActive hides
    /// the popup.
    /// </summary>
    public GameObject popupPanel;
    public UnityEngine.UI.Button popupBtn;
    public UnityEngine.UI.Text resultText;
    

    /// <summary>
    /// Payload of the current save or load. StartBtn replaces it with a fresh instance on every
    /// button press, and SavedGameLoaded replaces it with the parsed save.
    /// </summary>
    private GameData m_CurrentGameData;

    /// <summary>
    /// Wraps the payload string with a version header and the played time. The serialized form is
    /// header:data:milliseconds, so the payload itself must not contain ':'.
    /// </summary>
    public class GameData
    {
        /// <summary>
        /// Evaluates to "GDv1". FromString only accepts input whose first ':'-separated chunk
        /// starts with it.
        /// </summary>
        private static readonly string HEADER = "GDv" + 1;
        private TimeSpan playingTime;
        private DateTime loadedTime;
        private string data;
        private string state;

        /// <summary>
        /// Stored playtime starts at zero and the session clock starts at construction, so
        /// TotalPlayingTime counts from this moment.
        /// </summary>
        public GameData(string _initData)
        {
            data = _initData;
            state = "Initialized, modified";
            playingTime = new TimeSpan();
            loadedTime = DateTime.Now;
        }

        public TimeSpan TotalPlayingTime
        {
            get
            {
                // Stored playtime plus the time since loadedTime. For example, 60000 ms loaded and
                // 30 s elapsed gives 90000 ms. StartBtn builds a new instance on every button
                // press, so a save reports time measured from that press.
                TimeSpan sessionLength = DateTime.Now.Subtract(loadedTime);
                return playingTime.Add(sessionLength);
            }
        }

        public override string ToString()
        {
            // Example: data "LONG#COIN#5" with 1500 ms played gives "GDv1:LONG#COIN#5:1500".
            // Fractional milliseconds are written in the current culture's number format.
            string s = HEADER + ":" + data;
            s += ":" + TotalPlayingTime.TotalMilliseconds;
            return s;
        }

        public byte[] ToBytes()
        {
            // ToBytes and FromBytes must use the same encoding. The payload holds a non-ASCII key,
            // so changing only one side would garble existing saves.
            return Encoding.Default.GetBytes(ToString());
        }

        public static GameData FromBytes(byte[] bytes)
        {
            return FromString(Encoding.Default.GetString(bytes));
        }

        public static GameData FromString(string _s)
        {
            // Returned unchanged when the header check fails, so the caller gets an object holding
            // this placeholder text rather than null.
            GameData gData = new GameData("initializing from string");

            // Chunk 0 is the header, chunk 1 the payload and chunk 2 the milliseconds. A ':'
            // inside the payload would split it, and part of the payload would then be read as the
            // time.
            string[] chunks = _s.Split(':');
            if (!chunks[0].StartsWith(HEADER))
            {
                Debug.LogError("Failed to parse game data from: " + _s);
                return gData;
            }
            gData.data = chunks[1];
            // A negative stored time is clamped to zero. The session clock restarts at parse time,
            // so the time between saving and loading is not counted. A saving device may write a
            // decimal comma, so it is read as a point whatever this device's culture.
            double millis = double.Parse(chunks[2].Replace(',', '.'), CultureInfo.InvariantCulture);
            gData.playingTime = TimeSpan.FromMilliseconds((millis > 0 ? millis : 0));
            gData.loadedTime = DateTime.Now;
            gData.state = "Loaded successfully";

            return gData;
        }

        public string Data
        {
            get
            {
                return data;
            }
            set
            {
                this.data = value;
                // Appends a marker to State instead of replacing it, so State grows by one marker
                // per assignment.
                state += ", modified";
            }
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }
    }

    /// <summary>
    /// Set by BtnSave or BtnLoad before the picker opens. SavedGameSelected and SavedGameOpened
    /// read it to choose the write branch or the read branch.
    /// </summary>
    private bool isSaving;

    private Prefs PF;

    /// <summary>
    /// Runs before Start, so PF is set before any button can reach ValueAdd.
    /// </summary>
    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    // Use this for initialization
    void Start()
    {
        StartBtn();
    }

    /// <summary>
    /// Runs on Start and again at the top of BtnLoad and BtnSave. Each call replaces
    /// m_CurrentGameData and requests authentication; the authentication callback runs later and
    /// only updates State or logs.
    /// </summary>
    public void StartBtn()
    {
        m_CurrentGameData = new GameData("New game");
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .Build();
        // Activate makes this platform Social.Active, which every later cast of Social.Active to
        // PlayGamesPlatform relies on. EnableSavedGames turns on the SavedGame client used by the
        // buttons.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        PlayGamesPlatform.DebugLogEnabled = false;

        PlayGamesPlatform.Instance.Authenticate((bool _success) =>
        {
            if (_success)
            {
                m_CurrentGameData.State = "Authenticated";
            }
            else
            {
                Debug.LogWarning("Authentication failed!");
            }
        });
    }

    public void BtnLoad()
    {
        StartBtn();
        // The picker shows at most two slots and offers neither creating nor deleting, so a load
        // can only choose an existing save.
        isSaving = false;
        ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Select Slot to Load", 2, false, false, SavedGameSelected);
    }
    
    public void BtnSave()
    {
        StartBtn();
        // Must come after StartBtn, which would otherwise throw this payload away by creating a
        // new GameData.
        m_CurrentGameData.Data = ValueAdd().ToString();
        // This picker allows creating and deleting slots. A newly created slot arrives with an
        // empty filename, which SavedGameSelected handles.
        isSaving = true;
        ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Select Slot to Save", 2, true, true, SavedGameSelected);
    }

    /// <summary>
    /// Builds the payload as TYPE#KEY#VALUE entries joined by '@'. Each key is read with a default,
    /// so a key that was never set is saved as that default and becomes a real stored value after a
    /// load. Entry order has no meaning, because ValueCut takes the key from each entry. No key or
    /// value may contain '@', '#' or ':'.
    /// </summary>
    string ValueAdd()
    {
        // Example: COIN 5 and GPGSPLUS 0 start the string as "LONG#COIN#5@LONG#GPGSPLUS#0".
        string s = "LONG" + "#" + "COIN" + "#" + ObscuredPrefs.GetLong("COIN", 0).ToString();
        s += "@" + "LONG" + "#" + "GPGSPLUS" + "#" + ObscuredPrefs.GetLong("GPGSPLUS", 0).ToString(); ;
        s += "@" + "LONG" + "#" + "GPGSPLAYTIME" + "#" + ObscuredPrefs.GetLong("GPGSPLAYTIME", 0).ToString(); ;
        s += "@" + "LONG" + "#" + "GPGSBUY" + "#" + ObscuredPrefs.GetLong("GPGSBUY", 0).ToString();
        s += "@" + "LONG" + "#" + "GPGSBUYDIA" + "#" + ObscuredPrefs.GetLong("GPGSBUYDIA", 0).ToString();

        // Float text follows the current culture, so 2.5 may be written as "2,5". ValueCut turns
        // the comma back into a point.
        s += "@" + "FLOAT" + "#" + "EATSPEED" + "#" + ObscuredPrefs.GetFloat("EATSPEED", 3).ToString();
        s += "@" + "FLOAT" + "#" + "FOODTIME" + "#" + ObscuredPrefs.GetFloat("FOODTIME", 7).ToString();

        // bool.ToString writes "True" or "False", and bool.Parse in ValueCut reads both back.
        s += "@" + "BOOL" + "#" + "CUPIDONOFF" + "#" + ObscuredPrefs.GetBool("CUPIDONOFF", true).ToString();
        s += "@" + "BOOL" + "#" + "MOVEONOFF" + "#" + ObscuredPrefs.GetBool("MOVEONOFF", true).ToString();
        s += "@" + "BOOL" + "#" + "PLUSONOFF" + "#" + ObscuredPrefs.GetBool("PLUSONOFF", true).ToString();
        s += "@" + "BOOL" + "#" + "FOODAUTOONOFF" + "#" + ObscuredPrefs.GetBool("FOODAUTOONOFF", true).ToString();
        s += "@" + "BOOL" + "#" + "firstRewoard" + "#" + ObscuredPrefs.GetBool("firstRewoard", true).ToString();
        s += "@" + "BOOL" + "#" + "eventdiafree100" + "#" + ObscuredPrefs.GetBool("eventdiafree100", true).ToString();
        s += "@" + "BOOL" + "#" + "ISFIREDOVE" + "#" + ObscuredPrefs.GetBool("ISFIREDOVE", false).ToString();

        s += "@" + "BOOL" + "#" + "ADS" + 0 + "#" + ObscuredPrefs.GetBool("ADS" + 0, false).ToString();
        s += "@" + "BOOL" + "#" + "ADS" + 1 + "#" + ObscuredPrefs.GetBool("ADS" + 1, false).ToString();
        s += "@" + "BOOL" + "#" + "FOODUPGRADE2_ONOFF" + "#" + ObscuredPrefs.GetBool("FOODUPGRADE2_ONOFF", true).ToString();

        s += "@" + "BOOL" + "#" + "REVIEW" + "#" + ObscuredPrefs.GetBool("REVIEW", false).ToString();
        s += "@" + "BOOL" + "#" + "GOOD" + "#" + ObscuredPrefs.GetBool("GOOD", false).ToString();
        s += "@" + "BOOL" + "#" + "ISTUTO" + "#" + ObscuredPrefs.GetBool("ISTUTO", true).ToString();
        s += "@" + "BOOL" + "#" + "ISTUTOMUTANT" + "#" + ObscuredPrefs.GetBool("ISTUTOMUTANT", true).ToString();
        s += "@" + "BOOL" + "#" + "diareturn" + "#" + ObscuredPrefs.GetBool("diareturn", true).ToString();
        s += "@" + "BOOL" + "#" + "ISBGM" + "#" + ObscuredPrefs.GetBool("ISBGM", true).ToString();
        s += "@" + "BOOL" + "#" + "ISSFX" + "#" + ObscuredPrefs.GetBool("ISSFX", true).ToString();

        //도전과제
        s += "@" + "BOOL" + "#" + "mouseduck" + "#" + ObscuredPrefs.GetBool("mouseduck", false).ToString();
        s += "@" + "BOOL" + "#" + "999999999" + "#" + ObscuredPrefs.GetBool("999999999", false).ToString();
        s += "@" + "BOOL" + "#" + "가나다라" + "#" + ObscuredPrefs.GetBool("가나다라", false).ToString();
        s += "@" + "BOOL" + "#" + "500000" + "#" + ObscuredPrefs.GetBool("500000", false).ToString();
        s += "@" + "BOOL" + "#" + "million" + "#" + ObscuredPrefs.GetBool("million", false).ToString();
        s += "@" + "BOOL" + "#" + "dove" + "#" + ObscuredPrefs.GetBool("dove", false).ToString();
        s += "@" + "BOOL" + "#" + "food" + "#" + ObscuredPrefs.GetBool("food", false).ToString();
        s += "@" + "BOOL" + "#" + "november" + "#" + ObscuredPrefs.GetBool("november", false).ToString();
        s += "@" + "BOOL" + "#" + "xmas" + "#" + ObscuredPrefs.GetBool("xmas", false).ToString();

        //선물 상자 이벤트
        s += "@" + "BOOL" + "#" + "ISLOW" + "#" + ObscuredPrefs.GetBool("ISLOW", false).ToString();
        s += "@" + "BOOL" + "#" + "MOVEONOFFBUY" + "#" + ObscuredPrefs.GetBool("MOVEONOFFBUY", false).ToString();
        s += "@" + "BOOL" + "#" + "PLUSONOFFBUY" + "#" + ObscuredPrefs.GetBool("PLUSONOFFBUY", false).ToString();

        s += "@" + "BOOL" + "#" + "INAPPBUYNOADS" + "#" + ObscuredPrefs.GetBool("INAPPBUYNOADS", false).ToString();
        s += "@" + "BOOL" + "#" + "INAPPBUYMUTANTDOVE" + "#" + ObscuredPrefs.GetBool("INAPPBUYMUTANTDOVE", false).ToString();

        s += "@" + "BOOL" + "#" + "MINIGAME0" + "#" + ObscuredPrefs.GetBool("MINIGAME0", false).ToString();
        s += "@" + "BOOL" + "#" + "shuriken" + "#" + ObscuredPrefs.GetBool("shuriken", false).ToString(); ;
        s += "@" + "BOOL" + "#" + "SHURIKENREWARD" + "#" + ObscuredPrefs.GetBool("SHURIKENREWARD", false).ToString();
        s += "@" + "BOOL" + "#" + "SHURIKEN2REWARD" + "#" + ObscuredPrefs.GetBool("SHURIKEN2REWARD", false).ToString();

        //인앱퀘스트

        s += "@" + "INT" + "#" + "INAPP_100" + "#" + ObscuredPrefs.GetInt("INAPP_100", 0).ToString();
        s += "@" + "INT" + "#" + "INAPP_200" + "#" + ObscuredPrefs.GetInt("INAPP_200", 0).ToString();
        s += "@" + "INT" + "#" + "INAPP_500" + "#" + ObscuredPrefs.GetInt("INAPP_500", 0).ToString();
        s += "@" + "INT" + "#" + "INAPP_1000" + "#" + ObscuredPrefs.GetInt("INAPP_1000", 0).ToString();

        //일반
        s += "@" + "INT" + "#" + "FOODCOUNT" + "#" + ObscuredPrefs.GetInt("FOODCOUNT", 0).ToString();
        s += "@" + "INT" + "#" + "FOODMAXCOUNT" + "#" + ObscuredPrefs.GetInt("FOODMAXCOUNT", 5).ToString();
        s += "@" + "INT" + "#" + "DOVEMAXCOUNT" + "#" + ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5).ToString();
        s += "@" + "INT" + "#" + "DIA" + "#" + ObscuredPrefs.GetInt("DIA", 0).ToString();
        s += "@" + "INT" + "#" + "EGGCOOLTIME" + "#" + ObscuredPrefs.GetInt("EGGCOOLTIME", 100).ToString();
        s += "@" + "INT" + "#" + "TUTORIAL" + "#" + ObscuredPrefs.GetInt("TUTORIAL", 0).ToString();
        s += "@" + "INT" + "#" + "ADSTIMECOUNT" + 0 + "#" + ObscuredPrefs.GetInt("ADSTIMECOUNT" + 0, 300).ToString();
        s += "@" + "INT" + "#" + "ADSTIMECOUNT" + 1 + "#" + ObscuredPrefs.GetInt("ADSTIMECOUNT" + 1, 300).ToString();
        s += "@" + "INT" + "#" + "FOODUPGRADE" + "#" + ObscuredPrefs.GetInt("FOODUPGRADE", 1).ToString();
        // When FOODCHANGECOUNT was never set, the value of FOODUPGRADE is saved in its place. For
        // example, FOODUPGRADE 3 saves FOODCHANGECOUNT as 3.
        s += "@" + "INT" + "#" + "FOODCHANGECOUNT" + "#" + ObscuredPrefs.GetInt("FOODCHANGECOUNT", ObscuredPrefs.GetInt("FOODUPGRADE", 1)).ToString();
        s += "@" + "INT" + "#" + "FOODUPGRADE2_COUNT" + "#" + ObscuredPrefs.GetInt("FOODUPGRADE2_COUNT", 1).ToString();

        //티켓
        s += "@" + "INT" + "#" + "TRONEWDOVE" + "#" + ObscuredPrefs.GetInt("TRONEWDOVE", 0).ToString();
        s += "@" + "INT" + "#" + "TROFOODCOUNT" + "#" + ObscuredPrefs.GetInt("TROFOODCOUNT", 0).ToString();
        s += "@" + "INT" + "#" + "foodCountMAXCOUNT" + "#" + ObscuredPrefs.GetInt("foodCountMAXCOUNT", 0).ToString();
        s += "@" + "INT" + "#" + "moneyMAXCOUNT" + "#" + ObscuredPrefs.GetInt("moneyMAXCOUNT", 0).ToString();

        s += "@" + "INT" + "#" + "TROMIXCOUNT" + "#" + ObscuredPrefs.GetInt("TROMIXCOUNT", 0).ToString();
        s += "@" + "INT" + "#" + "mixMAXCOUNT" + "#" + ObscuredPrefs.GetInt("mixMAXCOUNT", 0).ToString();

        s += "@" + "INT" + "#" + "TRODANCE" + "#" + ObscuredPrefs.GetInt("TRODANCE", 0).ToString();
        s += "@" + "INT" + "#" + "danceMAXCOUNT" + "#" + ObscuredPrefs.GetInt("danceMAXCOUNT", 0).ToString();

        s += "@" + "INT" + "#" + "TROCUPID" + "#" + ObscuredPrefs.GetInt("TROCUPID", 0).ToString();
        s += "@" + "INT" + "#" + "cupidMAXCOUNT" + "#" + ObscuredPrefs.GetInt("cupidMAXCOUNT", 0).ToString();

        s += "@" + "INT" + "#" + "TROMIMIC" + "#" + ObscuredPrefs.GetInt("TROMIMIC", 0).ToString();
        s += "@" + "INT" + "#" + "mimicMAXCOUNT" + "#" + ObscuredPrefs.GetInt("mimicMAXCOUNT", 0).ToString();

        s += "@" + "INT" + "#" + "TROEGG" + "#" + ObscuredPrefs.GetInt("TROEGG", 0).ToString();
        s += "@" + "INT" + "#" + "eggMAXCOUNT" + "#" + ObscuredPrefs.GetInt("eggMAXCOUNT", 0).ToString();

        //이벤트
        s += "@" + "INT" + "#" + "DIA_DOUBLE_BUY" + "#" + ObscuredPrefs.GetInt("DIA_DOUBLE_BUY", 0).ToString();
        s += "@" + "INT" + "#" + "GOLDPRICE_BUYPRICESALE" + "#" + ObscuredPrefs.GetInt("GOLDPRICE_BUYPRICESALE", 0).ToString();
        s += "@" + "INT" + "#" + "GOLDPRICE_MIMICCOOLTIME" + "#" + ObscuredPrefs.GetInt("GOLDPRICE_MIMICCOOLTIME", 0).ToString();
        s += "@" + "INT" + "#" + "GOLDPRICE_HAMSTERPERCENT" + "#" + ObscuredPrefs.GetInt("GOLDPRICE_HAMSTERPERCENT", 0).ToString();
        s += "@" + "INT" + "#" + "GOLDCOIN" + "#" + ObscuredPrefs.GetInt("GOLDCOIN", 0).ToString();
        s += "@" + "INT" + "#" + "GOLD_DOUBLE_BUY" + "#" + ObscuredPrefs.GetInt("GOLD_DOUBLE_BUY", 0).ToString();
        s += "@" + "INT" + "#" + "SECONDBUY" + "#" + ObscuredPrefs.GetInt("SECONDBUY", 0).ToString();
        s += "@" + "INT" + "#" + "FIREDOVEPRECENT" + "#" + ObscuredPrefs.GetInt("FIREDOVEPRECENT", 10).ToString();

        //업그레이드 가격
        s += "@" + "INT" + "#" + "doveMaxCountPRICE" + "#" + ObscuredPrefs.GetInt("doveMaxCountPRICE", 0).ToString();
        s += "@" + "INT" + "#" + "eatSpeedPRICE" + "#" + ObscuredPrefs.GetInt("eatSpeedPRICE", 0).ToString();
        s += "@" + "INT" + "#" + "foodTimePRICE" + "#" + ObscuredPrefs.GetInt("foodTimePRICE", 0).ToString();
        s += "@" + "INT" + "#" + "foodUpgradePRICE" + "#" + ObscuredPrefs.GetInt("foodUpgradePRICE", 0).ToString();
        s += "@" + "INT" + "#" + "foodMaxCountPRICE" + "#" + ObscuredPrefs.GetInt("foodMaxCountPRICE", 0).ToString();
        s += "@" + "INT" + "#" + "magicPRICE" + "#" + ObscuredPrefs.GetInt("magicPRICE", 0).ToString();
        s += "@" + "INT" + "#" + "cupidPRICE" + "#" + ObscuredPrefs.GetInt("cupidPRICE", 0).ToString();
        s += "@" + "INT" + "#" + "beaverPRICE" + "#" + ObscuredPrefs.GetInt("beaverPRICE", 0).ToString();
        s += "@" + "INT" + "#" + "mimicPRICE" + "#" + ObscuredPrefs.GetInt("mimicPRICE", 0).ToString();

        //도전과제
        s += "@" + "INT" + "#" + "MACROCOUNT" + "#" + ObscuredPrefs.GetInt("MACROCOUNT", 0).ToString();

        //추가옵션
        s += "@" + "INT" + "#" + "foodAutoPRICE" + "#" + ObscuredPrefs.GetInt("foodAutoPRICE", 0).ToString();

        s += "@" + "INT" + "#" + "BGMSELECT" + "#" + ObscuredPrefs.GetInt("BGMSELECT", 0).ToString();
        s += "@" + "INT" + "#" + "SELECTBG" + "#" + ObscuredPrefs.GetInt("SELECTBG", 0).ToString();
        s += "@" + "INT" + "#" + "GPGSDOVECOUNT" + "#" + ObscuredPrefs.GetInt("GPGSDOVECOUNT", 0).ToString();
        s += "@" + "INT" + "#" + "GPGSMUTANT" + "#" + ObscuredPrefs.GetInt("GPGSMUTANT", 0).ToString();
        s += "@" + "INT" + "#" + "GPGSGOLD" + "#" + ObscuredPrefs.GetInt("GPGSGOLD", 0).ToString();
        s += "@" + "INT" + "#" + "REWIEWCOUNT" + "#" + ObscuredPrefs.GetInt("REWIEWCOUNT", 0).ToString();
        s += "@" + "INT" + "#" + "GOODCOUNT" + "#" + ObscuredPrefs.GetInt("GOODCOUNT", 0).ToString();
        s += "@" + "INT" + "#" + "MINIGAMETIMECOUNT" + 0 + "#" + ObscuredPrefs.GetInt("MINIGAMETIMECOUNT" + 0, 300).ToString();
        s += "@" + "INT" + "#" + "FACTORYMAX" + "#" + ObscuredPrefs.GetInt("FACTORYMAX", 0).ToString();
        s += "@" + "INT" + "#" + "SHURIKENCOUNT" + "#" + ObscuredPrefs.GetInt("SHURIKENCOUNT", 0).ToString();
        s += "@" + "INT" + "#" + "SHURIKEN2COUNT" + "#" + ObscuredPrefs.GetInt("SHURIKEN2COUNT", 0).ToString();

        //생물 별 값
        for (int i = 0; i < PF.dovePrefab.Length; i++)
        {
            // Per-index keys are numbered from 1, so three elements in PF.dovePrefab give DOVE1 to
            // DOVE3. The count is the array length at save time. A load writes exactly the keys
            // found in the save and leaves all other keys untouched.
            s += "@" + "INT" + "#" + "DOVE" + (i + 1) + "#" + ObscuredPrefs.GetInt("DOVE" + (i + 1), 0).ToString();
        }
        for (int i = 0; i < PF.dovePrefab.Length; i++)
        {
            s += "@" + "INT" + "#" + "DOVEBUYCOUNT" + (i + 1) + "#" + ObscuredPrefs.GetInt("DOVEBUYCOUNT" + (i + 1), 0).ToString();
        }
        for (int i = 0; i < PF.dovePrefab.Length; i++)
        {
            s += "@" + "INT" + "#" + "DOVEDIABUYCOUNT" + (i + 1) + "#" + ObscuredPrefs.GetInt("DOVEDIABUYCOUNT" + (i + 1), 0).ToString();
        }


        for (int i = 0; i < PF.dovePrefab.Length; i++)
        {
            s += "@" + "BOOL" + "#" + "BOOLDOVE" + (i + 1) + "#" + ObscuredPrefs.GetBool("BOOLDOVE" + (i + 1), false).ToString();
        }
        for (int i = 0; i < PF.dovePrefab.Length; i++)
        {
            s += "@" + "BOOL" + "#" + "MUTANTOPEN" + (i + 1) + "#" + ObscuredPrefs.GetBool("MUTANTOPEN" + (i + 1), false).ToString();
        }
        for (int i = 0; i < PF.dovePrefab.Length; i++)
        {
            s += "@" + "BOOL" + "#" + "MUTANTDOVE" + (i + 1) + "#" + ObscuredPrefs.GetBool("MUTANTDOVE" + (i + 1), false).ToString();
        }
        for (int i = 0; i < PF.SM.BG.Length; i++)
        {
            // These keys are numbered from 0, unlike the loops above. The count comes from an
            // array length reached through PF.
            s += "@" + "BOOL" + "#" + "ISBGMBUY" + (i) + "#" + ObscuredPrefs.GetBool("ISBGMBUY" + i, false).ToString();
        }
        for (int i = 0; i < PF.BG.bgSpArr_0.Length; i++)
        {
            s += "@" + "BOOL" + "#" + "ISBGBUY" + (i) + "#" + ObscuredPrefs.GetBool("ISBGBUY" + i, false).ToString();
        }
        for (int i = 0; i < PF.TP.troBtnActive.Length; i++)
        {
            s += "@" + "BOOL" + "#" + "TROBTN" + i + "#" + ObscuredPrefs.GetBool("TROBTN" + i, false).ToString();
        }
        for (int i = 0; i < PF.TP.troBtnActive.Length; i++)
        {
            s += "@" + "BOOL" + "#" + "TROBTN" + i + "#" + ObscuredPrefs.GetBool("TROBTN" + i, false).ToString();
        }
        for (int i = 0; i < PF.FT.treasureBtn.Length; i++)
        {
            s += "@" + "BOOL" + "#" + "TREASURE" + i + "#" + ObscuredPrefs.GetBool("TREASURE" + i, false).ToString();
        }
        return s;

    }

    /// <summary>
    /// Reverses ValueAdd: splits on '@', then on '#', and writes each entry with the setter for its
    /// type tag; an unknown tag is skipped. After a failed header check, the placeholder text has
    /// no tag, so no key changes. A value that fails to parse throws and stops the loop, and every
    /// entry before it has already been set and saved.
    /// </summary>
    void ValueCut(string s)
    {
        string[] chunks = s.Split('@');

        for (int i = 0; i < chunks.Length; i++)
        {
            string[] unit = chunks[i].Split('#');
            switch (unit[0])
            {
                case "LONG":
                    ObscuredPrefs.SetLong(unit[1], Int64.Parse(unit[2]));
                    break;
                case "INT":
                    ObscuredPrefs.SetInt(unit[1], int.Parse(unit[2]));
                    break;
                case "FLOAT":
                    // Accepts either decimal separator, because ValueAdd wrote the float in the
                    // saving device's culture.
                    ObscuredPrefs.SetFloat(unit[1], float.Parse(unit[2].Replace(',', '.'), CultureInfo.InvariantCulture));
                    break;
                case "BOOL":
                    ObscuredPrefs.SetBool(unit[1], bool.Parse(unit[2]));
                    break;
                default: break;
            }
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// Callback of the slot picker, used by both save and load. Only a confirmed selection
    /// continues; any other status just logs and leaves the popup as it was.
    /// </summary>
    public void SavedGameSelected(SelectUIStatus _status, ISavedGameMetadata _game)
    {
        if (_status == SelectUIStatus.SavedGameSelected)
        {
            var filename = _game.Filename;

            if (isSaving)
            {
                // A newly created slot has no filename, so a name is built from the current time's
                // binary form: "save" followed by a long integer.
                if (filename == null || filename.Length == 0)
                {
                    filename = "save" + System.DateTime.Now.ToBinary();
                }
            }

            // The slot is opened with automatic conflict resolution that keeps the copy with the
            // longest played time. That is the value SavedGameOpened writes from TotalPlayingTime.
            if (isSaving)
            {
                m_CurrentGameData.State = "Saving to " + filename;
                popupPanel.SetActive(true);
                // The button stays disabled until SavedGameWritten or an error branch enables it
                // again.
                popupBtn.interactable = false;
                resultText.text = "클라우드 저장 중입니다.";
            }
            else
            {
                m_CurrentGameData.State = "Loading from " + filename;
                popupPanel.SetActive(true);
                // On a load the button is enabled again only on failure, because success goes on
                // to load LoadingScene.
                popupBtn.interactable = false;
                resultText.text = "불러오기 중입니다. \n 불러오기가 완료되면 게임이 재시작됩니다.";
            }

            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {
            Debug.LogWarning("Error selecting save game: " + _status);
        }
    }

    /// <summary>
    /// Second step of both chains. It branches on isSaving, and on failure it enables popupBtn
    /// again.
    /// </summary>
    public void SavedGameOpened(SavedGameRequestStatus _status, ISavedGameMetadata _game)
    {
        if (_status == SavedGameRequestStatus.Success)
        {
            if (isSaving)
            {
                m_CurrentGameData.State = "Opened, now writing";
                // The bytes and the metadata playtime are both computed here, from the same
                // GameData clock, a moment apart.
                byte[] bytelist = m_CurrentGameData.ToBytes();
                TimeSpan totalPlaytime = m_CurrentGameData.TotalPlayingTime;

                SavedGameMetadataUpdate.Builder builder;
                builder = new SavedGameMetadataUpdate.Builder();
                // The description holds DateTime.Now in the current culture's format.
                builder = builder.WithUpdatedPlayedTime(totalPlaytime).WithUpdatedDescription("Saved Game at " + DateTime.Now);
                SavedGameMetadataUpdate update = builder.Build();
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(_game, update, bytelist, SavedGameWritten);
            }
            else
            {
                // Reading continues in SavedGameLoaded, which receives the raw bytes.
                m_CurrentGameData.State = "Opened, reading...";
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(_game, SavedGameLoaded);
            }
        }
        else
        {
            popupPanel.SetActive(true);
            popupBtn.interactable = true;
            resultText.text = "Error..";
            Debug.LogWarning("Error opening game: " + _status);
        }
    }

    /// <summary>
    /// Last step of the load chain. The parsed save replaces m_CurrentGameData, its entries go into
    /// ObscuredPrefs, and LoadingScene is loaded.
    /// </summary>
    public void SavedGameLoaded(SavedGameRequestStatus _status, byte[] _data)
    {
        if (_status == SavedGameRequestStatus.Success)
        {
            m_CurrentGameData = GameData.FromBytes(_data);
            ValueCut(m_CurrentGameData.Data);
            // ValueCut runs first, so every restored value has already been saved when the loading
            // scene starts.
            UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
        }
        else
        {
            popupPanel.SetActive(true);
            popupBtn.interactable = true;
            resultText.text = "불러오기 실패";
            Debug.LogWarning("Error reading game: " + _status);
        }
    }

    /// <summary>
    /// Last step of the save chain. It enables popupBtn on both outcomes and shows success or an
    /// error.
    /// </summary>
    public void SavedGameWritten(SavedGameRequestStatus _status, ISavedGameMetadata _game)
    {
        if (_status == SavedGameRequestStatus.Success)
        {
            m_CurrentGameData.State = "Saved!";
            popupPanel.SetActive(true);
            popupBtn.interactable = true;
            resultText.text = "저장 성공!";
        }
        else
        {
            popupPanel.SetActive(true);
            popupBtn.interactable = true;
            resultText.text = "Error...";
            Debug.LogWarning("Error saving game: " + _status);
        }
    }

    public void BtnActive()
    {
        // Puts the popup back into the hidden, disabled and empty state it has before any cloud
        // step.
        popupPanel.SetActive(false);
        popupBtn.interactable = false;
        resultText.text = string.Empty;
    }
}
