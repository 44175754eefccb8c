/*
 * Runs a product card that sends social gifts. Clicking it, through the button behaviour or the
 * base click path, opens the friends-inviter form. When the inviter reports friend ids, the card
 * opens a Facebook game dialog and asks GiftReward to send gifts to those ids. GiftReward's
 * send-completed event then drives OnPurchaseProduct, which on success records the send time and
 * raises onTransactionCompleted. Every frame, Update locks the card and shows a countdown until
 * the configured gap since the last send has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIProductSocialGiftSend : UIProduct {
	[SerializeField]
	[Header("UI")]
	private Text buttonText;
	[SerializeField]
	private GameObject timeParent;
	[SerializeField]
	private Text hoursText;
	[SerializeField]
	private Text minutesText;
	[SerializeField]
	private Text secondsText;
	[SerializeField]
	private UIButtonBehaviour buttonBehaviour;

	[SerializeField]
	[PALocalization]
	[Header("Localized")]
	private string sendCompleteKey;

	[SerializeField]
	[PALocalization]
	private string facebookGiftTitleKey = string.Empty;
	[SerializeField]
	[PALocalization]
	private string facebookGiftDescriptionKey = string.Empty;

	/// <summary>
	/// Found once in Subscribe; it stays null if no UIFormFriendsInviter has registered with
	/// UIManager by then, and then clicks open nothing and no friend selection reaches this card.
	/// </summary>
	private UIFormFriendsInviter inviterUI;
	/// <summary>
	/// Ids from the latest successful friend selection, handed to GiftReward.Send.
	/// </summary>
	private long[] lastSendIds = new long[0];

	protected override void Awake() {
		base.Awake();
		Subscribe();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		Unsubscribe();
	}

	protected override void Subscribe() {
		base.Subscribe();

		// Subscribe to gift reward events
		if(MonoSingleton<GiftReward>.Instance != null) {
			MonoSingleton<GiftReward>.Instance.onSendCompleted += OnSendComplete;
		}

		// Subscribe to common button
		if(buttonBehaviour != null) {
			buttonBehaviour.onClicked += OnButtonBehaviourClicked;
		}

		// Subscribe to inviter event
		inviterUI = MonoSingleton<UIManager>.Instance.GetForm<UIFormFriendsInviter>();
		if(inviterUI != null) {
			inviterUI.onSendToFriends += OnSendToFriendsClicked;
		}

		// Subscribe to Facebook events
		Facebook.onGameDialogSucceded += OnGameDialogSucceded;
		Facebook.onGameDialogFailed += OnGameDialogFailed;
	}

	protected override void Unsubscribe() {
		base.Unsubscribe();

		// Unsubscribe from gift reward events
		if(MonoSingleton<GiftReward>.Instance != null) {
			MonoSingleton<GiftReward>.Instance.onSendCompleted -= OnSendComplete;
		}

		// Unsubscribe from inviter event
		if(inviterUI != null) {
			inviterUI.onSendToFriends -= OnSendToFriendsClicked;
		}

		// Unsubscribe to Facebook events
		Facebook.onGameDialogSucceded -= OnGameDialogSucceded;
		Facebook.onGameDialogFailed -= OnGameDialogFailed;
	}

	/// <summary>
	/// The activeSelf checks make each SetActive call run only when the state actually flips, not
	/// every frame. Example: a remaining TimeSpan of 1:02:03 shows "01", "02" and "03".
	/// </summary>
	private void Update() {
		// How many seconds from the last send should we be allowed to send again?
		int secondsBetweenSends = DataStorage.Configuration.SecondsBetweenGiftSend;

		// Should we disable the card because we are waiting for the next send?
		IsInteractable = DateTimeHelper.IsAfter(MonoSingleton<GiftReward>.Instance.LastSend, 0, 0, secondsBetweenSends);
		buttonBehaviour.interactable = IsInteractable;

		if(!IsInteractable) {
			if(!timeParent.activeSelf) {
				SetTimeTextEnabled(true);
			}
			if(buttonText.gameObject.activeSelf) {
				SetButtonTextEnabled(false);
			}

			System.TimeSpan time = MonoSingleton<GiftReward>.Instance.GetTimeTillNextSend();
			hoursText.text = time.Hours.ToString("#00");
			minutesText.text = time.Minutes.ToString("00");
			secondsText.text = time.Seconds.ToString("00");
		} else {
			if(timeParent.activeSelf) {
				SetTimeTextEnabled(false);
			}
			if(!buttonText.gameObject.activeSelf) {
				SetButtonTextEnabled(true);
			}
		}
	}

	private void SetTimeTextEnabled(bool isEnabled) {
		timeParent.SetActive(isEnabled);
	}

	private void SetButtonTextEnabled(bool isEnabled) {
		buttonText.gameObject.SetActive(isEnabled);
	}

	private void OnGameDialogSucceded(Dictionary<string, object> requestIds) {
		Debug.Log("Game dialog succeded! RequestIds.Count: " + requestIds.Count);
	}

	private void OnGameDialogFailed(int code, string message) {
	}

	/// <summary>
	/// On success, onClicked is raised before the dialog and the GiftReward send; on failure the
	/// transaction ends at once as failed, without touching the last-send time.
	/// </summary>
	private void OnSendToFriendsClicked(bool success, long[] ids) {
		// If available, send to actual social friends
		if(success) {
			onClicked.Invoke();
			lastSendIds = ids;

			List<string> idStrings = new List<string>();
			for(int i = 0; i < ids.Length; i++) {
				idStrings.Add(ids[i].ToString());
            }

			string title = string.Empty;
			string description = string.Empty;
			// When a key has no translation, the raw key itself is used as the dialog text.
			if(!Localization.TryGet(facebookGiftTitleKey, out title)) {
				title = facebookGiftTitleKey;
			}
			if(!Localization.TryGet(facebookGiftDescriptionKey, out description)) {
				description = facebookGiftDescriptionKey;
			}
			Facebook.ShowGameDialog(title, description, idStrings);

			if(MonoSingleton<GiftReward>.Instance != null) {
				MonoSingleton<GiftReward>.Instance.Send(lastSendIds, (byte)GiftReward.ESendType.Social, (byte)GiftReward.ETarget.FriendPlay);
			}
		} else {
			OnPurchaseProduct(false);
		}
	}

	/// <summary>
	/// GiftReward's send-completed handler; the confirmation form shows only on success, but the
	/// transaction result is reported either way.
	/// </summary>
	private void OnSendComplete(bool success) {
		if(success) {
			// Let's show a platform independent result
			UIFormPleaseWait form = MonoSingleton<UIManager>.Instance.GetForm<UIFormPleaseWait>();
			if(form != null) {
				form.ShowKey(sendCompleteKey, true, false);
			}
		}

		OnPurchaseProduct(success);
	}

	private void OnButtonBehaviourClicked(System.Object[] objs) {
		OnClicked();
	}

	protected override void OnClicked() {
		base.OnClicked();
		if(inviterUI != null) {
			inviterUI.SetVisibility(true);
		}
	}

	/// <summary>
	/// SetLastSend on success is what restarts the Update countdown and locks the card.
	/// </summary>
	protected override void OnPurchaseProduct(bool success) {
		if(success) {
			MonoSingleton<GiftReward>.Instance.SetLastSend();

			if(MonoSingleton<Analytics>.Instance != null) {
				Analytics.LogSocialGiftSent();
			}
		}

		if(onTransactionCompleted != null) {
			onTransactionCompleted(success, this);
        }
	}
}
