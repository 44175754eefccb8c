/*
 * Shows one equipment item as a map gift and unlocks it as soon as Set runs, before the player
 * picks a button. Equip puts the item on the scene's UICharacter and hides the form, while
 * Continue only hides it; both ignore clicks while the form animates. After the hide animation the
 * slot is cleared, and Unset is told whether the item differs from the one Prefs stores for index
 * 0.
 */
using Data;
using UnityEngine;

public class UIFormEquipmentMapGift : UIForm
{
    [SerializeField]
    [Header("Single item")]
    private UIEquipment singleEquipment;

    [SerializeField] private UIButtonBehaviour equipButton;
    [SerializeField] private UIButtonBehaviour continueButton;

    public void Set(Data.Equipment e)
    {
        singleEquipment.Set(e);
        e.Unlock();

        // Removed first, so repeated Set calls keep a single subscription.
        equipButton.onClicked -= OnEquipClicked;
        continueButton.onClicked -= OnContinueClicked;
        equipButton.onClicked += OnEquipClicked;
        continueButton.onClicked += OnContinueClicked;
    }

    private void OnEquipClicked(object[] objs)
    {
        OnEquipmentClaimed(singleEquipment.Equipment);
    }

    private void OnContinueClicked(object[] objs)
    {
        if (IsAnimating())
        {
            return;
        }

        SetVisibility(false);
    }

    private void OnEquipmentClaimed(Data.Equipment equipment)
    {
        if (IsAnimating())
        {
            return;
        }

        UICharacter display = FindObjectOfType<UICharacter>();
        if (equipment.Type == EEquipmentType.Weapon)
        {
            display.SetWeapon(equipment, true);
        }
        else
        {
            display.SetOutfit(equipment, false, true);
        }

        SetVisibility(false);
    }

    protected override void OnAnimationCompleted(bool visible)
    {
        base.OnAnimationCompleted(visible);
        if (!visible && singleEquipment.Equipment != null)
        {
            singleEquipment.Unset(Prefs.GetPlayerEquipment(0, singleEquipment.Equipment.Type) != singleEquipment.Equipment.Id);
        }
    }
}
