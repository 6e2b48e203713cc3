/*
 * Shared media types: alpha and stereo packing, orientation, projection mapping, stream formats,
 * error codes, a time range, and the player, producer and subtitle contracts. Platform-specific
 * choices are nested in the static classes Android and WebGL, so their enum names are always
 * qualified by platform.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	public enum AlphaPacking
	{
		None = 0,
		TopBottom = 1,
		LeftRight = 2,
	}

	public static class Android
	{
		public enum VideoApi
		{
			/// <summary>
			/// Numbering starts at 1, so the default value 0 matches no named API.
			/// </summary>
			MediaPlayer = 1,
			ExoPlayer = 2,
		}
	}

	public enum ErrorCode
	{
		None = 0,
		LoadFailed = 100,
		DecodeFailed = 200,
	}

	public enum ExternalPlaybackFillMode
	{
		Resize = 0,
		ResizeAspect = 1,
		ResizeAspectFill = 2,
	}

	public enum FileFormat
	{
		Unknown = 0,
		HLS = 1,
		DASH = 2,
		SmoothStreaming = 3,
	}

	public interface IMediaPlayer
	{
		void OnEnable();
		void Update();
		void Render();
	}

	/// <summary>
	/// GetTexture's index defaults to 0, so callers wanting the first texture can omit it.
	/// </summary>
	public interface IMediaProducer
	{
		int GetTextureCount();
		Texture GetTexture(int index = 0);
		int GetTextureFrameCount();
		bool SupportsTextureFrameCount();
		long GetTextureTimeStamp();
		bool RequiresVerticalFlip();
		Matrix4x4 GetYpCbCrTransform();
	}

	public interface IMediaSubtitles
	{
		/// <summary>
		/// Takes the subtitle content itself as a string and returns a bool result.
		/// </summary>
		bool LoadSubtitlesSRT(string data);
		int GetSubtitleIndex();
		string GetSubtitleText();
	}

	public enum Orientation
	{
		Landscape = 0,
		LandscapeFlipped = 1,
		Portrait = 2,
		PortraitFlipped = 3,
	}

	public enum StereoEye
	{
		Both = 0,
		Left = 1,
		Right = 2,
	}

	public enum StereoPacking
	{
		None = 0,
		TopBottom = 1,
		LeftRight = 2,
		CustomUV = 3,
	}

	/// <summary>
	/// Holds a start and a length rather than an end, so start 2 with duration 3 covers 2 to 5 in
	/// the same units.
	/// </summary>
	public struct TimeRange
	{
		public float startTime;
		public float duration;
	}

	public enum VideoMapping
	{
		Unknown = 0,
		Normal = 1,
		EquiRectangular360 = 2,
		EquiRectangular180 = 3,
		CubeMap3x2 = 4,
	}

	public static class WebGL
	{
		public enum ExternalLibrary
		{
			None = 0,
			DashJs = 1,
			HlsJs = 2,
			Custom = 3,
		}
	}
}
