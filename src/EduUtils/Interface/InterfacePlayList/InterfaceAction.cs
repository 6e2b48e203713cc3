namespace EduUtils.Interface.InterfacePlayList
{
	/// <summary>
	/// One step of a chapter's playlist.
	/// </summary>
	public class InterfaceAction
	{
	}
}
