using UnityEngine;

public class MapChests : MonoBehaviour
{
    [SerializeField, Header("Map chests")]
    private MapChest[] mapChests = new MapChest[0];

    //will enable the check to see if it the press of a new level should generate any new content unlock
    //prevents an old unlock content beeing triggered multiple times
    private static bool isInitialRun = true;

    private void Awake()
    {
        if (MonoSingleton<WebBackendHandler>.Instance != null)
        {
            MonoSingleton<WebBackendHandler>.Instance.onGetProgressCompleted += OnGetProgressCompleted;
        }
    }

    private void Start()
    {
        if (isInitialRun)
        {
            CheckAllChestsForUnlocks();
        }
        // Cleared even when the check was skipped, so a reloaded map never repeats the unlock.
        isInitialRun = false;
    }

    private void OnDestroy()
    {
        if (MonoSingleton<WebBackendHandler>.Instance != null)
        {
            MonoSingleton<WebBackendHandler>.Instance.onGetProgressCompleted -= OnGetProgressCompleted;
        }
    }

    public MapChest GetChest()
    {
        Data.LevelInfo levelInfo = DataStorage.Worlds.GetLastUnlocked();

        //If the level isn't played yet, have to get the previous level.
        if (!levelInfo.HasPlayed)
        {
            Data.World world;
            Data.LevelInfo previousLevelInfo;
            if (DataStorage.Worlds.TryGetPrevious(levelInfo, out world, out previousLevelInfo))
            {
                levelInfo = previousLevelInfo;
            }
            else
            {
                levelInfo = null;
            }
        }

        if (levelInfo != null)
        {
            for (int i = 0; i < mapChests.Length; i++)
            {
                MapChest mapChest = mapChests[i];
                // The first matching chest in array order wins, so the array order decides between
                // overlapping chests.
                if (mapChest.IsUnlockable(levelInfo))
                {
                    return mapChest;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true if any chest is collecting, false otherwise.
    /// </summary>
    public bool IsAnimating()
    {
        for(int i=0; i < mapChests.Length; i++)
        {
            MapChest mapChest = mapChests[i];
            if (mapChest.IsAnimating())
            {
                return true;
            }            
        }

        return false;
    }

    private void CheckAllChestsForUnlocks()
    {
        Data.LevelInfo levelInfo = DataStorage.Worlds.GetLastUnlocked();

        //If the level isn't played yet, have to get the previous level.
        if (levelInfo != null && !levelInfo.HasPlayed)
        {
            Data.World world;
            Data.LevelInfo previousLevelInfo;
            if (!DataStorage.Worlds.TryGetPrevious(levelInfo, out world, out previousLevelInfo))
            {
                levelInfo = null;
            }
            else
            {
                levelInfo = previousLevelInfo;
            }
        }

        if (levelInfo != null)
        {
            for (int i = 0; i < mapChests.Length; i++)
            {
                MapChest mapChest = mapChests[i];
                if (mapChest.IsUnlockable(levelInfo))
                {
                    mapChest.SetAsCollected();
                    mapChest.gameObject.SetActive(false);

                    // Marked as collected and hidden even without content, so an empty chest is
                    // not offered again.
                    if (mapChest.Content == null)
                    {
                        continue;
                    }

                    //Unlock all chest contect, so that it can be used throughout the game.
                    //Only non checknum contents, so only equipment at the moment.
                    for (int q = 0; q < mapChest.Content.equipmentIds.Length; q++)
                    {
                        Data.Equipment equipment = DataStorage.Equipment.Get(mapChest.Content.equipmentIds[q]);

                        if (equipment != null)
                        {
                            equipment.Unlock();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles the unlock of all chests based on the last unlocked level.
    /// So, the WebBackendHandler it is handling the player credentials, should fire an event to it,
    /// when the player credentials are loaded for the first time.
    /// </summary>
    private void OnGetProgressCompleted()
    {
        CheckAllChestsForUnlocks();
    }
}
