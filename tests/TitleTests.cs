/*
 * Checks the title screen through the same Game harness. It covers the first drawing on a fresh
 * database, the in-house interstitial and big banner links, the category list's scrolling and
 * return position, the debug menu, the mock score lines, and the stars and gauges. Tests read the
 * list from play by index, with printed[0] before the first command, and use exec to set up data
 * that would take many runs to reach by play. STORE_URLS and storeUrlOf let the store-link checks
 * accept whichever sister app's picture was drawn.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>Title screen jobs (T1–T4), played through the example.</summary>
public class TitleTests
{
	/// <summary>Each sister app's picture (interstitial or big banner) and the store page it opens.</summary>
	static readonly Dictionary<string, string> STORE_URLS = new Dictionary<string, string>
	{
		{ "bonus_peka", "https://store.example/android/app/app1" },
		{ "plus_god", "https://store.example/android/app/app2" },
		{ "ichi_game_combo", "https://store.example/android/app/app3" },
	};

	/// <summary>The store page of the sister app whose picture a `look` printed.</summary>
	static string storeUrlOf(string look)
	{
		// A key matches only when it sits directly before " color=" in the look, so it must end
		// the sprite name, as in interstitial_ or big_banner_ followed by the key.
		foreach (KeyValuePair<string, string> app in STORE_URLS)
		{
			if (look.Contains(app.Key + " color=")) return app.Value;
		}
		// Assert.Fail throws, so the null return is never reached; it is there only because the
		// method must return a value.
		Assert.Fail("no sister app's picture: " + look);
		return null;
	}

	/// <summary>
	/// A fresh database shows the default title: no mock scores, the category names including 99,
	/// both locks shown, black stars and a hidden incorrect gauge. M_System holds CurrentCheckLimit
	/// 10, FontSize 2 and VibeSetting 1.
	/// </summary>
	[Fact]
	public void theTitleScreenOpensOnAFreshDatabase()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play("look ImgMoshiLock", "look ImgBigIssueLock", "look BtnCategory99", "look PnlBackGround", "look ImgStar01", "look ImgGageIncorrect01");

			string screen = Game.screen(printed[0]);
			Assert.Contains("=== TitleScene ===", screen);
			Assert.Contains("TxtMoshiResult1: １回前：--", screen);
			Assert.Contains("TxtMoshiResult2: ２回前：--", screen);
			Assert.Contains("TxtMoshiResult3: ３回前：--", screen);
			Assert.Contains("TxtCategoryNo01: 01", screen);
			Assert.Contains("TxtCategoryNm01: 信号", screen);
			Assert.Contains("TxtCategoryNo16: 16", screen);
			Assert.Contains("TxtCategoryNo99: 危", screen);
			Assert.Contains("TxtCategoryNm99: 危険予測", screen);
			// The interstitial's sound already appears in printed[0], before any command.
			Assert.Contains("[sound] se_interstitial", printed[0]);
			Assert.Contains("TxtCrispClose: ×", screen);
			Assert.Contains("active=True", printed[1]);
			Assert.Contains("active=True", printed[2]);
			// printed[3] is BtnCategory99 in grey while its content is locked; after debug 3 other
			// tests see a different colour.
			Assert.Contains("color=RGBA(0.200, 0.200, 0.200, 1.000)", printed[3]);
			Assert.Contains("color=RGBA(0.125, 0.231, 0.718, 1.000)", printed[4]);
			Assert.Contains("sprite=star_black", printed[5]);
			// No question has been answered yet, so the incorrect gauge at printed[6] is inactive.
			Assert.Contains("active=False", printed[6]);
			Assert.Equal(1, game.scalar("Select Count(*) From M_System Where Idx = @p0 And CurrentCheckLimit = @p1 And FontSize = @p2 And VibeSetting = @p3", 1, 10, 2, 1));
		}
	}

	/// <summary>
	/// Which sister app is drawn is not fixed here, so each [url] line is compared with the store
	/// page of whichever picture the preceding look printed.
	/// </summary>
	[Fact]
	public void theInHouseInterstitialAndTheBigBannerOpenTheirAppsStore()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play(
				"look ImgCrispAppImage", "ObjCrispInterstitial.tapToStore", "ObjCrispInterstitial.thisDestroy",
				"TitleTapManager.tapCategoryIssue 1", "MainTapManager.tapAnswerSei", "MainTapManager.tapEnd",
				"look BtnCrispBigBanner", "ResultController.tapToStore");

			Assert.Contains("sprite=interstitial_", printed[1]);
			Assert.Contains("[url] " + storeUrlOf(printed[1]), printed[2]);
			// printed[2]: tapping through to the store leaves the interstitial open, and only
			// thisDestroy at printed[3] removes it.
			Assert.Contains("TxtCrispClose: ×", Game.screen(printed[2]));
			Assert.DoesNotContain("TxtCrispClose", Game.screen(printed[3]));
			// printed[6] is tapEnd after one right answer, the result screen whose big banner is
			// looked at in printed[7].
			Assert.Contains("TxtCorrectCount: 1問中 1問正解", Game.screen(printed[6]));
			Assert.Contains("active=True", printed[7]);
			Assert.Contains("sprite=big_banner_", printed[7]);
			Assert.Contains("[url] " + storeUrlOf(printed[7]), printed[8]);
		}
	}

	/// <summary>
	/// Covers scroll jumps and a category whose every question is excluded. It also covers a return
	/// from a quiz to the title, which keeps the list scrolled near the played category and can
	/// start another category from its button.
	/// </summary>
	[Fact]
	public void theCategoryListStartsItsCategoriesAndComesBackToThePlayedOne()
	{
		using (Game game = new Game())
		{
			// Every question of category 3 excluded (through the quiz's report it takes one run each).
			game.exec("Update M_Issue Set Exclusion = @p1 Where IssueClass = @p1 And IssueCategory = @p0", 3, 1);
			List<string> printed = game.play(
				"ObjCrispInterstitial.thisDestroy", "TitleTapManager.tapScrollBottom", "look ScrlContent",
				"TitleTapManager.tapScrollTop", "look ScrlContent",
				"TitleTapManager.tapCategoryIssue 3", "PopUpController.tapPopUpOK",
				"TitleTapManager.tapCategoryIssue 5", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle", "look ScrlContent",
				"BtnCategory07.tapThis");

			// The bottom jump moves the content to y 1684 at printed[3], and the top jump brings
			// it back to 0 at printed[5].
			Assert.Contains("pos=(0, 1684)", printed[3]);
			Assert.Contains("pos=(0, 0)", printed[5]);
			// printed[6]: category 3 has no question left to ask, so a popup shows instead of a
			// quiz, and OK at printed[7] removes it.
			Assert.Contains("TxtPopUp: 対象となる問題が存在しません", Game.screen(printed[6]));
			Assert.DoesNotContain("TxtPopUp", Game.screen(printed[7]));
			// printed[8] is category 5's quiz; the return at printed[10] shows an interstitial ad
			// on the title.
			Assert.Contains("=== MainScene ===", Game.screen(printed[8]));
			Assert.Contains("TxtCategory: 歩行者の保護", Game.screen(printed[8]));
			Assert.Contains("TxtIssueNumDetail: カテゴリ:5 ", Game.screen(printed[8]));
			Assert.Contains("=== TitleScene ===", Game.screen(printed[10]));
			Assert.Contains("[ad] interstitial shown", printed[10]);
			// printed[11]: after coming back from category 5, the list sits at y 480, neither the
			// top nor the bottom position. printed[12] starts category 7 straight from its button.
			Assert.Contains("pos=(0, 480)", printed[11]);
			Assert.Contains("TxtIssueNumDetail: カテゴリ:7 ", Game.screen(printed[12]));
		}
	}

	/// <summary>
	/// debug 1 plays a rewarded video and unlocks the mock exam, and debug 2 shows an interstitial.
	/// By the end of debug 3, contents 1, 2 and 5 are open. debug 4 runs a three-question picture
	/// quiz, and debug 5 runs a two-question mock with pictures.
	/// </summary>
	[Fact]
	public void theDebugMenuUnlocksShowsAnAdOpensContentsAndPlaysThePictureQuizzes()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play(
				"ObjCrispInterstitial.thisDestroy", "TitleSceneManager.debug 1", "look ImgMoshiLock", "PopUpController.tapPopUpOK",
				"TitleSceneManager.debug 2", "TitleSceneManager.debug 3",
				"TitleSceneManager.debug 4", "look ImgIssueImage", "MainTapManager.tapAnswerSei", "MainTapManager.tapNext", "look ImgIssueImage",
				"MainTapManager.tapAnswerSei", "MainTapManager.tapNext", "look ImgIssueImage");

			Assert.Contains("[ad] rewarded video played", printed[2]);
			Assert.Contains("TxtPopUp: 模試のロックが解除されました", Game.screen(printed[2]));
			Assert.Contains("active=False", printed[3]);
			Assert.Contains("[ad] interstitial shown", printed[5]);
			Assert.Equal(3, game.scalar("Select Count(*) From M_Content Where IsOpen = @p0 And Content In (@p1, @p2, @p3)", 1, 1, 2, 5));
			// In debug 4's quiz, each tapAnswerSei and tapNext pair advances the counter, and the
			// picture follows it from issue_001 to issue_003.
			Assert.Contains("TxtIssueNum: 1/3", Game.screen(printed[7]));
			Assert.Contains("sprite=issue_001", printed[8]);
			Assert.Contains("TxtIssueNum: 2/3", Game.screen(printed[10]));
			Assert.Contains("sprite=issue_002", printed[11]);
			Assert.Contains("TxtIssueNum: 3/3", Game.screen(printed[13]));
			Assert.Contains("sprite=issue_003", printed[14]);

			// A second play on the same Game; printed[1] and [2] show BtnCategory99 in its open
			// colour and the big-issue lock hidden, both left by debug 3.
			printed = game.play("look BtnCategory99", "look ImgBigIssueLock", "TitleSceneManager.debug 5", "look ImgIssueImage");
			Assert.Contains("color=RGBA(0.180, 0.840, 1.000, 1.000)", printed[1]);
			Assert.Contains("active=False", printed[2]);
			Assert.Contains("TxtIssueNum: 1/2", Game.screen(printed[3]));
			Assert.Contains("TxtCategory: -第1回 模試-", Game.screen(printed[3]));
			Assert.Contains("sprite=issue_004", printed[4]);
		}
	}

	/// <summary>
	/// Inserts mock results one at a time and rereads the title, which fills three slots newest
	/// first and shows dashes for empty ones.
	/// </summary>
	[Fact]
	public void theMockScoresShowNewestFirstAndDashesForMissingOnes()
	{
		using (Game game = new Game())
		{
			// Saved mock results (playing a mock exam to its end takes one run each).
			game.exec("Insert Into D_MoshiResult (ResultNum, MoshiNo, IssueCount, CorrectCount, Score) Values (@p0, @p0, 5, 4, @p1)", 1, 70);
			// play with no commands still returns printed[0], the title drawn from the tables as
			// they are now.
			string screen = Game.screen(game.play()[0]);
			Assert.Contains("TxtMoshiResult1: １回前：70点", screen);
			Assert.Contains("TxtMoshiResult2: ２回前：--", screen);
			Assert.Contains("TxtMoshiResult3: ３回前：--", screen);

			// @p0 serves as both ResultNum and MoshiNo, so each result is its own mock number.
			game.exec("Insert Into D_MoshiResult (ResultNum, MoshiNo, IssueCount, CorrectCount, Score) Values (@p0, @p0, 5, 4, @p1)", 2, 80);
			screen = Game.screen(game.play()[0]);
			Assert.Contains("TxtMoshiResult1: １回前：80点", screen);
			Assert.Contains("TxtMoshiResult2: ２回前：70点", screen);
			Assert.Contains("TxtMoshiResult3: ３回前：--", screen);

			// With four results stored and only three slots, the 70 from ResultNum 1 drops out,
			// leaving 95, 90 and 80.
			game.exec("Insert Into D_MoshiResult (ResultNum, MoshiNo, IssueCount, CorrectCount, Score) Values (@p0, @p0, 5, 4, @p1)", 3, 90);
			game.exec("Insert Into D_MoshiResult (ResultNum, MoshiNo, IssueCount, CorrectCount, Score) Values (@p0, @p0, 5, 4, @p1)", 4, 95);
			screen = Game.screen(game.play()[0]);
			Assert.Contains("TxtMoshiResult1: １回前：95点", screen);
			Assert.Contains("TxtMoshiResult2: ２回前：90点", screen);
			Assert.Contains("TxtMoshiResult3: ３回前：80点", screen);
		}
	}

	/// <summary>
	/// A category's star and gauges come from LastTimeResult1, where 1 counts as right, 2 as wrong
	/// and 0 as untried. ScreenMode 1 turns the title black.
	/// </summary>
	[Fact]
	public void theStarsAndGaugesFollowTheLastResultsAndScreenMode1PaintsBlack()
	{
		using (Game game = new Game())
		{
			// Last results and dark mode set directly: reaching them by play takes many quizzes.
			game.exec("Update M_Issue Set LastTimeResult1 = @p0 Where IssueClass = @p1 And IssueCategory In (@p2, @p3)", 1, 1, 1, 3);
			// Category 3 gets 10 questions, 9 right and 1 wrong: 90 %.
			for (int i = 0; i < 4; i++)
			{
				// The parameters are not in column order: @p0 is IssueNo 901 to 904, @p1 the
				// result (2 for the first, 1 for the rest), @p2 IssueClass 1, @p3 MoshiNo 0 and
				// @p4 category 3. With the category's six questions already at 1, that gives 9
				// right of 10.
				game.exec("Insert Into M_Issue (IssueClass, MoshiNo, IssueCategory, IssueNo, IssueText, LastTimeResult1) Values (@p2, @p3, @p4, @p0, @p5, @p1)", 901 + i, i == 0 ? 2 : 1, 1, 0, 3, "テスト問題文");
			}
			// Category 4: 3 right, 2 wrong, 1 untried of 6.
			game.exec("Update M_Issue Set LastTimeResult1 = @p0 Where IssueClass = @p2 And IssueCategory = @p3 And IssueNo In (Select IssueNo From M_Issue Where IssueClass = @p2 And IssueCategory = @p3 Order By IssueNo Limit @p1)", 2, 5, 1, 4);
			// The first update marks the five lowest IssueNo as wrong, and this one turns the
			// lowest three of them back to right, leaving 3 right, 2 wrong and 1 untried.
			game.exec("Update M_Issue Set LastTimeResult1 = @p0 Where IssueClass = @p2 And IssueCategory = @p3 And IssueNo In (Select IssueNo From M_Issue Where IssueClass = @p2 And IssueCategory = @p3 Order By IssueNo Limit @p1)", 1, 3, 1, 4);
			// Category 2: all tried, 5 of 6 right.
			game.exec("Update M_Issue Set LastTimeResult1 = @p0 Where IssueClass = @p1 And IssueCategory = @p2", 1, 1, 2);
			// Only the lowest IssueNo goes back to wrong, giving 5 of 6 right.
			game.exec("Update M_Issue Set LastTimeResult1 = @p0 Where IssueClass = @p1 And IssueCategory = @p2 And IssueNo = (Select Min(IssueNo) From M_Issue Where IssueClass = @p1 And IssueCategory = @p2)", 2, 1, 2);
			// @p0 is used both for ScreenMode and for Idx, so both are 1.
			game.exec("Update M_System Set ScreenMode = @p0 Where Idx = @p0", 1);

			List<string> printed = game.play("look ImgStar01", "look ImgStar02", "look ImgStar03", "look ImgStar04",
				"look ImgGageCorrect04", "look ImgGageIncorrect04", "look PnlBackGround", "look PnlTitle");
			// Category 1, all right, gets gold; category 2 at 5 of 6 (83 %) gets black; category 3
			// at 90 % gets silver; the partly tried category 4 gets black.
			Assert.Contains("sprite=star_gold", printed[1]);
			Assert.Contains("sprite=star_black", printed[2]);
			Assert.Contains("sprite=star_silver", printed[3]);
			Assert.Contains("sprite=star_black", printed[4]);
			// Category 4's gauges: 3 of 6 right gives width 100, and right plus wrong, 5 of 6,
			// gives 166.67. Both fit a 200 wide gauge where pos is minus half the shortfall: -(200
			// - 100) / 2 = -50 and -(200 - 166.67) / 2 = -16.67.
			Assert.Contains("pos=(-50, 0) size=(100, 5)", printed[5]);
			Assert.Contains("active=True", printed[6]);
			Assert.Contains("pos=(-16.67, 0) size=(166.67, 5)", printed[6]);
			Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", printed[7]);
			Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", printed[8]);
		}
	}
}
