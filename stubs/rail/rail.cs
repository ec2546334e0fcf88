// Stand-in for WeGame's rail SDK (namespace rail), not the real SDK.
// RailNeedRestartAppForCheckingEnvironment always answers true: WeGame's launch and ownership check stays in force
// (the game must be started from the WeGame platform). The rest are simple in-memory objects: achievements made
// are kept in LocalPlayerAchievement.Achieved, and async results arrive as events on the next RailFireEvents().
using System.Collections.Generic;

namespace rail
{
    public enum RailResult
    {
        kSuccess = 0,
        kFailure = 1
    }

    public enum RAILEventID
    {
        kRailEventAchievementPlayerAchievementReceived,
        kRailEventAchievementGlobalAchievementReceived,
        kRailEventAchievementPlayerAchievementStored,
        kRailEventSystemStateChanged,
        kPlayerLeaderboardUpdateScore
    }

    public enum RailSystemState
    {
        kSystemStateUnknown,
        kSystemStatePlatformOffline,
        kSystemStatePlatformExit,
        kSystemStatePlayerOwnershipExpired,
        kSystemStateGameExitByAntiAddiction
    }

    public class RailGameID
    {
        public ulong id_;
    }

    public class RailID
    {
        public ulong id_;
    }

    public class EventBase
    {
        public RailResult result;
    }

    public class PlayerAchievementStored : EventBase
    {
        public string achievement_name;
        public uint current_progress;
        public uint max_progress;
    }

    public class RailSystemStateChanged : EventBase
    {
        public RailSystemState state;
    }

    public class RailDirtyWordsCheckResult
    {
        public string replace_string;
    }

    public delegate void RailEventCallBackHandler(RAILEventID event_id, EventBase data);

    public class RailCallBackHelper
    {
        public static readonly RailCallBackHelper Instance = new RailCallBackHelper();

        private readonly Dictionary<RAILEventID, RailEventCallBackHandler> handlers = new Dictionary<RAILEventID, RailEventCallBackHandler>();
        private readonly Queue<KeyValuePair<RAILEventID, EventBase>> pending = new Queue<KeyValuePair<RAILEventID, EventBase>>();

        public void RegisterCallback(RAILEventID event_id, RailEventCallBackHandler handler)
        {
            handlers.TryGetValue(event_id, out RailEventCallBackHandler old);
            handlers[event_id] = old + handler;
        }

        public void UnregisterCallback(RAILEventID event_id)
        {
            handlers.Remove(event_id);
        }

        internal void Post(RAILEventID event_id, EventBase data)
        {
            pending.Enqueue(new KeyValuePair<RAILEventID, EventBase>(event_id, data));
        }

        internal void Fire()
        {
            while (pending.Count > 0)
            {
                KeyValuePair<RAILEventID, EventBase> e = pending.Dequeue();
                if (handlers.TryGetValue(e.Key, out RailEventCallBackHandler handler))
                {
                    handler(e.Key, e.Value);
                }
            }
        }
    }

    public interface IRailSystemHelper
    {
    }

    public interface IRailPlayer
    {
        RailID GetRailID();
    }

    public interface IRailUtils
    {
        RailResult DirtyWordsFilter(string words, bool replace_sensitive, RailDirtyWordsCheckResult check_result);
    }

    public interface IRailPlayerAchievement
    {
        RailResult AsyncRequestAchievement(string user_data);
        RailResult GetAllAchievementsName(List<string> names);
        RailResult HasAchieved(string name, ref bool achieved);
        RailResult AsyncTriggerAchievementProgress(string name, uint current_value);
        RailResult AsyncTriggerAchievementProgress(string name, uint current_value, uint max_value);
        RailResult MakeAchievement(string name);
        RailResult AsyncStoreAchievement(string user_data);
        RailResult ResetAllAchievements();
        RailResult CancelAchievement(string name);
    }

    public interface IRailAchievementHelper
    {
        IRailPlayerAchievement CreatePlayerAchievement(RailID player);
    }

