// Stand-in for Steamworks.NET (namespace Steamworks, plus its global SteamManager helper), not the real SDK:
// Steam is taken as running, and the achievements set are kept in memory (SteamUserStats.Achievements).
using System.Collections.Generic;

// Steamworks.NET's helper behaviour; here Steam is always up.
public class SteamManager : UnityEngine.MonoBehaviour
{
    public static bool Initialized
    {
        get { return true; }
    }
}

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID that)
        {
            return that.m_GameID;
        }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
    }

    public struct UserAchievementStored_t
    {
    }

    public static class SteamAPI
    {
        public static bool Init()
        {
            return true;
        }
    }

    public static class SteamUtils
    {
        // Placeholder app id, like the game's own placeholder ids.
        public static AppId_t GetAppID()
        {
            return new AppId_t(0);
        }
    }

    // A callback registered for one result type; results are delivered at once.
    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> live = new List<Callback<T>>();
        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            live.Add(callback);
            return callback;
        }

        internal static void Post(T param)
        {
            foreach (Callback<T> callback in live.ToArray())
            {
                callback.func(param);
            }
        }
    }

    public static class SteamUserStats
    {
        // The names of the achievements unlocked (read by tests).
        public static readonly HashSet<string> Achievements = new HashSet<string>();

        private static ulong GameID
        {
            get { return (ulong)new CGameID(SteamUtils.GetAppID()); }
        }

        public static bool RequestCurrentStats()
        {
            Callback<UserStatsReceived_t>.Post(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = Achievements.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            Achievements.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            Callback<UserStatsStored_t>.Post(new UserStatsStored_t { m_nGameID = GameID });
            return true;
        }
    }
}
