/*
 * Scrolls four parallax rows of background sprites (ice, boards, near crowd, far crowd) to the
 * left each frame, at rates scaled by GameController.game.speed. When a row has moved one sprite
 * spacing, its leftmost sprite is recycled to the end of the row. curveAmount bends every row
 * vertically to suggest a turn; it is raised and lowered by the TurnCornerSub coroutine.
 * StartCloudMode tints the scene once and starts two cloud sprites, which Update swaps whenever
 * one passes cloudEndX. Start must run first: it sets the static background reference and caches
 * the renderers and transforms of at least five board children and three children in each other
 * row.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///   Wraps and moves the sprite cycle for the game background.
/// </summary>
public class BackgroundController : MonoBehaviour
{
	public GameObject spriteBoard;
	public GameObject spriteIce;
	public GameObject spriteCrowd;
	public GameObject spriteCrowdFar;
	public Transform[] clouds;
	public SpriteRenderer[] cloudRenderers;
	public SpriteRenderer atmosphereLight;
	public SpriteRenderer atmosphere;
	public Color32 baseCrowdColor = new Color32(255, 255, 255, 255);
	public Color32 baseIceColor = new Color32(255,255,255,255);
	public Color32 baseBoardColor = new Color32(255, 255, 255, 255);
	public Color32 baseLightColor = new Color32(255, 255, 255, 255);
	public Color32 baseAtmosphereColor = new Color32 (255, 255, 255, 255);
	/// <summary>
	/// The base colors are the tints that StartCloudMode fades toward. Only baseCloudColor is read
	/// again later, as the faded-in cloud color with alpha 65.
	/// </summary>
	public Color32 baseCloudColor = new Color32 (255, 255, 255, 65);

	/// <summary>
	/// Each Set*Color method records the most recently applied color here; nothing in this class
	/// reads these fields back.
	/// </summary>
	public Color32 targetCrowdColor = new Color32(255, 255, 255, 255);
	public Color32 targetIceColor = new Color32(255,255,255,255);
	public Color32 targetBoardColor = new Color32(255, 255, 255, 255);
	public Color32 targetLightColor = new Color32(255, 255, 255, 255);
	public Color32 targetAtmosphereColor = new Color32 (255, 255, 255, 255);
	public Color32 targetCloudColor = new Color32 (255, 255, 255, 65);

	/// <summary>
	/// Move rotates these arrays, so index 0 is always the leftmost slot of its row; each transform
	/// array stays parallel to its renderer array.
	/// </summary>
	private SpriteRenderer[] boards;
	private SpriteRenderer[] ice;
	private SpriteRenderer[] crowd;
	private SpriteRenderer[] crowdFar;
	private Transform[] boardsTransform;
	private Transform[] iceTransform;
	private Transform[] crowdTransform;
	private Transform[] crowdFarTransform;


	private float movementFactor;
	private float movementFactorFixed;
	/// <summary>
	/// Vertical bend applied to every row in Update; zero leaves the rows flat.
	/// </summary>
	public float curveAmount;

	/// <summary>
	/// Horizontal distance between neighbouring sprites in a row, and also how far a row scrolls
	/// before it recycles.
	/// </summary>
	private const float spaceBoard = 6.23f;
	private const float spaceCrowd = 9.15f;
	private const float spaceCrowdFar = 9f;
	private const float spaceIce = 15.2f;
	private Vector3 originBoard;
	private Vector3 originCrowd;
	private Vector3 originCrowdFar;
	private Vector3 originIce;
	/// <summary>
	/// X position of slot 0 in each row, which runs from origin.x down to origin.x minus the
	/// spacing and then resets.
	/// </summary>
	private float positionBoard;
	private float positionCrowd;
	private float positionCrowdFar;
	private float positionIce;

	/// <summary>
	/// Static handle set in Start, so other code can reach this instance.
	/// </summary>
	public static BackgroundController background;

	private float cloudStartX = 51.0f;
	private float cloudEndX = -35.0f;
	/// <summary>
	/// -1 means clouds are off; otherwise it is the index (0 or 1) of the cloud currently crossing.
	/// </summary>
	public int cloudMode = -1;

	private void Start()
	{
		background = this;

		// Each row's origin is the position of the first child found, and later slots are laid out
		// from it at the spacing, so child order decides the starting left-to-right order.
		crowd = spriteCrowd.GetComponentsInChildren<SpriteRenderer>();
		crowdFar = spriteCrowdFar.GetComponentsInChildren<SpriteRenderer>();
		boards = spriteBoard.GetComponentsInChildren<SpriteRenderer>();
		ice = spriteIce.GetComponentsInChildren<SpriteRenderer>();

		boardsTransform = new Transform[boards.Length];
		iceTransform = new Transform[ice.Length];
		crowdTransform = new Transform[crowd.Length];
		crowdFarTransform = new Transform[crowdFar.Length];

		// Counts are fixed at 5 boards and 3 of each other row, and every later loop uses these
		// same counts.
		for(int counter = 0; counter < 5; counter++)
		{
			boardsTransform[counter] = boards[counter].transform;
		}

		for(int counter = 0; counter < 3; counter++)
		{
			iceTransform[counter] = ice[counter].transform;
			crowdTransform[counter] = crowd[counter].transform;
			crowdFarTransform[counter] = crowdFar[counter].transform;
		}

		originBoard = boardsTransform[0].position;
		originCrowd = crowdTransform[0].position;
		originCrowdFar = crowdFarTransform[0].position;
		originIce = iceTransform[0].position;

		positionBoard = originBoard.x;
		positionCrowd = originCrowd.x;
		positionCrowdFar = originCrowdFar.x;
		positionIce = originIce.x;
	}

	private void Update()
	{
		movementFactor = GameController.game.speed * Time.deltaTime;

		// Different multipliers give parallax. Example: speed 1 and deltaTime 0.02 give a
		// movementFactor of 0.02, so ice moves 0.2 per frame and recycles after about 76 frames
		// (15.2 / 0.2).
		positionIce += -10f * movementFactor;
		positionBoard += -2.5f * movementFactor;
		positionCrowd += -2.25f * movementFactor;
		positionCrowdFar += -1.75f * movementFactor;

		// After a full spacing, Move makes slot 1's sprite the new slot 0. Resetting the position
		// to origin puts that sprite exactly where it already was, so nothing jumps.
		if(positionIce <= originIce.x - spaceIce)
		{
			Move(ice, iceTransform, spaceIce, true);
			positionIce = originIce.x;
		}

		if(positionBoard <= originBoard.x - spaceBoard)
		{
			// Boards pass false, so their sorting orders are never changed.
			Move(boards, boardsTransform, spaceBoard, false);
			positionBoard = originBoard.x;
		}

		if(positionCrowd <= originCrowd.x - spaceCrowd)
		{
			Move(crowd, crowdTransform, spaceCrowd, true);
			positionCrowd = originCrowd.x;
		}

		if(positionCrowdFar <= originCrowdFar.x - spaceCrowdFar)
		{
			Move(crowdFar, crowdFarTransform, spaceCrowdFar, true);
			positionCrowdFar = originCrowdFar.x;
		}

		for(int counter = 0; counter < 3; counter++)
		{
			// The offset grows with slot index plus the scroll fraction, which runs from 0 to -1,
			// so the bend grows smoothly across the screen and stays continuous when the row
			// recycles. Example: curveAmount 10, slot 2, fraction -0.5 gives y = origin.y - 0.05.
			iceTransform[counter].position = new Vector3(positionIce + spaceIce * counter, originIce.y + 0.002f * -curveAmount * ((counter + 1) + ((positionIce - originIce.x) / spaceIce)), 0f);
		}

		for(int counter = 0; counter < 5; counter++)
		{
			boardsTransform[counter].position = new Vector3(positionBoard + spaceBoard * counter, originBoard.y + 0.003f * -curveAmount * ((counter + 1) + ((positionBoard - originBoard.x)/ spaceBoard)), 0f);
		}

		for(int counter = 0; counter < 3; counter++)
		{
			crowdTransform[counter].position = new Vector3(positionCrowd + spaceCrowd * counter, originCrowd.y + 0.002f * -curveAmount * ((counter + 1) + ((positionCrowd - originCrowd.x) / spaceCrowd)), 0f);	
		}

		for(int counter = 0; counter < 3; counter++)
		{
			crowdFarTransform[counter].position = new Vector3(positionCrowdFar + spaceCrowdFar * counter, originCrowdFar.y + 0.001f * -curveAmount * ((counter + 1) + ((positionCrowdFar - originCrowdFar.x) / spaceCrowdFar)), 0f);	
		}

		// When the active cloud's x drops below cloudEndX, it fades out (and is disabled once
		// alpha reaches 0). The other cloud is then enabled, moved to cloudStartX and faded in.
		if (cloudMode > -1) {
			if (clouds [cloudMode].position.x < cloudEndX) {
				StartCoroutine(TransitionCloudColor (baseCloudColor, new Color32 (255, 255, 255, 0), 4f, cloudMode));
		
				if (cloudMode == 0) {
					cloudMode = 1;
				} else {
					cloudMode = 0;
				}

				clouds[cloudMode].gameObject.SetActive (true);
				clouds[cloudMode].position = new Vector3 (cloudStartX, clouds[cloudMode].position.y, clouds[cloudMode].position.z);
				StartCoroutine(TransitionCloudColor (new Color32 (255, 255, 255, 0), baseCloudColor, 4f, cloudMode));
			}
		}
	}

	public void StartCloudMode()
	{
		// Runs only while clouds are off, so repeated calls do nothing. It fades every layer from
		// white to the new base tints over 4 seconds and starts with cloud 0.
		if (cloudMode == -1) {

			Color32 crowdColor = new Color32 (255, 255, 255, 255);
			Color32 iceColor = new Color32 (255, 255, 255, 255);
			Color32 boardsColor = new Color32 (255, 255, 255, 255);
			Color32 lightColor = new Color32 (255, 255, 255, 255);
			Color32 atmColor = new Color32 (255, 255, 255, 255);

			baseCrowdColor = new Color32 (0xAA, 0xAA, 0xC8, 255);
			baseIceColor = new Color32 (0xE6, 0xE6, 0xFF, 255);
			baseBoardColor = new Color32 (0xCD, 0xCD, 0xEB, 255);
			baseLightColor = new Color32 (0xE1, 0xE1, 0xFF, 170);
			baseAtmosphereColor = new Color32 (0xE1, 0xE1, 0xFF, 170);

			StartCoroutine(TransitionLightColor (lightColor, baseLightColor, 4f));
			StartCoroutine(TransitionAtmosphereColor (atmColor, baseAtmosphereColor, 4f));
			StartCoroutine(TransitionBoardColor (boardsColor, baseBoardColor, 4f));
			StartCoroutine(TransitionCrowdColor (crowdColor, baseCrowdColor, 4f));
			StartCoroutine(TransitionIceColor (iceColor, baseIceColor, 4f));

			cloudMode = 0;

			clouds[cloudMode].gameObject.SetActive (true);
			clouds[cloudMode].position = new Vector3 (cloudStartX, clouds[cloudMode].position.y, clouds[cloudMode].position.z);
			StartCoroutine(TransitionCloudColor (new Color32 (255, 255, 255, 0), baseCloudColor, 4f, cloudMode));
		}
	}

	/// <summary>
	///   Moves a row of sprites, re-showing them offscreen.
	/// </summary>
	private void Move(SpriteRenderer[] Row, Transform[] RowTransform, float Spacing, bool AdjustSort)
	{
		// Rotates the row left by one: [A,B,C] becomes [B,C,A].
		SpriteRenderer tmpSprite = Row[0];
		Transform tmpTransform = RowTransform[0];
		int rowLength = Row.Length;
		for(int counter = 0; counter < rowLength - 1; counter++)
		{
			Row[counter] = Row[counter + 1];
			RowTransform[counter] = RowTransform[counter + 1];
			// If sorting orders fall by one from left to right (A=2, B=1, C=0), the increments
			// plus the decrement below give B=2, C=1, A=0. The same set of orders is kept, with
			// the leftmost sprite still drawn on top.
			if(AdjustSort)
			{
				Row[counter].sortingOrder++;
			}
		}
		
		Row[rowLength - 1] = tmpSprite;
		RowTransform[rowLength - 1]= tmpTransform;
		
		if(AdjustSort)
		{
			tmpSprite.sortingOrder-= (rowLength - 1);
		}
	}

	/// <summary>
	///   Starts a corner in this direction.
	/// </summary>
	public void TurnCorner(float Direction)
	{
		StartCoroutine(TurnCornerSub(Direction));
	}

	/// <summary>
	///   Scales the start or end of a corner.
	/// </summary>
	private IEnumerator TurnCornerSub(float Direction)
	{
		// The bend starts 0.8 seconds after the call. Direction's sign chooses which way the rows
		// bend.
		yield return new WaitForSeconds(0.8f);
		float counter = 1f;
		
		// counter climbs at 18 per second, from 1 to 4 (about 0.17 s) with a growth proportional
		// to counter squared, then from 4 to 13 (0.5 s) with a growth of 5/counter. The bend is
		// held for 0.45 s and then unwound by the mirror-image loops.
		while(counter <= 4f)
		{
			curveAmount += counter * 0.143f * counter * Direction * (Time.deltaTime * 90f);
			yield return 0;

			counter += (Time.deltaTime * 18f);
		}
		
		while(counter <= 13f)
		{
			curveAmount += 5f / counter * Direction * (Time.deltaTime * 90f);
			yield return 0;
			
			counter += (Time.deltaTime * 18f);
		}
		
		yield return new WaitForSeconds(0.45f);
		
		while(counter >= 4f)
		{
			curveAmount -= 5f / counter * Direction * (Time.deltaTime * 90f);
			yield return 0;
			
			counter -= (Time.deltaTime * 18f);
		}
		
		while(counter >= 1)
		{
			curveAmount -= counter * 0.143f * counter * Direction * (Time.deltaTime * 90f);
			yield return 0;
			
			counter -= (Time.deltaTime * 18f);
		}
		
		// Frame-time differences keep the decreases from exactly cancelling the increases, so the
		// value is forced back to flat.
		curveAmount = 0f;
	}

	/// <summary>
	///   Various set-color routines
	/// </summary>
	public void SetLightColor(Color32 color)
	{
		targetLightColor = color;
		atmosphereLight.color = color;
	}

	public void SetCloudColor(Color32 color, int cloudNum)
	{
		targetCloudColor = color;
		cloudRenderers[cloudNum].color = color;
	}

	public void SetAtmosphereColor(Color32 color)
	{
		targetAtmosphereColor = color;
		atmosphere.color = color;
	}

	/// <summary>
	/// One crowd color is applied to both the near and the far crowd rows.
	/// </summary>
	public void SetCrowdColor(Color32 color)
	{
		targetCrowdColor = color;
		for (int i = 0; i < 3; i++) {
			crowd[i].color = color;
		}
		for (int i = 0; i < 3; i++) {
			crowdFar[i].color = color;
		}
	}

	public void SetBoardColor(Color32 color)
	{
		targetBoardColor = color;
		for (int i = 0; i < 5; i++) {
			boards[i].color = color;
		}
	}

	public void SetIceColor(Color32 color)
	{
		targetIceColor = color;
		for (int i = 0; i < 3; i++) {
			ice[i].color = color;
		}
	}

	/// <summary>
	///   Transitions the crowd a new color over time.
	/// </summary>
	public IEnumerator TransitionCrowdColor(Color32 start, Color32 end, float time)
	{
		// percent advances by deltaTime / time each frame. The do-while gives at least one frame
		// even for a tiny time, and the loop ends on the first frame past 1, where Color32.Lerp
		// clamps to the end color. Example: time 4 at 60 frames per second takes about 240 frames.
		float delta = (1 / time);
		float percent = 0;

		do
		{
			percent += (delta * Time.deltaTime);
			SetCrowdColor(Color32.Lerp(start, end, percent));
			yield return 1;
		}
		while(percent <= 1);
	}

	/// <summary>
	///   Transitions the boards a new color over time.
	/// </summary>
	public IEnumerator TransitionBoardColor(Color32 start, Color32 end, float time)
	{
		float delta = (1 / time);
		float percent = 0;

		do
		{
			percent += (delta * Time.deltaTime);
			SetBoardColor(Color32.Lerp(start, end, percent));
			yield return 1;
		}
		while(percent <= 1);
	}

	/// <summary>
	///   Transitions the ice a new color over time.
	/// </summary>
	public IEnumerator TransitionIceColor(Color32 start, Color32 end, float time)
	{
		float delta = (1 / time);
		float percent = 0;

		do
		{
			percent += (delta * Time.deltaTime);
			SetIceColor(Color32.Lerp(start, end, percent));
			yield return 1;
		}
		while(percent <= 1);
	}

	/// <summary>
	///   Transitions the light a new color over time.
	/// </summary>
	public IEnumerator TransitionLightColor(Color32 start, Color32 end, float time)
	{
		float delta = (1 / time);
		float percent = 0;

		do
		{
			percent += (delta * Time.deltaTime);
			SetLightColor(Color32.Lerp(start, end, percent));
			yield return 1;
		}
		while(percent <= 1);
	}

	/// <summary>
	///   Transitions the atmosphere a new color over time.
	/// </summary>
	public IEnumerator TransitionAtmosphereColor(Color32 start, Color32 end, float time)
	{
		float delta = (1 / time);
		float percent = 0;

		do
		{
			percent += (delta * Time.deltaTime);
			SetAtmosphereColor(Color32.Lerp(start, end, percent));
			yield return 1;
		}
		while(percent <= 1);
	}

	public IEnumerator TransitionCloudColor(Color32 start, Color32 end, float time, int cloudNum)
	{
		float delta = (1 / time);
		float percent = 0;

		do
		{
			percent += (delta * Time.deltaTime);
			SetCloudColor (Color32.Lerp (start, end, percent), cloudNum);
			yield return 1;
		}
		while (percent <= 1);

		// A fade to zero alpha also disables the cloud, which is how Update retires the cloud that
		// has passed.
		if (end.a == 0) {
			clouds [cloudNum].gameObject.SetActive (false);
		}
	}
}