    public interface IRailFactory
    {
        IRailAchievementHelper RailAchievementHelper();
        IRailUtils RailUtils();
        IRailPlayer RailPlayer();
    }

    public static class rail_api
    {
        private static readonly LocalRailFactory factory = new LocalRailFactory();

        // Always true: the game has to be restarted from the WeGame platform.
        public static bool RailNeedRestartAppForCheckingEnvironment(RailGameID game_id, int argc, string[] argv)
        {
            return true;
        }

        /// <summary>
        /// Always true in this stub, whereas the SDK's own initialization can fail and report
        /// false.
        /// </summary>
        public static bool RailInitialize()
        {
            return true;
        }

        /// <summary>
        /// An empty body here, whereas the SDK's finalization shuts the SDK down.
        /// </summary>
        public static void RailFinalize()
        {
        }

        public static void RailFireEvents()
        {
            RailCallBackHelper.Instance.Fire();
        }

        public static IRailFactory RailFactory()
        {
            return factory;
        }
    }

    public class LocalRailFactory : IRailFactory, IRailAchievementHelper, IRailUtils, IRailPlayer
    {
        // The local player's fixed id.
        private readonly RailID player = new RailID { id_ = 1 };

        public IRailAchievementHelper RailAchievementHelper()
        {
            return this;
        }

        public IRailUtils RailUtils()
        {
            return this;
        }

        public IRailPlayer RailPlayer()
        {
            return this;
        }

        public RailID GetRailID()
        {
            return player;
        }

        public IRailPlayerAchievement CreatePlayerAchievement(RailID player)
        {
            return new LocalPlayerAchievement();
        }

        // No word list here: nothing is replaced.
        public RailResult DirtyWordsFilter(string words, bool replace_sensitive, RailDirtyWordsCheckResult check_result)
        {
            check_result.replace_string = words;
            return RailResult.kSuccess;
        }
    }

    public class LocalPlayerAchievement : IRailPlayerAchievement
    {
        // The names of the achievements made (read by tests).
        public static readonly HashSet<string> Achieved = new HashSet<string>();

        public RailResult AsyncRequestAchievement(string user_data)
        {
            RailCallBackHelper.Instance.Post(RAILEventID.kRailEventAchievementPlayerAchievementReceived, new EventBase());
            return RailResult.kSuccess;
        }

        // The achievements known here: those made.
        public RailResult GetAllAchievementsName(List<string> names)
        {
            names.AddRange(Achieved);
            return RailResult.kSuccess;
        }

        public RailResult HasAchieved(string name, ref bool achieved)
        {
            achieved = Achieved.Contains(name);
            return RailResult.kSuccess;
        }

        public RailResult AsyncTriggerAchievementProgress(string name, uint current_value)
        {
            return AsyncTriggerAchievementProgress(name, current_value, 0);
        }

        // Made once the progress reaches a given maximum.
        public RailResult AsyncTriggerAchievementProgress(string name, uint current_value, uint max_value)
        {
            if (max_value > 0 && current_value >= max_value)
            {
                Achieved.Add(name);
            }
            RailCallBackHelper.Instance.Post(RAILEventID.kRailEventAchievementPlayerAchievementStored,
                new PlayerAchievementStored { achievement_name = name, current_progress = current_value, max_progress = max_value });
            return RailResult.kSuccess;
        }

        public RailResult MakeAchievement(string name)
        {
            Achieved.Add(name);
            return RailResult.kSuccess;
        }

        public RailResult AsyncStoreAchievement(string user_data)
        {
            RailCallBackHelper.Instance.Post(RAILEventID.kRailEventAchievementPlayerAchievementStored, new PlayerAchievementStored());
            return RailResult.kSuccess;
        }

        public RailResult ResetAllAchievements()
        {
            Achieved.Clear();
            return RailResult.kSuccess;
        }

        public RailResult CancelAchievement(string name)
        {
            return Achieved.Remove(name) ? RailResult.kSuccess : RailResult.kFailure;
        }
    }
}
