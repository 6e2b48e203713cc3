using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;

public class ProductCorrectSelectionManager : MainGameScript {

	#region Fields

	[Header("General References")]

	public LifeHUD lifeHud;

	public AudioClip badFXClip;

	public AudioClip goodFXClip;

	public Bowl[] clickableBowls;

	public SequenceProductController sequenceProductPrefab;

	public float SPAWN_Y = 8.61f;

	[Header("Settings")]

	public int toAsk;

	[ReadOnly]
	public int asked;

	private Randomizer sequenceProductRandomizer;

	private SequenceProductController currentProduct;

	private SoundManager sManager;

	private SoundClip badFXSoundclip;

	private SoundClip goodFXSoundclip;

	private List<GameObject> clickedBowls;

	private GameObject lastTarget;

	private bool canClick = true;

	#endregion

	#region MonoBehaviour
	private void Start ()
	{
		SoundManager.reset ();

		sManager = SoundManager.getInstance ();

		goodFXSoundclip = sManager.addSound (goodFXClip, "SFX");

		badFXSoundclip = sManager.addSound (badFXClip, "SFX");

		// Set up randomizer

		sequenceProductRandomizer = new Randomizer (sequenceProductPrefab.children, false);

		// Attach event system to all items and wait for them to be clicked => react in consequence

		foreach (var bowl in clickableBowls) {

			bowl.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += ProductCorrectSelectionManager_MouseEvent;
		}

		// First spawn call
		Spawn ();
	}

	/// <summary>
	/// Ignores a second tap on the same bowl in a row, and taps when no product is falling.
	/// </summary>
	private void ProductCorrectSelectionManager_MouseEvent (GameObject target, MouseEventType type)
	{
		// Check if its the mouse release to see if the product inside any other bowl

		if (type == MouseEventType.UP && canClick) {

			if (currentProduct == null || lastTarget == target)
				return;

				var goodBowl = getGoodBowl ();

				// Check if the left and right edges are smaller and bigger than the product

				// Kill child - disable 

				currentProduct.CurrentChild.GetComponent<SimpleProduct> ().active = false;

				// The product drops 10 units straight down from where it is; Spawn runs again when
				// the jump finishes.
				var jumpTarget = new Vector3 (currentProduct.transform.position.x, currentProduct.transform.position.y - 10);

				currentProduct.Jump (jumpTarget);

				if (currentProduct.transform.position.x >= goodBowl.limits[0]) {

					if (currentProduct.transform.position.x <= goodBowl.limits[1]) {
						
						canClick = false;

						// Good! Block attachments etc
						Debug.Log ("Good!");

						sManager.Play (goodFXSoundclip);

						// Resetting the clicked list and last target here lets the next product
						// take lives again.
						clickedBowls = new List<GameObject> ();

						lastTarget = null;

						return;
					}
				}

				lastTarget = target;

				Debug.Log ("Good target but bad position!");

				TakeLife (target, false);
		}
	}

	private Bowl getGoodBowl ()
	{
		foreach (var bowl in clickableBowls) {

			// A bowl's position in clickableBowls must match the product's child index. If none
			// matches, this returns null and the limits check throws.
			if (Array.IndexOf (clickableBowls, bowl) == currentProduct.CurrentChildIndex) {
				
				return bowl;
			}
		}

		return null;
	}

	#endregion

	private void TakeLife (GameObject target, bool isGoodTarget)
	{
		// A bowl that already cost a life for this product costs no more.
		if (clickedBowls.Contains (target)) {
			return;
		}

		if(!isGoodTarget)
			clickedBowls.Add(target);

		if (lifeHud != null && lifeHud.decreaseLifes() <= 0) {

			// Game Over! Bad
			Debug.Log ("END GAME BAD!");

			var bowls = FindObjectsOfType<Bowl> ();

			if (bowls.Length > 0) {
				foreach (var bowl in bowls) {
					Destroy (bowl.gameObject);
				}
			}

			// Send bad signal to object
			die (ExitVal.Lose);
		}

		sManager.Play (badFXSoundclip);
		
		Debug.Log ("Bad!");
	}

	/// <summary>
	/// Called at start, when a jump ends and when a product is rejected at the barrier, so the
	/// destroy and count steps run once per product.
	/// </summary>
	private void Spawn ()
	{

		// Don't do any of this if the game has ended!
		if (gameIsDead)
			return;
		
		if (currentProduct != null)
			Destroy (currentProduct.gameObject);
	
		if (asked >= toAsk) {
			
			// Game Over! Good
			Debug.Log ("END GAME GOOD!");
			
			var bowls = FindObjectsOfType<Bowl> ();
			
			if (bowls.Length > 0) {
				foreach (var bowl in bowls) {
					Destroy (bowl.gameObject);
				}
			}
			
			// Send good signal to object
			die (ExitVal.Win);

			return;
		}

		// Spawn always in the middle:
		
		var spawnPosition = new Vector3 (0, SPAWN_Y, 0);
		
		currentProduct = Instantiate (sequenceProductPrefab, spawnPosition, Quaternion.identity);

		//		Take a random index from randomizer

		currentProduct.setCurrentChildIndex (sequenceProductRandomizer.getRandom(true));
		
		// Attach OnJumpCompleteListener

		currentProduct.OnJumpComplete += Spawn;

		currentProduct.OnProductNotValid += Spawn;
		
		canClick = true;

		// asked counts products spawned, not answers, so the round ends after toAsk products
		// whatever the results.
		asked++;

		clickedBowls = new List<GameObject> ();

		lastTarget = null;
	}
}
