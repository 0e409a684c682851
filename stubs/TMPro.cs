// Stand-in for TextMesh Pro (TMPro): the text component that the scripts set. Not the package: a
// plain component that holds its text and colour; nothing is drawn.
namespace TMPro
{
	public class TMP_Text : UnityEngine.UI.Graphic
	{
		string m_Text = string.Empty;
		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TMP_FontAsset : UnityEngine.Object { }
}
