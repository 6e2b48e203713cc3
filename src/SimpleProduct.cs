/*
 * On first touching a trigger tagged "barrier" while active, a product clears active, tweens its
 * disintegration effect to 1 over one second, raises OnTriggerEnter when that ends, and destroys
 * itself after 1.1 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleProduct : MonoBehaviour {
	
	private _2dxFX_DesintegrationFX desintegrationFX;

	public event UnityEngine.Events.UnityAction OnTriggerEnter;

	public bool active = true;

	void Start ()
	{
		desintegrationFX = GetComponent<_2dxFX_DesintegrationFX> ();
	}

	void OnTriggerEnter2D (Collider2D trigger)
	{
		if (!active)
			return;
		
		if (trigger.tag == "barrier") {
			
			// Fade FX:
			
			active = false;
			
			DOTween.To (() => desintegrationFX.Desintegration,
			            x => desintegrationFX.Desintegration = x,
			            1f, 1f).OnComplete (() => { if(OnTriggerEnter != null) OnTriggerEnter() ;});
			
			Destroy(gameObject, 1.1f);

		}
	}
}
