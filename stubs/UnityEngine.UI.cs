// Stand-in for Unity's UI package (UnityEngine.UI): the graphics that the scripts set. Not Unity:
// plain components that hold their state; nothing is drawn.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		Color m_Color = Color.white;
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Image : Graphic
	{
		Sprite m_Sprite;
		float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); } }

		/// <summary>Sizes the rect to the sprite's own size.</summary>
		public void SetNativeSize()
		{
			if (m_Sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}

	/// <summary>A button; a tap is the host calling the method wired to it.</summary>
	public class Button : Behaviour
	{
		public Image image { get { return GetComponent<Image>(); } }
	}
}
