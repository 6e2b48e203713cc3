/*
 * Runs a complementary-colour quiz: each round shows a random garment in a random colour on the
 * left and resets a right-hand garment to its first child, and the player clicks one of the colour
 * shapes. Start registers the sounds and a click handler on every shape, builds the two
 * randomizers and shows the first round through DisplayClothes. A correct click recolours the
 * right garment and spawns stars; when they finish, OnEffectDone plays the "CLOTHE" tweens
 * backwards and calls DisplayClothes again after 1.5 seconds. A wrong click costs a life and greys
 * the shape, and clicks are accepted only while canClick is true.
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;
using System.Collections.Generic;

/// <summary>
/// Awake saves the starting world Y in def_Y, so hover and wrong-click handling can bring the shape
/// back down from the raised height y.
/// </summary>
public class ClickableColorShape : MonoBehaviour
{
	public int complementaryIndex;
	public float y;

	[ReadOnly]
	public float def_Y;

	public void Awake()
	{
		this.def_Y = this.transform.position.y;
	}
}

/// <summary>
/// Typed mouse event, so the handler receives the ClickableColorShape itself rather than a bare
/// GameObject.
/// </summary>
public class ClickableColorShapeEvent : GenericMouseEvent<ClickableColorShape>
{

}

public class ComplementaryClothesColorGame : MainGameScript {

	#region References

	[Header("References")]
	public LifeHUD lifeHud;
	public AudioClip goodFXClip;
	public AudioClip badFXClip;
	public ParticleSystemCleaner starsFX;
	public ObjectSequence[] clothes;
	public ClickableColorShape[] clickableColorShapes;

	#endregion
	#region Settings

	[Header("Settings")]
	public int toAsk;
	
	[ReadOnly]
	public int asked;

	#endregion

	private Randomizer clothesRandomnes;
	private Randomizer typeRandomnes;
	private ObjectSequence leftClothesSequence;
	private ObjectSequence rightClothesSequence;
	private SoundManager sManager;
	private bool canClick;
	private SoundClip goodFXSoundClip, badFXSoundClip;
	/// <summary>
	/// Shapes already penalised this round; it is rebuilt in each DisplayClothes, so repeated wrong
	/// clicks on one shape cost only one life.
	/// </summary>
	private List<GameObject> clickedShapes;
	
	public void Start()
	{
		SoundManager.reset();

		this.sManager = SoundManager.getInstance();
		
		this.goodFXSoundClip = this.sManager.addSound(goodFXClip, "SFX");
		this.badFXSoundClip = this.sManager.addSound(badFXClip, "SFX");

		foreach(ClickableColorShape target in this.clickableColorShapes)
			target.gameObject.AddComponent<ClickableColorShapeEvent>().MouseEvent += this.OnClickableShapeClick;

		MouseEventProccessor.Instance.captureMouseMouveEvents = true;

		this.clothesRandomnes = new Randomizer(this.clothes[ 0 ].children);
		// The range starts at 1 because child 0 is the state the right garment is reset to. It is
		// sized from clothes[0]'s current child at start and then used for every garment.
		this.typeRandomnes = new Randomizer(1 , this.clothes[0].CurrentChild.GetComponent<ObjectSequence>().children.Length - 1);

		this.DisplayClothes();
	}

	private void DisplayClothes ()
	{
		// The check runs before asked is incremented, so with toAsk 3 the rounds at asked 0, 1 and
		// 2 are played and the fourth call ends the game with a win.
		if(this.asked >= this.toAsk)
		{
			Debug.Log("END GAME GOOD!");
			this.die(ExitVal.Win);
			return;
		}

		this.clothes[0].setCurrentChildIndex(this.clothesRandomnes.getRandom());
		
		this.leftClothesSequence = this.clothes[0].CurrentChild.GetComponent<ObjectSequence>();
		
		this.leftClothesSequence.setCurrentChildIndex(this.typeRandomnes.getRandom());

		// The right garment's index comes from the same randomizer's getLastBlock, so it follows
		// the draw made for the left side just above.
		this.clothes[1].setCurrentChildIndex(this.clothesRandomnes.randomRule.getLastBlock());

		this.rightClothesSequence = clothes[1].CurrentChild.GetComponent<ObjectSequence>();
		
		this.rightClothesSequence.setCurrentChildIndex(0);

		this.clickedShapes = new List<GameObject>();

		// Replaying every "CLOTHE" tween from the start reopens clicking through OnComplete, so
		// canClick stays false from a correct answer until these tweens finish.
		List<Tween> tweens = DOTween.TweensById("CLOTHE");
		
		foreach(Tween t in tweens)
		{
			t.Rewind(true);
			t.PlayForward();

			t.OnComplete(delegate () {
				this.canClick = true;
			});
		}
		this.asked++;

		// Removing the grey effect here resets the shapes that were penalised in the last round.
		foreach (ClickableColorShape t in this.clickableColorShapes)
		{
			if(t.gameObject.GetComponent<_2dxFX_GrayScale>() != null)
				Destroy(t.gameObject.GetComponent<_2dxFX_GrayScale>());
		}
	}

	private void OnClickableShapeClick(ClickableColorShape target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && this.canClick)
		{
			if (gameIsDead)
				return;
			
			// The +1 lines up the shape array with the colour children, which start at sibling
			// index 1 after the reset child 0; for example, the shape at array index 2 matches
			// sibling index 3.
			int selectedIndex = System.Array.IndexOf(this.clickableColorShapes , target) + 1;
			
			int complementaryIndex = -1;

			switch (this.leftClothesSequence.CurrentChild.name)
			{
				case "red" : 
					complementaryIndex = this.leftClothesSequence.children.Where(temp => temp.name == "green").FirstOrDefault().transform.GetSiblingIndex();
					break;
				case "orange" : 
					complementaryIndex = this.leftClothesSequence.children.Where(temp => temp.name == "blue").FirstOrDefault().transform.GetSiblingIndex();
					break;
				case "yellow" : 
					complementaryIndex = this.leftClothesSequence.children.Where(temp => temp.name == "violet").FirstOrDefault().transform.GetSiblingIndex();
					break;
				case "green" : 
					complementaryIndex = this.leftClothesSequence.children.Where(temp => temp.name == "red").FirstOrDefault().transform.GetSiblingIndex();
					break;
				case "blue" : 
					complementaryIndex = this.leftClothesSequence.children.Where(temp => temp.name == "orange").FirstOrDefault().transform.GetSiblingIndex();
					break;
				case "violet" : 
					complementaryIndex = this.leftClothesSequence.children.Where(temp => temp.name == "yellow").FirstOrDefault().transform.GetSiblingIndex();
					break;
				// An unknown colour name leaves complementaryIndex at -1, and selectedIndex is at
				// least 0, so every click then counts as wrong.
				default: 

					break;
			}

			if (selectedIndex == complementaryIndex)
			{
				this.canClick = false;

				this.rightClothesSequence.setCurrentChildIndex(complementaryIndex);

				this.goodFXSoundClip.Play();

				GameObject.Instantiate(this.starsFX, this.rightClothesSequence.transform.position, this.transform.rotation).ParticleSystemDone += this.OnEffectDone;
			}
			else
			{
				// Returning here, before the life check, means a shape that is already grey costs
				// nothing.
				if(this.clickedShapes.Contains(target.gameObject))
					return;

				if (this.lifeHud != null && this.lifeHud.decreaseLifes() <= 0)
				{
					Debug.Log("END GAME BAD!");
					this.die(ExitVal.Lose);
					return;
				}
				else
					this.badFXSoundClip.Play();

				this.clickedShapes.Add(target.gameObject);

				target.gameObject.AddComponent<_2dxFX_GrayScale>();

				// Killing the hover tween, snapping to def_Y and raising the sort order back leaves a
				// greyed shape at rest, because the enter and exit handlers ignore greyed shapes.
				target.transform.DOKill();
				target.transform.DOMoveY(target.def_Y , 0);
				target.GetComponent<SpriteRenderer>().sortingOrder++;
			}
		}
		
		// Hover raises the shape and lowers its sorting order by one, and EXIT undoes both;
		// skipping grey shapes keeps the two changes paired.
		if (type == MouseEventType.ENTER)
		{
			if(target.GetComponent<_2dxFX_GrayScale>() != null)
				return;

			target.transform.DOKill();
			target.transform.DOMoveY(target.y , 0.25f);
			
			SpriteRenderer sp = target.GetComponent<SpriteRenderer>();
			
			sp.sortingOrder = sp.sortingOrder - 1;
		}
		
		if (type == MouseEventType.EXIT)
		{
			if(target.GetComponent<_2dxFX_GrayScale>() != null)
				return;
			
			target.transform.DOKill();
			target.transform.DOMoveY(target.def_Y , 0.25f);
			
			SpriteRenderer sp = target.GetComponent<SpriteRenderer>();
			
			sp.sortingOrder = sp.sortingOrder + 1;
		}
	}

	/// <summary>
	/// Playing the "CLOTHE" tweens backwards hides the garments, and the 1.5-second Invoke gives
	/// them time to leave before the next round rewinds them.
	/// </summary>
	private void OnEffectDone(ParticleSystemEvent target)
	{
		List<Tween> tweens = DOTween.TweensById("CLOTHE");

		foreach(Tween t in tweens)
		{
			t.PlayBackwards();
		}

		this.Invoke("DisplayClothes" , 1.5f);
	}
}
