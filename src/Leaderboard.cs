/*
 * Keeps one cached leaderboard per level, as a singleton that survives scene loads.
 * RefreshLeaderboards builds the entries from the world data. It uses rows stored in preferences
 * when logged in, and otherwise the player's local score padded with generated filler rows. Fetch
 * requests fresh rows from the web backend. OnLevelGetCompleted pads them, replaces the cached
 * rows when ids or points differ, saves them and reports through onGetLeaderboardComplete. Login
 * changes rebuild every entry, and language changes rename the player's rows.
 */
using System;
using UnityEngine;

public class Leaderboard : MonoSingleton<Leaderboard>
{
    [Header("Fill")]
    [SerializeField]
    private bool useFill = false;
    [Header("Maximum")]
    [SerializeField]
    private int maximum = 5;
    [SerializeField]
    private string[] fillNames = new string[0];
    [Header("Naming")]
    [SerializeField]
    private bool useCustomPlayerName = true;
    [SerializeField]
    [PALocalization]
    private string customPlayerNameKey = "YOU";

    private Entry[] entries = new Entry[0];

    /// <summary>
    /// Called with world id, level id and whether the request succeeded. It is not called when a
    /// response matches the cached rows or names a level missing from the world data.
    /// </summary>
    public System.Action<int, int, bool> onGetLeaderboardComplete;

    /// <summary>
    /// Used until the first language callback replaces it with the localized text for
    /// customPlayerNameKey.
    /// </summary>
    private string customPlayerName = "You";

    protected override void Awake()
    {
        // A second instance destroys itself, so only the first one survives across scenes.
        if ((Instance != null) && (Instance != this))
        {
            Destroy(gameObject);
            return;
        }

        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // Every entry built here checks the backend login state, so the backend singleton and the
        // world data must be ready by Start.
        RefreshLeaderboards();

        MonoSingleton<WebBackendHandler>.Instance.onLoggedInChanged += OnLoggedInChanged;

        Localization.AddListener(OnLanguageUpdated);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (MonoSingleton<WebBackendHandler>.Instance != null)
        {
            MonoSingleton<WebBackendHandler>.Instance.onLoggedInChanged -= OnLoggedInChanged;
        }

        Localization.RemoveListener(OnLanguageUpdated);
    }

    public void Fetch(int worldId, int levelId)
    {
        Entry entry = GetEntry(worldId, levelId);
        // The entry is marked dirty before the check, so each call sends a request.
        entry.MarkAsDirty();

        if (entry.IsDirty)
        {
            // The response arrives in OnLevelGetCompleted, which reads the ids back from the
            // request's WorldId and LevelId parameters.
            MonoSingleton<WebBackendHandler>.Instance.GetLevelPoints(worldId, levelId, maximum, OnLevelGetCompleted);
        }
    }

    /// <summary>
    /// Puts a new local score into the player's row and re-sorts, so the cached board shows it
    /// before the next fetch. Unknown levels are ignored.
    /// </summary>
    public void MarkAsDirty(int worldId, int levelId, int playerPoints)
    {
        Entry entry = GetEntry(worldId, levelId);
        if (entry != null)
        {
            entry.SetPlayerPoints(playerPoints);
            entry.MarkAsDirty();
        }
    }

    /// <summary>
    /// Linear scan that returns null when no entry has that world and level.
    /// </summary>
    public Entry GetEntry(int worldId, int levelId)
    {
        foreach (var e in entries)
        {
            if ((e.WorldId == worldId) && (e.LevelId == levelId))
            {
                return e;
            }
        }
        return null;
    }

    public void RefreshLeaderboards()
    {
        var worlds = DataStorage.Worlds;
        // The array is sized from the total level count and filled world by world, level by level,
        // so entries follow world order.
        entries = new Entry[worlds.GetLevelCount()];

        int index = 0;
        for (int i = 0; i < worlds.Count; i++)
        {
            var world = worlds.GetAt(i);
            for (int j = 0; j < world.Count; j++)
            {
                // Current level
                var current = world.GetAt(j);
                entries[index] = CreateLeaderboardEntry(current);
                index++;
            }
        }
    }

