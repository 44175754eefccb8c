/*
 * Title-screen form. Setup instantiates the start-world asset selected by assetWorldId. A tap
 * starts the move to the map, but only once the start world's intro has played. The tap calls Hide
 * and shows the main overlay; when an animation completes with visible set, the form hides itself
 * immediately, hides the overlay and shows the map and the bottom panel. Hiding this form limits
 * the main camera to the UI layer and destroys and unloads the start world. Debug builds get two
 * developer buttons that unlock all content or wipe saved prefs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFormMain : UIForm
{
    [SerializeField]
    [Header("Button")]
    private UIButton buttonTapToStart;

    [SerializeField]
    [Header("Buttons (Developer")]
    private UIButton devButtonUnlock;

    [SerializeField] private UIButton devButtonClear;

    private GameObject loadedAsset;

    /// <summary>
    /// Null until Setup runs, and set back to null when the form hides.
    /// </summary>
    private UIStartWorld startWorld;

    [PAAsset]
    [SerializeField]
    [Header("Asset")]
    private int assetWorldId = -1;

    protected override void Awake()
    {
        base.Awake();

        buttonTapToStart.onClicked += OnTapToStartClicked;
        if (Debug.isDebugBuild)
        {
            devButtonUnlock.onClicked += OnDevButtonUnlockClicked;
            devButtonClear.onClicked += OnDevButtonClearClicked;
        }
        else
        {
            // In release builds the developer buttons are deactivated and never get handlers.
            devButtonUnlock.gameObject.SetActive(false);
            devButtonClear.gameObject.SetActive(false);
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    public IEnumerator Setup()
    {
        Data.Asset asset = DataStorage.Assets.Get(assetWorldId);
        // The loaded asset is kept so that SetVisibility(false) can hand it back to
        // AssetLoader.Unload.
        loadedAsset = AssetLoader.Get(asset) as GameObject;

        GameObject instantiatedAsset = Instantiate(loadedAsset);

        startWorld = instantiatedAsset.GetComponent<UIStartWorld>();

        // The work is synchronous; this single yield only lets callers run Setup as a coroutine.
        yield return null;
    }

    public override void Close()
    {
        base.Close();

        // Closing the main form quits the application.
        Application.Quit();
    }

    private void OnTapToStartClicked(object[] obj)
    {
        // Taps are ignored while the form animates or before the start world's intro has played;
        // with no start world, only the animation check applies.
        if (IsAnimating() || (startWorld != null && !startWorld.HasIntroPlayed))
        {
            return;
        }

        Hide();
        if (startWorld != null)
        {
            startWorld.Hide();
        }

        buttonTapToStart.GetComponentInChildren<Text>().enabled = false;

        UIFormMainOverlay overlay = MonoSingleton<UIManager>.Instance.GetForm<UIFormMainOverlay>();
        overlay.SetVisibility(true);
    }

    protected override void OnAnimationCompleted(bool visible)
    {
        base.OnAnimationCompleted(visible);

        if (MonoSingleton<AdsManager>.Instance != null)
        {
            // An interstitial is requested on every animation completion, whether the form was
            // shown or hidden.
            MonoSingleton<AdsManager>.Instance.ShowInterstitial(Data.EAdPlacement.startup, false);
        }

        if (visible)
        {
            // An immediate hide, which also tears down the start world through SetVisibility.
            SetVisibility(false, true);

            UIFormMainOverlay overlay = MonoSingleton<UIManager>.Instance.GetForm<UIFormMainOverlay>();
            overlay.SetVisibility(false);

            UIFormMap map = MonoSingleton<UIManager>.Instance.GetForm<UIFormMap>();
            map.SetVisibility(true);
            map.MapSetupIcons();

            UIFormBase bottomPanel = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
            bottomPanel.SetVisibility(true);
        }
    }

    private void OnDevButtonUnlockClicked(object[] objs)
    {
        // Checked again, so the handler does nothing outside debug builds.
        if (!Debug.isDebugBuild)
        {
            return;
        }

        for (int i = 0; i < DataStorage.Worlds.Count; i++)
        {
            Data.World w = DataStorage.Worlds.GetAt(i);
            Prefs.SetWorldUnlocked(w.Id, true);

            for (int j = 0; j < w.Count; j++)
            {
                Data.LevelInfo li = w.GetAt(j);
                Prefs.SetLevelUnlocked(w.Id, li.Id, true);
                // Unlocking also resets every level's points and stars to 0.
                Prefs.SetLevelPoints(w.Id, li.Id, 0);
                Prefs.SetLevelStars(w.Id, li.Id, 0);
            }
        }

        // Reloads world data so the changed prefs take effect.
        DataStorage.Worlds.LoadPrefsData();

        for (int i = 0; i < DataStorage.Equipment.Count; i++)
        {
            Data.Equipment e = DataStorage.Equipment.GetAt(i);
            Prefs.SetEquipmentUnlocked(e.Id, true);
        }
    }

    private void OnDevButtonClearClicked(object[] objs)
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }

        // Wipes all saved prefs, then reloads world data and redraws the currency from the emptied
        // prefs.
        CPlayerPrefs.DeleteAll();
        DataStorage.Worlds.LoadPrefsData();

        UIFormBase bottomPanel = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
        bottomPanel.SetCurrency(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency(), true);
    }

    private void OnPopupErrorClosed()
    {
        UIFormMain main = MonoSingleton<UIManager>.Instance.GetForm<UIFormMain>();
        main.SetVisibility(true);
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);
        if (visible)
        {
            UIFormBase bottomPanel = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
            bottomPanel.EnableIAPButton(true);
            bottomPanel.SetVisibility(true);
        }
        else
        {
            // The mask holds only the bit at the UI layer's index, so the camera draws nothing
            // else.
            Camera.main.cullingMask = 1 << UnityEngine.LayerMask.NameToLayer("UI");
            if (startWorld != null)
            {
                Destroy(startWorld.gameObject);
                startWorld = null;

                AssetLoader.Unload(loadedAsset);
                loadedAsset = null;
                Resources.UnloadUnusedAssets();
            }
        }
    }
}
