/*
 * Plays mock-exam scripts through Game. Each fact opens a fresh data folder, sometimes edits the
 * seeded database with SQL first, then runs one script of taps in one process. It reads the
 * printed screens and the database afterwards. printed[i] is what the i-th command printed, so
 * with UNLOCK in front, printed[UNLOCK.Length + 1] is the type choice and first (UNLOCK.Length +
 * 2) is the exam's first question. Scores and sheets are checked on screen and again in
 * D_MoshiResult, and the lock in M_Content row 2.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Mock exam jobs (M1–M2), played through the example.</summary>
public class MoshiTests
{
	/// <summary>Taps that unlock the mock exam by watching the rewarded video.</summary>
	static readonly string[] UNLOCK = { "TitleTapManager.tapMoshi", "PopUpController.tapPopUpYes", "PopUpController.tapPopUpOK" };

	[Fact]
	public void theLockedMockExamOpensAfterTheRewardedVideo()
	{
		using (Game game = new Game())
		{
			// Indexes: 1 the look, 2 the locked popup, 3 No closes it, 4 the popup again, 5 Yes
			// plays the video and unlocks, 6 the lock image is hidden, 7 OK closes the popup, 8
			// the type choice.
			List<string> printed = game.play("look ImgMoshiLock", "TitleTapManager.tapMoshi", "PopUpController.tapPopUpNo",
				"TitleTapManager.tapMoshi", "PopUpController.tapPopUpYes", "look ImgMoshiLock", "PopUpController.tapPopUpOK", "TitleTapManager.tapMoshi");

			Assert.Contains("active=True", printed[1]);
			Assert.Contains("TxtPopUp: 模試はロックされています", Game.screen(printed[2]));
			Assert.Contains("TxtPopUpYes: はい", Game.screen(printed[2]));
			Assert.DoesNotContain("TxtPopUp:", Game.screen(printed[3]));
			Assert.Contains("progress処理終了しました", printed[5]);
			Assert.Contains("[analytics] 動画リワード再生_模試の開放", printed[5]);
			Assert.Contains("[ad] rewarded video played", printed[5]);
			Assert.Contains("TxtPopUp: 模試のロックが解除されました", Game.screen(printed[5]));
			Assert.Contains("[sound] se_comp", printed[5]);
			Assert.Contains("active=False", printed[6]);
			Assert.DoesNotContain("TxtPopUp:", Game.screen(printed[7]));
			Assert.Contains("TxtMoshiTypeSelect: 模試の形式を選択してください", Game.screen(printed[8]));
			// The unlock is stored, not only shown: content 2's IsOpen is 1 after the run.
			Assert.Equal(1, game.scalar("Select IsOpen From M_Content Where Content = @p0", 2));
		}
	}

	[Fact]
	public void theOpenMockExamPlaysOneByOneToTheMockSheet()
	{
		using (Game game = new Game())
		{
			// Type 1 shows a result after each answer and waits for a next tap, so each question
			// takes two printed entries.
			List<string> commands = UNLOCK.Concat(new[] { "TitleTapManager.tapMoshi", "PopUpController.tapMoshiType 1" }).ToList();
			// 3 right, 1 wrong, then the big question's three subs: right, wrong, right.
			for (int i = 0; i < 7; i++)
			{
				commands.Add("MainTapManager.tapAnswerSei");
				commands.Add("MainTapManager.tapNext");
			}
			commands.Add("look ImgResult");
			commands.Add("MainTapManager.tapReturnToTitle");
			commands.Add("look ImgMoshiLock");
			List<string> printed = game.play(commands.ToArray());
			// printed[first] is question 1. The answer to question k is at first + 2k − 1 and the
			// screen after it at first + 2k; for k = 4 that is first + 7 and first + 8.
			int first = UNLOCK.Length + 2;

			Assert.Contains("TxtMoshiType2: 2:本番形式", Game.screen(printed[first - 1]));
			Assert.Contains("TxtCategory: -第1回 模試-", Game.screen(printed[first]));
			// The count is five although the fifth question is a big one with three subs, so the
			// big question counts once.
			Assert.Contains("TxtIssueNum: 1/5", Game.screen(printed[first]));
			Assert.Contains("[sound] se_correct", printed[first + 1]);
			Assert.Contains("TxtAnswerResult: 結果:正解", Game.screen(printed[first + 1]));
			Assert.Contains("TxtBtnNextText: 次の問題へ", Game.screen(printed[first + 1]));
			Assert.Contains("TxtAnswerResult: 結果:不正解", Game.screen(printed[first + 7]));
			// first + 8 is the big question's first sub, with its own IssueA and IssueB texts.
			Assert.Contains("TxtIssueA: 見通しの悪い交差点を左折", Game.screen(printed[first + 8]));
			Assert.Contains("TxtIssueB: 自転車が左側に入ってくる", Game.screen(printed[first + 8]));
			// The big question is the exam's last, and the button already carries the result label
			// after its first sub.
			Assert.Contains("TxtBtnNextText: 結果に進む", Game.screen(printed[first + 9]));
			Assert.Contains("TxtIssueB: 自転車より先に曲がれば", Game.screen(printed[first + 10]));
			Assert.Contains("TxtIssueB: 左折する前に", Game.screen(printed[first + 12]));

			// first + 14 is the next tap after the third sub's answer, which opens the sheet.
			string sheet = printed[first + 14];
			// Three right singles make 3 points, and the big question scores nothing with one sub
			// wrong. It is listed as 【05】 with its own sub lines, not in a fifth single slot.
			Assert.Contains("TxtMoshiScore: 3点", sheet);
			Assert.Contains("TxtMoshiResult01: 【01】〇", sheet);
			Assert.Contains("TxtMoshiResult04: 【04】×", sheet);
			Assert.DoesNotContain("TxtMoshiResult05:", sheet);
			Assert.Contains("TxtMoshiResultBig01_0: 【05】", sheet);
			Assert.Contains("TxtMoshiResultBig01_1: 　01.〇", sheet);
			Assert.Contains("TxtMoshiResultBig01_2: 　02.×", sheet);
			Assert.Contains("TxtMoshiResultBig01_3: 　03.〇", sheet);
			Assert.Contains("[sound] se_dodon", sheet);
			Assert.Contains("TxtReturnToTitleMoshi: タイトルへ", sheet);
			// first + 15 shows the fail stamp for 3 points.
			Assert.Contains("sprite=stamp_fugokaku", printed[first + 15]);
			Assert.Contains("TxtMoshiResult1: １回前：3点", Game.screen(printed[first + 16]));
			// Only one result exists, so the second slot shows dashes.
			Assert.Contains("TxtMoshiResult2: ２回前：--", Game.screen(printed[first + 16]));
			// After the sheet the lock is back. A played exam closes content 2 again, and the last
			// check shows this in the database.
			Assert.Contains("active=True", printed[first + 17]);
			Assert.Equal(1, game.scalar("Select Count(*) From D_MoshiResult Where ResultNum = @p0 And MoshiNo = @p1 And IssueCount = @p2 And CorrectCount = @p3 And Score = @p4", 1, 1, 5, 3, 3));
			Assert.Equal(0, game.scalar("Select IsOpen From M_Content Where Content = @p0", 2));
		}
	}

	[Fact]
	public void theRealExamFormMovesOnByItselfAndPassesAtNinetyPoints()
	{
		using (Game game = new Game())
		{
			// Exam 1 made worth 92 points: 86 more true questions after its big question.
			game.exec("With Recursive n(i) As (Select @p0 Union All Select i + 1 From n Where i < @p1) "
				+ "Insert Into M_Issue (IssueClass, MoshiNo, IssueCategory, CategoryInternalNo, IssueType, IssueNo, IssueText, Commentary, CorrectAnswer) "
				+ "Select @p4, @p5, @p6, i, @p7, i, @p2, @p3, @p8 From n", 6, 91, "追加の模試の問題文です。", "追加の解説です。", 2, 1, 1, 1, 1);
			// Type 2 moves on by itself after each answer, so the script has answer taps and no
			// next taps.
			List<string> commands = UNLOCK.Concat(new[] { "TitleTapManager.tapMoshi", "PopUpController.tapMoshiType 2" }).ToList();
			// All 90 questions right, the big question wrong (its subs: ×, 〇, ×): 90 points.
			commands.AddRange(new[] { "Sei", "Sei", "Sei", "Go", "Go", "Go", "Go" }.Concat(Enumerable.Repeat("Sei", 86)).Select(a => "MainTapManager.tapAnswer" + a));
			commands.Add("look ImgResult");
			commands.Add("MainTapManager.tapReturnToTitle");
			List<string> printed = game.play(commands.ToArray());
			int first = UNLOCK.Length + 2;

			// 91 = 4 singles + the big question counted once + 86 inserted.
			Assert.Contains("TxtIssueNum: 1/91", Game.screen(printed[first]));
			// No sound and no result text here; the answer goes straight on to question 2.
			Assert.DoesNotContain("[sound] se_correct", printed[first + 1]);
			Assert.DoesNotContain("TxtAnswerResult:", Game.screen(printed[first + 1]));
			Assert.Contains("TxtIssueNum: 2/91", Game.screen(printed[first + 1]));
			Assert.Contains("TxtIssueB: 自転車が左側に入ってくる", Game.screen(printed[first + 4]));
			Assert.Contains("TxtIssueB: 自転車より先に曲がれば", Game.screen(printed[first + 5]));
			Assert.Contains("TxtIssueB: 左折する前に", Game.screen(printed[first + 6]));
			// After the third sub (first + 7), the first inserted question appears as number 6.
			Assert.Contains("TxtIssue: 追加の模試の問題文です。", Game.screen(printed[first + 7]));
			Assert.Contains("TxtIssueNum: 6/91", Game.screen(printed[first + 7]));

			// 93 answers after first lead to the sheet at first + 93.
			string sheet = printed[first + 93];
			Assert.Contains("TxtMoshiScore: 90点", sheet);
			// The single-result slots count singles only, so slot 05 holds question 06 and slot 90
			// holds question 91.
			Assert.Contains("TxtMoshiResult05: 【06】〇", sheet);
			Assert.Contains("TxtMoshiResult90: 【91】〇", sheet);
			Assert.Contains("TxtMoshiResultBig01_1: 　01.×", sheet);
			Assert.Contains("TxtMoshiResultBig01_2: 　02.〇", sheet);
			// 90 points gets the pass stamp.
			Assert.Contains("sprite=stamp_gokaku", printed[first + 94]);
			Assert.Contains("TxtMoshiResult1: １回前：90点", Game.screen(printed[first + 95]));
			Assert.Equal(1, game.scalar("Select Count(*) From D_MoshiResult Where MoshiNo = @p0 And IssueCount = @p1 And CorrectCount = @p2 And Score = @p3", 1, 91, 90, 90));
		}
	}

	[Fact]
	public void theExamFollowsTheLastSavedResultAndEndingEarlyMarksTheRestUnanswered()
	{
		using (Game game = new Game())
		{
			// Six results would take six played exams: three saved rows, the last (by ResultNum) of exam 6.
			foreach (int[] row in new[] { new[] { 9, 6, 88 }, new[] { 3, 2, 40 }, new[] { 5, 3, 65 } })
			{
				game.exec("Insert Into D_MoshiResult (ResultNum, MoshiNo, IssueCount, CorrectCount, Score) Values (@p0, @p1, 5, 4, @p2)", row[0], row[1], row[2]);
			}
			// Exam 2 given a question numbered as exam 1's first: saving exam 1 leaves it alone.
			game.exec("Insert Into M_Issue (IssueClass, MoshiNo, IssueCategory, CategoryInternalNo, IssueType, IssueNo, IssueText, Commentary, CorrectAnswer) "
				+ "Select IssueClass, @p0, IssueCategory, CategoryInternalNo, IssueType, IssueNo, IssueText, Commentary, CorrectAnswer From M_Issue Where IssueClass = @p1 And MoshiNo = @p2 And IssueNo = @p2", 2, 2, 1);
			// One right answer, then tapEnd on question 2, so the sheet comes at first + 2.
			List<string> commands = UNLOCK.Concat(new[] { "TitleTapManager.tapMoshi", "PopUpController.tapMoshiType 2",
				"MainTapManager.tapAnswerSei", "MainTapManager.tapEnd", "MainTapManager.tapReturnToTitle" }).ToList();
			List<string> printed = game.play(commands.ToArray());
			int first = UNLOCK.Length + 2;

			Assert.Contains("TxtMoshiResult1: １回前：88点", Game.screen(printed[0]));
			Assert.Contains("TxtMoshiResult2: ２回前：65点", Game.screen(printed[0]));
			Assert.Contains("TxtMoshiResult3: ３回前：40点", Game.screen(printed[0]));
			Assert.Contains("TxtIssueNumDetail: 模試No:1 問題No:1", Game.screen(printed[first]));

			string sheet = printed[first + 2];
			Assert.Contains("TxtMoshiScore: 1点", sheet);
			Assert.Contains("TxtMoshiResult01: 【01】〇", sheet);
			// Questions never answered show a dash, and so do the big question's subs.
			Assert.Contains("TxtMoshiResult02: 【02】―", sheet);
			Assert.Contains("TxtMoshiResult04: 【04】―", sheet);
			Assert.Contains("TxtMoshiResultBig01_3: 　03.―", sheet);
			Assert.Contains("TxtMoshiResult1: １回前：1点", Game.screen(printed[first + 3]));
			Assert.Contains("TxtMoshiResult2: ２回前：88点", Game.screen(printed[first + 3]));
			Assert.Contains("TxtMoshiResult3: ３回前：65点", Game.screen(printed[first + 3]));
			// The new ResultNum is 10, one past the highest 9, saved with IssueCount 2,
			// CorrectCount 1 and Score 1.
			Assert.Equal(1, game.scalar("Select Count(*) From D_MoshiResult Where ResultNum = @p0 And MoshiNo = @p1 And IssueCount = @p2 And CorrectCount = @p3 And Score = @p4", 10, 1, 2, 1, 1));
			Assert.Equal(1, game.scalar("Select LastTimeResult1 From M_Issue Where IssueClass = @p0 And MoshiNo = @p1 And IssueNo = @p1", 2, 1));
			Assert.Equal(0, game.scalar("Select LastTimeResult1 From M_Issue Where IssueClass = @p0 And MoshiNo = @p0 And IssueNo = @p1", 2, 1));
		}
	}

	[Fact]
	public void aBigQuestionWithOneSubQuestionGetsOneLabelAndOneMark()
	{
		using (Game game = new Game())
		{
			// Keeps only sub 1 of exam 1's big question.
			game.exec("Delete From M_IssueSub Where IssueClass = @p0 And MoshiNo = @p1 And IssueSubNo > @p1", 2, 1);
			List<string> printed = game.play(UNLOCK.Concat(new[] { "TitleTapManager.tapMoshi", "PopUpController.tapMoshiType 2", "MainTapManager.tapEnd" }).ToArray());

			// UNLOCK.Length + 3 is the tapEnd given on question 1, which shows the sheet.
			string sheet = printed[UNLOCK.Length + 3];
			Assert.Contains("TxtMoshiResultBig01_1: 　01.―", sheet);
			Assert.DoesNotContain("TxtMoshiResultBig01_2:", sheet);
		}
	}

	[Fact]
	public void aFailedVideoLeavesTheMockExamLocked()
	{
		using (Game game = new Game())
		{
			// Game passes this to the example as MOVIE_AD_UNIT_ID on every later play, and this
			// run expects the video to fail.
			game.movieAdUnitId = "";
			// Indexes: 1 the locked popup, 2 the failure popup instead of the video, 3 the lock
			// still shown, 4 the popup closed, 5 the locked popup again.
			List<string> printed = game.play("TitleTapManager.tapMoshi", "PopUpController.tapPopUpYes", "look ImgMoshiLock", "PopUpController.tapPopUpOK", "TitleTapManager.tapMoshi");

			Assert.DoesNotContain("[ad] rewarded video played", printed[2]);
			Assert.Contains("TxtPopUp: 動画の再生に失敗しました", Game.screen(printed[2]));
			Assert.Contains("active=True", printed[3]);
			Assert.DoesNotContain("TxtPopUp:", Game.screen(printed[4]));
			Assert.Contains("TxtPopUp: 模試はロックされています", Game.screen(printed[5]));
			Assert.Equal(0, game.scalar("Select IsOpen From M_Content Where Content = @p0", 2));
		}
	}
}
