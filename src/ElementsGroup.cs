/*
 * Marks a scene object with an integer group index and nothing more.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using TinyGoose.Tools;
using UnityEngine;

public class ElementsGroup : MonoBehaviour {
	public int groupIndex;
}
