using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using rail;
#if UNITY_EDITOR
using UnityEditor;
#endif
using Steamworks;

public class PlatFormPointer : MonoBehaviour {
    
    public static PlatFormSwitch pf;

    private void OnEnable()
    {
        pf = GetComponent<PlatFormSwitch>();
    }
}

//Platform switching class
public class PlatFormSwitch : MonoBehaviour
{
    public enum platform
    {
        steam, wegame, ios,gplay,taptap,iosLite,uni
    }
    private Steam steam;
    private WeGame wegame;
    public platform _platform;
    private platform ActingPlatform;

    public string version;

    public bool isIphoneX;



    public static PlatFormSwitch instance;
    void OnEnable()
    {
        instance = this;
    }

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject); //Keep this gameobject across scene loads
        Reset();
    }

    public void Reset()
    {
        if (_platform == platform.wegame)
        {
            wegame = new WeGame();
        }
        else if (_platform == platform.steam)
        {
            steam = new Steam();
        }
        else if (_platform == platform.ios)
        {

        }
        //Scan settings class and select corresponding platform and properly eliminate unused classes
        CheckPlatFormAndInitialize();
        //iPhoneX adaptation
        if (_platform == platform.ios || _platform ==platform.iosLite)
        {
            if (Screen.width == 2436)
            {
                isIphoneX = true;
            }
            else
            {
                isIphoneX = false;
            }
        }
        else
        {
            isIphoneX = false;
        }

    }

    void Update()
    {
        if (_platform == platform.wegame)
        {
            if(wegame!=null)
            wegame.RailFireEvent();
        }
    }

    //Filter bad words
    public string CheckDirtyWord(string input)
    {
        if (_platform == platform.wegame)
        {
            if (wegame != null)
                return BWTest.CheckBadWord(input);
            else
                return input;
        }
        else if (_platform == platform.taptap)
        {
            return BWTest.CheckBadWord(input);
        }
        else
        {
            return input;
        }
    }

    //Initialization of the corresponding platform
    private void CheckPlatFormAndInitialize()
    {
        ActingPlatform = _platform;
        switch (ActingPlatform)
        {
            case platform.wegame:
                wegame.InitRail();
                break;
            case platform.steam:
                steam.Initialize();
                break;
            case platform.ios:
                break;
            case platform.gplay:
                break;
            case platform.taptap:
                break;
            case platform.iosLite:
                break;
        }
        CheckPlatFormAchievementUpdated();
    }


    //Check if the platform is updated
    public void CheckPlatFormAchievementUpdated()
    {
        List<int> notUpdated = new List<int>();
        for (int i = 0; i <= 130; i++)
        {
            //Confirm whether a task has been completed, but the task has not been updated (check the local PlayerPref, indicating that the task has been completed but the platform has not been updated, then check the platform, the platform is not updated) and then updated
            if (PlayerPrefs.HasKey("ACHPE" + i.ToString()))
            {
                //if the Achieve is completed but unlocked on PC, tag it
                if (PlayerPrefs.GetInt("ACHPE" + i.ToString()) == 0 && !CheckAchievementUnlocked(i))
                {
                    notUpdated.Add(i);
                }
            }
        }
        if (notUpdated.Count == 0)
        {
            return;
        }
        else
        {
            UnlockAchievement(notUpdated);
        }
    }



    /// <summary>
    /// Check if the achievement is completed
    /// </summary>
    /// <param name="achieveID"></param>
    /// <returns></returns>
    public bool CheckAchievementUnlocked(int achieveID)
    {
        switch (ActingPlatform)
        {
            case platform.steam:
                return steam.GetAchievementUnlocked(achieveID);
            case platform.wegame:
                return wegame.GetAchievement(achieveID);
            case platform.ios:
                return false;
            default:
                return false;
        }
    }


    /// <summary>
    /// Check the platform (AchieveID)
    /// Start the corresponding platform 
    /// </summary>
    /// <param name="AchieveID"></param>
    public void UnlockAchievement(int AchieveID)
    {
        switch (ActingPlatform)
        {
            case platform.steam:
                steam.UnlockAchievement(AchieveID);
                break;
            case platform.wegame:
                wegame.UnlockAchievement(AchieveID);
                break;
            case platform.ios:
                break;
        }
    }

    public void UnlockAchievement(List<int> achievementsID)
    {
        switch (ActingPlatform)
        {
            case platform.steam:
                for (int i = 0; i < achievementsID.Count; i++)
                {
                    steam.UnlockAchievement(achievementsID[i]);
                }
                break;
            case platform.wegame:
                wegame.UnlockAchievement(achievementsID);
                break;
            case platform.ios:
                break;
        }
    }

    public void unInitPlatform()
    {
        switch (ActingPlatform)
        {
            case platform.steam:
                break;
            case platform.wegame:
                wegame.UnInitRail();
                break;
            case platform.ios:
                break;
            case platform.gplay:
                break;
            case platform.taptap:
               
                break;
            case platform.iosLite:

                break;
        }
    }

    public void GetScreenShot()
    {
    }

    void OnDestroy()
    {
        unInitPlatform();
    }

    public bool isLite()
    {
        if(_platform == platform.iosLite)
        {
            return true;
        }
        return false;
    }

    #region Android Platform Interface

    public void CapturePic()
    {
        //android Screenshot
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StartCoroutine(CapturePicture());
        }
    }

    private IEnumerator CapturePicture()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;

        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        Destroy(tex);
    }



    #endregion

    public void UpdateLeaderboard(string leaderboardName, int value)
    {
    }

    public void ShowLeaderboard()
    {
    }

    //Jump to Full Version Page
    public void GotoFullVerionPage()
    {
        Application.OpenURL(Url());
    }

    public string Url()
    {
       

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "https://itunes.apple.com/us/app/weapon-shop-fantasy/idAPP_ID?ls=1&mt=8";
        }
        else
            return null;
    }

    public string getPlayerID()
    {
        return wegame.GetPlayerID();
    }
}



