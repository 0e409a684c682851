/*
 * Drives the data layer directly rather than through the example. The constructor points
 * Application.persistentDataPath at an empty temp folder, so the first SqliteDatabase or access
 * class made in a fact builds UM.sqlite there. Dispose clears the SQLite pools before it deletes
 * the folder. Each fact works one access class against that freshly seeded database and checks the
 * rows, the value types or the exception it gets back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the data layer carries, through the access classes on a fresh database made from
/// UM.sql.
/// </summary>
public class DataTests : IDisposable
{
	/// <summary>
	/// The "N" format gives 32 hex digits without hyphens. xUnit builds a new instance for each
	/// fact, so every fact gets its own folder and its own first-open database.
	/// </summary>
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "quiz-data-" + Guid.NewGuid().ToString("N"));

	public DataTests()
	{
		// This must be set before any access class runs, and the per-fact constructor makes sure
		// it is.
		Application.persistentDataPath = dataPath;
	}

	public void Dispose()
	{
		// A pooled connection can keep UM.sqlite open, so the pools are cleared first to let the
		// recursive delete remove the file.
		Mono.Data.Sqlite.SqliteConnection.ClearAllPools();
		Directory.Delete(dataPath, true);
	}

	[Fact]
	public void firstOpenMakesTheDatabaseWithIntegersAsIntAndNullAsNull()
	{
		// The literal NULL column checks that a database null reaches the row as null and not as a
		// default value. 17 is the number of seeded category rows.
		DataTable dt = new SqliteDatabase("UM.sqlite").ExecuteQuery("Select CategoryNo, CategoryNm, NULL As Empty From M_Category;");

		Assert.True(File.Exists(Path.Combine(dataPath, "UM.sqlite")));
		Assert.Equal(17, dt.Rows.Count);
		Assert.IsType<int>(dt.Rows[0]["CategoryNo"]);
		Assert.IsType<string>(dt.Rows[0]["CategoryNm"]);
		Assert.Null(dt.Rows[0]["Empty"]);
	}

	[Fact]
	public void anSqlErrorIsThrownAsTheProjectsSqliteException()
	{
		SqliteDatabase db = new SqliteDatabase("UM.sqlite");

		// Assert.Throws passes only for exactly this type, so a wrapped or derived exception would
		// fail the fact.
		SqliteException e = Assert.Throws<SqliteException>(() => db.ExecuteQuery("Select * From NoSuchTable;"));
		Assert.Contains("NoSuchTable", e.Message);
	}

	[Fact]
	public void theWorkingSettingsRowIsACopyOfTheDefaults()
	{
		MSystemAccess access = new MSystemAccess();
		// Row 0 holds the defaults, and inserting a copy under Idx 1 makes the working row. The
		// limit change on row 1 must leave row 0 at 10, which the last check confirms.
		MSystemEntity defaults = access.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 0)[0];
		defaults.Idx = 1;
		access.insertData(defaults);
		access.updateData(MSystemAccess.CURRENT_CHECK_LIMIT, 1, 15);

		MSystemEntity working = access.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 1)[0];
		Assert.Equal(new[] { 1, 1, 0, 2, 15, 0, 1 }, new[] { working.BGM, working.SE_OnOff, working.ScreenMode, working.FontSize, working.CurrentCheckLimit, working.NextIssueSetting, working.VibeSetting });
		Assert.Equal(10, access.selectData(MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY, 0)[0].CurrentCheckLimit);
	}

	[Fact]
	public void theMockExamAfterTheLastResultIsNextAndSixWrapsToOne()
	{
		DMoshiResultAccess access = new DMoshiResultAccess();
		// With no saved results, the first exam is 1.
		Assert.Equal(1, access.getTargetMoshiNo());

		access.insertData(new DMoshiResultEntity { ResultNum = 1, MoshiNo = 3, IssueCount = 5, CorrectCount = 4, Score = 5 });
		// The last result was exam 3, so 3 + 1 = 4.
		Assert.Equal(4, access.getTargetMoshiNo());

		access.insertData(new DMoshiResultEntity { ResultNum = 2, MoshiNo = 6, IssueCount = 5, CorrectCount = 2, Score = 2 });
		// After exam 6 the number wraps back to 1. The last ResultNum is the highest one inserted,
		// 2.
		Assert.Equal(1, access.getTargetMoshiNo());
		Assert.Equal(2, access.getLastResultNum());
	}

	[Fact]
	public void aRandomDrawGivesOneQuestionPerCategoryUnansweredFirstAndNoneExcluded()
	{
		MIssueAccess access = new MIssueAccess();
		int[] categories = { 3, 1, 16, 7 };

		// Element [1] is the category-1 question, because the draw keeps the order of the
		// categories passed in, as the check below confirms.
		MIssueEntity first = access.selectDataByRandom(categories)[1];
		access.updateData(MIssueAccess.LAST_TIME_RESULT_1, first.IssueClass, first.MoshiNo, first.IssueCategory, first.CategoryInternalNo, first.IssueType, first.IssueNo, 1);
		// A second draw from category 1 must skip the question just marked answered, so a
		// different question comes back. That question is then excluded.
		MIssueEntity second = access.selectDataByRandom(new[] { 1 })[0];
		access.updateData(MIssueAccess.EXCLUSION, second.IssueClass, second.MoshiNo, second.IssueCategory, second.CategoryInternalNo, second.IssueType, second.IssueNo, 1);

		Assert.Equal(categories, access.selectDataByRandom(categories).Select(i => i.IssueCategory));
		Assert.Equal(1, first.IssueCategory);
		Assert.NotEqual(first.IssueNo, second.IssueNo);
		Assert.DoesNotContain(access.selectDataByCategory(1, -1), i => i.IssueNo == second.IssueNo);
		// Only the first question was answered; excluding the second does not count as an answer.
		Assert.Equal(1, access.getCategoryIssueAnsweredCount());
	}

	[Fact]
	public void contentRowsComeBackAsTheirEnumAndOnlyKnownColumnsUpdate()
	{
		MContentAccess access = new MContentAccess();
		// An unknown column name must change nothing, while IS_OPEN opens the dark-mode row.
		access.updateData("Bogus", MContentAccess.CONTENT_TYPE.MOSHI_STUDY, 1);
		access.updateData(MContentAccess.IS_OPEN, MContentAccess.CONTENT_TYPE.DARK_MODE_SETTING, 1);

		var all = access.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_ALL);
		// Rows come back ordered by content and mapped to the enum values 1 to 6.
		Assert.Equal(Enumerable.Range(1, 6).Select(i => (MContentAccess.CONTENT_TYPE)i), all.Select(c => c.Content));
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 1 }, all.Select(c => c.IsOpen));
		Assert.Equal(1, access.selectData(MContentAccess.SELECT_PATERN.M_CONTENT_SELECT_BY_KEY, MContentAccess.CONTENT_TYPE.ISSUE_DISP_TYPE)[0].ContentStatus);
	}
}