    /// <summary>
    /// Create new entry for specified level info:
    /// - When player is not logged in, create default entries for current player and fill entries.
    /// - When player is loggined in:
    ///   a) If entries are stored in preferences, use those.
    ///   b) If not, create new default empty entries.
    /// </summary>
    /// <returns>The leaderboard entry.</returns>
    /// <param name="li">Level info</param>
    private Entry CreateLeaderboardEntry(Data.LevelInfo li)
    {
        // With a login and a stored board, the Entry constructor loads the saved rows itself.
        if (MonoSingleton<WebBackendHandler>.Instance.IsLoggedIn && Prefs.HasLeaderboardEntry(li.WorldId, li.Id))
        {
            return new Entry(li.WorldId, li.Id, useFill, true);
        }
        else
        {  
            // Starts with only the player's own row, carrying the locally recorded points for the
            // level.
            var levelEntries = new WebDataLevelGet.Entry[] 
            { 
                new WebDataLevelGet.Entry(Prefs.GetFacebookId(), customPlayerName, Prefs.GetFacebookImage(), li.Points) 
            };
            levelEntries[0].SetPosition(1);

            if (useFill)
            {
                // The seed comes from the ids, so a level always gets the same filler names. For
                // example, world 0 level 2 gives (0+1)*(2+1) = 3.
                AddFillEntries(ref levelEntries, li, 1, (li.WorldId + 1) * (li.Id + 1));
            }

            var e = new Entry(li.WorldId, li.Id, levelEntries, true);
            // Sorting after the filler is added gives the player a real position among the
            // generated rows.
            e.Sort();
            return e;
        }
    }

    /// <summary>
    /// Grows the array to maximum and fills the slots from index from onward with generated rows.
    /// It does nothing when the array already has maximum rows or no filler names are set.
    /// </summary>
    private void AddFillEntries(ref WebDataLevelGet.Entry[] entries, Data.LevelInfo li, int from, int seed)
    {
        if (entries.Length == maximum || fillNames.Length == 0)
        {
            return;
        }

        ArrayUtility.Resize(ref entries, maximum);
        // Objectives are loaded only when absent and are unloaded again at the end, which leaves
        // the level's loaded state as it was.
        bool levelLoaded = li.Objectives.Length > 0;
        if (!levelLoaded)
        {
            li.LoadObjectives();
        }

        // A copy is shuffled, so the names depend on the seed only, not on earlier shuffles.
        string[] names = (string[])fillNames.Clone();
        ArrayUtility.Shuffle(names, seed);

        int minValue = 0;
        int maxValue = 0;
        // The first and third objective values bound the generated points. With fewer than three
        // objectives, every filler row scores 0.
        if (li.Objectives.Length >= 3)
        {
            minValue = Mathf.RoundToInt(li.Objectives[0].Value);
            maxValue = Mathf.RoundToInt(li.Objectives[2].Value);
        }

        for (int i = from; i < maximum; i++)
        {
            // The slot index is used as the filler id. With maximum 5 and from 1, slots 1..4 pass
            // indexes 0..3 over a count of 3, which places them at 0, 1/3, 2/3 and all of the
            // objective range.
            entries[i] = new WebDataLevelGet.Entry(i, names[i % names.Length], string.Empty, GetPoints(i - 1, maximum - 2, minValue, maxValue));
        }

        if (!levelLoaded)
        {
            li.UnloadObjectives(false);
        }
    }

    /// <summary>
    /// Interpolates between minValue and maxValue, then rounds to a multiple of 50. For 1000..3000
    /// at index 1 of 3, 1666.7 rounds to 1667, and 1667/50 = 33.34 rounds to 33, giving 1650.
    /// </summary>
    private int GetPoints(int index, int count, int minValue, int maxValue)
    {
        int v = Mathf.RoundToInt(Mathf.Lerp(minValue, maxValue, index / (float)count));
        int points = Mathf.RoundToInt(v / 50.0f) * 50;

        return points;
    }

