// Stand-in for the Facepunch.Steamworks client API (namespace Steamworks; Steam is not on this
// machine): a local client that is always signed in. SteamClient, SteamApps and SteamUserStats keep
// their state in memory (int stats and achievements); the state is cleared on Engine.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    /// <summary>A Steam account id.</summary>
    public struct SteamId
    {
        public ulong Value;

        public SteamId(ulong value)
        {
            Value = value;
        }

        public override string ToString() => Value.ToString();
    }

    /// <summary>The local client: after Init it is valid and signed in as the machine's user.</summary>
    public static class SteamClient
    {
        /// <summary>The id of the local account (the first individual account id).</summary>
        private const ulong LocalSteamId = 76561197960265729UL;

        private static bool s_Initialized;

        static SteamClient()
        {
            Engine.Resetting += () =>
            {
                s_Initialized = false;
            };
        }

        /// <summary>The signed-in account (0 before Init).</summary>
        public static SteamId SteamId => s_Initialized ? new SteamId(LocalSteamId) : default;

        /// <summary>The account's persona name: the machine's user name.</summary>
        public static string Name => s_Initialized ? Environment.UserName : "";

        /// <summary>Connects to the (local) client; throws when already initialized.</summary>
        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            if (s_Initialized)
            {
                throw new Exception("Calling SteamClient.Init but is already initialized");
            }
            s_Initialized = true;
        }

        /// <summary>Delivers pending callbacks: the local client has none.</summary>
        public static void RunCallbacks()
        {
        }

        public static void Shutdown()
        {
            s_Initialized = false;
        }
    }

    public static class SteamApps
    {
        /// <summary>The language the game runs in on Steam.</summary>
        public static string GameLanguage => "english";
    }

    /// <summary>The user's int stats and achievements, kept in memory.</summary>
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> s_Stats = new Dictionary<string, int>();
        private static readonly HashSet<string> s_Achieved = new HashSet<string>();

        static SteamUserStats()
        {
            Engine.Resetting += () =>
            {
                s_Stats.Clear();
                s_Achieved.Clear();
            };
        }

        /// <summary>The stat's value (0 when it was never set).</summary>
        public static int GetStatInt(string name)
        {
            return s_Stats.TryGetValue(name, out int value) ? value : 0;
        }

        public static bool SetStat(string name, int value)
        {
            s_Stats[name] = value;
            return true;
        }

        /// <summary>Uploads the stats: they are kept locally already.</summary>
        public static bool StoreStats()
        {
            return true;
        }

        /// <summary>Fetches the stats: the local ones are current already.</summary>
        public static bool RequestCurrentStats()
        {
            return true;
        }

        /// <summary>Clears every stat, and every achievement too when asked.</summary>
        public static bool ResetAll(bool includeAchievements)
        {
            s_Stats.Clear();
            if (includeAchievements)
            {
                s_Achieved.Clear();
            }
            return true;
        }

        internal static bool IsAchieved(string name)
        {
            return s_Achieved.Contains(name);
        }

        /// <summary>Marks an achievement; false when it was achieved already.</summary>
        internal static bool SetAchieved(string name)
        {
            return s_Achieved.Add(name);
        }
    }
}
