// Stand-in for SocialConnector, the phone's share sheet (a device): prints what would be shared.
namespace SocialConnector
{
	public static class SocialConnector
	{
		public static void Share(string text, string url = null, string textureUrl = null)
		{
			UnityEngine.Engine.output.WriteLine("[share] " + text.Replace("\n", "\\n") + " | " + (url ?? string.Empty).Replace("\n", "\\n") + " | " + textureUrl);
		}
	}
}
