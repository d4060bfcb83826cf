// Stands in for Unity's rendering types: renderers, Material, Mesh, Sprite, textures, Camera and
// TextMesh. Nothing is drawn; each keeps the values set on it and answers from them. Camera maths
// (world <-> screen) and PNG header reading/writing are real.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		/// <summary>The material a renderer gets when it has none (white "_Color").</summary>
		internal Material() { name = "Default-Material"; m_colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string name, Color value) { m_colors[name] = value; }

		/// <summary>The colour last set under that name; (0,0,0,0) for one never set.</summary>
		public Color GetColor(string name) { return m_colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
	}

	public class Renderer : Component
	{
		private Material m_material;
		private bool m_ownMaterial;

		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		/// <summary>The material as assigned (possibly shared with other renderers).</summary>
		public Material sharedMaterial
		{
			get { return m_material; }
			set { m_material = value; m_ownMaterial = false; }
		}

		/// <summary>As in Unity, the first read gives this renderer its own copy of the material
		/// ("&lt;name&gt; (Instance)"), so changes do not reach other renderers.</summary>
		public Material material
		{
			get
			{
				if (!m_ownMaterial)
				{
					Material copy = m_material == null ? new Material() : new Material(m_material);
					copy.name = (m_material == null ? "Default-Material" : m_material.name) + " (Instance)";
					m_material = copy;
					m_ownMaterial = true;
				}
				return m_material;
			}
			set { m_material = value; m_ownMaterial = true; }
		}

		/// <summary>World-space box around what the renderer draws (a point at the transform if nothing).</summary>
		public Bounds bounds
		{
			get
			{
				Bounds? local = LocalBounds();
				if (local == null) return new Bounds(transform.position, Vector3.zero);
				Bounds lb = local.Value;
				Vector3 mn = lb.min, mx = lb.max;
				Bounds b = new Bounds(transform.TransformPoint(mn), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
				return b;
			}
		}

		internal virtual Bounds? LocalBounds() { return null; }

		protected internal override void OnCloned() { m_ownMaterial = false; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;

		internal override Bounds? LocalBounds() { return sprite ? sprite.bounds : (Bounds?)null; }
	}

	public class TrailRenderer : Renderer
	{
		/// <summary>How long, in seconds, the trail's tail lasts.</summary>
		public float time = 5f;
	}

	public class MeshRenderer : Renderer
	{
		internal override Bounds? LocalBounds()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			Mesh m = f ? f.sharedMesh : null;
			return m && m.vertexCount > 0 ? m.bounds : (Bounds?)null;
		}
	}

	public class MeshFilter : Component
	{
		private Mesh m_mesh;
		private bool m_ownMesh;

		public Mesh sharedMesh
		{
			get { return m_mesh; }
			set { m_mesh = value; m_ownMesh = false; }
		}

		/// <summary>As in Unity, the first read gives this filter its own copy of a shared mesh
		/// (or a new empty mesh when it has none).</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_ownMesh || m_mesh == null)
				{
					Mesh copy = m_mesh == null ? new Mesh() : new Mesh(m_mesh);
					if (m_mesh != null) copy.name = m_mesh.name + " Instance";
					m_mesh = copy;
					m_ownMesh = true;
				}
				return m_mesh;
			}
			set { m_mesh = value; m_ownMesh = true; }
		}

		protected internal override void OnCloned() { m_ownMesh = false; }
	}

	public sealed class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private int[] m_triangles = new int[0];
		private Vector2[] m_uv = new Vector2[0];

		public Mesh() { name = ""; }

		internal Mesh(Mesh source)
		{
			name = source.name;
			m_vertices = (Vector3[])source.m_vertices.Clone();
			m_triangles = (int[])source.m_triangles.Clone();
			m_uv = (Vector2[])source.m_uv.Clone();
		}

		public int vertexCount { get { return m_vertices.Length; } }

		/// <summary>Empties the vertices, triangles and uvs.</summary>
		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_triangles = new int[0];
			m_uv = new Vector2[0];
		}

		/// <summary>A copy of the vertices. Setting fewer vertices than the triangles reference is
		/// refused with an error, as Unity does; uvs are resized to the new count.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])m_vertices.Clone(); }
			set
			{
				Vector3[] v = value ?? new Vector3[0];
				if (m_triangles.Length > 0 && m_triangles.Max() >= v.Length)
				{
					Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
					return;
				}
				m_vertices = (Vector3[])v.Clone();
				if (m_uv.Length > 0 && m_uv.Length != v.Length) Array.Resize(ref m_uv, v.Length);
			}
		}

		/// <summary>A copy of the triangle indices. A list whose length is not a multiple of 3 or
		/// that references missing vertices is refused with an error, as Unity does.</summary>
		public int[] triangles
		{
			get { return (int[])m_triangles.Clone(); }
			set
			{
				int[] t = value ?? new int[0];
				if (t.Length % 3 != 0)
				{
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				if (t.Any(i => i < 0 || i >= m_vertices.Length))
				{
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + t.Length + ", VertexCount: " + m_vertices.Length);
					return;
				}
				m_triangles = (int[])t.Clone();
			}
		}

		/// <summary>A copy of the uvs; an array of another length than the vertices is refused.</summary>
		public Vector2[] uv
		{
			get { return (Vector2[])m_uv.Clone(); }
			set
			{
				Vector2[] u = value ?? new Vector2[0];
				if (u.Length != 0 && u.Length != m_vertices.Length)
				{
					Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
					return;
				}
				m_uv = (Vector2[])u.Clone();
			}
		}

		/// <summary>Local box around the vertices.</summary>
		public Bounds bounds
		{
			get
			{
				if (m_vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Bounds b = new Bounds(m_vertices[0], Vector3.zero);
				foreach (Vector3 v in m_vertices) b.Encapsulate(v);
				return b;
			}
		}
	}

	public class Sprite : Object
	{
		private Texture2D m_texture;
		private Rect m_rect;
		private Vector2 m_pivot;
		private float m_pixelsPerUnit;

		private Sprite() { name = ""; }

		/// <summary>A sprite over a region of a texture. The pivot is normalized (0..1 of the rect);
		/// a rect reaching outside the texture is refused (null), as in Unity.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			if (texture == null)
			{
				Debug.LogError("Sprite.Create: the texture is null.");
				return null;
			}
			if (rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
			{
				Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
				return null;
			}
			return new Sprite { m_texture = texture, m_rect = rect, m_pivot = pivot, m_pixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit };
		}

		public Texture2D texture { get { return m_texture; } }
		public Rect rect { get { return m_rect; } }
		/// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
		public Vector2 pivot { get { return new Vector2(m_pivot.x * m_rect.width, m_pivot.y * m_rect.height); } }
		public float pixelsPerUnit { get { return m_pixelsPerUnit; } }

		/// <summary>Local box of the sprite in world units, around its pivot.</summary>
		public Bounds bounds
		{
			get
			{
				Vector2 size = new Vector2(m_rect.width, m_rect.height) / m_pixelsPerUnit;
				Vector2 center = new Vector2((0.5f - m_pivot.x) * size.x, (0.5f - m_pivot.y) * size.y);
				return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0.2f));
			}
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public class Texture : Object
	{
		internal int m_width, m_height;

		public virtual int width { get { return m_width; } }
		public virtual int height { get { return m_height; } }
	}

	public class Texture2D : Texture
	{
		private bool m_mipChain;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if (width <= 0 || height <= 0) throw new ArgumentException("Texture has out of range width / height");
			m_width = width;
			m_height = height;
			format = textureFormat;
			m_mipChain = mipChain;
			name = "";
		}

		public TextureFormat format { get; private set; }

		/// <summary>Counts Apply calls (stand-in only: nothing is uploaded).</summary>
		public int applyCount { get; private set; }

		/// <summary>Reads the size of PNG data from its IHDR header and takes it as the texture's
		/// size (true); other data turns the texture into Unity's 8x8 placeholder (false).</summary>
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (Png.TryReadSize(data, out int w, out int h))
			{
				m_width = w;
				m_height = h;
				format = TextureFormat.RGBA32;
				return true;
			}
			m_width = m_height = 8;
			return false;
		}

		/// <summary>Reads a block of the active render target (RenderTexture.active, else the screen)
		/// into the texture at (destX, destY); a block reaching outside either is an error, as in Unity.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture rt = RenderTexture.active;
			int sw = rt ? rt.width : Camera.s_screenWidth;
			int sh = rt ? rt.height : Camera.s_screenHeight;
			if (source.x < 0f || source.y < 0f || source.xMax > sw || source.yMax > sh
				|| destX < 0 || destY < 0 || destX + source.width > m_width || destY + source.height > m_height)
			{
				Debug.LogError("Trying to read pixel out of bounds");
			}
		}

		public void Apply() { Apply(true, false); }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { applyCount++; }

		/// <summary>A blank (transparent, or black for RGB24) PNG of the texture's size.</summary>
		public byte[] EncodeToPNG() { return Png.EncodeBlank(m_width, m_height, format == TextureFormat.RGB24 ? 3 : 4); }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			m_width = width;
			m_height = height;
			this.depth = depth;
			name = "";
		}

		public int depth { get; set; }

		/// <summary>The render target ReadPixels reads from; null means the screen.</summary>
		public static RenderTexture active { get; set; }
	}

	/// <summary>PNG header reading and blank-image writing for the textures.</summary>
	internal static class Png
	{
		static readonly byte[] s_signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
		static uint[] s_crcTable;

		internal static bool TryReadSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < 8; i++) if (data[i] != s_signature[i]) return false;
			if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
			long w = ReadBE(data, 16), h = ReadBE(data, 20);
			if (w <= 0 || h <= 0 || w > int.MaxValue || h > int.MaxValue) return false;
			width = (int)w;
			height = (int)h;
			return true;
		}

		static long ReadBE(byte[] d, int o) { return ((long)d[o] << 24) | ((long)d[o + 1] << 16) | ((long)d[o + 2] << 8) | d[o + 3]; }

		internal static byte[] EncodeBlank(int width, int height, int channels)
		{
			width = Math.Max(1, width);
			height = Math.Max(1, height);
			using (MemoryStream png = new MemoryStream())
			{
				png.Write(s_signature, 0, s_signature.Length);

				byte[] ihdr = new byte[13];
				WriteBE(ihdr, 0, (uint)width);
				WriteBE(ihdr, 4, (uint)height);
				ihdr[8] = 8;                                  // bit depth
				ihdr[9] = (byte)(channels == 4 ? 6 : 2);      // colour type: RGBA or RGB
				ihdr[10] = 0; ihdr[11] = 0; ihdr[12] = 0;     // compression, filter, interlace
				WriteChunk(png, "IHDR", ihdr);

				byte[] row = new byte[1 + width * channels];  // filter byte 0, then zero samples
				using (MemoryStream idat = new MemoryStream())
				{
					using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true))
						for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
					WriteChunk(png, "IDAT", idat.ToArray());
				}

				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteBE(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc32(head, 4, 4, 0xFFFFFFFFu);
			crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			WriteBE(tail, 0, crc);
			s.Write(tail, 0, 4);
		}

		static void WriteBE(byte[] d, int o, uint v)
		{
			d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v;
		}

		static uint Crc32(byte[] data, int offset, int count, uint crc)
		{
			if (s_crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				s_crcTable = table;
			}
			for (int i = offset; i < offset + count; i++) crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>The screen size the cameras without a target texture draw to (stand-in only; the host may change it).</summary>
		// The game lays its GUI out for 1920x1080 (GUIManager subtracts 960 and 540).
		internal static int s_screenWidth = 1920, s_screenHeight = 1080;

		private float m_aspect = -1f;

		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		/// <summary>The camera tagged "MainCamera" that is enabled and active; else the first enabled,
		/// active camera; else null.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in GameObject.AllInScene)
				{
					if (!go.activeInHierarchy) continue;
					foreach (Camera c in go.GetComponents<Camera>())
					{
						if (!c.enabled) continue;
						if (go.tag == "MainCamera") return c;
						if (first == null) first = c;
					}
				}
				return first;
			}
		}

		public int pixelWidth { get { return targetTexture ? targetTexture.width : s_screenWidth; } }
		public int pixelHeight { get { return targetTexture ? targetTexture.height : s_screenHeight; } }

		/// <summary>Width over height: the pixel size's unless set; ResetAspect returns to that.</summary>
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (float)pixelWidth / pixelHeight; }
			set { m_aspect = value; }
		}
		public void ResetAspect() { m_aspect = -1f; }

		/// <summary>How many times Render() was called (stand-in only: nothing is drawn).</summary>
		public int renderCount { get; private set; }

		public void Render() { renderCount++; }

		/// <summary>Pixels from the bottom-left of the camera's target; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = HalfHeightAt(v.z), halfW = halfH * aspect;
			float nx = halfW == 0f ? 0f : v.x / halfW, ny = halfH == 0f ? 0f : v.y / halfH;
			return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, v.z);
		}

		/// <summary>The world point under a screen pixel, position.z units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeightAt(position.z), halfW = halfH * aspect;
			float nx = position.x / pixelWidth * 2f - 1f, ny = position.y / pixelHeight * 2f - 1f;
			Vector3 v = new Vector3(nx * halfW, ny * halfH, position.z);
			return transform.position + transform.rotation * v;
		}

		float HalfHeightAt(float depth)
		{
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
