// Plain stand-in for the Unity engine's immediate-mode GUI, textures, sprites and WWW downloads;
// not Unity's code. GUI calls work only inside OnGUI; a button is pressed by UnityHost.ClickGUI.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class GUIStyle { }

	public static class GUI
	{
		internal static bool inOnGUI;
		internal static Vector2? click;

		public static Matrix4x4 matrix = Matrix4x4.identity;

		public delegate void WindowFunction(int id);

		static void Check()
		{
			if (!inOnGUI) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Check();
			UnityHost.Labels.Add(text);
		}

		/// <summary>True on the frame that a click lands in the rect, through GUI.matrix; the click is used up.</summary>
		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Check();
			if (!click.HasValue || !position.Contains(matrix.inverse.MultiplyPoint3x4(click.Value))) return false;
			click = null;
			return true;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Check();
			Matrix4x4 saved = matrix;
			matrix = matrix * Matrix4x4.TRS(new Vector3(clientRect.x, clientRect.y, 0), Quaternion.identity, Vector3.one);
			try { func(id); }
			finally { matrix = saved; }
			return clientRect;
		}
	}

	/// <summary>Art is not provided: a texture is a blank placeholder whose size the host sets.</summary>
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public enum TextureFormat { ARGB32 = 5 }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
	}

	/// <summary>Downloads for real: a file address at once, http and https in the background.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) download = Task.FromResult(File.ReadAllBytes(uri.LocalPath));
				else if (uri.Scheme == "http" || uri.Scheme == "https") download = client.GetByteArrayAsync(uri);
				else throw new NotSupportedException("Unsupported protocol " + uri.Scheme);
			}
			catch (Exception e) { download = Task.FromException<byte[]>(e); }
		}

		public bool isDone { get { return download.IsCompleted; } }
		public string error { get { return download.IsFaulted ? download.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return download.IsCompletedSuccessfully ? download.Result : new byte[0]; } }

		/// <summary>Gives the texture the PNG's size; data that is no PNG gives Unity's 8 x 8 error image.</summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
			byte[] b = bytes;
			bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
			texture.width = png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 8;
			texture.height = png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 8;
		}
	}
}
