// Stand-in for Unity's built-in components and assets the scripts touch: cameras, colliders,
// renderers, materials, textures, animation, text meshes, gizmos, layers and Social.
// Nothing is drawn: these hold the values the scripts set and read.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>An orthographic camera: world and screen points map through its size and position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>
		/// Points are mapped as for an orthographic camera that is not rotated, unlike Unity, which
		/// also handles perspective and turned cameras. For example, with the full-screen rect,
		/// size 5 and a 960-pixel-high screen, one world unit is 96 pixels.
		/// </summary>
		float PixelsPerUnit { get { return Screen.height * rect.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width * (rect.x + rect.width / 2f),
				(p.y - c.y) * PixelsPerUnit + Screen.height * (rect.y + rect.height / 2f), p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - Screen.width * (rect.x + rect.width / 2f)) / PixelsPerUnit + c.x,
				(p.y - Screen.height * (rect.y + rect.height / 2f)) / PixelsPerUnit + c.y, p.z + c.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
	}

	public class Collider : Component { public bool enabled = true; }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Texture : Object { public FilterMode filterMode; public int width; public int height; }

	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public byte[] data;
		/// <summary>
		/// Any non-empty byte array counts as a loaded image in this stub, and width and height
		/// stay as they were. Unity decodes PNG or JPG data, resizes the texture to the image, and
		/// returns false for data it cannot read.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material((Shader)null);
	}

	public class MeshRenderer : Renderer { }

	public class AnimationClip : Object { public float length; }

	public class AudioClip : Object { }

	/// <summary>Plays clips by name; nothing is animated.</summary>
	public class Animation : Behaviour
	{
		/// <summary>
		/// Any non-null name reports success in this stub, unlike Unity, which returns false when
		/// the Animation has no clip of that name.
		/// </summary>
		public bool Play(string name) { return name != null; }
	}

	public class TextMesh : Component { public string text; public Color color = Color.white; }

	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class ScriptableObject : Object { }

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string name)
		{
			int i = names.IndexOf(name);
			// An unknown name is added here as a new layer and its index is returned, unlike
			// Unity, which returns -1 for a layer name that is not defined.
			if (i < 0) { names.Add(name); i = names.Count - 1; }
			return i;
		}
	}

	public static class Social
	{
		/// <summary>
		/// Until a test sets it, Active is null in this stub and localUser gives null, unlike
		/// Unity, which supplies a default platform.
		/// </summary>
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active == null ? null : Active.localUser; } }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
	public enum UserScope { Global, FriendsOnly }
	public enum TimeScope { Today, Week, AllTime }

	public struct Range { public int from, count; public Range(int from, int count) { this.from = from; this.count = count; } }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		Texture2D image { get; }
		string achievedDescription { get; }
		string unachievedDescription { get; }
		bool hidden { get; }
		int points { get; }
	}

	public interface IScore
	{
		void ReportScore(Action<bool> callback);
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard
	{
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
		bool loading { get; }
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		uint maxRange { get; }
		IScore[] scores { get; }
		string title { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void Authenticate(ILocalUser user, Action<bool> callback);
		void LoadFriends(ILocalUser user, Action<bool> callback);
		void LoadScores(ILeaderboard board, Action<bool> callback);
		bool GetLoading(ILeaderboard board);
	}
}
