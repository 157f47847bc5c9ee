// Stand-in for Facepunch.Steamworks' Steamworks.Data.Achievement (Steam is not on this machine): an
// achievement by its API name, held in the local client's memory (SteamUserStats). Triggering one
// that was not achieved yet prints `steam: achievement <NAME>` (the unlock notification).
using UnityEngine;

namespace Steamworks.Data
{
    public struct Achievement
    {
        private readonly string m_Name;

        public Achievement(string name)
        {
            m_Name = name;
        }

        /// <summary>The achievement's API name.</summary>
        public string Identifier => m_Name;

        /// <summary>True when the user has it.</summary>
        public bool State => SteamUserStats.IsAchieved(m_Name);

        /// <summary>Unlocks it (stored at once; apply only says whether to store).</summary>
        public bool Trigger(bool apply = true)
        {
            if (string.IsNullOrEmpty(m_Name))
            {
                return false;
            }
            if (SteamUserStats.SetAchieved(m_Name))
            {
                Engine.Print("steam: achievement " + m_Name);
            }
            if (apply)
            {
                SteamUserStats.StoreStats();
            }
            return true;
        }

        public override string ToString()
        {
            return m_Name ?? "";
        }
    }
}
