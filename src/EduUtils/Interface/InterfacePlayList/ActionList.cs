/*
 * Declares playlist action kinds and subtypes, a parser that turns an InterfaceAction into an
 * IElement, and ActionList, which keeps one action position per chapter. Chapters live in a static
 * dictionary keyed by the static currentChapterIndex and are created on first access, so setting
 * the index before reading currentChapter selects which chapter's state is used.
 */
using UnityEngine;
using EduUtils.Data;
using EduUtils.DataManagement;

using EduUtils.Interface.CapitolInterface;

namespace EduUtils.Interface.InterfacePlayList
{
	public enum ActionType
	{
		GAME = 0,
		MOVIE = 1,
		JUMPER = 2,
		NONE = 3,
	}

    public enum ActionSubType
    {
        NONE = 0,
        PART = 1,
        GAME_INTRO = 2,
        GAME_DIFICULTY = 3,
        NON_VISUAL = 4,
        NONE_BLOCKING_OUTRO = 5,
    }

    public interface IInterfaceActionNameParser
    {
        IElement parse(InterfaceAction action);
    }
}

namespace EduUtils.Interface.InterfacePlayList
{
	/// <summary>
	/// The playlist of a chapter. currentChapterIndex is zero-based and picks currentChapter.
	/// </summary>
	public class ActionList
	{
		public static int currentChapterIndex;

		private static System.Collections.Generic.Dictionary<int, ActionList> chapters = new System.Collections.Generic.Dictionary<int, ActionList>();

		public int currentActionIndex;

		public static ActionList currentChapter
		{
			get
			{
				// Creates the entry on first use, so any index, including a negative one, yields a
				// fresh ActionList at action 0 instead of throwing.
				if (!chapters.ContainsKey(currentChapterIndex))
					chapters[currentChapterIndex] = new ActionList();
				return chapters[currentChapterIndex];
			}
		}

		/// <summary>
		/// The chapter plays again from its first action.
		/// </summary>
		public void Reset()
		{
			currentActionIndex = 0;
		}
	}
}
