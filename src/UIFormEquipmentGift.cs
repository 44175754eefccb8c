/*
 * Offers up to three locked equipment items and lets the player claim one. Set fills a slot only
 * for a non-null item that is still locked, and picks the window width from how many slots it
 * filled. Clicking any slot unlocks that item, puts it on the UICharacter found in the scene and
 * hides the form. When the hide animation finishes, each slot that holds equipment is cleared, and
 * Unset is told whether that item differs from the one Prefs stores for index 0.
 */
using Data;
using UnityEngine;

public class UIFormEquipmentGift : UIForm
{
    [Header("Window")]
    [SerializeField] private RectTransform windowTransform;

    [Header("Entities")]
    [SerializeField] private UIEquipment equipmentItem0;
    [SerializeField] private UIEquipment equipmentItem1;
    [SerializeField] private UIEquipment equipmentItem2;

    [Header("Widths")]
    [SerializeField] private float width0;
    [SerializeField] private float width1;
    [SerializeField] private float width2;

    protected override void Awake()
    {
        base.Awake();

        // All three slots share one handler, which receives the clicked item.
        equipmentItem0.onClicked += OnEquipmentClaimed;
        equipmentItem1.onClicked += OnEquipmentClaimed;
        equipmentItem2.onClicked += OnEquipmentClaimed;
    }

    public void Set(Data.Equipment e0, Data.Equipment e1, Data.Equipment e2)
    {
        int visibleCount = 0;

        if (e0 != null && !e0.IsUnlocked)
        {
            equipmentItem0.Set(e0);
            visibleCount++;
        }

        if (e1 != null && !e1.IsUnlocked)
        {
            equipmentItem1.Set(e1);
            visibleCount++;
        }

        if (e2 != null && !e2.IsUnlocked)
        {
            equipmentItem2.Set(e2);
            visibleCount++;
        }

        // Example: two visible items use width1. With zero visible items the width stays 0.
        float width = 0;
        if (visibleCount == 1)
        {
            width = width0;
        }
        else if (visibleCount == 2)
        {
            width = width1;
        }
        else if (visibleCount == 3)
        {
            width = width2;
        }

        windowTransform.sizeDelta = new Vector2(width, windowTransform.sizeDelta.y);
    }

    private void OnEquipmentClaimed(Data.Equipment equipment)
    {
        // Clicks are ignored while the form animates, so no slot can be claimed mid-transition.
        if (IsAnimating())
        {
            return;
        }

        equipment.Unlock();

        UICharacter display = FindObjectOfType<UICharacter>();
        if (equipment.Type == EEquipmentType.Weapon)
        {
            display.SetWeapon(equipment, true);
        }
        else
        {
            // Every type other than Weapon goes through SetOutfit.
            display.SetOutfit(equipment, false, true);
        }

        SetVisibility(false);
    }

    protected override void OnAnimationCompleted(bool visible)
    {
        base.OnAnimationCompleted(visible);
        if (!visible)
        {
            // A slot whose Equipment is null is skipped.
            if (equipmentItem0.Equipment != null)
            {
                equipmentItem0.Unset(Prefs.GetPlayerEquipment(0, equipmentItem0.Equipment.Type) != equipmentItem0.Equipment.Id);
            }
            if (equipmentItem1.Equipment != null)
            {
                equipmentItem1.Unset(Prefs.GetPlayerEquipment(0, equipmentItem1.Equipment.Type) != equipmentItem1.Equipment.Id);
            }
            if (equipmentItem2.Equipment != null)
            {
                equipmentItem2.Unset(Prefs.GetPlayerEquipment(0, equipmentItem2.Equipment.Type) != equipmentItem2.Equipment.Id);
            }
        }
    }
}
