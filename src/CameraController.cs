/*
 * Singleton camera mover: Move tweens the camera to a point's x and y at a fixed z of -10, then
 * raises MoveDoneEvent once the tween completes. In Awake, any later duplicate destroys its own
 * GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour {

	#region Fields

	public event UnityEngine.Events.UnityAction MoveDoneEvent;

	public Ease moveType;

	public float duration;

	// ---> Singleton
	private static CameraController _instance;

	// <--- Singleton get:

	public static CameraController Instance {

		get{ return _instance; }
	}

	#endregion

	#region MonoBehaviour

	void Awake()
	{
		if (_instance != null && _instance != this) {
			
			Destroy (this.gameObject);
		} else {
			
			_instance = this;
		}
	}

	#endregion

	#region Methods

	public void Move (Vector3 position)
	{
		transform.DOMove (new Vector3 (position.x, position.y, -10), duration, false).SetEase (moveType).OnComplete(() => 

			{ 

				if(MoveDoneEvent != null)
					MoveDoneEvent();
			});
	}
	#endregion
}