public class Steam
{
    private CGameID m_GameID;

    private int m_achcraft;

    private int m_achpetmoney;

    private int m_achmoney;

    private int m_achpullout;

    private int m_achadv;

    private int m_achfail;

    private bool m_bRequestedStats;
    private bool m_bStatsValid;

    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    //Instantiate a Steam platform
    public bool Initialize()
    {
        //Determine if Steam exists
        if (!SteamManager.Initialized)
        {
            return false;
        }

        SteamAPI.Init();

        

        m_GameID = new CGameID(SteamUtils.GetAppID());

        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);

        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);

        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        m_bRequestedStats = false;
        m_bStatsValid = false;

        return true;
    }

    //Periodically check the STEAM data
    void Update()
    {

        if (!SteamManager.Initialized)
        {
            return;
        }
        if (!m_bRequestedStats)
        {
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }
            bool bSuccess = SteamUserStats.RequestCurrentStats();
            m_bRequestedStats = bSuccess;
        }
    }

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // See if it's for us
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                m_bStatsValid = true;
            }
        }
    }


    public bool GetAchievementUnlocked(int ID)
    {
        bool achieved;
        SteamUserStats.GetAchievement("wsfach" + ID, out achieved);    
        return achieved;
    }

    public void UnlockAchievement(string achievementStr)
    {
        SteamUserStats.SetAchievement(achievementStr);
        SteamUserStats.StoreStats();
    }

    public void UnlockAchievement(int ID)
    {
        UnlockAchievement("wsfach" + ID);
    }

    //Called when the progress of an achievement has been stored
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
    } // OnAchievementStored

    //This method is called every time the achievement data is updated
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
    }


}

public partial class WeGame
{
    private bool is_rail_initialed_ = false;
    private IRailAchievementHelper achievement_helper_;
    private IRailPlayerAchievement player_achievement_;
    IRailSystemHelper sys_helper;
    IRailUtils rail_util_;

    //Call wegame run frame
    public void RunFrame(System.Object sender, System.EventArgs e)
    {
            rail_api.RailFireEvents();
    }

    private void LogInfo(string info)
    {
        Debug.Log("[WeGame] " + info);
    }

