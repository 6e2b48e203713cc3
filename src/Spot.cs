/*
 * Base for ObjectSequence items whose current child holds a colour sequence. It reports readiness
 * from its DOTweenAnimation and offers DoProccess for subclasses to override.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;

public class Spot : ObjectSequence {
	#region REFERENCES
	[Header("SETTINGS")]
	public float moveDuration;
	public Ease moveInType = Ease.OutExpo;
	public Ease moveOutType = Ease.InOutExpo;
	#endregion

	public virtual bool spotIsReady
	{
		get
		{
			return !(GetComponent <DOTweenAnimation>().tween.IsPlaying());
		}
	}
	#region PROPREIUS
	public ObjectSequence colorSequence{
		get{
			return CurrentChild.GetComponent<ObjectSequence>();
		}
	}

	/// <summary>
	/// Returns the target's SpriteRenderer; this spot itself is not used.
	/// </summary>
	public SpriteRenderer this[ObjectSequence target]{
		get{
			return target.GetComponent<SpriteRenderer>();
		}
	}
	#endregion

	#region PROCCESULUI
	public virtual void DoProccess(){

	}
	#endregion
}