    private void OnLevelGetCompleted(WebRequest<WebDataLevelGet> request)
    {
        // The ids come from the request parameters, so they are known even when the request
        // failed.
        int worldId = request.GetParameter("WorldId").IntValue;
        int levelId = request.GetParameter("LevelId").IntValue;

        if (!request.IsError)
        {
            WebDataLevelGet data = request.Data;
            WebDataLevelGet.Entry[] freshEntries = data.Entries;

            var world = DataStorage.Worlds.Get(worldId);
            // A response for a level missing from the world data is dropped without notifying the
            // listener.
            if (world == null) 
            {
                return;
            }

            var li = world.Get(levelId);
            if (li == null) 
            {
                return;
            }

            if (useFill)
            {
                // Filler rows start after the server rows. If the server already returned maximum
                // rows, none are added.
                AddFillEntries(ref freshEntries, li, data.Entries.Length, (li.WorldId + 1) * (li.Id + 1));
            }

            // Built with isDirty false because these rows are fresh.
            var freshEntry = new Entry(li.WorldId, li.Id, freshEntries, false);
            freshEntry.Sort();

            var entry = GetEntry(worldId, levelId);
            // A false return means the same ids and points in the same order; nothing is saved
            // and the listener is not notified.
            if (!entry.Set(freshEntry.Entries, useCustomPlayerName, customPlayerName))
            {
                return;
            }

            // Saves the new rows to preferences, where CreateLeaderboardEntry and Entry.Load pick
            // them up after a login.
            entry.Save();
        }

        if (onGetLeaderboardComplete != null)
        {
            // On error the listener is still called, with false, and the cached rows stay
            // unchanged.
            onGetLeaderboardComplete(worldId, levelId, !request.IsError);
        }
    }

    private void OnLoggedInChanged(bool isLoggedIn)
    {
        // Rebuilds every entry, because the login state decides whether stored rows or local
        // defaults are used.
        RefreshLeaderboards();
    }

