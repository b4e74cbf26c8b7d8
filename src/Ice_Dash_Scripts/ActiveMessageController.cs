using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using SuperPuckJamData;

/// <summary>
///   To display a message to the player at home menu.
/// </summary>
public class ActiveMessageController : MonoBehaviour
{
	public RectTransform myTransform;

	[HideInInspector]
	public ActiveMessage activeMessage;
	public Text title;
	public Text message;
	public Image background;
	public Button buttonMain;
	public Button buttonDismiss;
	public GoalPanel goalPanel;

	private void Start()
	{
		buttonDismiss.onClick.AddListener(() => Dismiss());
		buttonMain.onClick.AddListener(() => Click());
	}

	/// <summary>
	///   Initialize the window with contents of passed active message.
	/// </summary>
	public void Initialize(ActiveMessage activeMessage)
	{
		this.activeMessage = activeMessage;

		title.text = activeMessage.title;
		// Each ".|" pair, period included, becomes a line break, so "Done.|Next" shows as "Done"
		// and "Next" on two lines.
		message.text = activeMessage.message.Replace(".|", "\n");

		// The main button is always active and also dismisses, so a non-cancelable message can
		// still be closed by clicking it.
		buttonDismiss.gameObject.SetActive(activeMessage.cancelable);

		if(!string.IsNullOrEmpty(activeMessage.imageUrl))
		{
			// Display new image
			StartCoroutine(LoadImage(activeMessage.imageUrl, activeMessage.preserveAspect));
		}
		else
		{
			StartCoroutine(Display());
		}
	}

	/// <summary>
	///   Loads in a new image, given a URL.
	/// </summary>
	private IEnumerator LoadImage(string url, bool preserveAspect = true)
	{	
		WWW www = new WWW(url);
		yield return www;

		// If the download fails, the background keeps its current sprite, but the window still
		// opens.
		if(string.IsNullOrEmpty(www.error))
		{
			background.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			background.type = Image.Type.Simple;
			background.color = Color.white;
			background.preserveAspect = preserveAspect;
		}

		StartCoroutine(Display());
	}

	private void Update()
	{

	}

	/// <summary>
	///   User has chosen to dismiss the message.
	/// </summary>
	public void Dismiss()
	{
		StartCoroutine(DismissSub());
	}

	/// <summary>
	///   User has clicked the main area.
	/// </summary>
	public void Click()
	{
		if(!string.IsNullOrEmpty(activeMessage.linkUrl))
		{
			// Launch link
			Application.OpenURL(activeMessage.linkUrl);
		}

		Dismiss();
	}

	/// <summary>
	///   Animate closing window.
	/// </summary>
	private IEnumerator DismissSub()
	{
		// Shrinks at 9 per second, so closing takes about 0.11 s. The object is destroyed only
		// after the scale drops below 0.
		float counter = 1f;

		while(counter >= 0)
		{
			myTransform.localScale = new Vector3(counter, counter, 1);
			yield return 0;
			counter -= 9f * Time.deltaTime;
		}

		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	/// <summary>
	///   Animate opening window.
	/// </summary>
	private IEnumerator Display()
	{
		gameObject.SetActive(true);

		// Prevents iPhoneX screen cutouts from interfering with the messages display.
		myTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, -10, myTransform.parent.GetComponent<RectTransform>().rect.height);
		myTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, myTransform.parent.GetComponent<RectTransform>().rect.width);

		if(activeMessage.actionType == "weekly")
		{
			goalPanel.gameObject.SetActive(true);
			goalPanel.SetWeeklyMode();

			RectTransform rect = goalPanel.GetComponent<RectTransform>();
			// The goal panel scale follows the window's aspect ratio with a floor of 0.9. For
			// example, 2100x1135 gives 2000/1000*0.61 = 1.22, while 1100x1135 gives 0.61, which is
			// raised to 0.9.
			float scale = ((myTransform.rect.width - 100f) / (myTransform.rect.height - 135f)) * 0.61f;

			if(scale < 0.9f)
			{
				scale = 0.9f;
			}

			rect.localScale = new Vector3(scale, scale, 1f);
		}

		// Grows to 1.15 at 5 per second (about 0.23 s), then settles back at 2.75 per second
		// (about 0.05 s). The scale is then snapped to exactly 1, because the last frame step can
		// undershoot.
		for(float counter = 0; counter <= 1.15; counter += 5f * Time.deltaTime)
		{
			myTransform.localScale = new Vector3(counter, counter, 1);
			yield return 0;
		}

		for(float counter = 1.15f; counter >= 1f; counter -= 2.75f * Time.deltaTime)
		{
			myTransform.localScale = new Vector3(counter, counter, 1);
			yield return 0;
		}

		myTransform.localScale = new Vector3(1, 1, 1);

		// Gold and sounds are applied only after the opening animation finishes.
		if(activeMessage.addGold != 0)
		{
			GameCore.core.AdjustCoins(activeMessage.addGold);
		}

		if(!string.IsNullOrEmpty(activeMessage.audio))
		{
			// audio is a semicolon-separated list of sound names, each played in turn on the same
			// frame.
			foreach(string inAudio in activeMessage.audio.Split(new [] { ';' }))
			{
				GameCore.core.PlaySound(inAudio);
			}
		}
	}
}
