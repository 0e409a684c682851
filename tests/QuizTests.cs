/*
 * Plays quiz scripts through Game from the title screen. It checks what each command printed and
 * what the run left in M_Issue, M_System and M_Content. shown reads one object's text from the
 * last screen of a command's output. round builds the usual answer-and-next pattern, so after a
 * start at printed[1], question k's answer is at printed[2k] and the next screen at printed[2k +
 * 1]. Several facts play the same Game more than once or set rows by SQL between plays; each run
 * starts the example afresh and reads what the previous run left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Quiz jobs (Q1–Q11), played through the example from the title screen.</summary>
public class QuizTests
{
	/// <summary>The text that the screen after a command shows for one object, or null.</summary>
	static string shown(string printed, string name)
	{
		// Game.screen keeps only the text from the last "=== " header, so lines printed before the
		// final screen can't match. Multiline lets ^ and $ match at each line. A missing object
		// gives null, which facts use to assert that something is absent.
		Match m = Regex.Match(Game.screen(printed), "^" + name + ": (.*)$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	/// <summary>The title tap, then each answer followed by a tap on the next button.</summary>
	static string[] round(string start, params string[] answers)
	{
		// For example, round("s", "Sei", "Go") gives s, tapAnswerSei, tapNext, tapAnswerGo,
		// tapNext.
		return new[] { start }.Concat(answers.SelectMany(a => new[] { "MainTapManager.tapAnswer" + a, "MainTapManager.tapNext" })).ToArray();
	}

	[Fact]
	public void aRandomQuizServesTenQuestionsFromTenCategoriesAfterTheCountdown()
	{
		using (Game game = new Game())
		{
			// Ten answers make 21 commands. Question k shows at printed[2k − 1], its answer at
			// printed[2k], and printed[21] is the result screen.
			List<string> printed = game.play(round("TitleTapManager.tapRandomIssue", Enumerable.Repeat("Sei", 10).ToArray()));

			// All three count sounds come in the start's output, before the main screen.
			Assert.Equal(3, Regex.Matches(printed[1], @"\[sound\] se_count").Count);
			Assert.Contains("=== MainScene ===", printed[1]);
			Assert.Equal("1/10", shown(printed[1], "TxtIssueNum"));
			Assert.True(shown(printed[1], "TxtIssue").Length > 5);
			// Reads the number after the category label in TxtIssueNumDetail on each of the ten
			// question screens, at printed[1], [3] … [19].
			List<string> categories = Enumerable.Range(0, 10)
				.Select(i => Regex.Match(shown(printed[1 + 2 * i], "TxtIssueNumDetail"), @"カテゴリ:(\d+) ").Groups[1].Value)
				.ToList();
			// Ten distinct values mean no category repeats.
			Assert.Equal(10, categories.Distinct().Count());
			Assert.Equal("10/10", shown(printed[19], "TxtIssueNum"));
			// After the tenth answer, the next button carries the result label instead of the
			// per-question one.
			Assert.Equal("結果に進む", shown(printed[20], "TxtBtnNextText"));
			Assert.Matches(@"^10問中 \d+問正解$", shown(printed[21], "TxtCorrectCount"));
		}
	}

	[Fact]
	public void anAnswerShowsItsResultOnceAndTheNextButtonMovesOn()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play("TitleTapManager.tapCategoryIssue 1", "MainTapManager.tapAnswerSei", "MainTapManager.tapAnswerGo", "MainTapManager.tapNext", "MainTapManager.tapAnswerGo");

			// printed[2] is a right answer: a sound, no vibration, and the result, correct answer
			// and commentary.
			Assert.Contains("[sound] se_correct", printed[2]);
			Assert.DoesNotContain("[vibrate]", printed[2]);
			Assert.Equal("結果:正解", shown(printed[2], "TxtAnswerResult"));
			Assert.Equal("正解:正", shown(printed[2], "TxtCorrectAnswer"));
			Assert.StartsWith("黄色は原則として停止", shown(printed[2], "TxtCommentary"));
			Assert.Equal("次の問題へ", shown(printed[2], "TxtBtnNextText"));
			// A second answer on the same question, Go, is ignored: no sound, and the result stays
			// right.
			Assert.DoesNotContain("[sound]", printed[3]);
			Assert.Equal("結果:正解", shown(printed[3], "TxtAnswerResult"));
			// The round has six questions, and the result texts are cleared on the next one.
			Assert.Equal("2/6", shown(printed[4], "TxtIssueNum"));
			Assert.Equal("カテゴリ:1 問題No:2", shown(printed[4], "TxtIssueNumDetail"));
			Assert.Null(shown(printed[4], "TxtAnswerResult"));
			// While vibration is on, a wrong answer both vibrates and sounds.
			Assert.Contains("[vibrate]", printed[5]);
			Assert.Contains("[sound] se_incorrect", printed[5]);
			Assert.Equal("結果:不正解", shown(printed[5], "TxtAnswerResult"));

			// Vibration off in the settings: a wrong answer only sounds.
			printed = game.play("TitleTapManager.tapSetting", "SettingController.settingVibeChange", "SettingController.settingCommit", "PopUpController.tapPopUpOK", "SettingController.close",
				"TitleTapManager.tapCategoryIssue 1", "MainTapManager.tapAnswerGo");
			Assert.Equal("結果:不正解", shown(printed[7], "TxtAnswerResult"));
			Assert.Contains("[sound] se_incorrect", printed[7]);
			Assert.DoesNotContain("[vibrate]", printed[7]);
		}
	}

	[Fact]
	public void theResultCountsTheAnswersAndShiftsTheSavedResults()
	{
		using (Game game = new Game())
		{
			// Bookmarks question 1, answers it wrong and ends, so printed[4] is the result.
			List<string> printed = game.play("TitleTapManager.tapCategoryIssue 1", "MainTapManager.changeCheck", "MainTapManager.tapAnswerGo", "MainTapManager.tapEnd");

			Assert.Equal("1問中 0問正解", shown(printed[4], "TxtCorrectCount"));
			// The result-check text is absent although an answer was wrong; the only wrong
			// question is already bookmarked.
			Assert.Null(shown(printed[4], "TxtResultCheck"));
			// A wrong answer stores 2 in LastTimeResult1, and answering also stamps the current
			// year.
			Assert.Equal(2, game.scalar("Select LastTimeResult1 From M_Issue Where IssueClass = @p0 And IssueNo = @p1", 1, 1));
			Assert.Equal(DateTime.Now.Year, game.scalar("Select LastUpdateYear From M_Issue Where IssueClass = @p0 And IssueNo = @p1", 1, 1));

			// The checked round serves only the one bookmarked question, so its first answer
			// already leads to the result.
			printed = game.play("TitleTapManager.tapCheckedIssue", "MainTapManager.tapAnswerSei", "MainTapManager.tapNext");

			Assert.Equal("1/1", shown(printed[1], "TxtIssueNum"));
			Assert.Equal("結果に進む", shown(printed[2], "TxtBtnNextText"));
			Assert.Equal("1問中 1問正解", shown(printed[3], "TxtCorrectCount"));
			// The right answer shifts the saved results: 1 is new, 2 moves to the second slot, 0
			// is in the third.
			Assert.Equal(1, game.scalar("Select Count(*) From M_Issue Where IssueClass = @p0 And IssueNo = @p1 And LastTimeResult1 = @p2 And LastTimeResult2 = @p3 And LastTimeResult3 = @p4", 1, 1, 1, 2, 0));
		}
	}

	[Fact]
	public void theBigIssueCategoryIsLockedThenShowsPageBaseTextAndEachSubQuestion()
	{
		using (Game game = new Game())
		{
			// Indexes: 1–4 one category-1 answer and back, 5 the locked big-issue category, 6 OK,
			// 7 debug 3, 8 the big-issue round, 9–11 looks, then sub answers and next taps up to
			// 21, and 22 the result.
			List<string> printed = game.play("TitleTapManager.tapCategoryIssue 1", "MainTapManager.tapAnswerSei", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle",
				"TitleTapManager.tapCategoryIssue 99", "PopUpController.tapPopUpOK", "TitleSceneManager.debug 3",
				"TitleTapManager.tapCategoryIssue 99", "look ImgBigIssueA", "look ImgIssueSubNum1", "look ImgIssueSubNum3",
				"MainTapManager.tapAnswerSei", "MainTapManager.tapNext", "look ImgIssueSubNum2", "MainTapManager.tapAnswerGo", "MainTapManager.tapNext",
				"MainTapManager.tapAnswerSei", "MainTapManager.tapNext",
				"MainTapManager.tapAnswerSei", "MainTapManager.tapNext", "MainTapManager.tapAnswerSei", "MainTapManager.tapEnd");

			Assert.Equal("カテゴリ:1 問題No:1", shown(printed[1], "TxtIssueNumDetail"));
			// The popup stays on the title screen and gives 59 as the remaining count, after the
			// one answer at printed[2].
			Assert.Equal("危険予測は、<br>ロックされています。<br><br>カテゴリの問題があと<br>59問 出題されると解放されます", shown(printed[5], "TxtPopUp"));
			Assert.Contains("=== TitleScene ===", printed[5]);
			// printed[8] is the first big question: a page sound, 1/3, and the A and B texts of
			// sub 1.
			Assert.Contains("[sound] se_page", printed[8]);
			Assert.Equal("1/3", shown(printed[8], "TxtIssueNum"));
			Assert.StartsWith("時速30kmで住宅街を走行中", shown(printed[8], "TxtIssueA"));
			Assert.StartsWith("子どもが急に飛び出す", shown(printed[8], "TxtIssueB"));
			// Indexes 9–11 look at the image and the sub-number marks: mark 1 is black and mark 3
			// is active.
			Assert.Contains("sprite=big_001", printed[9]);
			Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", printed[10]);
			Assert.Contains("active=True", printed[11]);
			// printed[13] is sub 2 with its own B text, and mark 2 is black at printed[14].
			Assert.StartsWith("警音器を鳴らせば", shown(printed[13], "TxtIssueB"));
			Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", printed[14]);
			// The second sub's correct answer is the Go side, so the Go tap at printed[15] is
			// right.
			Assert.Equal("正解:誤", shown(printed[15], "TxtCorrectAnswer"));
			// printed[18] moves to the second big question with a page sound.
			Assert.Equal("2/3", shown(printed[18], "TxtIssueNum"));
			Assert.Contains("[sound] se_page", printed[18]);
			// Question 98's sub answered here is wrong, so question 98 fails as a whole.
			Assert.Equal("結果:不正解", shown(printed[21], "TxtAnswerResult"));
			// 97 all right, 98 one sub wrong: one big question right.
			Assert.Equal("2問中 1問正解", shown(printed[22], "TxtCorrectCount"));
		}
	}

	[Fact]
	public void bookmarksToggleAndAtTheLimitAVideoAddsFive()
	{
		using (Game game = new Game())
		{
			// Indexes: 1 the no-bookmarks popup on the title, 2 OK, 3 category 1, 4 the gauge
			// hidden, 5–7 a bookmark on, 8 next, 9–10 a second bookmark, 11–13 that bookmark comes
			// off again.
			List<string> printed = game.play("TitleTapManager.tapCheckedIssue", "PopUpController.tapPopUpOK", "TitleTapManager.tapCategoryIssue 1", "look ImgCheckGage",
				"MainTapManager.changeCheck", "look ImgCheck", "look ImgCheckGage", "MainTapManager.tapNext", "MainTapManager.changeCheck", "look ImgCheckGage",
				"MainTapManager.changeCheck", "look ImgCheck", "look ImgCheckGage");

			Assert.Equal("対象となる問題が存在しません", shown(printed[1], "TxtPopUp"));
			Assert.Contains("=== TitleScene ===", printed[1]);
			Assert.Contains("active=False", printed[4]);
			Assert.Contains("[sound] se_check", printed[5]);
			Assert.Contains("sprite=check_on", printed[6]);
			// The gauge is 20 wide with one bookmark and 40 with two, so it grows by 20 per
			// bookmark.
			Assert.Contains("size=(20, 10)", printed[7]);
			Assert.Contains("size=(40, 10)", printed[10]);
			Assert.Contains("sprite=check_off", printed[12]);
			Assert.Contains("size=(20, 10)", printed[13]);
			// Only question 1 stays bookmarked after the second bookmark was removed.
			Assert.Equal(1, game.scalar("Select Count(*) From M_Issue Where IsCheck = @p0", 1));
			Assert.Equal(1, game.scalar("Select IsCheck From M_Issue Where IssueClass = @p0 And IssueNo = @p1", 1, 1));

			// Nine more bookmarks by SQL (ten in all, the limit): by play it would take nine more questions.
			game.exec("Update M_Issue Set IsCheck = @p3 Where IssueClass = @p0 And IssueNo Between @p1 And @p2", 1, 7, 15, 1);
			// At the limit a bookmark still comes off (and goes back on); a new one asks for the video.
			printed = game.play("TitleTapManager.tapCheckedIssue", "MainTapManager.changeCheck", "look ImgCheck", "MainTapManager.changeCheck",
				"MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle", "TitleTapManager.tapCategoryIssue 4",
				"MainTapManager.changeCheck", "MainPopUpController.tapPopUpYes", "MainPopUpController.tapPopUpOK", "MainTapManager.changeCheck");

			Assert.Equal("1/10", shown(printed[1], "TxtIssueNum"));
			Assert.Contains("[sound] se_check", printed[2]);
			Assert.Null(shown(printed[2], "TxtPopUp"));
			Assert.Contains("sprite=check_off", printed[3]);
			Assert.Contains("[sound] se_check", printed[4]);
			Assert.Equal("チェックできる数が限界です<br>短い動画を視聴して、チェック<br>できる問題の数を増やしますか？", shown(printed[8], "TxtPopUp"));
			Assert.Contains("[ad] rewarded video played", printed[9]);
			// The limit goes from 10 to 15, and the new bookmark makes 11.
			Assert.Equal("チェックできる数が増えました<br><br>10 → 15", shown(printed[9], "TxtPopUp"));
			Assert.Contains("[sound] se_check", printed[11]);
			Assert.Equal(15, game.scalar("Select CurrentCheckLimit From M_System Where Idx = @p0", 1));
			Assert.Equal(11, game.scalar("Select Count(*) From M_Issue Where IsCheck = @p0", 1));
		}
	}

	[Fact]
	public void theResultCheckBookmarksEveryWrongAnswer()
	{
		using (Game game = new Game())
		{
			// Answers Go, Sei, Sei in category 1 and ends. printed[8] is the result, printed[9]
			// the result check and printed[10] its button.
			List<string> printed = game.play(round("TitleTapManager.tapCategoryIssue 1", "Go", "Sei", "Sei").Concat(new[] { "MainTapManager.tapEnd", "MainTapManager.tapResultCheck", "look BtnResultCheck" }).ToArray());

			Assert.Equal("3問中 1問正解", shown(printed[8], "TxtCorrectCount"));
			Assert.Equal("不正解の問題にチェックをつける", shown(printed[8], "TxtResultCheck"));
			Assert.Contains("[log] progress処理終了しました", printed[9]);
			Assert.Equal("不正解だった問題に<br>チェックをつけました", shown(printed[9], "TxtPopUp"));
			// Once the check is done, the text goes and the button is hidden.
			Assert.Null(shown(printed[9], "TxtResultCheck"));
			Assert.Contains("active=False", printed[10]);
			// Questions 1 and 3 were the wrong answers and get bookmarked; question 2 was right
			// and does not.
			Assert.Equal("1,3", string.Join(",", new[] { 1, 2, 3 }.Where(no => game.scalar("Select IsCheck From M_Issue Where IssueClass = @p0 And IssueNo = @p1", 1, no) == 1)));
		}
	}

	[Fact]
	public void aReportedQuestionIsExcludedAndNotServedAgain()
	{
		using (Game game = new Game())
		{
			// Five answers in category 2. printed[11] is the next tap after the fifth answer and
			// shows question 12. Then 12 is the report, 13 Yes to exclude, 14 OK, 15 end and 16
			// retry.
			List<string> printed = game.play(round("TitleTapManager.tapCategoryIssue 2", "Sei", "Sei", "Sei", "Sei", "Sei")
				.Concat(new[] { "MainTapManager.tapSendingProblem", "MainPopUpController.tapPopUpYes", "MainPopUpController.tapPopUpOK", "MainTapManager.tapEnd", "MainTapManager.tapRetry" }).ToArray());

			Assert.Equal("カテゴリ:2 問題No:12", shown(printed[11], "TxtIssueNumDetail"));
			Assert.Contains("[log] progress処理終了しました", printed[12]);
			Assert.Contains("[analytics] 問題報告_1_0_2_6_2_12 {", printed[12]);
			Assert.Equal("問題の報告をしました。<br><br>この問題が出題されないように<br>除外しますか？", shown(printed[12], "TxtPopUp"));
			Assert.Contains("[log] progress処理終了しました", printed[13]);
			Assert.Equal("問題を除外しました<br><br>今後この問題は出題されません", shown(printed[13], "TxtPopUp"));
			// The exclusion is stored, and the retry's round holds five questions.
			Assert.Equal(1, game.scalar("Select Exclusion From M_Issue Where IssueClass = @p0 And IssueNo = @p1", 1, 12));
			Assert.Equal("1/5", shown(printed[16], "TxtIssueNum"));
		}
	}

	[Fact]
	public void aRetryLoadsTheModeAfreshWithTheFooterInPlace()
	{
		using (Game game = new Game())
		{
			// A random round. printed[2] and printed[6] read the footer before and after the
			// retry, and printed[7] reads the result panel.
			List<string> printed = game.play("TitleTapManager.tapRandomIssue", "look PnlFotter", "MainTapManager.tapAnswerSei", "MainTapManager.tapEnd",
				"MainTapManager.tapRetry", "look PnlFotter", "look PnlResult");

			Assert.Matches(@"^1問中 \d問正解$", shown(printed[4], "TxtCorrectCount"));
			// The retry replays the countdown and starts a new ten-question round with the result
			// text gone.
			Assert.Equal(3, Regex.Matches(printed[5], @"\[sound\] se_count").Count);
			Assert.Equal("1/10", shown(printed[5], "TxtIssueNum"));
			Assert.Null(shown(printed[5], "TxtCorrectCount"));
			// The footer sits at the same position in the first round and after the retry.
			Assert.Contains("pos=(0, -725)", printed[2]);
			Assert.Contains("pos=(0, -725)", printed[6]);
			Assert.Contains("active=False", printed[7]);
		}
	}

	[Fact]
	public void shareWritesTheTrimmedScreenshotAndSharesItWithBothStoreLinks()
	{
		using (Game game = new Game())
		{
			List<string> printed = game.play("TitleTapManager.tapRandomIssue", "MainTapManager.tapEnd", "MainTapManager.tapShare");

			// The example writes screenSht.png directly in the data folder.
			string png = game.dataPath + "/screenSht.png";
			// The share line carries both store lines, with \n printed as two characters, and then
			// the file path.
			Assert.Contains("\\n | iOS:https://short.example/quiz-ios\\nandroid:https://short.example/quiz-android | " + png, printed[3]);
			byte[] bytes = File.ReadAllBytes(png);
			// 137, 80, 78, 71 are the first four bytes of the PNG signature.
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, bytes.Take(4).ToArray());
			// In a PNG the IHDR chunk follows the 8-byte signature and its own 4-byte length and
			// type. So bytes 16–19 hold the width and bytes 20–23 the height, both big-endian:
			// 1080 by 1920 − 307 = 1613.
			Assert.Equal(1080, (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19]);
			Assert.Equal(1920 - 307, (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23]);
		}
	}

	[Fact]
	public void backToTitleShowsTheEventThatTheAnsweredCountHasReached()
	{
		using (Game game = new Game())
		{
			// One category-1 answer, then back to the title. Each later play repeats this after
			// the SQL marks more questions answered.
			string[] back = { "TitleTapManager.tapCategoryIssue 1", "MainTapManager.tapAnswerSei", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle" };
			List<string> printed = game.play(back);
			// With few answers, returning to the title shows an interstitial.
			Assert.Contains("[ad] interstitial shown", printed[4]);
			Assert.Contains("=== TitleScene ===", printed[4]);

			// Answered counts by SQL (30, 60, 90 in categories 2 and up): by play it would take as many answers.
			string answer = "Update M_Issue Set LastTimeResult1 = @p3 Where IssueClass = @p0 And IssueCategory Between @p1 And @p2";
			// Categories 2 to 6 are answered: returning shows the review request and no
			// interstitial.
			game.exec(answer, 1, 2, 6, 1);
			printed = game.play(back);
			Assert.Equal("アプリを応援していただけますか？", shown(printed[4], "TxtPleaseReview"));
			Assert.DoesNotContain("[ad] interstitial", printed[4]);

			// Categories 2 to 11 are answered: content 5 opens with its popup, and content 1 stays
			// closed.
			game.exec(answer, 1, 2, 11, 1);
			printed = game.play(back);
			Assert.Equal("カテゴリ内の危険予測が<br>選択できるようになりました", shown(printed[4], "TxtPopUp"));
			Assert.Equal(1, game.scalar("Select IsOpen From M_Content Where Content = @p0", 5));
			Assert.Equal(0, game.scalar("Select IsOpen From M_Content Where Content = @p0", 1));

			// Categories 2 to 16 are answered: the dark-mode popup shows and content 1 opens.
			game.exec(answer, 1, 2, 16, 1);
			printed = game.play(back);
			Assert.StartsWith("ダークモードの切り替えが<br>設定できるようになりました", shown(printed[4], "TxtPopUp"));
			Assert.Equal(1, game.scalar("Select IsOpen From M_Content Where Content = @p0", 1));
		}
	}

	[Fact]
	public void aVideoThatFailsToLoadShowsTheFailureOnTheTitleAndTheMainScreen()
	{
		using (Game game = new Game())
		{
			// Ten bookmarks by SQL, the limit: by play it would take ten questions.
			game.exec("Update M_Issue Set IsCheck = @p3 Where IssueClass = @p0 And IssueNo Between @p1 And @p2", 1, 7, 16, 1);
			// Both videos in this run are expected to fail: the mock-exam unlock on the title and
			// the bookmark video on the main screen.
			game.movieAdUnitId = "";
			// Indexes: 1 the locked popup, 2 Yes gives the failure on the title, 3 OK, 4 category
			// 1, 5 the limit popup, 6 Yes gives the failure on the main screen.
			List<string> printed = game.play("TitleTapManager.tapMoshi", "PopUpController.tapPopUpYes", "PopUpController.tapPopUpOK",
				"TitleTapManager.tapCategoryIssue 1", "MainTapManager.changeCheck", "MainPopUpController.tapPopUpYes");

			Assert.StartsWith("動画の再生に失敗しました<br><br>", shown(printed[2], "TxtPopUp"));
			Assert.Contains("=== TitleScene ===", printed[2]);
			Assert.StartsWith("動画の再生に失敗しました<br><br>", shown(printed[6], "TxtPopUp"));
			Assert.Contains("=== MainScene ===", printed[6]);
			Assert.DoesNotContain("[ad] rewarded", string.Join("", printed));
			// No video played, so the limit stays 10.
			Assert.Equal(10, game.scalar("Select CurrentCheckLimit From M_System Where Idx = @p0", 1));
		}
	}

	[Fact]
	public void aRetriedBigIssueRoundReadsTheSubQuestionsOfItsOwnQuestions()
	{
		using (Game game = new Game())
		{
			// A fourth big question (100): a round, and its retry, still serve three.
			game.exec("Insert Into M_Issue (IssueClass, MoshiNo, IssueCategory, CategoryInternalNo, IssueType, IssueNo, IssueText, Commentary, CorrectAnswer, IssueImageType, IssueImageNo) "
				+ "Select IssueClass, MoshiNo, IssueCategory, @p0, IssueType, @p1, IssueText, Commentary, CorrectAnswer, IssueImageType, IssueImageNo From M_Issue Where IssueClass = @p2 And IssueNo = @p3", 4, 100, 1, 99);
			// Round 1 answers question 97 right and leaves 98 and 99: the retry serves 98 first.
			List<string> printed = game.play(new[] { "TitleSceneManager.debug 3" }.Concat(round("TitleTapManager.tapCategoryIssue 99", "Sei", "Go", "Sei"))
				.Concat(new[] { "MainTapManager.tapEnd", "MainTapManager.tapRetry", "look ImgIssueSubNum3", "MainTapManager.tapAnswerSei", "MainTapManager.tapNext", "MainTapManager.tapAnswerGo", "MainTapManager.tapEnd" }).ToArray());

			// When the round ended on 98, only question 97 was finished, and it was right.
			Assert.Equal("1問中 1問正解", shown(printed[9], "TxtCorrectCount"));
			// The retry's round also has three questions and starts at 98 with 98's own sub texts.
			Assert.Equal("1/3", shown(printed[10], "TxtIssueNum"));
			Assert.Equal("カテゴリ:99 問題No:98", shown(printed[10], "TxtIssueNumDetail"));
			Assert.StartsWith("交差点で右折待ち", shown(printed[10], "TxtIssueA"));
			Assert.StartsWith("トラックのかげから", shown(printed[10], "TxtIssueB"));
			// Mark 3 is hidden on question 98 in the retry, so the marks follow 98's own subs.
			Assert.Contains("active=False", printed[11]);
			Assert.StartsWith("トラックが道を譲って", shown(printed[13], "TxtIssueB"));
			Assert.Equal("1問中 1問正解", shown(printed[15], "TxtCorrectCount"));
		}
	}

	[Fact]
	public void aCategoryQuizServesUnansweredThenWrongThenRight()
	{
		using (Game game = new Game())
		{
			// Take(4) keeps the start, the Sei answer to question 1, the next tap and the Go
			// answer to question 2; then the round ends, with question 1 right and question 2
			// wrong.
			game.play(round("TitleTapManager.tapCategoryIssue 1", "Sei", "Go").Take(4).Concat(new[] { "MainTapManager.tapEnd" }).ToArray());
			List<string> printed = game.play(round("TitleTapManager.tapCategoryIssue 1", "Sei", "Sei", "Sei", "Sei", "Sei", "Sei"));

			// Unanswered questions 3–6 come first, then the wrong 2, then the right 1.
			Assert.Equal("3,4,5,6,2,1", string.Join(",", Enumerable.Range(0, 6).Select(i => Regex.Match(shown(printed[1 + 2 * i], "TxtIssueNumDetail"), @"問題No:(\d+)").Groups[1].Value)));
		}
	}

	[Fact]
	public void aRetryOfACheckedRoundWithNothingBookmarkedStaysOnTheResult()
	{
		using (Game game = new Game())
		{
			// Indexes: 1–4 bookmark question 1, end and back, 5 a checked round of one, 6 the
			// bookmark removed, 7 end, 8 retry.
			List<string> printed = game.play("TitleTapManager.tapCategoryIssue 1", "MainTapManager.changeCheck", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle",
				"TitleTapManager.tapCheckedIssue", "MainTapManager.changeCheck", "MainTapManager.tapEnd", "MainTapManager.tapRetry");

			Assert.Equal("1/1", shown(printed[5], "TxtIssueNum"));
			// With nothing bookmarked, the retry shows the popup and stays on a result of 0 of 0
			// without a countdown.
			Assert.Equal("対象となる問題が存在しません", shown(printed[8], "TxtPopUp"));
			Assert.Equal("0問中 0問正解", shown(printed[8], "TxtCorrectCount"));
			Assert.DoesNotContain("se_count", printed[8]);
		}
	}
}
