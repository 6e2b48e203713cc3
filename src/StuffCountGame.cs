/*
 * Runs a counting round: some items appear on the table, and the player must click the group
 * showing one more of the same item. Ask draws the table count and item kind, shows the table
 * items, and activates one good group and one wrong group. A correct click starts DoSpawnRoutine,
 * which retracts all groups, waits for their tweens, and then asks again or ends the game as a
 * win. Wrong clicks cost lives. canClick blocks input between a correct answer and the next Ask.
 */
using UnityEngine;
using EduUtils;
using EduUtils.GameUtil;
using System.Linq;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using EduUtils.Common;
using EduUtils.Interface;

public class StuffCountGame : MainGameScript {
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
	public AudioClip badFXClip;
	public ClickableStuffGroup[] groups;
	public ObjectSequence[] stuffOnTableSequences;
	
	[Header("Settings")]
	public int toAsk; 
	[ReadOnly]public int asked = 0;

	private Randomizer stuffOnTableRandomnes;
	private Randomizer stuffElementRandomnes;
	
	private SoundManager sManager;
	private SoundClip goodFXSoundclip;
	private SoundClip badFXSoundclip;
	private GameObject lastTarget;

	private bool canClick = true;

	public void Start () {

		SoundManager.reset();
		sManager = SoundManager.getInstance ();

		goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound(badFXClip, "SFX");

		stuffOnTableRandomnes = new Randomizer(1, stuffOnTableSequences.Length);
		// Draws the child index shown by every table item and by both groups.
		stuffElementRandomnes = new Randomizer (stuffOnTableSequences[0].children);

		DoReset ();
		Ask ();
	}

	void Ask ()
	{
		// Each pool is refilled when used up so drawing can go on past its range.
		if (!stuffOnTableRandomnes.randomRule.hasNumbersLeft ()) {
			stuffOnTableRandomnes.randomRule.Reset ();
		}

		if (!stuffElementRandomnes.randomRule.hasNumbersLeft ()) {
			stuffElementRandomnes.randomRule.Reset ();
		}

		stuffOnTableRandomnes.getRandom ();
		stuffElementRandomnes.getRandom ();

		ArrayUtils.randomize (ref stuffOnTableSequences);

		// Example: if the table draw is 3, three shuffled table items show the chosen kind, the
		// good group shows 4, and the wrong group's count draw blocks 4.
		for (int i = 0; i < stuffOnTableRandomnes.randomRule.getLastBlock(); i++) {
			stuffOnTableSequences [i].gameObject.SetActive (true);
			stuffOnTableSequences[i].setCurrentChildIndex(stuffElementRandomnes.randomRule.getLastBlock ());
		}
		
		int goodGroupIndex = Random.Range (0, groups.Length);

		foreach(ClickableStuffGroup g in groups) {
			g.DoReset ();
		}

		ClickableStuffGroup goodGroup = groups[goodGroupIndex];
		// Picks the first group other than the good one; any further groups stay reset.
		ClickableStuffGroup wrongGroup = groups.Where (x => x.gameObject != groups [goodGroupIndex].gameObject).FirstOrDefault();

		goodGroup.Activate (stuffOnTableRandomnes.randomRule.getLastBlock() + 1, -1, stuffElementRandomnes.randomRule.getLastBlock());
		wrongGroup.Activate(-1, stuffOnTableRandomnes.randomRule.getLastBlock() + 1, stuffElementRandomnes.randomRule.getLastBlock());

		// Handlers are added in each Ask and removed in DoSpawnRoutine, so each group holds one
		// subscription per round.
		goodGroup.OnClickableStuffClickEvent += GoodStuffGroup_OnClickableStuffClickEvent;
		wrongGroup.OnClickableStuffClickEvent += GoodStuffGroup_OnClickableStuffClickEvent;

		canClick = true;
		lastTarget = null;
	}

	private void GoodStuffGroup_OnClickableStuffClickEvent (ClickableStuffGroup stuffGroup)
	{
		if (!canClick)
			return;
		
		if (stuffGroup.state == 1) {
			canClick = false;
			asked += 1;

			 Debug.Log ("Good!");

			goodFXSoundclip.Play ();
			StartCoroutine (DoSpawnRoutine ()); 
		}else{
            // A second click on the same wrong group in a row is ignored. lastTarget is cleared in
            // Ask.
            if (lastTarget != null && lastTarget == stuffGroup.gameObject)
                return;

            lastTarget = stuffGroup.gameObject;

            if (lifeHud != null && lifeHud.decreaseLifes() <= 0) {
                Debug.Log("End game bad!");
                die(ExitVal.Lose);
                return;
            }

            badFXSoundclip.Play ();
		}
		
		
	}

	IEnumerator DoSpawnRoutine ()
	{
		foreach (ClickableStuffGroup stuffGroup in groups) {
			
			stuffGroup.DoBack();
			stuffGroup.OnClickableStuffClickEvent -= GoodStuffGroup_OnClickableStuffClickEvent;
			
			// Groups retract one after another: the next DoBack waits until this group's tween
			// stops.
			while(!stuffGroup.Ready){
				yield return new WaitForEndOfFrame();
			}

		}
		
		yield return new WaitForEndOfFrame();

        if (asked >= toAsk){
			Debug.Log("END GAME GOOD!");
            die(ExitVal.Win);
            yield break;
		}
			

        DoReset ();
		Ask ();
	}

	void DoReset ()
	{
		foreach(ObjectSequence seq in stuffOnTableSequences){
			seq.gameObject.SetActive(false);
		}
	}
}
