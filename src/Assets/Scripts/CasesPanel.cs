/*
 * Plays the case-opening sequence using only visibility switches, texts and animator triggers.
 * AnimateIn clears the reveal views and starts the animation, AnimateCaseIn brings up the large
 * case, OpenCase picks the case size and fires Explode, and ShowPet, ShowRing or ShowGold fill in
 * what came out. Sounds go through GameCore.core, which has to exist before a case animates or
 * opens.
 */
using UnityEngine;
using UnityEngine.UI;
using SuperPuckJamData;

// The end-of-run panel where the collected cases open one by one: a pet, a ring or gold.
public class CasesPanel : MonoBehaviour
{
	public GameObject caseLarge;
	public GameObject caseSmall;
	public Animator animator;
	public Text textCounter;
	public GameObject itemPanel;
	public Image itemImage;
	public Text itemTitle;
	public Text itemText;
	public GameObject goldPanel;
	public Text goldText;

	public void AnimateIn()
	{
		gameObject.SetActive(true);
		HideCaseItem();
		HideGold();
		animator.SetTrigger("Activate");
	}

	public void AnimateAway()
	{
		animator.SetTrigger("Stop");
		caseLarge.SetActive(false);
		caseSmall.SetActive(false);
		gameObject.SetActive(false);
	}

	public void Refresh(int casesLeft)
	{
		// Singular only for exactly one; zero reads "0 Cases Left".
		textCounter.text = casesLeft == 1 ? "1 Case Left" : casesLeft + " Cases Left";
	}

	public void AnimateCaseIn(bool last)
	{
		caseLarge.SetActive(true);
		caseSmall.SetActive(false);
		// The last case rests instead of flashing.
		animator.SetTrigger(last ? "Rest" : "Flash");
		GameCore.core.PlaySound("Woosh");
	}

	// a big case for pets, rings and big gold, a small one for small gold
	public void OpenCase(bool big)
	{
		caseLarge.SetActive(big);
		caseSmall.SetActive(!big);
		animator.SetTrigger("Explode");
		GameCore.core.PlaySound(big ? "OrchestraStab2" : "CoinSmall");
	}

	public void ShowPet(Pet pet)
	{
		ShowItem(pet.GetTitle(), pet.GetDescription(), pet.iconNumber);
	}

	public void ShowRing(Ring ring)
	{
		ShowItem(ring.GetTitle(), ring.GetDescription(), ring.iconNumber);
	}

	private void ShowItem(string title, string description, int icon)
	{
		itemPanel.SetActive(true);
		itemTitle.text = title;
		itemText.text = description;
		// The icon number indexes storeIcons directly, so it must fall within that list.
		itemImage.sprite = GameCore.core.storeIcons[icon];
	}

	public void ShowGold(float gold)
	{
		goldPanel.SetActive(true);
		// Uses default float formatting, so 250 shows as "+250 Gold".
		goldText.text = "+" + gold + " Gold";
	}

	public void HideGold()
	{
		goldPanel.SetActive(false);
		caseSmall.SetActive(false);
		caseLarge.SetActive(false);
	}

	public void HideCaseItem()
	{
		itemPanel.SetActive(false);
		// Leaves the small case alone; HideGold is the method that hides both.
		caseLarge.SetActive(false);
	}
}
