namespace EduUtils.Sound
{
	/// <summary>
	/// The sound layers; a layer is named by ToString().
	/// </summary>
	public enum SoundFormatEnum
	{
		SFX = 0,
		VOICE = 1,
	}
}
