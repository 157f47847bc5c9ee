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

        /// <summary>True when the user has it.</summary>
        public bool State => SteamUserStats.IsAchieved(m_Name);

        /// <summary>Unlocks it (stored at once).</summary>
        public bool Trigger()
        {
            if (SteamUserStats.SetAchieved(m_Name))
            {
                Engine.Print("steam: achievement " + m_Name);
            }
            return true;
        }
    }
}
