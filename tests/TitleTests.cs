using System.Collections.Generic;
using Xunit;

/// <summary>Title screen jobs (T1–T4), played through the example.</summary>
public class TitleTests
{
	[Fact]
	public void theTitleScreenOpensOnAFreshDatabase()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play("look ImgMoshiLock", "look ImgBigIssueLock", "look BtnCategory99", "look PnlBackGround");

			string screen = Game.screen(printed[0]);
			Assert.Contains("=== TitleScene ===", screen);
			Assert.Contains("TxtMoshiResult1: １回前：--", screen);
			Assert.Contains("TxtMoshiResult3: ３回前：--", screen);
			Assert.Contains("TxtCategoryNo01: 01", screen);
			Assert.Contains("TxtCategoryNo16: 16", screen);
			Assert.Contains("TxtCategoryNo99: 危", screen);
			Assert.Contains("TxtCategoryNm99: 危険予測", screen);
			Assert.Contains("[sound] se_interstitial", printed[0]);
			Assert.Contains("TxtCrispClose: ×", screen);
			Assert.Contains("active=True", printed[1]);
			Assert.Contains("active=True", printed[2]);
			Assert.Contains("color=RGBA(0.200, 0.200, 0.200, 1.000)", printed[3]);
			Assert.Contains("color=RGBA(0.125, 0.231, 0.718, 1.000)", printed[4]);
			Assert.Equal(1, game.scalar("Select Count(*) From M_System Where Idx = 1 And CurrentCheckLimit = 10 And FontSize = 2 And VibeSetting = 1"));
		}
	}
}
