/*
 * Drives the example game through scripted command lists and checks both what each step printed
 * and what the database holds afterwards, for the settings panel, the two reset jobs and the
 * review prompt. Each test builds a Game in a using block, runs play and reads the returned list
 * by index. printed[0] comes before the first command, so printed[n] is what the nth command
 * printed, and Game.screen of an entry is matched against lines of the form "name: text". Where
 * reaching a state by play would take long, exec writes it straight into M_Issue, M_System or
 * D_MoshiResult first, and scalar reads the outcome back.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>Settings, resets and review jobs (S1–S5), played through the example.</summary>
public class SettingTests
{
	/// <summary>
	/// Colour a look prints for a font size button that is not the selected one; ON_COLOR marks the
	/// selected one. A fresh database stores FontSize 2, which is why BtnSettingFontSizeM shows
	/// ON_COLOR before any change.
	/// </summary>
	const string OFF_COLOR = "color=RGBA(0.200, 0.200, 0.200, 1.000)";
	const string ON_COLOR = "color=RGBA(0.300, 0.300, 0.950, 1.000)";

	/// <summary>Brings the category-quiz answered count past 30 (by play: 31 answers).</summary>
	static void answerCategories1To6(Game game)
	{
		// Sets LastTimeResult1 to 1, the value other tests treat as a right answer, for every
		// class 1 question in categories 1 to 6, so the count is reached without playing. Between
		// is inclusive, so category 6 counts.
		game.exec("Update M_Issue Set LastTimeResult1 = @p0 Where IssueClass = @p1 And IssueCategory Between @p2 And @p3", 1, 1, 1, 6);
	}

	/// <summary>
	/// Changes vibration, next-question mode, font size 3, issue speed and sound effects in one
	/// panel session, applies them, and checks both the buttons and the saved M_System row.
	/// </summary>
	[Fact]
	public void appliedSettingsAreSavedAndTheQuizFollowsThem()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play(
				"TitleTapManager.tapSetting", "look BtnSettingVibe", "look BtnSettingFontSizeM",
				"SettingController.settingVibeChange", "SettingController.settingNextMode",
				"SettingController.settingFontSizeChange 3", "SettingController.settingIssueSpeedChange",
				"look BtnSettingVibe", "look BtnSettingFontSizeL", "look BtnSettingIssueSpeed", "SettingController.settingSEChange",
				"SettingController.settingCommit", "PopUpController.tapPopUpOK", "look PnlSetting",
				"TitleTapManager.tapCategoryIssue 1", "MainTapManager.tapAnswerGo");

			// printed[1] follows tapSetting; printed[2] and [3] are the looks before any change,
			// with vibration on and the M font button selected.
			Assert.Contains("TxtSettingTitle: アプリ設定", Game.screen(printed[1]));
			Assert.Contains("sprite=btn_on ", printed[2]);
			Assert.Contains(ON_COLOR, printed[3]);
			// After the toggles, the vibration button reads off at printed[8], and font size 3
			// selects the L button in ON_COLOR at printed[9].
			Assert.Contains("sprite=btn_off ", printed[8]);
			Assert.Contains(ON_COLOR, printed[9]);
			Assert.Contains("sprite=btn_on_all ", printed[10]);
			// printed[12] is settingCommit: the save runs to its end and announces itself in a
			// popup, and OK at printed[13] closes both popup and panel.
			Assert.Contains("progress処理終了しました", printed[12]);
			Assert.Contains("TxtPopUp: 設定を適用しました", Game.screen(printed[12]));
			Assert.DoesNotContain("TxtSettingTitle", Game.screen(printed[13]));
			Assert.Contains("active=False", printed[14]);
			// printed[16] is the answer: with vibration off no [vibrate] line appears, and the
			// changed next-question mode asks for a screen tap instead of the next-question button
			// seen in the following test.
			string answered = printed[16];
			Assert.Contains("TxtAnswerResult: 結果:不正解", Game.screen(answered));
			Assert.DoesNotContain("[vibrate]", answered);
			Assert.Contains("TxtNextScreen: 画面をタップして次へ", Game.screen(answered));
			// All five values must match on the Idx 1 row for the count to be 1, so one query
			// checks that every setting was written.
			Assert.Equal(1, game.scalar("Select Count(*) From M_System Where Idx = @p0 And VibeSetting = @p1 And NextIssueSetting = @p2 And FontSize = @p3 And SE_OnOff = @p4", 1, 0, 1, 3, 0));
			// Besides M_System, applying also leaves ContentStatus 2 on content 6 in M_Content.
			Assert.Equal(2, game.scalar("Select ContentStatus From M_Content Where Content = @p0", 6));
		}
	}

	/// <summary>
	/// Closing asks for confirmation only when something was changed: No keeps the panel open with
	/// the change, and Yes closes it and drops the change without touching the stored setting.
	/// </summary>
	[Fact]
	public void closingWithUnsavedChangesAsksAndYesDropsThem()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play(
				"TitleTapManager.tapSetting", "SettingController.close", "look PnlSetting",
				"TitleTapManager.tapSetting", "SettingController.settingVibeChange", "SettingController.close",
				"PopUpController.tapPopUpNo", "SettingController.close", "PopUpController.tapPopUpYes",
				"look PnlSetting", "TitleTapManager.tapSetting", "look BtnSettingVibe",
				"TitleTapManager.tapCategoryIssue 1", "MainTapManager.tapAnswerGo");

			// printed[2] is a close with nothing changed: no popup, and the panel is already
			// inactive at printed[3].
			Assert.DoesNotContain("TxtPopUp:", Game.screen(printed[2]));
			Assert.Contains("active=False", printed[3]);
			// printed[6] is the close after the vibration toggle; printed[7] is No, which leaves
			// the settings panel on screen and the popup gone.
			Assert.Contains("TxtPopUp: 設定が変更されています<br>適用せずに閉じますか？", Game.screen(printed[6]));
			Assert.Contains("TxtSettingTitle: アプリ設定", Game.screen(printed[7]));
			Assert.DoesNotContain("TxtPopUp:", Game.screen(printed[7]));
			// printed[10] follows Yes; reopening shows the vibration button back on at
			// printed[12], so the unapplied toggle was not kept in the panel either.
			Assert.Contains("active=False", printed[10]);
			Assert.Contains("sprite=btn_on ", printed[12]);
			// printed[14]: with vibration still on, a wrong answer vibrates, and the default mode
			// offers the next-question button.
			Assert.Contains("TxtAnswerResult: 結果:不正解", Game.screen(printed[14]));
			Assert.Contains("[vibrate]", printed[14]);
			Assert.Contains("TxtBtnNextText: 次の問題へ", Game.screen(printed[14]));
			Assert.Equal(1, game.scalar("Select VibeSetting From M_System Where Idx = @p0", 1));
		}
	}

	/// <summary>
	/// Toggling only the issue speed also counts as a change for the close prompt, and a font size
	/// outside the three buttons can still be chosen and saved.
	/// </summary>
	[Fact]
	public void aContentOnlyChangeAlsoAsksAndAnUnknownFontSizeSelectsNone()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play(
				"TitleTapManager.tapSetting", "SettingController.settingIssueSpeedChange", "SettingController.close",
				"PopUpController.tapPopUpNo", "SettingController.settingFontSizeChange 5",
				"look BtnSettingFontSizeS", "look BtnSettingFontSizeM", "look BtnSettingFontSizeL",
				"SettingController.settingCommit", "PopUpController.tapPopUpOK",
				"TitleTapManager.tapSetting", "SettingController.close");

			// printed[3] is the close after the issue speed toggle; No at printed[4] keeps the
			// panel open for the next steps.
			Assert.Contains("TxtPopUp: 設定が変更されています", Game.screen(printed[3]));
			// Font size 5 matches none of S, M or L, so all three looks at printed[6] to [8] show
			// OFF_COLOR.
			Assert.Contains(OFF_COLOR, printed[6]);
			Assert.Contains(OFF_COLOR, printed[7]);
			Assert.Contains(OFF_COLOR, printed[8]);
			// printed[12]: after the commit, a fresh open followed by a close finds nothing
			// changed, so the panel closes without a popup.
			Assert.DoesNotContain("TxtPopUp:", Game.screen(printed[12]));
			Assert.DoesNotContain("TxtSettingTitle", Game.screen(printed[12]));
			// The out-of-range value 5 is stored as given.
			Assert.Equal(5, game.scalar("Select FontSize From M_System Where Idx = @p0", 1));
		}
	}

	/// <summary>
	/// Dark mode stays locked until enough category questions have been asked. Once unlocked, it
	/// shows a video prompt, and once on it paints the title, background, quiz text and answer
	/// buttons. Switching it back goes through commit like the other settings.
	/// </summary>
	[Fact]
	public void darkModeOpensAfterItsLockPlaysAVideoAndPaintsTitleAndQuiz()
	{
		using (Game game = new Game())
		{
			// Opens the panel, taps dark mode while it is locked, dismisses the popup with OK,
			// then starts category 1.
			List<string> commands = new List<string> { "TitleTapManager.tapSetting", "SettingController.settingDarkMode", "PopUpController.tapPopUpOK", "SettingController.close", "TitleTapManager.tapCategoryIssue 1" };
			// Six right answers, each followed by tapNext, so the lock's remaining count can be
			// compared before and after.
			for (int i = 0; i < 6; i++)
			{
				commands.Add("MainTapManager.tapAnswerSei");
				commands.Add("MainTapManager.tapNext");
			}
			commands.AddRange(new[] {
				"MainTapManager.tapReturnToTitle", "TitleTapManager.tapSetting", "SettingController.settingDarkMode",
				"PopUpController.tapPopUpOK", "TitleSceneManager.debug 3", "SettingController.close",
				"TitleTapManager.tapSetting", "look ImgDarkModeLock", "SettingController.settingDarkMode",
				"PopUpController.tapPopUpYes", "look PnlSetting", "look PnlTitle",
				"TitleTapManager.tapCategoryIssue 1", "look PnlBackGround", "look TxtIssue", "look BtnSeiGo_Sei" });
			List<string> printed = game.play(commands.ToArray());

			// printed[2] is the locked tap with 90 to go; printed[20] is the same tap after the
			// six answers: 90 - 6 = 84.
			Assert.Contains("カテゴリの問題があと<br>90問 出題されると解放されます", Game.screen(printed[2]));
			Assert.Contains("カテゴリの問題があと<br>84問 出題されると解放されます", Game.screen(printed[20]));
			// printed[22] is debug 3. After it, the lock looked at in printed[25] is hidden, and
			// the dark mode tap at printed[26] offers the video instead.
			Assert.Contains("active=False", printed[25]);
			Assert.Contains("TxtPopUp: 短い動画を見て<br>ダークモードに変更しますか？", Game.screen(printed[26]));
			// printed[27] is Yes: the rewarded video plays, the panel closes at printed[28] and
			// the title turns black at printed[29], all without a commit.
			Assert.Contains("[ad] rewarded video played", printed[27]);
			Assert.Contains("active=False", printed[28]);
			Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", printed[29]);
			// printed[31] to [33] come from category 1's quiz: a black background, white question
			// text and the g sprite for the right-answer button, the same sprite that button
			// design 2 gives in the review test.
			Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", printed[31]);
			Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 1.000)", printed[32]);
			Assert.Contains("sprite=btn_seigo_g_sei", printed[33]);
			// ScreenMode 1 is already stored at this point, before any commit.
			Assert.Equal(1, game.scalar("Select ScreenMode From M_System Where Idx = @p0", 1));

			// A second play on the same Game, starting from the quiz screen left above; its
			// printed[0] again precedes the first command.
			printed = game.play("look PnlTitle", "TitleTapManager.tapSetting", "look BtnSettingScreenMode", "SettingController.settingDarkMode",
				"look BtnSettingScreenMode", "SettingController.settingCommit", "PopUpController.tapPopUpOK", "look PnlTitle");

			// Once unlocked, the tap at printed[4] switches without a popup and the button reads
			// off at printed[5]. After commit and OK, the title at printed[8] leaves black and
			// ScreenMode returns to 0.
			Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", printed[1]);
			Assert.Contains("sprite=btn_on ", printed[3]);
			Assert.DoesNotContain("TxtPopUp:", Game.screen(printed[4]));
			Assert.Contains("sprite=btn_off ", printed[5]);
			Assert.Contains("color=RGBA(0.176, 0.325, 1.000, 1.000)", printed[8]);
			Assert.Equal(0, game.scalar("Select ScreenMode From M_System Where Idx = @p0", 1));
		}
	}

	/// <summary>
	/// Resetting checks asks first: No leaves the one check made in the quiz, and Yes clears it, so
	/// the checked-question quiz has nothing to offer.
	/// </summary>
	[Fact]
	public void resetBookmarksAsksThenClearsEveryCheck()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play(
				"TitleTapManager.tapCategoryIssue 1", "MainTapManager.changeCheck", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle",
				"TitleTapManager.tapSetting", "SettingController.tapInitCheck", "PopUpController.tapPopUpNo");

			// printed[6] is the confirmation; after No, the count still finds the single check
			// from changeCheck.
			Assert.Contains("TxtPopUp: 全てのチェックを初期化します<br><br>よろしいですか？", Game.screen(printed[6]));
			Assert.Equal(1, game.scalar("Select Count(*) From M_Issue Where IsCheck = @p0", 1));

			printed = game.play("TitleTapManager.tapSetting", "SettingController.tapInitCheck", "PopUpController.tapPopUpYes",
				"PopUpController.tapPopUpOK", "SettingController.close", "TitleTapManager.tapCheckedIssue");

			// printed[3] is Yes: the reset finishes, plays se_comp and reports itself in a popup.
			Assert.Contains("progress処理終了しました", printed[3]);
			Assert.Contains("[sound] se_comp", printed[3]);
			Assert.Contains("TxtPopUp: 全てのチェックを初期化しました", Game.screen(printed[3]));
			// printed[6] is tapCheckedIssue after the reset: with no checked question left it
			// shows the empty-target popup instead of a quiz.
			Assert.Contains("TxtPopUp: 対象となる問題が存在しません", Game.screen(printed[6]));
			Assert.Equal(0, game.scalar("Select Count(*) From M_Issue Where IsCheck = @p0", 1));
		}
	}

	/// <summary>
	/// Resetting all data clears checks, exclusions, last results and mock results, and the title
	/// is redrawn from the emptied tables in the same step.
	/// </summary>
	[Fact]
	public void resetAllDataClearsProgressAndRedrawsTheTitle()
	{
		using (Game game = new Game())
		{
			// One check and six right answers in category 1, then back to the title.
			List<string> commands = new List<string> { "TitleTapManager.tapCategoryIssue 1", "MainTapManager.changeCheck" };
			for (int i = 0; i < 6; i++)
			{
				commands.Add("MainTapManager.tapAnswerSei");
				commands.Add("MainTapManager.tapNext");
			}
			commands.Add("MainTapManager.tapReturnToTitle");
			game.play(commands.ToArray());
			// A mock result and an exclusion by play would take a whole mock exam and a report.
			game.exec("Insert Into D_MoshiResult (ResultNum, MoshiNo, IssueCount, CorrectCount, Score) Values (@p0, @p1, @p2, @p3, @p4)", 1, 1, 5, 4, 80);
			// Excludes the question with CategoryInternalNo 1 in category 2.
			game.exec("Update M_Issue Set Exclusion = @p0 Where IssueCategory = @p1 And CategoryInternalNo = @p2", 1, 2, 1);

			List<string> printed = game.play("look ImgGageCorrect01", "TitleTapManager.tapSetting", "SettingController.tapInitAllData",
				"PopUpController.tapPopUpYes", "look ImgGageCorrect01", "look ImgStar01", "look ImgBigIssueLock");

			// printed[0] already shows the inserted score of 80, and printed[1] shows category 1's
			// correct gauge width after the six right answers.
			Assert.Contains("TxtMoshiResult1: １回前：80点", Game.screen(printed[0]));
			Assert.Contains("size=(133.33, 5)", printed[1]);
			Assert.Contains("TxtPopUp: アプリデータを初期化します<br><br>よろしいですか？", Game.screen(printed[3]));
			// printed[4] is Yes: the reset completes without an [exception] line, and the title
			// already shows dashes for the mock score when the popup is read.
			Assert.Contains("progress処理終了しました", printed[4]);
			Assert.DoesNotContain("[exception]", printed[4]);
			Assert.Contains("TxtPopUp: アプリのデータを初期化しました", Game.screen(printed[4]));
			Assert.Contains("TxtMoshiResult1: １回前：--", Game.screen(printed[4]));
			// The gauge falls to width 0 and the star to black; the big-issue lock, never opened
			// in this test, is shown at printed[7].
			Assert.Contains("size=(0, 5)", printed[5]);
			Assert.Contains("sprite=star_black", printed[6]);
			Assert.Contains("active=True", printed[7]);
			// The query counts rows whose five check, exclusion and result columns sum to more
			// than 0, and the reset must leave none of them.
			Assert.Equal(0, game.scalar("Select Count(*) From M_Issue Where IsCheck + Exclusion + LastTimeResult1 + LastTimeResult2 + LastTimeResult3 > @p0", 0));
			Assert.Equal(0, game.scalar("Select Count(*) From D_MoshiResult"));
		}
	}

	/// <summary>
	/// Here debug 3 opens the big issue first, and the reset must redraw the title without error
	/// while keeping that content's lock hidden and its button in the open colour.
	/// </summary>
	[Fact]
	public void resetAllDataRedrawsTheOpenBigIssueButtonWithItsLockHidden()
	{
		using (Game game = new Game())
		{
			game.play("TitleSceneManager.debug 3");
			// A mock result by play would take a whole mock exam.
			game.exec("Insert Into D_MoshiResult (ResultNum, MoshiNo, IssueCount, CorrectCount, Score) Values (@p0, @p1, @p2, @p3, @p4)", 1, 1, 5, 4, 80);

			List<string> printed = game.play("look ImgBigIssueLock", "TitleTapManager.tapSetting", "SettingController.tapInitAllData",
				"PopUpController.tapPopUpYes", "look ImgBigIssueLock", "look BtnCategory99");

			// printed[1] shows the lock hidden before the reset. printed[5] and [6] show it still
			// hidden, with BtnCategory99 in the colour the TitleTests debug test sees after debug
			// 3.
			Assert.Contains("active=False", printed[1]);
			Assert.DoesNotContain("[exception]", printed[4]);
			Assert.Contains("TxtPopUp: アプリのデータを初期化しました", Game.screen(printed[4]));
			Assert.Contains("TxtMoshiResult1: １回前：--", Game.screen(printed[4]));
			Assert.Contains("active=False", printed[5]);
			Assert.Contains("color=RGBA(0.180, 0.840, 1.000, 1.000)", printed[6]);
		}
	}

	/// <summary>
	/// After more than 30 answers, returning from a quiz shows the review prompt. Tapping review
	/// opens the store, stores ReviewFlg 2 and opens content 4, which adds the button design
	/// setting to the panel.
	/// </summary>
	[Fact]
	public void reviewSavesItsFlagOpensTheStoreAndTheButtonDesign()
	{
		using (Game game = new Game())
		{
			// 31 answers by play would take many quizzes.
			answerCategories1To6(game);

			List<string> printed = game.play(
				"TitleTapManager.tapRandomIssue", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle", "PopUpController.tapReview",
				"TitleTapManager.tapSetting", "look ImgButtonDesignCursol", "SettingController.settingButtonDesignChange 2",
				"look ImgButtonDesignCursol", "SettingController.settingCommit", "PopUpController.tapPopUpOK",
				"TitleTapManager.tapRandomIssue", "look BtnSeiGo_Sei");

			// printed[0] is the title before any play, and the panel has no button design row yet.
			Assert.DoesNotContain("TxtSettingButtonDesign", Game.screen(printed[0]));
			// printed[3] is the return to the title, where the prompt appears; printed[4] is
			// tapReview, which prints a [url] line and closes the prompt.
			Assert.Contains("TxtPleaseReview: アプリを応援していただけますか？", Game.screen(printed[3]));
			Assert.Contains("[url] https://", printed[4]);
			Assert.DoesNotContain("TxtPleaseReview", Game.screen(printed[4]));
			Assert.Contains("TxtSettingButtonDesign: 正誤ボタンデザイン", Game.screen(printed[5]));
			// The cursor moves from x -150 to x 150 when design 2 is chosen. After the commit, the
			// quiz's right-answer button at printed[12] uses the g sprite.
			Assert.Contains("pos=(-150, 0)", printed[6]);
			Assert.Contains("pos=(150, 0)", printed[8]);
			Assert.Contains("sprite=btn_seigo_g_sei", printed[12]);
			Assert.Equal(2, game.scalar("Select ReviewFlg From M_System Where Idx = @p0", 1));
			// Content 4 is both open and at ContentStatus 2.
			Assert.Equal(1, game.scalar("Select Count(*) From M_Content Where Content = @p0 And IsOpen = @p1 And ContentStatus = @p2", 4, 1, 2));
		}
	}

	/// <summary>
	/// Declining the review closes the prompt without opening the store and stores ReviewFlg 1.
	/// After that, neither the mock type selection nor a later return from a quiz brings the prompt
	/// back.
	/// </summary>
	[Fact]
	public void notNowClosesTheReviewPromptAndItDoesNotComeAgain()
	{
		using (Game game = new Game())
		{
			// 31 answers by play would take many quizzes.
			answerCategories1To6(game);

			List<string> printed = game.play(
				"TitleTapManager.tapRandomIssue", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle", "PopUpController.tapDontReview",
				"look PnlPopUp", "TitleSceneManager.debug 3", "TitleTapManager.tapMoshi", "PopUpController.tapCloseMoshiTypeSelect",
				"TitleTapManager.tapRandomIssue", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle");

			Assert.Contains("TxtPleaseReview: アプリを応援していただけますか？", Game.screen(printed[3]));
			Assert.DoesNotContain("[url]", printed[4]);
			// printed[5] shows PnlPopUp inactive right after tapDontReview.
			Assert.Contains("active=False", printed[5]);
			// debug 3 comes before tapMoshi; at printed[7] the mock type selection is on screen
			// and the review prompt is not.
			Assert.Contains("TxtMoshiTypeSelect: 模試の形式を選択してください", Game.screen(printed[7]));
			Assert.DoesNotContain("TxtPleaseReview", Game.screen(printed[7]));
			// printed[11] is the second return from a quiz: an interstitial is shown, and no
			// review text is printed at all, on or off screen.
			Assert.DoesNotContain("TxtPleaseReview", printed[11]);
			Assert.Contains("[ad] interstitial shown", printed[11]);
			// ReviewFlg stays 1 and content 4 stays closed.
			Assert.Equal(1, game.scalar("Select ReviewFlg From M_System Where Idx = @p0", 1));
			Assert.Equal(0, game.scalar("Select IsOpen From M_Content Where Content = @p0", 4));
		}
	}
}
