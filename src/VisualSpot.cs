/*
 * A Spot that slides along X between its starting x and screen_x; DoProccess toggles the
 * direction.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Visual;
using UnityEngine;

public class VisualSpot : Spot {
	public float screen_x;
	public float start_x;
	public bool isOnScreen;

	public override bool spotIsReady
	{
		get
		{
			return base.spotIsReady;
		}
	}

	#region UNITY_FUNCTIONS

	public void Start () {
		start_x = transform.position.x;
	}
	#endregion
	#region METHODS
	public override void DoProccess(){
		// Killing the running move lets a toggle reverse it midway. isOnScreen changes only when a
		// move completes, so a toggle during MoveIn starts MoveIn again.
		transform.DOKill();
		if(isOnScreen){
			MoveOut();
			return;
		}

		MoveIn();
	}

	public void MoveIn(){
		transform.DOMoveX (screen_x, moveDuration).SetEase(moveInType).OnComplete(delegate {
			isOnScreen = true;
		});
	}

	public void MoveOut(){
		transform.DOMoveX (start_x, moveDuration).SetEase(moveOutType).OnComplete(delegate {
			isOnScreen = false;	
		});
	}
	#endregion

}
