/*
 * Tracks the player's Steam achievements and the placed-blocks stat for the building game. Awake
 * starts the Steam client, Start reads each achievement's current state into the public bool
 * flags, and Update pumps Steam callbacks every frame until OnApplicationQuit shuts the client
 * down. While enabled, the component listens for block placement and block unlock events and
 * checks the matching achievement rules. Every unlock goes through UnlockAchievement, which
 * triggers the achievement on Steam and sets the cached flag so later checks skip it. WipeStats
 * resets everything on Steam and reloads the flags.
 */
using Steamworks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class SteamManager : MonoBehaviour
{
    private const uint SteamAppId = 0u;

    /// <summary>
    /// Designer-assigned groups of blocks; unlocking any single block in a group earns that group's
    /// achievement, which is checked when a block is placed.
    /// </summary>
    [SerializeField] private List<BuildingBlock> blocksDog;    
    [SerializeField] private List<BuildingBlock> blocksChicken;
    [SerializeField] private List<BuildingBlock> blocksCat;

    /// <summary>
    /// Local caches of achievement state, filled from Steam in Start and WipeStats and set to true
    /// by UnlockAchievement, so each rule skips achievements already earned.
    /// </summary>
    public bool isBricklayerUnlocked;
    public bool isNewNeighbourUnlocked;
    public bool isCreatorUnlocked;
    public bool isGrandArchitectUnlocked;
    public bool isExplorerUnlocked;
    public bool isWoofUnlocked;
    public bool isMeowUnlocked;
    public bool isFeatheredFriendUnlocked;
    public bool isASecretUnlocked;
    public bool isCompletionistUnlocked;

    /// <summary>
    /// Reads each achievement's current state from Steam by its API name; these names must match
    /// the ones used in UnlockAchievement's switch, or a flag will never be cached.
    /// </summary>
    private void InitializeAchievementsStatus()
    {
        isBricklayerUnlocked = new Steamworks.Data.Achievement("BRICKLAYER").State;
        isNewNeighbourUnlocked = new Steamworks.Data.Achievement("NEW_NEIGHBOUR").State;
        isCreatorUnlocked = new Steamworks.Data.Achievement("CREATOR").State;
        isGrandArchitectUnlocked = new Steamworks.Data.Achievement("GRAND_ARCHITECT").State;
        isExplorerUnlocked = new Steamworks.Data.Achievement("EXPLORER").State;
        isWoofUnlocked = new Steamworks.Data.Achievement("WOOF").State;
        isMeowUnlocked = new Steamworks.Data.Achievement("MEOW").State;
        isFeatheredFriendUnlocked = new Steamworks.Data.Achievement("FEATHERED_FRIEND").State;
        isASecretUnlocked = new Steamworks.Data.Achievement("A_SECRET").State;
        isCompletionistUnlocked = new Steamworks.Data.Achievement("COMPLETIONIST").State;
    }
    private void Awake()
    {
        try
        {

            // Init must run before any other Steam call in Start, Update or the handlers; a
            // failure is only logged, so the rest of the component still runs.
            SteamClient.Init(SteamAppId, true);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            Debug.LogError("Something went wrong with Facepunch / Steamworks: it's one of these: Steam is closed? Can't find steam_api dll? Don't have permission to play app?");
        }
    }

    private void Start()
    {
        Debug.Log($"Steam Data, Steam ID = {SteamClient.SteamId}, Steam Name = {SteamClient.Name}");

        System.Console.WriteLine(SteamApps.GameLanguage);

        // Initialize Achievements Status
        InitializeAchievementsStatus();
    }

    private void OnEnable()
    {
        // Subscriptions are paired with removals in OnDisable, so disabling and re-enabling the
        // component does not leave duplicate handlers attached.
        Main.BuildingBlockPlacer.onPlaceBlock.AddListener(HandlePlaceBlock);
        Main.BuildingBlockPicker.onBlockUnlock.AddListener(HandleBlockUnlocked);
    }

    private void OnDisable()
    {
        Main.BuildingBlockPlacer.onPlaceBlock.RemoveListener(HandlePlaceBlock);
        Main.BuildingBlockPicker.onBlockUnlock.RemoveListener(HandleBlockUnlocked);
    }

    private void Update()
    {
        // Without this per-frame pump, Steam callbacks and results are never delivered.
        SteamClient.RunCallbacks();
    }

    private void OnApplicationQuit()
    {
        SteamClient.Shutdown();
        Debug.Log("Shutting Down Steam Client from Steam Manager");
    }


    /// <summary>
    /// Handles incrementing the amount of placed blocks stat
    /// </summary>
    void HandlePlaceBlock()
    {
        // Reads the stored total, adds one and writes it back before the achievement checks, so
        // each check compares against the new count; for example, a stored 99 becomes 100 and
        // earns NEW_NEIGHBOUR on this placement.
        int placedBlocksStat = SteamUserStats.GetStatInt("blocks_placed_total");
        SteamUserStats.SetStat("blocks_placed_total", placedBlocksStat + 1);
        SteamUserStats.StoreStats();

        // Block Placing-based Achievements
        if (isBricklayerUnlocked == false && placedBlocksStat + 1 >= 1)
        {
            UnlockAchievement("BRICKLAYER");
        }
        if (isNewNeighbourUnlocked == false && placedBlocksStat + 1 >= 100)
        {
            UnlockAchievement("NEW_NEIGHBOUR");
        }
        if (isCreatorUnlocked == false && placedBlocksStat + 1 >= 1000)
        {
            UnlockAchievement("CREATOR");
        }
        if (isGrandArchitectUnlocked == false && placedBlocksStat + 1 >= 10000)
        {
            UnlockAchievement("GRAND_ARCHITECT");
        }
        if (isExplorerUnlocked == false)
        {
            // Each scene index is recorded only once in the saved progress, so Count equals the
            // number of distinct maps built on; the fourth distinct map earns EXPLORER.
            if (!Main.ProgressManager.Progress.mapsBuiltOn.Contains(Main.SceneLoadManager.CurrentSceneIndex))
            {
                Main.ProgressManager.Progress.mapsBuiltOn.Add(Main.SceneLoadManager.CurrentSceneIndex);
                Main.ProgressManager.SaveProgress();

                if (Main.ProgressManager.Progress.mapsBuiltOn.Count >= 4)
                {
                    UnlockAchievement("EXPLORER");
                }
            }
        }
        if (isWoofUnlocked == false)
        {
            // Group achievements are only checked here, on placement, so unlocking a dog block
            // earns WOOF the next time any block is placed.
            foreach (BuildingBlock block in blocksDog)
            {
                if (block.Unlocked == true)
                {
                    UnlockAchievement("WOOF");
                }
            }
        }
        if (isMeowUnlocked == false)
        {
            foreach (BuildingBlock block in blocksCat)
            {
                if (block.Unlocked == true)
                {
                    UnlockAchievement("MEOW");
                }
            }
        }
        if (isFeatheredFriendUnlocked == false)
        {
            foreach (BuildingBlock block in blocksChicken)
            {
                if (block.Unlocked == true)
                {
                    UnlockAchievement("FEATHERED_FRIEND");
                }
            }
        }

    }

    /// <summary>
    /// Handles block unlocking-based achievements
    /// </summary>
    void HandleBlockUnlocked(BuildingBlock _unlockedBlock)
    {
        // Block unlocking-based Achievements
        if (isASecretUnlocked == false)
        {
            // The first unlock of any block earns this achievement, whichever block it is.
            UnlockAchievement("A_SECRET");
        }
        if (isCompletionistUnlocked == false)
        {
            // Earned once no unlockable block is still Locked; with an empty list, All returns
            // true, so this would unlock on the first unlock event.
            if (Main.BuildingBlockPicker.unlockableBuildingBlocks.All(block => block.unlockState != BuildingBlock.UnlockState.Locked))
            {
                UnlockAchievement("COMPLETIONIST");
            }
        }
    }

    /// <summary>
    /// Unlocks the specified achievement by its name and marks it as unlocked
    /// </summary>
    public void UnlockAchievement(string _achievementName)
    {
        // The achievement is triggered even if the name has no matching case below; in that case
        // no cached flag changes.
        var achievement = new Steamworks.Data.Achievement(_achievementName);
        achievement.Trigger(); // Unlock achievement

        switch (_achievementName)
        {
            case "BRICKLAYER":
                isBricklayerUnlocked = true;
                break;
            case "NEW_NEIGHBOUR":
                isNewNeighbourUnlocked = true;
                break;
            case "CREATOR":
                isCreatorUnlocked = true;
                break;
            case "GRAND_ARCHITECT":
                isGrandArchitectUnlocked = true;
                break;
            case "EXPLORER":
                isExplorerUnlocked = true;
                break;
            case "WOOF":
                isWoofUnlocked = true;
                break;
            case "MEOW":
                isMeowUnlocked = true;
                break;
            case "FEATHERED_FRIEND":
                isFeatheredFriendUnlocked = true;
                break;
            case "A_SECRET":
                isASecretUnlocked = true;
                break;
            case "COMPLETIONIST":
                isCompletionistUnlocked = true;
                break;
        }
    }

    public void WipeStats()
    {
        Debug.Log("Wiping Steam Stats");
        // Passing true also clears achievements, so the cached flags are read again afterwards
        // instead of being left as true.
        SteamUserStats.ResetAll(true);
        SteamUserStats.StoreStats();
        SteamUserStats.RequestCurrentStats();
        InitializeAchievementsStatus();
    }
}
