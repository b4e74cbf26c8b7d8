/*
 * Runs a one-time scripted tutorial as a single coroutine started by StartTutorial. Each stage
 * sets the on-screen text and places the finger animation and arrows. It then waits until a
 * counter in game.core.statistics, or game.tutorialTrigger, changes, spawning enemies or bottles
 * meanwhile so the player can act. Stages run in a fixed order: firing, killing, special attack,
 * stick swing, charged shot and arrow swipe. At the end it resets score, gold, distance, rage and
 * statistics, marks the tutorial hidden in the saved profile, registers goal events, calls ReadyGo
 * and destroys its own object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
	public GameObject finger;
	public Animator fingerAnimator;
	public Transform fingerAnimatorTransform;
	public SpriteRenderer press;
	public SpriteRenderer dot;
	public Transform dotTransform;
	public Text tutorialText;
	public float tutorialSpeed;
	public GameObject arrowA;
	public GameObject arrowB;
	
	/// <summary>
	/// The coroutine runs on this component, so it lives only as long as this object does.
	/// </summary>
	public void StartTutorial(GameController game, PlayerController player) {
		StartCoroutine(TutorialSub(game, player));
	}
	public IEnumerator TutorialSub(GameController game, PlayerController player) {
		game.gameMode = GameMode.Tutorial;
		game.gameModeTimer = 1000000;
		tutorialText.gameObject.SetActive(true);
		tutorialSpeed = 1;
		tutorialText.text = "Welcome to Super Puck Jam!";
		yield return new WaitForSeconds(2.25f * 1);	
		tutorialText.text = "Pull back and release to fire pucks!";
		game.attackEnabled = true;
		fingerAnimatorTransform.position = player.myTransform.position;
		fingerAnimator.SetTrigger("ThrowPuck");
		// Polls once per frame with no timeout, so the tutorial stays on this step until the first
		// puck is counted.
		while (game.core.statistics.pucksThrown == 0) {
			yield return 0;
		}
		tutorialText.text = string.Empty;
		fingerAnimator.SetTrigger("Stop");
		yield return new WaitForSeconds(1);
		player.tutorialMode = true;
		tutorialText.text = "Hit enemies with pucks before they hit you!";
		
		while(game.core.statistics.enemiesKilled == 0) {
			// About one spawn in five is a slasher and the rest are punchers. A new enemy comes
			// every 3.5 seconds until one is killed, so several can build up.
			if (Random.Range(0.0f,1.0f) < 0.2f) {
				game.InstantiateSlasher();
			} else {
				game.InstantiatePuncher();
			}
			fingerAnimator.SetTrigger("ThrowPuckFast");
			yield return new WaitForSeconds(3.5f);
		}
		fingerAnimator.SetTrigger("Stop");
		// Life is refilled after the combat stages so damage taken while learning doesn't carry
		// into the next stage.
		player.life = player.maxLife;
		tutorialText.text = string.Empty;
		yield return new WaitForSeconds(1);
		tutorialText.text = "Hit enemies and build rage to use special attacks!";
		
		arrowB.transform.position = DisplayController.display.rageBar.transform.position + new Vector3(3, -0.7f, 0);
		arrowA.transform.position = game.specialButtons[0].transform.position + new Vector3(-1.6f, 0.6f, 0);
		arrowA.SetActive(true);
		arrowB.SetActive(true);
		fingerAnimatorTransform.position = game.specialButtons[0].transform.position + new Vector3(-1.1f, -0.8f, 0);

		fingerAnimator.SetTrigger("SpecialAttack");
		// The four special-attack counters are summed, so using any one special ends the loop.
		// FillRage runs on each pass so rage stays available.
		while (game.core.statistics.specialPuckStorm + game.core.statistics.specialCheck + game.core.statistics.specialEnforcer + game.core.statistics.specialHowitzer == 0) {
			game.FillRage();
			if (Random.Range(0.0f,1.0f) < 0.2f) {
				game.InstantiateSlasher();
			} else {
				game.InstantiatePuncher();
			}
			yield return new WaitForSeconds(3.5f);
		}
		fingerAnimator.SetTrigger("Stop");
		
		player.life = player.maxLife;
		arrowA.SetActive(false);
		arrowB.SetActive(false);
		tutorialText.text = string.Empty;
		yield return new WaitForSeconds(1);
		
		arrowB.transform.position = DisplayController.display.stickBar.transform.position + new Vector3(1.5f, -0.65f, 0);
		arrowB.SetActive(true);
		tutorialText.text = "When the stick meter is full, tap for quick protection!";
		// The counter is cleared so that only a swing made during this stage passes it.
		// chargedShots is reset the same way below.
		game.core.statistics.stickSwung = 0;
		fingerAnimatorTransform.position = player.myTransform.position + new Vector3(-0.9f, -0.2f, 0);
		
		fingerAnimator.SetTrigger("SpecialAttack");
		while (game.core.statistics.stickSwung == 0) {
			game.ThrowBottle(0.125f);
			yield return new WaitForSeconds(1);
		}
		arrowA.SetActive(false);
		arrowB.SetActive(false);
		fingerAnimator.SetTrigger("Stop");
		
		tutorialText.text = string.Empty;
		yield return new WaitForSeconds(1);
		tutorialText.text = "Charge your shot for 3 seconds for double damage!";
		game.core.statistics.chargedShots = 0;
		fingerAnimatorTransform.position = player.myTransform.position;
		fingerAnimator.SetTrigger("ThrowPuckSlow");
		while (game.core.statistics.chargedShots == 0) {
			yield return 0;
		}
		fingerAnimatorTransform.position = game.choiceArrows.transform.position + new Vector3(0.5f, -0.2f, 0);
		fingerAnimator.SetTrigger("Swipe");
		tutorialText.text = string.Empty;
		yield return new WaitForSeconds(1);
		tutorialText.text = "Swipe active arrows on the right\nwhen they appear to avoid obstacles.";
		// The flag is cleared before the wait so an earlier true value can't skip the swipe stage.
		game.tutorialTrigger = false;
		game.choiceArrows.SetActive(true);
		
		while (game.tutorialTrigger == false) {
			yield return 0;
		}
		fingerAnimator.SetTrigger("Stop");
		tutorialText.text = string.Empty;
		
		(Instantiate(game.items[1], game.offscreen, Quaternion.Euler(0, 0, Random.Range(0,360))) as GameObject).GetComponent<Item>().rigidBody2D.AddForce(GameCore.RandomVector2(-18, -5, 5, 28), ForceMode2D.Impulse);
		game.score = 0;
		game.gold = 0;
		game.distance = 0;
		player.rage = 0;
		player.tutorialMode = false;
		// A fresh statistics object keeps tutorial actions out of the real run's counts. Goal
		// events are registered only after this reset.
		game.core.statistics = new SuperPuckJamData.Statistics();
		
		GameCore.core.profile.hideTutorial = true;
		ProfileLoader.Save(GameCore.core.profile);
		
		ProgressManager.RegisterGoalEvents();
		GoalManager.RegisterGoalEvents();
		
		// tutorialSpeed was set to 1 earlier, so this waits 3.5 seconds before play starts.
		yield return new WaitForSeconds(3.5f * tutorialSpeed);
		game.ReadyGo();
		// Destroying this object also stops the coroutine running on it.
		Destroy(gameObject);
	}
}
