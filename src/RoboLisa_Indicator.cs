/*
 * On Awake in play mode, shows the child matching the current zero-based chapter index.
 */
using UnityEngine;

using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Interface.InterfacePlayList;

public class RoboLisa_Indicator : ObjectSequence 
{
	public void Awake()
	{
		if (Application.isPlaying)
			setCurrentChildIndex(ActionList.currentChapterIndex);


	}
}
