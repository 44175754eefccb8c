/*
 * Runs a chest-opening reward popup as a small state machine: Gift (closed chest), then GiftOpen
 * (rewards granted), then Equipment (only when an equipment id is set), then Done. At Done the
 * callback fires and the form hides. Setup stores the product's currencies, energy, consumables
 * and first locked equipment, and shows either the UI chest or the world chest. HandleStateChange
 * advances one step at a time. A button press triggers it once more than timeBetweenClicks seconds
 * have passed since the last step, and Update triggers it once the timer for the current state
 * runs out. All rewards are granted in the step from Gift to GiftOpen.
 */
using UnityEngine;
using Data;

public class UIFormGift : UIForm
{
    public enum EState : byte
    {
        Gift = 0,
        GiftOpen,
        Equipment,
        Done,
    }

    public delegate void OnGiftCollected();

    [SerializeField] private float timeBetweenClicks = 1.0f;

    [SerializeField]
    [Header("Button")]
    private UIButton button;

    [SerializeField]
    [Header("Chest")]
    private UIChest chest;

    [SerializeField] private UIChest chestWorld;
    [SerializeField] private UIPingPongModifier[] chestPingPong = new UIPingPongModifier[0];
    [SerializeField] private UIModifier[] hideChestModifiers = new UIModifier[0];

    [SerializeField]
    private UIModifier[] showEquipmentModifiers = new UIModifier[0];

    [SerializeField]
    [Header("Weapon")]
    private UIEquipment equipmentIcon;

    [SerializeField]
    [Header("Particles")]
    private ParticleRadiantEmitter ps;

    [SerializeField]
    [Header("Hide Time")]
    private float hideTime = 4;

    [SerializeField] private float hideTimeMissingSoftRewards = 1.0f;

    private EState state;
    private float time = 0;
    /// <summary>
    /// Seconds since the last step. Each step resets it to 0, and OnButtonClicked compares it with
    /// timeBetweenClicks to debounce presses.
    /// </summary>
    private float buttonPressTime = 0;

    private bool isWorldChest;

    private int softCurrency = 0;
    private int hardCurrency = 0;
    private int energy = 0;
    private int maxEnergy = 0;
    private UIChest.ConsumableContent[] consumables = new UIChest.ConsumableContent[0];

    /// <summary>
    /// -1 when the product has no equipment or its first item is already unlocked.
    /// </summary>
    private int equipmentId = -1;

    private OnGiftCollected onGiftCollected;

    protected override void Awake()
    {
        base.Awake();

        button.onClicked += OnButtonClicked;
        if (hideChestModifiers.Length > 0)
        {
            hideChestModifiers[0].onComplete += OnHideChestModifierCompleted;
        }
    }

    private void Update()
    {
        if (state == EState.GiftOpen)
        {
            bool hasSoftRewards = (softCurrency != 0 || hardCurrency != 0 || maxEnergy != 0 || energy != 0 || consumables.Length != 0);
            // If the chest holds only equipment or nothing, the open state lasts
            // hideTimeMissingSoftRewards (1 s by default) instead of hideTime (4 s by default).
            float tempTargetTime = hasSoftRewards ? hideTime : hideTimeMissingSoftRewards;
            time += Time.deltaTime;
            if (time > tempTargetTime)
            {
                HandleStateChange();
            }
        }
        else if (state == EState.Equipment)
        {
            time += Time.deltaTime;
            if (time > hideTime)
            {
                HandleStateChange();
            }
        }

        // Counts every frame in every state, so the first press after Setup works once
        // timeBetweenClicks has passed since the previous step.
        buttonPressTime += Time.deltaTime;
    }

    public void Setup(Data.ProductContent content, bool useWorldChest, OnGiftCollected onGiftCollected = null)
    {
        state = EState.Gift;

        Data.ConsumableContent[] consumables = content.consumables;
        UIChest.ConsumableContent[] targetConsumables = new UIChest.ConsumableContent[0];
        if (consumables.Length > 0)
        {
            targetConsumables = new UIChest.ConsumableContent[consumables.Length];
            for (int i = 0; i < targetConsumables.Length; i++)
            {
                Data.ConsumableContent c = consumables[i];
                Consumable consumable = DataStorage.Consumables.Get(c.consumableId);
                if (consumable == null)
                {
                    // An unknown consumable id leaves a null entry. HandleStateChange skips nulls,
                    // but consumables.Length still counts the entry when Update checks for soft
                    // rewards.
                    continue;
                }

                string consumableName;
                // Falls back to the raw Name when no localized text exists.
                if (!Localization.TryGet(consumable.Name, out consumableName))
                {
                    consumableName = consumable.Name;
                }
                targetConsumables[i] = new UIChest.ConsumableContent(c.consumableId, c.consumableAmount, consumableName);
            }
        }

        // Only the first equipment id of the product is used.
        Data.Equipment equipment = content.equipmentIds.Length > 0 ? DataStorage.Equipment.Get(content.equipmentIds[0]) : null;
        if (equipment != null && !equipment.IsUnlocked)
        {
            this.equipmentId = equipment.Id;
        }
        else
        {
            this.equipmentId = -1;
        }

        chest.SetVisibility(!useWorldChest);
        chestWorld.SetVisibility(useWorldChest);

        if (useWorldChest)
        {
            chestWorld.Setup(content.currencySoftAmount, content.currencyHardAmount, content.energyAmount, content.energyIncreaseAmount, targetConsumables);
        }
        else
        {
            chest.Setup(content.currencySoftAmount, content.currencyHardAmount, content.energyAmount, content.energyIncreaseAmount, targetConsumables);
        }

        for (int i = 0; i < chestPingPong.Length; i++)
        {
            // Unpaused so the closed chest animates; opening pauses these again.
            chestPingPong[i].SetPauseState(false);
        }

        button.interactable = true;

        this.softCurrency = content.currencySoftAmount;
        this.hardCurrency = content.currencyHardAmount;
        this.energy = content.energyAmount;
        this.maxEnergy = content.energyIncreaseAmount;
        this.consumables = targetConsumables;
        this.isWorldChest = useWorldChest;

        // Kept until Done or a hide, and both clear it, so it fires at most once per Setup.
        this.onGiftCollected = onGiftCollected;
    }

