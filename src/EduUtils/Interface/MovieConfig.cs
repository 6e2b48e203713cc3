using UnityEngine;

namespace EduUtils.Interface
{
	/// <summary>
	/// The movie that the movie scene plays next; Create replaces it.
	/// </summary>
	public class MovieConfig
	{
		/// <summary>
		/// NORMAL is the usual movie, STREAMING_ASSETS the one bundled with the app.
		/// </summary>
		public enum MovieType
		{
			NORMAL = 0,
			STREAMING_ASSETS = 1,
		}

		public static MovieConfig current;

		public string movieName;
		public string backScene;
		public string nextScene;
		public bool canSkip;
		public bool showControls;
		public bool loop;
		public bool isLesson;
		public bool isOutro;
		public MovieType movieType;
		public bool offline;

		public static MovieConfig Create(string movieName, string backScene, string nextScene, bool canSkip, bool showControls,
		                                 bool loop, bool isLesson, bool isOutro, MovieType movieType, bool offline)
		{
			current = new MovieConfig
			{
				movieName = movieName, backScene = backScene, nextScene = nextScene, canSkip = canSkip,
				showControls = showControls, loop = loop, isLesson = isLesson, isOutro = isOutro,
				movieType = movieType, offline = offline,
			};
			return current;
		}
	}
}
