/*
 * Each row reads its state through delegates set from outside: isPurchased, isEquipped and
 * isAvailable. Once isPurchased is set, RefreshButtons runs every frame from Update. It decides
 * which buttons show, which are usable and what the cost line says, using the code prefix (Ring-,
 * Pet-, Level-) and the profile on GameCore.core. Initialize fills the texts and, the first time,
 * binds every button to TitleScreenController.title, which must exist when a button is pressed.
 * ToggleExpansion resizes the row and asks that controller to lay out the list again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// One row of the store and Level lists: its title, description, icon and cost, and the buttons that apply to it
// (buy, equip, unequip, sell, upgrade, rename), each calling its TitleScreenController method.
public class StoreItem : MonoBehaviour
{
	public string title;
	public string description;
	public float cost;
	public string code;
	public int itemID;
	/// <summary>
	/// Checked against itemID on every refresh. While it is null the row is not refreshed at all.
	/// </summary>
	public Func<int, bool> isPurchased;
	/// <summary>
	/// Null means the item can always be bought.
	/// </summary>
	public Func<bool> isAvailable;
	public bool isEquipment;
	public Func<int, bool> isEquipped;
	public bool allowUnequip;

	public Image itemImage;
	public Image background;
	public RectTransform rect;
	public Text textTitle;
	public Text textDescription;
	public Text textCost;
	public Button buttonBuy;
	public Button buttonEquip;
	public Button buttonUnequip;
	public Button buttonSell;
	public Button buttonUpgrade;
	public Button buttonRename;
	public Button buttonExpand;

	public float topSpace;
	public float height = 1;
	public float initialRectHeight = 60;
	public float expandedHeight = 180;
	public float collapsedHeight = 60;
	public bool isExpanded;

	/// <summary>
	/// Shared by all rows, so only the row the player toggled starts a layout pass.
	/// </summary>
	private static bool adjusting;

	void Start()
	{
		Initialize(true);
	}

	void Update()
	{
		if (isPurchased != null)
		{
			RefreshButtons();
		}
	}

	// fills the row; the first time it also wires the buttons and starts collapsed
	public void Initialize(bool firstTime)
	{
		if (rect == null)
		{
			rect = GetComponent<RectTransform>();
		}
		textTitle.text = title;
		if (textDescription != null)
		{
			textDescription.text = description;
			textDescription.gameObject.SetActive(isExpanded);
		}
		if (firstTime)
		{
			isExpanded = false;
			// The lambdas read code, cost and title when clicked, so values changed after wiring
			// are the ones used.
			Wire(buttonBuy, () => TitleScreenController.title.BuyUpgrade(code, cost, title));
			Wire(buttonEquip, Equip);
			Wire(buttonUnequip, () => TitleScreenController.title.RemoveUpgrade(code, true));
			Wire(buttonSell, () => TitleScreenController.title.SellUpgrade(this, cost, title));
			Wire(buttonUpgrade, () => TitleScreenController.title.UpgradeEquipment(this, cost, title));
			Wire(buttonRename, () => TitleScreenController.title.RenameEquipment(this, title));
			Wire(buttonExpand, ToggleExpansion);
		}
		if (isPurchased != null)
		{
			RefreshButtons();
		}
	}

	private static void Wire(Button button, UnityEngine.Events.UnityAction action)
	{
		if (button != null)
		{
			// Clearing first keeps a second Initialize(true) from adding duplicate listeners.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(action);
		}
	}

	private bool IsRingOrPet
	{
		get { return code.StartsWith("Ring-") || code.StartsWith("Pet-"); }
	}

	private void RefreshButtons()
	{
		bool purchased = isPurchased(itemID);
		// a ring or pet that was sold has left the store
		if (IsRingOrPet && !purchased)
		{
			gameObject.SetActive(false);
			return;
		}
		// Needs both isEquipment and an isEquipped delegate; otherwise the item counts as not
		// equipped.
		bool equipped = isEquipment && isEquipped != null && isEquipped(itemID);
		bool isLevel = code.StartsWith("Level-");
		bool canUpgrade = false;
		// Rings and pets can be upgraded only while below their max level. An id missing from the
		// profile leaves upgrade disabled.
		if (code.StartsWith("Ring-") && GameCore.core.profile.rings.ContainsKey(itemID))
		{
			canUpgrade = GameCore.core.profile.rings[itemID].level < GameCore.core.profile.rings[itemID].maxLevel;
		}
		if (code.StartsWith("Pet-") && GameCore.core.profile.pets.ContainsKey(itemID))
		{
			canUpgrade = GameCore.core.profile.pets[itemID].level < GameCore.core.profile.pets[itemID].maxLevel;
		}

		if (textCost != null)
		{
			if (isLevel)
			{
				// Level rows show only REACHED or nothing, and never get buy, equip or unequip.
				textCost.text = purchased ? "REACHED" : "";
			}
			else
			{
				// An owned equipment item not in use reads OWNED, a bought non-equipment item
				// reads PURCHASED, and anything unbought shows its cost.
				textCost.text = purchased ? (isEquipment ? (equipped ? "EQUIPPED" : "OWNED") : "PURCHASED") : cost.ToString();
			}
		}
		// The buy button appears for every unbought item but is greyed out while isAvailable says
		// no.
		Show(buttonBuy, !isLevel && !purchased, isAvailable == null || isAvailable());
		Show(buttonEquip, !isLevel && purchased && isEquipment && !equipped, true);
		// Unequip appears only where allowUnequip is set.
		Show(buttonUnequip, !isLevel && purchased && isEquipment && equipped && allowUnequip, true);
		Show(buttonSell, purchased && IsRingOrPet, true);
		Show(buttonUpgrade, purchased && IsRingOrPet, canUpgrade);
		Show(buttonRename, purchased && IsRingOrPet, true);
	}

	private static void Show(Button button, bool shown, bool interactable)
	{
		if (button != null)
		{
			button.gameObject.SetActive(shown);
			button.interactable = interactable;
		}
	}

	// two rings and one pet at most
	private void Equip()
	{
		// A third ring or a second pet is refused through CannotEquipItem, which is told whether
		// the item was a pet.
		if (code.StartsWith("Ring-") && GameCore.core.profile.equippedRings.Count >= 2)
		{
			TitleScreenController.title.CannotEquipItem(false);
		}
		else if (code.StartsWith("Pet-") && GameCore.core.profile.equippedPets.Count >= 1)
		{
			TitleScreenController.title.CannotEquipItem(true);
		}
		else
		{
			TitleScreenController.title.EquipUpgrade(code, true);
		}
	}

	public void ToggleExpansion()
	{
		isExpanded = !isExpanded;
		// With the defaults the row is 60 high when collapsed and 180 when expanded.
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, isExpanded ? expandedHeight : collapsedHeight);
		if (textDescription != null)
		{
			textDescription.gameObject.SetActive(isExpanded);
		}
		// AdjustItems collapses the other rows through here: they must not adjust again
		if (!adjusting)
		{
			adjusting = true;
			try
			{
				// finally clears the flag even if the layout pass throws, so later toggles still
				// lay out the list.
				TitleScreenController.title.AdjustItems(this);
			}
			finally
			{
				adjusting = false;
			}
		}
	}

	public void FlashBackgroundPurchase()
	{
		if (background != null && gameObject.activeInHierarchy)
		{
			StartCoroutine(FlashBackgroundPurchaseSub());
		}
	}

	private IEnumerator FlashBackgroundPurchaseSub()
	{
		Color original = background.color;
		// Fades from goldenrod back to the row's colour in 0.05 steps, 0.025 s apart, about half a
		// second. The original colour is then set exactly, because the loop stops short of t = 1.
		for (float t = 0; t < 1; t += 0.05f)
		{
			background.color = Color.Lerp(GameCore.colorGoldenrod, original, t);
			yield return new WaitForSeconds(0.025f);
		}
		background.color = original;
	}
}