    private void OnButtonClicked(object[] objs)
    {
        // Example with timeBetweenClicks 1: a press 0.4 s after the last step is ignored, while a
        // press after 1.2 s advances.
        if (buttonPressTime > timeBetweenClicks)
        {
            HandleStateChange();
        }
    }

    private void HandleStateChange()
    {
        // Reset on every step, including those Update triggers, so a press right after an
        // automatic step is debounced as well.
        buttonPressTime = 0;

        if (state == EState.Gift)
        {
            if (isWorldChest)
            {
                chestWorld.Open();
            }
            else
            {
                chest.Open();
            }

            for (int i = 0; i < chestPingPong.Length; i++)
            {
                chestPingPong[i].SetPauseState(true);
            }

            if (softCurrency != 0)
            {
                Prefs.AddSoftCurrency(softCurrency);
            }

            if (hardCurrency != 0)
            {
                Prefs.AddHardCurrency(hardCurrency);
            }

            if (maxEnergy != 0 && MonoSingleton<Energy>.Instance != null)
            {
                MonoSingleton<Energy>.Instance.AddToMaximum(maxEnergy);
            }

            if (energy != 0 && MonoSingleton<Energy>.Instance != null)
            {
                MonoSingleton<Energy>.Instance.AddEnergy(energy, true);
            }

            for (int i = 0; i < consumables.Length; i++)
            {
                UIChest.ConsumableContent c = consumables[i];
                if (c == null)
                {
                    continue;
                }
                Prefs.AddInventoryItem(c.consumableId, c.value);
            }

            Data.Equipment equipment = DataStorage.Equipment.Get(equipmentId);
            // The unlock happens in the Gift step, so the equipment is owned even if the form
            // closes before it is revealed.
            if (equipment != null && !equipment.IsUnlocked)
            {
                equipment.Unlock();
            }

            time = 0;
            state = EState.GiftOpen;
        }
        else if (state == EState.GiftOpen)
        {
            time = 0;
            // Done unless an equipment exists; in that case the hide and show modifiers swap the
            // chest for the equipment icon.
            state = EState.Done;

            Data.Equipment equipment = DataStorage.Equipment.Get(equipmentId);
            if (equipment != null)
            {
                state = EState.Equipment;
                equipmentIcon.Set(equipment);
                for (int i = 0; i < hideChestModifiers.Length; i++)
                {
                    hideChestModifiers[i].Go(false);
                }

                for (int i = 0; i < showEquipmentModifiers.Length; i++)
                {
                    showEquipmentModifiers[i].Go(false);
                }
            }
        }
        else if (state == EState.Equipment)
        {
            time = 0;
            state = EState.Done;
        }

        // Checked after the branches, so a GiftOpen with no equipment and an Equipment step both
        // finish within the same call.
        if (state == EState.Done)
        {
            if (onGiftCollected != null)
            {
                onGiftCollected();
            }
            onGiftCollected = null;

            SetVisibility(false);
            // The button stays disabled until the next Setup enables it.
            button.interactable = false;
        }
    }

    private void OnHideChestModifierCompleted(UIModifier modifier)
    {
        // Hides the UI chest once the first hide modifier finishes; Setup makes it visible again
        // only for non-world gifts.
        chest.SetVisibility(false);
    }

    protected override void OnAnimationCompleted(bool visible)
    {
        base.OnAnimationCompleted(visible);
        if (!visible)
        {
            equipmentIcon.Unset();
        }
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);
        if (visible)
        {
            // Showing resets the state to Gift and rewinds the modifiers, so the same form can run
            // another gift after Setup.
            state = EState.Gift;
            time = 0;
            for (int i = 0; i < chestPingPong.Length; i++)
            {
                chestPingPong[i].SetPauseState(false);
            }

            for (int i = 0; i < hideChestModifiers.Length; i++)
            {
                hideChestModifiers[i].Reset();
            }

            for (int i = 0; i < showEquipmentModifiers.Length; i++)
            {
                showEquipmentModifiers[i].Reset();
            }

            ps.Show();
        }
        else
        {
            // Hiding drops the callback, so closing early never reports the gift as collected.
            onGiftCollected = null;
            ps.Hide();
        }
    }
}