    public void InitRail()
    {
        LogInfo("InitRail...");
		if (is_rail_initialed_)
            return;

       
        RailGameID game_id = new RailGameID();
        game_id.id_ = 0; //placeholder: WeGame game id
        if (rail_api.RailNeedRestartAppForCheckingEnvironment(game_id, 1, new string[] { "" }))
        {
            LogInfo("CheckingEnvironment failed, please run in TGP");
            Application.Quit();
            return;
        }

        is_rail_initialed_ = rail_api.RailInitialize();
        RegisterRailEvent();
        InitPlayerAchivement();

        if (!is_rail_initialed_)
        {
            LogInfo("Init Rail failed, force quiting");
            AF.MC.ApplicationQuit();
            return;
        }


    }

    //Used to confirm whether the achievement has been successfully initialized and then refresh the event
    public void RailFireEvent()
    {
        if (!is_rail_initialed_)
            return;
            rail_api.RailFireEvents();
    }

    public void UnInitRail()
    {
        LogInfo("UnInitRail...");
        if (is_rail_initialed_)
        {
            rail_api.RailFinalize();
        }
        else
        {
            LogInfo("rail is not initialized, uninit fail!");
        }
    }

    public void OnRailEvent(RAILEventID id, EventBase data)
    {
        LogInfo("OnRailEvent,id=" + id + " ,result=" + data.result);
        if (data.result != RailResult.kSuccess)
        {
            return;
        }

        if (id == RAILEventID.kRailEventAchievementPlayerAchievementStored)
            //Called when an achievement has been stored
        {
            PlayerAchievementStored playerAchievement_Stored_data = (PlayerAchievementStored)data;
            LogInfo(string.Format("achievement_name={0},current_progress={1},max_progress={2}",
                playerAchievement_Stored_data.achievement_name,
                playerAchievement_Stored_data.current_progress,
                playerAchievement_Stored_data.max_progress
                ));

        }
        if( id == RAILEventID.kRailEventSystemStateChanged)
        {
            RailSystemStateChanged eState = (RailSystemStateChanged)data;
            
            if (eState.state == RailSystemState.kSystemStatePlatformOffline || eState.state == RailSystemState.kSystemStatePlatformExit||eState.state ==RailSystemState.kSystemStatePlayerOwnershipExpired)
            {
                LogInfo("SystemStateChanged,save and quit");
                AF.MC.ApplicationQuit();
                return;
            }
            if (eState.state == RailSystemState.kSystemStateGameExitByAntiAddiction)
            {
                AF.MC.ShowOverallUI("警告", "你已经达到反沉迷游戏时间，游戏会再接下来3分钟内退出", "了解");
                AF.MC.ApplicationQuit();
            }

        }

    }

