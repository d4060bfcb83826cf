// Stands in for Unity's UI (UnityEngine.UI): Graphic, Text, Image, Selectable, Button and
// SpriteState. Nothing is drawn; each keeps the values set on it. RectTransform is in Transform.cs.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		private string m_text = "";

		/// <summary>The text shown; null reads back as "".</summary>
		public string text { get { return m_text; } set { m_text = value ?? ""; } }
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public SpriteState spriteState;

		/// <summary>The Image the selectable swaps sprites on (its target graphic).</summary>
		public Image image;
	}

	public class Button : Selectable { }
}
