/*
 * Displays one statistics row. Start copies the title and value strings into their texts and
 * records the title's starting color. While isNewHigh is set, FixedUpdate shows the best label and
 * pulses both texts between that color and magenta.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsItem : MonoBehaviour
{
	public RectTransform rect;
	public Text textTitle;
	public Text textValue;
	public Text textBest;
	public Image itemImage;
	public Image coinImage;
	public Image border;
	public Image background;
	public string value;
	public string title;
	public bool isNewHigh;
	private float shopCount;
	private Color shopColor;
	private float shopPolarity = 1f;	
	
	void Start ()
	{
		shopColor = textTitle.color;
		
		textTitle.text = title;
		textValue.text = value;
	}
	
	void FixedUpdate ()
	{
		if (isNewHigh == true)
		{
			textBest.enabled = true;
			
			// Inside FixedUpdate, Time.deltaTime is the fixed step; at 0.02 each step adds 0.03,
			// so one sweep takes about 33 steps.
			shopCount += 0.025f * shopPolarity * 60 * Time.deltaTime;
			
			if (shopCount <= 0)
			{
				shopPolarity = 1;
			}
			else if (shopCount >= 1)
			{
				shopPolarity = -1;
			}
			
			textTitle.color = Color.Lerp(shopColor, Color.magenta, shopCount);
			textValue.color = Color.Lerp(shopColor, Color.magenta, shopCount);
		}
	}
}
