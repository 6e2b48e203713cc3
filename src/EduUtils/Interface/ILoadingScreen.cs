/*
 * Loading screen contract: fade in, fade out tied to an AsyncOperation, report a duration, force
 * visibility, and raise FadeDone with an int.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Interface
{
	public interface ILoadingScreen
	{
		event UnityAction<ILoadingScreen,int> FadeDone;
		
		void startFadeIn();
		
		void startFadeOut(AsyncOperation op);

		float getDuration();
		
		void forceVisible(bool visible);
		
	}
}
