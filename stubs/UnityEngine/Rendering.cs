// Stand-in for Unity's rendering and display: renderers, materials, shaders, textures, meshes,
// cameras, lights, gizmos, immediate-mode GUI, the screen and the device. All are data holders;
// nothing is drawn (GUI labels are printed once per distinct text).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		/// <summary>The shader of that name; one object per name.</summary>
		public static Shader Find(string name)
		{
			if (!known.TryGetValue(name, out Shader s) || !s) known[name] = s = new Shader { name = name };
			return s;
		}

		/// <summary>Geometry (2000), or Transparent (3000) for a shader named as transparent.</summary>
		public int renderQueue { get { return name != null && name.IndexOf("Transparent", StringComparison.OrdinalIgnoreCase) >= 0 ? 3000 : 2000; } }
	}

	public class Material : Object
	{
		internal Renderer owner;

		Material() : this(Shader.Find("Diffuse")) { }
		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
		}
		public Material(Material source) : this(source.shader)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; } = Vector2.zero;
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		byte[] png;

		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			name = "";
		}

		/// <summary>Takes the size from a PNG or JPEG header; false (size unchanged) for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = BigEndian(data, 16, 4);
				height = BigEndian(data, 20, 4);
				png = data;
				return true;
			}
			if (data[0] != 0xFF || data[1] != 0xD8) return false;
			for (int i = 2; i + 9 < data.Length;)
			{
				if (data[i] != 0xFF) return false;
				int marker = data[i + 1];
				if (marker == 0xFF) { i++; continue; }
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					height = BigEndian(data, i + 5, 2);
					width = BigEndian(data, i + 7, 2);
					png = null;
					return true;
				}
				i += 2 + (marker == 0xD8 || (marker >= 0xD0 && marker <= 0xD7) ? 0 : BigEndian(data, i + 2, 2));
			}
			return false;
		}
		static int BigEndian(byte[] b, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) v = (v << 8) | b[at + i];
			return v;
		}

		/// <summary>The PNG the texture was loaded from, else a blank (transparent) PNG of its size.</summary>
		public byte[] EncodeToPNG()
		{
			if (png != null) return png;
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var file = new MemoryStream();
			file.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(file, "IHDR", header);
			Chunk(file, "IDAT", pixels.ToArray());
			Chunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}
		static void Put(byte[] b, int at, int v)
		{
			for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			var word = new byte[4];
			Put(word, 0, data.Length);
			s.Write(word, 0, 4);
			s.Write(body, 0, body.Length);
			Put(word, 0, (int)~crc);
			s.Write(word, 0, 4);
		}
	}

	public class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh own;

		public Mesh sharedMesh { get; set; }
		/// <summary>Like Unity: the first read gives this filter its own copy of the shared mesh.</summary>
		public Mesh mesh
		{
			get
			{
				if (own == null || sharedMesh != own)
				{
					own = new Mesh { name = sharedMesh ? sharedMesh.name + " Instance" : "", bounds = sharedMesh ? sharedMesh.bounds : default(Bounds) };
					sharedMesh = own;
				}
				return own;
			}
			set { sharedMesh = own = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];

		public bool enabled { get; set; } = true;

		/// <summary>Like Unity: the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (shared.Length == 0) shared = new[] { new Material(Shader.Find("Diffuse")) { owner = this } };
				return Own(0);
			}
			set
			{
				if (shared.Length == 0) shared = new Material[1];
				if (value) value.owner = this;
				shared[0] = value;
			}
		}
		public Material[] materials
		{
			get { return Enumerable.Range(0, shared.Length).Select(Own).ToArray(); }
			set
			{
				shared = value == null ? new Material[0] : (Material[])value.Clone();
				foreach (Material m in shared) if (m) m.owner = this;
			}
		}
		Material Own(int i)
		{
			Material m = shared[i];
			if (m && m.owner != this) shared[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
			return m;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		const float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		/// <summary>The enabled cameras of active objects.</summary>
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }

		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 5f;

		/// <summary>Perspective projection (60 degree field of view) onto this camera's part of the screen; z is the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = transform.InverseTransformDirection(position - transform.position);
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = Screen.width * rect.width, h = Screen.height * rect.height;
			return new Vector3(rect.x * Screen.width + (v.x / (v.z * t * w / h) + 1) * 0.5f * w,
				rect.y * Screen.height + (v.y / (v.z * t) + 1) * 0.5f * h, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = Screen.width * rect.width, h = Screen.height * rect.height;
			float x = (position.x - rect.x * Screen.width) / w * 2 - 1, y = (position.y - rect.y * Screen.height) / h * 2 - 1;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(x * t * w / h, y * t, 1)));
		}
	}

	public enum LightType { Spot, Directional, Point, Area }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public float range { get; set; } = 10f;
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	/// <summary>Editor drawing aids: nothing to draw on.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUI
	{
		static readonly HashSet<string> shown = new HashSet<string>();

		/// <summary>Prints each distinct text once, so a terminal user sees what the screen would show.</summary>
		public static void Label(Rect position, string text)
		{
			if (!string.IsNullOrEmpty(text) && shown.Add(text)) Debug.Log("[GUI] " + text);
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>A 1280x720 landscape phone screen at 320 dpi.</summary>
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 320f; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
	}

	/// <summary>This machine as the game sees it: no gyroscope and no graphics memory here.</summary>
	public static class SystemInfo
	{
		static string id;

		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		/// <summary>A fixed id for this machine: the SHA-1 of its name, in hex.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
					using (SHA1 sha = SHA1.Create())
						id = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)).Select(b => b.ToString("x2")));
				return id;
			}
		}
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static bool supportsGyroscope { get { return false; } }
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}
}