    private void OnLanguageUpdated()
    {
        // A missing translation falls back to the key text itself.
        if (!Localization.TryGet(customPlayerNameKey, out customPlayerName))
        {
            customPlayerName = customPlayerNameKey;
        }

        if (useCustomPlayerName)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                var leaderboard = entries[i];
                for (int j = 0; j < leaderboard.Entries.Length; j++)
                {
                    var entry = leaderboard.Entries[j];
                    // Rows are matched by the player's id, and the matching row objects are
                    // renamed in place.
                    if (entry.Id == Prefs.GetFacebookId())
                    {
                        entry.SetName(customPlayerName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Serializable leaderboard for one level, holding its rows with 1-based positions after
    /// sorting and a dirty flag.
    /// </summary>
    [Serializable]
    public class Entry
    {
        [Header("Level Identifier")]
        [SerializeField]
        private int _worldId;
        [SerializeField]
        private int _levelId;

        [Header("Entries")]
        [SerializeField]
        private WebDataLevelGet.Entry[] _entries = new WebDataLevelGet.Entry[0];

        /// <summary>
        /// Rows are loaded from preferences only when logged in and a stored board exists;
        /// otherwise the board stays empty.
        /// </summary>
        public Entry(int worldId, int levelId, bool useFill, bool isDirty)
        {
            _worldId = worldId;
            _levelId = levelId;
            IsDirty = isDirty;

            if (MonoSingleton<WebBackendHandler>.Instance.IsLoggedIn && Prefs.HasLeaderboardEntry(_worldId, _levelId))
            {
                Load(useFill);
            }
        }

        public Entry(int worldId, int levelId, WebDataLevelGet.Entry[] entries, bool isDirty)
        {
            _worldId = worldId;
            _levelId = levelId;
            _entries = entries;
            IsDirty = isDirty;
        }

        public int WorldId { get { return _worldId; } }
        public int LevelId { get { return _levelId; } }
        public WebDataLevelGet.Entry[] Entries { get { return _entries; } }

        public bool IsDirty { get; private set; }

        /// <summary>
        /// Set leaderboard entry using supplied entries:
        /// a) Check if are entries equal. If so return false.
        /// b) If they are different, set supplied entries.
        /// </summary>
        /// <param name="entries">New entries</param>
        /// <param name="useCustomPlayerName">If set to <c>true</c> use custom player name.</param>
        /// <param name="customPlayerName">Custom player name.</param>
        public bool Set(WebDataLevelGet.Entry[] entries, bool useCustomPlayerName, string customPlayerName)
        {
            // Equality compares ids and points position by position, so a score change with
            // unchanged order counts as a change.
            if (IsEqual(_entries, entries))
            {
                return false;
            }

            _entries = entries;
            // The dirty flag is cleared only when the rows actually change.
            IsDirty = false;

            long playerId = Prefs.GetFacebookId();
            if (useCustomPlayerName)
            {
                for (int i = 0; i < _entries.Length; i++)
                {
                    var current = _entries[i];
                    if (current.Id == playerId)
                    {
                        current.SetName(customPlayerName);
                    }
                }
            }

            // The player's row never shows fewer points than the locally recorded level points. A
            // server value below the local best is raised to it before sorting.
            for (int i = 0; i < _entries.Length; i++)
            {
                var entry = _entries[i];
                if (entry.Id != playerId)
                {
                    continue;
                }

                var world = DataStorage.Worlds.Get(_worldId);
                if (world == null)
                {
                    continue;
                }

                var information = world.Get(_levelId);
                if (information == null)
                {
                    continue;
                }

                if (entry.Points < information.Points)
                {
                    entry.SetPoints(information.Points);
                }
            }

            Sort();
            return true;
        }

        /// <summary>
        /// Sets the points on every row with the player's id, and re-sorts only if such a row was
        /// found.
        /// </summary>
        public void SetPlayerPoints(int points)
        {
            long playerId = Prefs.GetFacebookId();
            bool sort = false;
            for (int i = 0; i < _entries.Length; i++)
            {
                var entry = _entries[i];
                if (entry.Id == playerId)
                {
                    entry.SetPoints(points);
                    sort = true;
                }
            }

            if (sort)
            {
                Sort();
            }
        }

        public void Sort()
        {
            System.Array.Sort(_entries, (e0, e1) =>
                {
                    // Higher points come first. Ties compare names in reverse, so "Bob" is placed
                    // before "Amy".
                    int comparison = e1.Points.CompareTo(e0.Points);
                    return comparison == 0 ? e1.Name.CompareTo(e0.Name) : comparison;
                });

            // Positions are rewritten after every sort, starting at 1.
            for (int i = 0; i < _entries.Length; i++)
            {
                _entries[i].SetPosition(i + 1);
            }
        }

        public void MarkAsDirty()
        {
            IsDirty = true;
        }

        public void Load(bool useFill)
        {
            WebDataLevelGet.Entry[] entries = new WebDataLevelGet.Entry[0];
            if (Prefs.TryGetLeaderboardEntry(_worldId, _levelId, out entries))
            {
                // Without filler, only the rows for the player's id or for ids above 5 are kept.
                // Filler rows use their slot index as id, which stays at or below 5 while maximum
                // is 6 or less.
                if (!useFill)
                {
                    // Filter only entries that matters
                    var list = new System.Collections.ArrayList(entries.Length);
                    for (int i = 0; i < entries.Length; i++)
                    {
                        var entry = entries[i];
                        if (entry.Id == Prefs.GetFacebookId() ||
                            entry.Id > 5)
                        {
                            list.Add(entry);
                        }
                    }
                    entries = (WebDataLevelGet.Entry[])list.ToArray(typeof(WebDataLevelGet.Entry));
                }
                _entries = entries;
            }
        }

        public void Save()
        {
            Prefs.SetLeaderboardEntry(_worldId, _levelId, _entries);
        }

        /// <summary>
        /// Order-sensitive: the same rows in a different order count as different. Names and
        /// positions are not compared.
        /// </summary>
        private bool IsEqual(WebDataLevelGet.Entry[] before, WebDataLevelGet.Entry[] after)
        {
            if (before.Length != after.Length)
            {
                return false;
            }

            for (int i = 0; i < before.Length; i++)
            {
                var b = before[i];
                var a = after[i];
                if (!b.Id.Equals(a.Id) || b.Points != a.Points)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
