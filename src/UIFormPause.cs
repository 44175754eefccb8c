/*
 * Drives the pause screen. It shows the level's world title and number, its objectives, icons for
 * the unit types in its waves and a leaderboard, and offers home, replay, resume, Facebook login
 * and invite actions. Setup fills the screen, hides the form immediately and switches the level to
 * the paused state; each later SetVisibility(true) refreshes the replay button and leaderboard and
 * mirrors visibility onto the base form. Replay spends energy when the level needs it, waits for
 * the energy animations in a coroutine and restarts the game, while resume closes the form and
 * brings back the game and countdown forms. When the player is not logged in at Awake, login
 * events are used to refresh the leaderboard and objectives once a Facebook login finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFormPause : UIForm
{
    [Header("Title")]

    [SerializeField] private Text levelNumber = null;
    [SerializeField] private Text levelName = null;

    [Header("Pause screen")]

    [SerializeField] private UIButtonBehaviour pauseHomeButton = null;
    [SerializeField] private UIButtonEnergy pauseReplayButton = null;
    [SerializeField] private UIButtonBehaviour pauseResumeButton = null;
    [SerializeField] private UIButtonBehaviour facebookButton = null;
    [SerializeField] private UIButtonBehaviour inviteButton = null;

    [Header("Units")]

    [SerializeField] private float unitSpacing = 4f;
    [SerializeField] private float frameSpacing = 12f;
    [SerializeField] private int maxUnitCount = 5;

    /// <summary>
    /// Icons are parented under unitContentTransform, while unitContent is the frame that Setup
    /// resizes.
    /// </summary>
    [SerializeField] private ScrollRect unitScrollRect = null;
    [SerializeField] private RectTransform unitContentTransform = null;
    [SerializeField] private RectTransform unitPrefab = null;
    [SerializeField] private SpriteAtlas unitAtlas = null;
    [SerializeField] private RectTransform unitContent = null;

    /// <summary>
    /// One UI slot per objective. Slots past the level's objective count are left as they were.
    /// </summary>
    [SerializeField] private UILargeObjective[] currentObjectives = new UILargeObjective[0];

    [Header("Leaderboards")]

    [SerializeField] private UILeaderboardContent leaderboardContent = null;

    /// <summary>
    /// The level captured by Setup, used by the leaderboard and login callbacks.
    /// </summary>
    private Data.LevelInfo currentLevelInfo = null;

    /// <summary>
    /// Icons made by the last Setup, destroyed when Setup runs again.
    /// </summary>
    private Image[] unitImages = new Image[0];

    /// <summary>
    /// Becomes true on the first showing, so the unit strip is scrolled to its start only once for
    /// this form instance.
    /// </summary>
    private bool hasSetEnemyScrollPosition = false;

    protected override void Awake()
    {
        pauseHomeButton.onClicked += OnHomeButtonClicked;
        pauseReplayButton.onClicked += OnReplayButtonClicked;
        pauseResumeButton.onClicked += OnResumeButtonClicked;
        inviteButton.onClicked += OnInviteClicked;

        if (MonoSingleton<Energy>.Instance != null)
        {
            MonoSingleton<Energy>.Instance.onEnergyCountChanged += OnEnergyCountChanged;
        }

        if (MonoSingleton<Leaderboard>.Instance != null)
        {
            MonoSingleton<Leaderboard>.Instance.onGetLeaderboardComplete += OnGetLeaderboardComplete;
        }

        // Login, achievement and Facebook button handlers are wired only when the player is not
        // logged in yet, so the screen can refresh once a login finishes.
        if (MonoSingleton<WebBackendHandler>.Instance != null && !MonoSingleton<WebBackendHandler>.Instance.IsLoggedIn)
        {
            MonoSingleton<WebBackendHandler>.Instance.onLoggedInChanged += OnLoggedInChanged;

            FacebookLoginHandler facebookLoginHandler = MonoSingleton<FacebookLoginHandler>.Instance;
            if (facebookLoginHandler != null)
            {
                facebookLoginHandler.onAchievementsRecieved += OnGetAllAchievementsCompleted;
                facebookLoginHandler.onLoginProcessCompleted += OnLoginProcessCompleted;
            }

            facebookButton.onClicked += OnFacebookButtonClicked;
        }

        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (MonoSingleton<Energy>.Instance != null)
        {
            MonoSingleton<Energy>.Instance.onEnergyCountChanged -= OnEnergyCountChanged;
        }

        if (MonoSingleton<Leaderboard>.Instance != null)
        {
            MonoSingleton<Leaderboard>.Instance.onGetLeaderboardComplete -= OnGetLeaderboardComplete;
        }

        // Removing a handler that was never added leaves a C# event unchanged, so these removals
        // run whatever Awake subscribed.
        if (MonoSingleton<WebBackendHandler>.Instance != null)
        {
            MonoSingleton<WebBackendHandler>.Instance.onLoggedInChanged -= OnLoggedInChanged;
        }

        FacebookLoginHandler facebookLoginHandler = MonoSingleton<FacebookLoginHandler>.Instance;
        if (facebookLoginHandler != null)
        {
            facebookLoginHandler.onAchievementsRecieved -= OnGetAllAchievementsCompleted;
            facebookLoginHandler.onLoginProcessCompleted -= OnLoginProcessCompleted;
        }
    }

    public void Setup(Data.Objective[] objectives)
    {
        currentLevelInfo = MonoSingleton<LevelController>.Instance.CurrentInfo;
        Data.World world = DataStorage.Worlds.Get(currentLevelInfo.WorldId);
        levelName.text = world.Title;
        levelNumber.text = currentLevelInfo.GetAbsoluteLevelNumber().ToString();

        // Each slot within the level's objective count shows a clone of the stored objective, set
        // up with this world, level and slot index. A slot whose objective id is not found is
        // hidden.
        for (int i = 0; i < currentObjectives.Length; ++i)
        {
            UILargeObjective objective = currentObjectives[i];
            if (i < currentLevelInfo.ObjectiveInfo.Length)
            {
                Data.ObjectiveInfo info = currentLevelInfo.ObjectiveInfo[i];
                Data.Objective data = DataStorage.Objectives.Get(info.Id);
                objective.SetVisibility(data != null);
                if (data != null)
                {
                    Data.Objective o = (Data.Objective)data.Clone();
                    o.Setup(currentLevelInfo.WorldId, currentLevelInfo.Id, i, info);
                    objective.Set(o, info);
                    objective.SetVisibility(true);
                }
            }
        }

        Data.LevelInfo levelInfo = MonoSingleton<LevelController>.Instance.CurrentInfo;
        Data.Level level = DataStorage.GetLevel(levelInfo.LevelId);
        // Unique unit ids from the level's waves, then sorted by IconSortingOrder ascending.
        int[] units = level.GetUniqueUnits(levelInfo.Waves);
        System.Array.Sort(units, (int id0, int id1) =>
        {
            return DataStorage.Units.Get(id0).IconSortingOrder.CompareTo(DataStorage.Units.Get(id1).IconSortingOrder);
        });
        ArrayList atlasIcons = new ArrayList(units.Length);
        // Units that share an icon name yield one icon, kept at the position of the first such
        // unit in sort order.
        for (int i = 0; i < units.Length; ++i)
        {
            Data.Unit unit = DataStorage.Units.Get(units[i]);
            if (!atlasIcons.Contains(unit.IconName))
            {
                atlasIcons.Add(unit.IconName);
            }
        }

        // Removes the icons from a previous Setup so that repeated pausing does not stack them.
        for (int i = 0; i < unitImages.Length; ++i)
        {
            Destroy(unitImages[i].gameObject);
        }

        unitImages = new Image[atlasIcons.Count];
        for (int i = 0; i < unitImages.Length; ++i)
        {
            // Icon names missing from the atlas fall back to the sprite named Unknown.
            Sprite sprite = unitAtlas.GetSprite((string)atlasIcons[i]);
            if (sprite == null)
            {
                sprite = unitAtlas.GetSprite("Unknown");
            }

            RectTransform UIEnemy = Instantiate(unitPrefab);
            UIEnemy.SetParent(unitContentTransform);
            UIEnemy.localScale = Vector3.one;

            Image image = UIEnemy.GetComponent<Image>();
            image.sprite = sprite;
            unitImages[i] = image;
        }

        // Sizes the strip to show at most maxUnitCount icons plus their gaps and the frame
        // padding. Extra icons are reached by scrolling. With 7 icons, maxUnitCount 5, width 100,
        // unitSpacing 4 and frameSpacing 12: 4*4 + 100*5 + 24 = 540.
        if (unitImages.Length > 0)
        {
            // The first icon's preferred width stands for the width of every icon.
            LayoutElement unitLayoutElement = unitImages[0].GetComponent<LayoutElement>();
            int clampedCount = Mathf.Clamp(unitImages.Length - 1, 0, maxUnitCount - 1);
            float width = (unitSpacing * clampedCount + (unitLayoutElement.preferredWidth * Mathf.Clamp(unitImages.Length, 0, maxUnitCount)));
            unitContent.sizeDelta = new Vector2(width + (2f * frameSpacing), unitContent.sizeDelta.y);
        }

        // Refreshes the board at once and then requests fresh data. OnGetLeaderboardComplete
        // redraws the board when the request succeeds.
        leaderboardContent.RefreshLeaderboard(levelInfo, true);
        if (MonoSingleton<Leaderboard>.Instance != null)
        {
            MonoSingleton<Leaderboard>.Instance.Fetch(levelInfo.WorldId, levelInfo.Id);
        }

        // Without an Energy instance, the player counts as having energy.
        bool hasEnergy = MonoSingleton<Energy>.Instance == null || MonoSingleton<Energy>.Instance.Value != 0;
        pauseReplayButton.Set(currentLevelInfo.RequiresEnergy, hasEnergy);

        // Hides the form immediately and pauses play. Showing the screen is left to a later
        // SetVisibility(true).
        SetVisibility(false, true);
        MonoSingleton<LevelController>.Instance.SetPlayState(EPlayState.Paused);
    }

    /// <summary>
    /// Rebuilds the objective slots from the current level in the same way as Setup.
    /// </summary>
    public void UpdateObjectives()
    {
        Data.LevelInfo info = MonoSingleton<LevelController>.Instance.CurrentInfo;
        for (int i = 0; i < currentObjectives.Length; ++i)
        {
            UILargeObjective objective = currentObjectives[i];
            if (i < info.ObjectiveInfo.Length)
            {
                Data.ObjectiveInfo stateInfo = info.ObjectiveInfo[i];
                Data.Objective data = DataStorage.Objectives.Get(stateInfo.Id);
                objective.SetVisibility(data != null);
                if (data != null)
                {
                    Data.Objective o = (Data.Objective)data.Clone();
                    o.Setup(info.WorldId, info.Id, i, stateInfo);
                    objective.Set(o, stateInfo);
                    objective.SetVisibility(true);
                }
            }
        }
    }

    /// <summary>
    /// Plays the replay button's use animation and yields each frame until both it and the base
    /// form's energy animation finish, then restarts.
    /// </summary>
    private IEnumerator DoAnimatePlay()
    {
        UIFormBase ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();

        pauseReplayButton.Use();
        while (ui.IsEnergyIsAnimating() || pauseReplayButton.IsAnimating())
        {
            yield return null;
        }

        RestartGame();
    }

    private void RestartGame()
    {
        // Switch back to play mode, re-enable stuff and restart the game.
        MonoSingleton<LevelController>.Instance.SetPlayState(EPlayState.Playing);
        UpdateObjectives();
        SetVisibility(false, false);
        // Input was turned off by OnReplayButtonClicked on the energy path. This turns it back on
        // for both paths.
        MonoSingleton<UIManager>.Instance.SetInputEnabled(true);
        MonoSingleton<Game>.Instance.Restart();
    }

    public override void Close()
    {
        base.Close();
        // Closing the pause screen brings back the game form and the countdown form.
        UIFormGame uiGame = MonoSingleton<UIManager>.Instance.GetForm<UIFormGame>();
        uiGame.SetVisibility(true, false);

        UIFormCountdown uiCountDown = MonoSingleton<UIManager>.Instance.GetForm<UIFormCountdown>();
        uiCountDown.SetVisibility(true, false);
    }

    private void OnHomeButtonClicked(object[] obj)
    {
        // Disable input until the Main scene is loaded
        MonoSingleton<UIManager>.Instance.SetInputEnabled(false);
        MonoSingleton<SceneChanger>.Instance.ChangeTo(EScene.Main);
        
        if (MonoSingleton<UIAudioController>.Instance != null) // In case we're in the test scene, trying to access it will create a new instance of it, and we don't want that
        {
            MonoSingleton<UIAudioController>.Instance.MultiStageMusicController.FadeOut();
        }
    }

    private void OnReplayButtonClicked(object[] obj)
    {
        // Levels that need energy spend it through UseEnergy and animate before restarting, and
        // with no energy left the energy shop opens instead. Levels without an energy cost, or
        // play without an Energy instance, restart at once.
        if (MonoSingleton<LevelController>.Instance.CurrentInfo.RequiresEnergy
        && MonoSingleton<Energy>.Instance != null)
        {
            if (MonoSingleton<Energy>.Instance.UseEnergy())
            {
                // Input stays off until RestartGame turns it back on.
                MonoSingleton<UIManager>.Instance.SetInputEnabled(false);
                StartCoroutine(DoAnimatePlay());
            }
            else
            {
                UIFormShopEnergy uiEnergyShop = MonoSingleton<UIManager>.Instance.GetForm<UIFormShopEnergy>();
                uiEnergyShop.SetVisibility(true, false);
            }
        }
        else
        {
            RestartGame();
        }
    }

    private void OnResumeButtonClicked(object[] obj)
    {
        Close();
    }

    private void OnEnergyCountChanged(int value)
    {
        // Refills the replay button when energy becomes nonzero while the screen is showing.
        if (value != 0 && IsVisible)
        {
            pauseReplayButton.Refill();
        }
    }

    private void OnGetLeaderboardComplete(int world, int level, bool success)
    {
        if (success)
        {
            // Redraws with the new data. The flag passed is true when the screen is hidden.
            leaderboardContent.RefreshLeaderboard(currentLevelInfo, !IsVisible);
        }
    }

    private void OnFacebookButtonClicked(object[] objs)
    {
        if (MonoSingleton<FacebookLoginHandler>.Instance != null)
        {
            MonoSingleton<FacebookLoginHandler>.Instance.Login();
        }
    }

    private void OnLoggedInChanged(bool state)
    {
        // Once logged in, the achievement and login-completed handlers are dropped. The exception
        // is a Facebook login still in progress, where OnLoginProcessCompleted stays subscribed to
        // do the refresh.
        if (state)
        {
            FacebookLoginHandler facebook = MonoSingleton<FacebookLoginHandler>.Instance;
            if (facebook != null)
            {
                if (facebook.IsLoggingIn)
                {
                    return;
                }

                facebook.onAchievementsRecieved -= OnGetAllAchievementsCompleted;
                facebook.onLoginProcessCompleted -= OnLoginProcessCompleted;
            }
        }
    }

    private void OnGetAllAchievementsCompleted(bool success)
    {
        if (success && IsVisible) // Really only need to refresh if the player is already in the pause-screen
        {
            // Rebuilds the objective slots in the same way as UpdateObjectives.
            Data.LevelInfo info = MonoSingleton<LevelController>.Instance.CurrentInfo;
            for (int i = 0; i < currentObjectives.Length; ++i)
            {
                UILargeObjective objective = currentObjectives[i];
                if (i < info.ObjectiveInfo.Length)
                {
                    Data.ObjectiveInfo stateInfo = info.ObjectiveInfo[i];
                    Data.Objective data = DataStorage.Objectives.Get(stateInfo.Id);
                    objective.SetVisibility(data != null);
                    if (data != null)
                    {
                        Data.Objective o = (Data.Objective)data.Clone();
                        o.Setup(info.WorldId, info.Id, i, stateInfo);
                        objective.Set(o, stateInfo);
                        objective.SetVisibility(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refresh the leaderboard on the event that we're coming from not being logged into the back-end to now being logged in.
    /// </summary>
    private void OnLoginProcessCompleted(bool success)
    {
        // On failure, or while the screen is hidden, the handlers stay subscribed, so a later
        // successful login while the screen is visible still refreshes it.
        if (!success || !IsVisible)
        {
            return;
        }

        leaderboardContent.RefreshLeaderboard(currentLevelInfo, false);

        if (MonoSingleton<Leaderboard>.Instance != null)
        {
            MonoSingleton<Leaderboard>.Instance.Fetch(currentLevelInfo.WorldId, currentLevelInfo.Id);
        }

        FacebookLoginHandler facebookLoginHandler = MonoSingleton<FacebookLoginHandler>.Instance;

        if (facebookLoginHandler != null)
        {
            // After one successful refresh, both login handlers are removed.
            facebookLoginHandler.onAchievementsRecieved -= OnGetAllAchievementsCompleted;
            facebookLoginHandler.onLoginProcessCompleted -= OnLoginProcessCompleted;

            if (Debug.isDebugBuild) { Debug.Log("Unsubscribing from login process completed"); }
        }
    }

    private void OnInviteClicked(object[] objs)
    {
        Facebook.ShowAppInviteDialog();
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);
        if (visible)
        {
            Data.LevelInfo info = MonoSingleton<LevelController>.Instance.CurrentInfo;
            // The replay button is set on each showing, because energy may have changed while the
            // screen was hidden.
            bool hasEnergy = MonoSingleton<Energy>.Instance == null || MonoSingleton<Energy>.Instance.Value != 0;
            pauseReplayButton.Set(info.RequiresEnergy, hasEnergy);

            
            // Scrolls the unit strip to its left end only on the first showing. Later showings
            // keep the player's scroll position.
            if (!hasSetEnemyScrollPosition)
            {
                unitScrollRect.horizontalNormalizedPosition = 0;
            }
            hasSetEnemyScrollPosition = true;

            leaderboardContent.RefreshLeaderboard(info, true);
            if (MonoSingleton<Leaderboard>.Instance != null)
            {
                MonoSingleton<Leaderboard>.Instance.Fetch(info.WorldId, info.Id);
            }
        }

        // Base form visibility follows this form in both directions, and the base form's energy
        // and IAP buttons are enabled on show.
        UIFormBase uiBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
        uiBase.SetVisibility(visible, false);

        if (visible)
        {
            uiBase.EnableEnergyButton(true);
            uiBase.EnableIAPButton(true);
        }
    }
}
