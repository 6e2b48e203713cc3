/*
 * Defines the settings contract: SettingsType numbers each stored setting kind,
 * SettingsTypeDelegate carries one of them, and ISettings exposes volumes, ownership and consent
 * flags, resolution, quality, video storage and update prompting as properties. The
 * SettingsChanged event uses that delegate, so a listener receives the kind of setting that
 * changed. SetCustom and GetCustom store and read arbitrary values under a string name.
 */
using UnityEngine;
using EduUtils.Interface;

public enum SettingsType
{
	RESOLUTION = 0,
	BACKGROUND_VOLUME = 1,
	SFX_VOLUME = 2,
	VOICE_VOLUME = 3,
	MOVIE_VOLUME = 4,
	QUALITY = 5,
	PLAYED_INTRO = 6,
	OFFLINE_VIDEO = 7,
	GGS_ASK_STATE = 8,
	GGS_AUTO_LOGIN = 9,
	OWNS_FULL_VERSION = 10,
	USED_KEY = 11,
	PROMPT_FOR_UPDATE = 12,
	ACCEPTED_PRIVACY_POLICY = 13,
	VERSION = 14,
}

public delegate void SettingsTypeDelegate(SettingsType type);

namespace EduUtils.Data
{	
	public interface ISettings 
	{
		event SettingsTypeDelegate SettingsChanged;

		float backgroundVolume{ get; set; }
		float sfxVolume{ get; set; }
		float voiceVolume{ get; set; }
		
		bool OwnsFullVersion{ get; set; }	
		bool playedIntro{ get; set; }	
		bool GGSAutoLogin{ get; set; }
		bool isFullScreen{ get; set; }
		bool AcceptedPrivacyPolicy{ get; set; }

		Resolution resolution { get; set; }
		int QualityLevel{ get; set; }
		string QualityLevelName{get;}

		bool OfflineVideoStorage{ get; set; }
		bool promptForUpdate { get; set; }
		
		bool UsedKeyToActivate { get; set; }
		
		float MovieVolume{ get; set; }
		
		void SetCustom<T>(string name, T value);
		bool GetCustom<T>(string name, out T result);
		Resolution getActualCurrentResolution();
	}
}
