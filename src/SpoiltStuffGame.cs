/*
 * Runs a word-choice quiz about a spoiled item: each round spawns a random child of stuffPrefab,
 * shuffles its three words (good, plural, normal) onto the buttons, and plays each word's voice
 * clip while that button's light blinks. Clicks open only when the spoken sequence ends. The good
 * word recolours, shrinks and fades the item and spawns stars, whose completion counts the round
 * and either spawns the next item or ends with a win. The plural word costs a life and shows the
 * item doubled, either as a clone or through a plural sprite for children 6 and 12. The normal
 * word costs a life and blinks that button's light, and setting test pins both the item and its
 * definition to testIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Common;
using DG.Tweening;
using EduUtils.Interface;

/// <summary>
/// Init rebuilds stuff in good, plural, normal order; the game finds the right answer by comparing
/// strings, not by position.
/// </summary>
[System.Serializable]
public class SpoiltWordsDefinitions
{
	public string[] stuff;
	public string goodStuff = string.Empty;
	public string pluralStuff = string.Empty;
	public string normalStuff = string.Empty;

	public void Init()
	{
		stuff = new string[]{goodStuff , pluralStuff , normalStuff};
	}
}

public class SpoiltStuffGame : MainGameScript {

	#region References

	[Header("REFERENCES")]
	public LifeHUD lifeHud;
	public Sprite shoesPluralSprite;
	public Sprite socksPluralSprite;
	public Sprite shoesNormalSprite;
	public Sprite socksNormalSprite;
	public ParticleSystemCleaner starsFX;
	public AudioClip goodFXClip;
	public AudioClip badFXClip;
	public AudioClip[] clips;
	public ObjectSequence stuffPrefab;
	public GameObject[] relistenButtons;
	public GameObject[] buttons;
	public GameObject[] buttonsLights;

	#endregion
	#region Settings

	[Header("SETTINGS")]
	public List<SpoiltWordsDefinitions> spoiltStuffDefinition;
	public int blinkCount = 3;
	public int toAsk;

	[ReadOnly]
	public int asked;
	
	#endregion
	private ObjectSequence spawnedStuff;
	private ObjectSequence clonedStuff;
	private Randomizer stufRandomnes;
	private bool canClick;
	private bool isBlinking;
	private SoundManager sManager;
	private SoundClip goodFXSoundClip, badFXSoundClip;
	/// <summary>
	/// The shuffled words of the current item; each position maps to the button, relisten button
	/// and light with the same array index.
	/// </summary>
	private string[] selectedStuff;
	public float blinkDelay;



	public int testIndex;
	public bool test;



	/// <summary>
	/// Buttons already penalised this round, recreated in SpawnStuff, so a wrong word costs at most
	/// one life per round.
	/// </summary>
	private List<GameObject> clickedButtons;
	public void Start()
	{
		SoundManager.reset();

		this.sManager = SoundManager.getInstance();
		this.sManager.addSounds(clips, "VOICE");

		this.goodFXSoundClip = this.sManager.addSound(goodFXClip, "SFX");
		this.badFXSoundClip = this.sManager.addSound(badFXClip, "SFX");

		this.stufRandomnes = new Randomizer(this.stuffPrefab.children);

		foreach(GameObject target in this.buttons)
			target.AddComponent<MouseEventSystem>().MouseEvent += this.OnButtonClick;

		foreach(GameObject target in this.relistenButtons)
			target.AddComponent<MouseEventSystem>().MouseEvent += this.OnRelistenButtonClick;

		this.SpawnStuff();
	}

	private void OnRelistenButtonClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && this.canClick)
		{
			this.sManager.CleanUp();
			this.sManager.StopAll();
			
			// The relisten button's array index picks the word at the same position, so it replays
			// what the matching answer button stands for.
			string stuf = this.selectedStuff[System.Array.IndexOf(this.relistenButtons , target)];
			
			if (!this.sManager.IsPlaying(this.sManager.getLayerByName("VOICE").getSoundByName(stuf)))
				this.sManager.Play(this.sManager.getLayerByName("VOICE").getSoundByName(stuf));
		}
	}

	private void OnButtonClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && this.canClick)
		{
			this.sManager.CleanUp();

			// The definition is indexed in parallel with stuffPrefab's children, using either
			// testIndex or the randomizer's last draw, as in SpawnStuff. If two words are equal
			// strings, this first branch wins.
			if (this.selectedStuff[System.Array.IndexOf(this.buttons, target)] == this.spoiltStuffDefinition[test? testIndex: stufRandomnes.randomRule.getLastBlock()].goodStuff)
			{
				this.canClick = false;
				this.goodFXSoundClip.Play();
				Debug.Log("Selected correct stuff!");
				
				// Children 12 and 6 have no clone; their sprite is swapped back to the normal
				// socks or shoes art when the answer is correct.
				if (this.spawnedStuff.CurrentChildIndex == 12)
				{
					this.spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().sprite = this.socksNormalSprite;
					
				}
				
				if (this.spawnedStuff.CurrentChildIndex == 6)
				{
					this.spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().sprite = this.shoesNormalSprite;
				}
				
				// A clone exists only after a plural pick, so the pair is collapsed back to one
				// item at x 0 before shrinking.
				if (this.clonedStuff != null)
				{
					target.AddComponent<_2dxFX_GrayScale>();
					
					GameObject.Destroy(this.clonedStuff.gameObject);
					
					this.spawnedStuff.transform.DOMoveX(0f , 0.5f).SetEase(Ease.OutExpo);
				}
				
				this.spawnedStuff.transform.DOScale(0.5f , 0.5f);

				// The 2.5-second delay keeps the item visible while the stars play; then the fade
				// runs for 0.75 seconds and the item is destroyed.
				this.spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0 , 0.75f).SetDelay(2.5f).OnComplete(delegate ()
					{
						Destroy(this.spawnedStuff.gameObject);	
					});
				
				// The stars' completion, not the fade, moves the game on to the next round or to
				// the win.
				GameObject.Instantiate(this.starsFX , Vector3.zero , Quaternion.identity).ParticleSystemDone += this.SpoiltStuffGame_ParticleSystemDone;
			}
			else if (this.selectedStuff[System.Array.IndexOf(this.buttons, target)] == this.spoiltStuffDefinition[test? testIndex: stufRandomnes.randomRule.getLastBlock()].pluralStuff)
			{
				Debug.Log("Selected plural stuff!");

				// The repeat guard comes before the life loss, so a plural button that is already
				// grey does nothing.
				if(clickedButtons.Contains(target))
					return;

				target.AddComponent<_2dxFX_GrayScale>();
				this.clickedButtons.Add(target);

				if (this.lifeHud != null && this.lifeHud.decreaseLifes() <= 0)
				{
					Debug.Log("END GAME BAD!");
					this.die(ExitVal.Lose);
					return;
				}else
					this.badFXSoundClip.Play();
				
				// Items other than 6 and 12 show plurality with a second copy at the same spot,
				// which is spread apart below.
				if(spawnedStuff.CurrentChildIndex != 6 && spawnedStuff.CurrentChildIndex != 12)
					this.clonedStuff = GameObject.Instantiate(this.spawnedStuff , this.spawnedStuff.transform.position , Quaternion.identity);

				if (this.spawnedStuff.CurrentChildIndex == 5 || this.spawnedStuff.CurrentChildIndex == 14)
				{
					this.clonedStuff.CurrentChild.GetComponent<SpriteRenderer>().flipX = true;
				}
				
				if (this.spawnedStuff.CurrentChildIndex == 12)
				{
					this.spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().sprite = this.socksPluralSprite;
				}
				
				if (this.spawnedStuff.CurrentChildIndex == 6)
				{
					this.spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().sprite = this.shoesPluralSprite;
				}

				if (this.spawnedStuff.CurrentChildIndex != 6 && this.spawnedStuff.CurrentChildIndex != 12)
				{
					Destroy(this.clonedStuff.GetComponent<DOTweenAnimation>());
					
					// Children 14 and 5 are spread to ±2.5 with the clone mirrored; the others are
					// spread to ±4.5.
					if(this.spawnedStuff.CurrentChildIndex == 14 || this.spawnedStuff.CurrentChildIndex == 5)
					{
						this.clonedStuff.transform.DOMoveX(-2.5f , 0.5f).SetEase(Ease.OutExpo);
						this.spawnedStuff.transform.DOMoveX(2.5f , 0.5f).SetEase(Ease.OutExpo);
					}
					else
					{
						this.clonedStuff.transform.DOMoveX(-4.5f , 0.5f).SetEase(Ease.OutExpo);
						this.spawnedStuff.transform.DOMoveX(4.5f , 0.5f).SetEase(Ease.OutExpo);
					}
				}
			}
			else
			{
				if (this.clickedButtons.Contains(target))
					return;
				
				this.clickedButtons.Add(target);

				target.AddComponent<_2dxFX_GrayScale>();
				
				if (this.lifeHud != null && this.lifeHud.decreaseLifes() <= 0)
				{
					Debug.Log("END GAME BAD!");
					this.die(ExitVal.Lose);
					return;
				}else
					this.badFXSoundClip.Play();
				
				Debug.Log("Selected normal stuff");

				// forceStart false means this blink is skipped while another blink holds
				// isBlinking.
				this.StartCoroutine(doBlink(this.buttonsLights[System.Array.IndexOf(this.buttons , target)], false));
			}
		}
	}

	private void SpoiltStuffGame_ParticleSystemDone (ParticleSystemEvent target)
	{
		// asked counts the rounds answered, so toAsk 3 plays three rounds in total.
		this.asked++;
		if(this.asked >= this.toAsk)
		{
			Debug.Log("END");
			this.die(ExitVal.Win);
			return;
		}
		this.SpawnStuff();
	}

	private void SpawnStuff()
	{
		// Unity's overloaded null check treats an item already destroyed by the fade callback as
		// null, so it is not destroyed twice.
		if (this.spawnedStuff != null)
			Destroy(spawnedStuff.gameObject);

		this.spawnedStuff = Instantiate(this.stuffPrefab);

		if (!test)
			this.spawnedStuff.setCurrentChildIndex(this.stufRandomnes.getRandom());
		else
			this.spawnedStuff.setCurrentChildIndex(this.testIndex);

		this.selectedStuff = this.spoiltStuffDefinition[test? testIndex: this.stufRandomnes.randomRule.getLastBlock()].stuff;

		ArrayUtils.randomize(ref this.selectedStuff);

		// canClick is not set here; it stays false from the previous correct answer until this
		// coroutine has spoken every word.
		this.StartCoroutine(doBlink(this.selectedStuff));

		this.clickedButtons = new List<GameObject>();

		foreach (GameObject btn in this.buttons)
		{
			if(btn.GetComponent<_2dxFX_GrayScale>() != null)
				Destroy(btn.GetComponent<_2dxFX_GrayScale>());
		}
	}

	/// <summary>
	/// Each word waits its clip length plus blinkDelay; for example, three 1-second clips with
	/// blinkDelay 0.5 keep clicks closed for 4.5 seconds.
	/// </summary>
	private IEnumerator doBlink(params string[] stuff)
	{
		this.sManager.CleanUp();
		
		int buttonIndex = 0;
		foreach (string stuf in stuff)
		{
			this.sManager.Play(this.sManager.getLayerByName("VOICE").getSoundByName(stuf));

			this.StartCoroutine(doBlink(this.buttonsLights[buttonIndex] , true));
			
			yield return new WaitForSeconds(this.sManager.getLayerByName("VOICE").getSoundByName(stuf).Clip.length + this.blinkDelay);
			
			buttonIndex++;
		}

		this.canClick = true;
	}

	/// <summary>
	/// Toggles the light blinkCount times at 0.5-second steps and then forces it off, so blinkCount
	/// 3 lasts 1.5 seconds. Forced intro blinks ignore isBlinking but still clear it when they end.
	/// </summary>
	private IEnumerator doBlink(GameObject target , bool forceStart)
	{
		if (this.isBlinking && !forceStart)
			yield break;
		
		this.isBlinking = true;

		int blinkIndex = 0;
		while(blinkIndex < this.blinkCount)
		{
			target.SetActive(!target.activeSelf);
			yield return new WaitForSeconds(.5f);
			blinkIndex++;
		}

		target.SetActive(false);
		
		this.isBlinking = false;
	}


}
