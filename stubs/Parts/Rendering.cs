// Part of the plain Unity stand-in: rendering components and assets (Renderer, Material, ParticleSystem, Light, Skybox, GUITexture, textures, Sprite, Mesh). Nothing is drawn: they hold their settings; textures hold blank pixels.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Keeps rendering settings as plain fields and draws nothing. A Material is a name-keyed
	/// property table with no shader, where an unset colour reads as white. Texture2D holds an
	/// array of Color pixels whatever format is asked for, and EncodeToPNG writes them out as real
	/// RGBA image data.
	/// </summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Vector2 mainTextureOffset;

		Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTextureOffset = source.mainTextureOffset;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) => properties[name] = value;
		public Color GetColor(string name) => properties.TryGetValue(name, out object v) ? (Color)v : Color.white;
		public void SetFloat(string name, float value) => properties[name] = value;
	}

	public class Renderer : Component
	{
		[SerializeField] Material[] shared = new Material[0];
		bool instanced;

		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); instanced = false; } }
		// As in Unity, .material gives this renderer its own copies of its materials.
		public Material material
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
					instanced = true;
				}
				return shared.Length > 0 ? shared[0] : null;
			}
			set => sharedMaterials = new[] { value };
		}

		// World bounds of the mesh (position and scale; rotation ignored), empty without one.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds();
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1;
	}

	public sealed class Skybox : Behaviour
	{
		public Material material;
	}

	public sealed class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public enum ParticleSystemCurveMode { Constant }

	public sealed class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public ParticleSystemCurveMode mode;
			public float constantMax;
		}

		// A handle on the system's emission settings, as in Unity: setting through a copy changes the system.
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public MinMaxCurve rate { get => system.rate; set => system.rate = value; }
		}

		[SerializeField] MinMaxCurve rate = new MinMaxCurve { constantMax = 10 };
		bool playing = true;

		public EmissionModule emission => new EmissionModule { system = this };
		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
	}

	// The legacy particle emitter.
	public sealed class EllipsoidParticleEmitter : Component
	{
		/// <summary>
		/// Emits nothing.
		/// </summary>
		public void Emit() { }
	}

	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		/// <summary>
		/// Allocates nothing and always reports success.
		/// </summary>
		public bool Create() => true;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return block;
		}
		public Color32[] GetPixels32() => System.Array.ConvertAll(pixels, c => (Color32)c);
		public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);
		// Nothing is rendered, so the screen or render texture read here is blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height && destY + j < height; j++)
				for (int i = 0; i < (int)source.width && destX + i < width; i++) pixels[(destY + j) * width + destX + i] = Color.clear;
		}
		/// <summary>
		/// Nothing needs uploading: GetPixels reads the same array that SetPixels writes, with or
		/// without Apply.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// A real PNG (8-bit RGBA) of the pixels; Unity's rows run bottom-up, PNG's top-down.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color32 c = pixels[y * width + x];
						z.Write(new[] { c.r, c.g, c.b, c.a });
					}
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			BigEndian(b, 8 + data.Length, (int)~crc);
			s.Write(b);
		}
	}

	public sealed class Sprite : Object
	{
		Sprite() { }
		/// <summary>
		/// Ignores rect and pivot; the sprite only takes the texture's name.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
	}
}
