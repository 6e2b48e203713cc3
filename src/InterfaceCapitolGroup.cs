/*
 * Highlights the last clicked chapter button by showing its border and hiding the others. Each
 * button's first child is treated as its border: Awake hides them all, and click handlers are
 * attached a quarter second after Start in play mode.
 */
using UnityEngine;
using System.Collections;

using EduUtils.Events;

public class InterfaceCapitolGroup : MonoBehaviour 
{
	public GameObject[] capButtons;
	public void Awake () {
		DeactivateBorders();
	}
	
	/// <summary>
	/// Runs as a coroutine, so the 0.25 s wait delays only the subscriptions.
	/// </summary>
	public IEnumerator Start () 
	{
		if(Application.isPlaying)
		{
			yield return new WaitForSeconds(0.25f);
			foreach(GameObject g in capButtons){
				g.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnCapButtonClick;
			}	
		}
		
	}
	
	private void OnCapButtonClick(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK)
		{
			// Hides every border first so only the clicked button keeps its border visible.
			DeactivateBorders();
			
			GameObject border = target.transform.GetChild(0).gameObject;
			if(border == null){
				Debug.LogError("No border found on target");
			}
			
			border.SetActive(true);
		}
	}
	
	private void DeactivateBorders(){
		foreach(GameObject g in capButtons){
			GameObject border = g.transform.GetChild(0).gameObject;
			if(border!=null){
				border.SetActive(false);
			}
		}
		
	}
	
}
