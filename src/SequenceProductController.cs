/*
 * Makes a product fall in Update along a straight centre line with a sideways sine wobble while
 * active. Jump stops the fall, shrinks the object to a quarter scale and tweens a jump, raising
 * OnJumpComplete at the end. If the current child's SimpleProduct reports its barrier event first,
 * the fall stops and OnProductNotValid is raised instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;

public class SequenceProductController : ObjectSequence {

	#region Fields

	[Space(10)]

	[Header("Jump Settings")]

	public float jumpPower;

	public int numJumps;

	public float jumpDuration;

	public bool snapping;

	private Vector3 pos;

	private Vector3 axis;

	[Header("ZigZag Settings")]

	public float frequency = 10f;

	public float magnitude = 1f;

	public float speed = 1f;

	public event UnityEngine.Events.UnityAction OnJumpComplete;

	public event UnityEngine.Events.UnityAction OnProductNotValid;

	private bool active = true;

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Calls base.Update to initialise the object sequence before anything reads CurrentChild; in
	/// edit mode nothing else runs.
	/// </summary>
	IEnumerator Start ()
	{
		// Init object sequence
		base.Update ();

		if (Application.isPlaying) {

			// pos is the unwobbled centre line; Update lowers it and adds the wobble on top, so
			// the offset never builds up.
			pos = transform.position;

			// The wobble axis is captured once here, so a later rotation does not change its
			// direction.
			axis = transform.right;

			// The child's barrier handler is attached only after the end of the first frame.
			yield return new WaitForEndOfFrame ();

			CurrentChild.GetComponent<SimpleProduct> ().OnTriggerEnter += () => 
				{
					
					// Clearing active freezes Update, so the disintegrating product stops where it
					// is.
					active = false;

					if(OnProductNotValid != null)
						OnProductNotValid();
				};
		}

	}

	void Update ()
	{
		if (!active)
			return;

		if (Application.isPlaying) {
			
			// Move our position a step closer to the target.
			
			pos += Vector3.down * Time.deltaTime * speed;

			// With speed 1 the centre drops 1 unit per second; with magnitude 1 and frequency 10
			// it swings ±1 unit along axis, one cycle every 2π/10 ≈ 0.63 s.
			transform.position = pos  + (axis * Mathf.Sin (Time.time * frequency) * magnitude);
		}
	}

	#endregion

	/// <summary>
	/// Jump the specified target.
	/// </summary>
	/// <param name="target">Target.</param>
	public void Jump (Vector3 target)
	{
		// Stop horizontal movement

		active = false;

		// Scale the object down
		transform.DOScale(0.25f, jumpDuration);

		// Jump!

		transform.DOJump (target, jumpPower, numJumps, jumpDuration, snapping).OnComplete (() => {

			// Raised only when the jump tween finishes; Jump clears active first so Update does
			// not overwrite the tweened position.
			if(OnJumpComplete != null)
				OnJumpComplete();
		});
	}

}