    private void RegisterRailEvent()
    {
        RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventAchievementPlayerAchievementReceived, new RailEventCallBackHandler(OnRailEvent));
        RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventAchievementGlobalAchievementReceived, new RailEventCallBackHandler(OnRailEvent));
        RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventAchievementPlayerAchievementStored, new RailEventCallBackHandler(OnRailEvent));
        RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventSystemStateChanged, new RailEventCallBackHandler(OnRailEvent));
    }


    private void UnRegisterRailEvent()
    {
        RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventAchievementPlayerAchievementReceived);
        RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventAchievementGlobalAchievementReceived);
        RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventAchievementPlayerAchievementStored);
        RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kPlayerLeaderboardUpdateScore);
    }

    /// <summary>
    /// Check the platform achievements
    /// </summary>
    private void InitPlayerAchivement()
    {
        IRailFactory rail_factory = rail_api.RailFactory();
        if (rail_factory != null)
        {
            achievement_helper_ = rail_factory.RailAchievementHelper();
            rail_util_ = rail_factory.RailUtils();
        }
        if (achievement_helper_ != null)
        {
            RailID id = new RailID();
            id.id_ = 0;
            player_achievement_ = achievement_helper_.CreatePlayerAchievement(id);
            if (player_achievement_ != null)
            {
                RailResult result = player_achievement_.AsyncRequestAchievement("");
                if (result == RailResult.kSuccess)
                {
                    LogInfo("InitPlayerAchivement success!");
                    return;
                }
            }
        }
        LogInfo("InitPlayerAchivement failed!");
    }

    //Gets all current platform achievements
    private void GetAllAchievement()
    {
        if (player_achievement_ == null)
        {
            LogInfo("please initialize first");
            return;
        }
        List<string> names = new List<string>();
        RailResult result = player_achievement_.GetAllAchievementsName(names);
        LogInfo("GetAllAchievement result=" + result);
        for (int i = 0; i < names.Count; i++)
        {
            LogInfo("Achievement" + i + ":"+names[i]);
        }
    }

    /// <summary>
    /// Check the current platform achievements
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public bool GetAchievement(int ID)
    {
        if (player_achievement_ == null)
        {
            LogInfo("please initialize first");
            return false;
        }

        bool achieved = false;
        player_achievement_.HasAchieved(ID.ToString(), ref achieved);
        return achieved;
    }

    //Set the progress of an achievement          
    private void AsyncSetAchievement(string name, uint current, uint max)
    {
        if (player_achievement_ == null)
        {
            LogInfo("please initialize first");
            return;
        }

        //max is 0, add it normally by 1, and do nothing after unlock
        //max ! = 0, according to the progress, if the progress has reached the max, unlocked
        RailResult result;
        if (max == 0)
        {
            result = player_achievement_.AsyncTriggerAchievementProgress(name, current);
        }
        else
        {
            result = player_achievement_.AsyncTriggerAchievementProgress(name, current, max);
        }
        LogInfo("AsyncSetAchievement result=" + result);
    }
    
    //Single achievement unlock
    public void UnlockAchievement(int ID)
    {
        if (player_achievement_ == null)
        {
            LogInfo("please initialize first");
            return;
        }
        if (GetAchievement(ID))
            return;
        player_achievement_.MakeAchievement(ID.ToString());
        player_achievement_.AsyncStoreAchievement("");
        LogInfo("achievement "+ID+" unlocked");
    }

    //Call wegame to unlock the collection of achievements
    public void UnlockAchievement(List<int> IDs)
    {
        if (IDs.Count <= 0) return;
        if (player_achievement_ == null)
        {
            LogInfo("please initialize first");
            return;
        }

        for (int i = 0; i < IDs.Count; i++)
        {
            player_achievement_.MakeAchievement(IDs[i].ToString());
        }
        player_achievement_.AsyncStoreAchievement("");
        LogInfo("achievement " + IDs[0] + " and others unlocked");
    }

    private void ResetPlayerAchievement_Click(System.Object sender, System.EventArgs e)
    {
        if (player_achievement_ == null)
        {
            LogInfo("please initialize first");
            return;
        }
        RailResult result = player_achievement_.ResetAllAchievements();
        LogInfo("ClearPlayerAchievement result=" + result);
    }

    private void ClearPlayerAchievement(string name)
    {
        if (player_achievement_ == null)
        {
            LogInfo("please initialize first");
            return;
        }
        RailResult result = player_achievement_.CancelAchievement(name);
        LogInfo("ClearPlayerAchievement result=" + result);
    }

    //Use platform APIs to check for unclean content
    public string RailDirtyCheck(string input)
    {
        Debug.Log("Checked dirty words start");
        IRailFactory rail_factory = rail_api.RailFactory();
        IRailUtils iutil=null;
        if (rail_factory != null)
        {
            iutil = rail_factory.RailUtils();
           
        }
        else
        {
            Debug.Log("rail Factory is null");
            return input;
        }
       
        RailDirtyWordsCheckResult checkResult = new RailDirtyWordsCheckResult();
        checkResult.replace_string = "!!!";
        var data = iutil.DirtyWordsFilter(input, true, checkResult);
       
        Debug.Log("Checked dirty words," + input + "  " +checkResult.replace_string+" "+ data);//成功后返回替换后文本或!!!
        
        return checkResult.replace_string;
    }
}
