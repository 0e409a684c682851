/**************************************************************************************************/
/// <summary>
/// Issue情報（Mマスターレイアウト）テーブルにアクセスするクラス
/// </summary>
/// <history>2018/07/03 : 新規作成</history>
/**************************************************************************************************/

using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

/// <summary>
/// Reads and writes the M_Issue table in the UM.sqlite database. Each public select method opens a
/// new SqliteDatabase, gets its SQL text from a private builder, runs it, and copies every row into
/// an MIssueEntity. The count methods read a single Count cell instead. The update methods reuse
/// the sqlDB field when an earlier call has already set it, so after any select they run on that
/// same object. All SQL is built by concatenating int values and fixed column names, and updated
/// rows are matched on IssueClass, MoshiNo, IssueCategory, CategoryInternalNo, IssueType and
/// IssueNo.
/// </summary>
public class MIssueAccess {

	// 選択パターン
	public enum SELECT_PATERN{
		M_ISSUE_SELECT_ALL,								// 全検索
		M_ISSUE_SELECT_BY_MOSHI_NO,						// 模試番号での検索
		M_ISSUE_SELECT_BY_CITY_NO,						// 市町村での検索
		M_ISSUE_SELECT_BY_CITY_TOWN_NO,					// 市町村計画種別での検索
		M_ISSUE_SELECT_BY_KEY,							// 主キーでの検索
	}

	/// <summary>
	/// Shared by every method: each select or count method replaces it with a new instance, while
	/// each update method creates one only when it is still null.
	/// </summary>
	SqliteDatabase sqlDB;

	/*** テーブル定義  ***/
	private const string TABLE_NM = "M_Issue";

	/***   カラム定義    ***/
	public const string ISSUE_CLASS = "IssueClass";					// 問題種別番号
	public const string MOSHI_NO = "MoshiNo";						// 模試番号
	public const string ISSUE_CATEGORY = "IssueCategory";			// 問題分野番号
	public const string CATEGORY_INTERNAL_NO = "CategoryInternalNo";// 問題分野内番号
	public const string ISSUE_TYPE = "IssueType";					// 問題形式番号
	public const string ISSUE_NO = "IssueNo";						// 問題番号
	public const string ISSUE_TEXT = "IssueText";					// 問題文
	public const string COMMENTARY = "Commentary";					// 解説
	public const string CORRECT_ANSWER = "CorrectAnswer";			// 正解番号

	public const string ISSUE_IMAGE_TYPE = "IssueImageType";				// 画像（イシュー）種別
	public const string ISSUE_IMAGE_TYPE_SUB = "IssueImageTypeSub";			// 画像サブ（イシュー）種別
	public const string ISSUE_IMAGE_NO = "IssueImageNo";					// 画像（イシュー）番号
	public const string ISSUE_IMAGE_SUB_NO = "IssueImageSubNo";				// 画像サブ（イシュー）番号
	public const string IS_CHECK = "IsCheck";								// チェック
	public const string EXCLUSION = "Exclusion";							// 除外
	public const string CURRENT_RESULT = "CurrentResult";					// 問題の正誤
	public const string LAST_TIME_RESULT_1 = "LastTimeResult1";				// 前回の正誤1
	public const string LAST_TIME_RESULT_2 = "LastTimeResult2";				// 前回の正誤2
	public const string LAST_TIME_RESULT_3 = "LastTimeResult3";				// 前回の正誤3
	public const string LAST_UPDATE_YEAR = "LastUpdateYear";				// 最終更新年
	public const string LAST_UPDATE_MONTH = "LastUpdateMonth";				// 最終更新月
	public const string LAST_UPDATE_DAY = "LastUpdateDay";					// 最終更新日
	public const string LAST_UPDATE_HOUR = "LastUpdateHour";				// 最終更新時
	public const string LAST_UPDATE_MINUTE = "LastUpdateMinute";			// 最終更新分
	public const string LAST_UPDATE_SECOND = "LastUpdateSecond";			// 最終更新秒

	// 汎用更新で指定可能なカラム
	private static readonly string[] UPDATABLE_COLUMNS = {
		ISSUE_CLASS, MOSHI_NO, ISSUE_CATEGORY, CATEGORY_INTERNAL_NO, ISSUE_TYPE, ISSUE_NO,
		ISSUE_TEXT, COMMENTARY, CORRECT_ANSWER, ISSUE_IMAGE_TYPE, ISSUE_IMAGE_TYPE_SUB,
		ISSUE_IMAGE_NO, ISSUE_IMAGE_SUB_NO, IS_CHECK, EXCLUSION, CURRENT_RESULT,
		LAST_TIME_RESULT_1, LAST_TIME_RESULT_2, LAST_TIME_RESULT_3, LAST_UPDATE_YEAR,
		LAST_UPDATE_MONTH, LAST_UPDATE_DAY, LAST_UPDATE_HOUR, LAST_UPDATE_MINUTE, LAST_UPDATE_SECOND
	};

	//**********************************************************************
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//**********************************************************************
	public MIssueAccess(){
	}

	//**********************************************************************
	/// <summary>
	/// Use this for initialization
	/// </summary>
	//**********************************************************************
	void Start () {
	}
	
	//**********************************************************************
	// <summary>
	/// Update is called once per frame
	/// </summary>
	//**********************************************************************
	void Update () {
	}


	//**********************************************************************
	/// <summary>
	/// 問題只今データ取
	/// 引数：問題分野番号の配列
	/// </summary>
	//**********************************************************************
	public List<MIssueEntity> selectDataByRandom(int[] categoryNoAry){
		// Returns at most one entity per entry of categoryNoAry. A category with no eligible row
		// contributes none, so the list can be shorter than the array.
		MIssueEntity work;

		// SQLiteを初期化
		sqlDB = new SqliteDatabase("UM.sqlite");
		if(sqlDB == null){
			Debug.Log("not DB file! ");
			return null;
		}

		//  検索SQLを選択
		String sql;
		// An empty categoryNoAry produces an empty SQL string here, and that string is passed to
		// ExecuteQuery unchanged.
		sql = selectSqlByRandom(categoryNoAry);

		// 検索開始
		DataTable dtResult = sqlDB.ExecuteQuery(sql);

		// 格納用リストを作
		List<MIssueEntity> lstMIssue = new List<MIssueEntity>();

		// Each cast unboxes the stored value, so every int column must hold an int and the two
		// text columns must hold strings. A DBNull or any other type throws InvalidCastException
		// and aborts the whole call.
		foreach(DataRow dr in dtResult.Rows){
			work = new MIssueEntity();

			work.IssueClass = (int)dr[ISSUE_CLASS];
			work.MoshiNo = (int)dr[MOSHI_NO];
			work.IssueCategory = (int)dr[ISSUE_CATEGORY];
			work.CategoryInternalNo = (int)dr[CATEGORY_INTERNAL_NO];
			work.IssueType = (int)dr[ISSUE_TYPE];
			work.IssueNo = (int)dr[ISSUE_NO];
			work.IssueText = (string)dr[ISSUE_TEXT];
			work.Commentary = (string)dr[COMMENTARY];
			work.CorrectAnswer = (int)dr[CORRECT_ANSWER];
			work.IssueImageType = (int)dr[ISSUE_IMAGE_TYPE];
			work.IssueImageTypeSub = (int)dr[ISSUE_IMAGE_TYPE_SUB];
			work.IssueImageNo = (int)dr[ISSUE_IMAGE_NO];
			work.IssueImageSubNo = (int)dr[ISSUE_IMAGE_SUB_NO];
			work.IsCheck = (int)dr[IS_CHECK];
			work.Exclusion = (int)dr[EXCLUSION];
			// CurrentResult is not read from the row here, unlike the other select methods, so
			// every entity returned by this method starts at 0.
			work.CurrentResult = 0;
			work.LastTimeResult1 = (int)dr[LAST_TIME_RESULT_1];
			work.LastTimeResult2 = (int)dr[LAST_TIME_RESULT_2];
			work.LastTimeResult3 = (int)dr[LAST_TIME_RESULT_3];
			work.LastUpdateYear = (int)dr[LAST_UPDATE_YEAR];
			work.LastUpdateMonth = (int)dr[LAST_UPDATE_MONTH];
			work.LastUpdateDay = (int)dr[LAST_UPDATE_DAY];
			work.LastUpdateHour = (int)dr[LAST_UPDATE_HOUR];
			work.LastUpdateMinute = (int)dr[LAST_UPDATE_MINUTE];
			work.LastUpdateSecond = (int)dr[LAST_UPDATE_SECOND];

			lstMIssue.Add(work);
		}
		return lstMIssue;
	}

	//**********************************************************************
	/// <summary>
	/// チェック問題データ取
	/// </summary>
	//**********************************************************************
	public List<MIssueEntity> selectDataByChecked(){
		// Returns the non-excluded rows with IsCheck 1 from every IssueClass, because
		// selectSqlByChecked has no class filter. The mapping reads CurrentResult from the table.
		MIssueEntity work;

		// SQLiteを初期化
		sqlDB = new SqliteDatabase("UM.sqlite");
		if(sqlDB == null){
			Debug.Log("not DB file! ");
			return null;
		}

		//  検索SQLを選択
		String sql;
		sql = selectSqlByChecked();

		// 検索開始
		DataTable dtResult = sqlDB.ExecuteQuery(sql);

		// 格納用リストを作
		List<MIssueEntity> lstMIssue = new List<MIssueEntity>();

		foreach(DataRow dr in dtResult.Rows){
			work = new MIssueEntity();

			work.IssueClass = (int)dr[ISSUE_CLASS];
			work.MoshiNo = (int)dr[MOSHI_NO];
			work.IssueCategory = (int)dr[ISSUE_CATEGORY];
			work.CategoryInternalNo = (int)dr[CATEGORY_INTERNAL_NO];
			work.IssueType = (int)dr[ISSUE_TYPE];
			work.IssueNo = (int)dr[ISSUE_NO];
			work.IssueText = (string)dr[ISSUE_TEXT];
			work.Commentary = (string)dr[COMMENTARY];
			work.CorrectAnswer = (int)dr[CORRECT_ANSWER];
			work.IssueImageType = (int)dr[ISSUE_IMAGE_TYPE];
			work.IssueImageTypeSub = (int)dr[ISSUE_IMAGE_TYPE_SUB];
			work.IssueImageNo = (int)dr[ISSUE_IMAGE_NO];
			work.IssueImageSubNo = (int)dr[ISSUE_IMAGE_SUB_NO];
			work.IsCheck = (int)dr[IS_CHECK];
			work.Exclusion = (int)dr[EXCLUSION];
			work.CurrentResult = (int)dr[CURRENT_RESULT];
			work.LastTimeResult1 = (int)dr[LAST_TIME_RESULT_1];
			work.LastTimeResult2 = (int)dr[LAST_TIME_RESULT_2];
			work.LastTimeResult3 = (int)dr[LAST_TIME_RESULT_3];
			work.LastUpdateYear = (int)dr[LAST_UPDATE_YEAR];
			work.LastUpdateMonth = (int)dr[LAST_UPDATE_MONTH];
			work.LastUpdateDay = (int)dr[LAST_UPDATE_DAY];
			work.LastUpdateHour = (int)dr[LAST_UPDATE_HOUR];
			work.LastUpdateMinute = (int)dr[LAST_UPDATE_MINUTE];
			work.LastUpdateSecond = (int)dr[LAST_UPDATE_SECOND];

			lstMIssue.Add(work);
		}
		return lstMIssue;
	}

	//**********************************************************************
	/// <summary>
	/// 問題分野別データ取
	/// </summary>
	//**********************************************************************
	public List<MIssueEntity> selectDataByCategory(int categoryNo, int count){
		// categoryNo and count go straight to selectSqlByCategory. A count of 0 or below returns
		// every matching row of that category.
		MIssueEntity work;

		// SQLiteを初期化
		sqlDB = new SqliteDatabase("UM.sqlite");
		if(sqlDB == null){
			Debug.Log("not DB file! ");
			return null;
		}

		//  検索SQLを選択
		String sql;
		sql = selectSqlByCategory(categoryNo, count);

		// 検索開始
		DataTable dtResult = sqlDB.ExecuteQuery(sql);

		// 格納用リストを作
		List<MIssueEntity> lstMIssue = new List<MIssueEntity>();

		foreach(DataRow dr in dtResult.Rows){
			work = new MIssueEntity();

			work.IssueClass = (int)dr[ISSUE_CLASS];
			work.MoshiNo = (int)dr[MOSHI_NO];
			work.IssueCategory = (int)dr[ISSUE_CATEGORY];
			work.CategoryInternalNo = (int)dr[CATEGORY_INTERNAL_NO];
			work.IssueType = (int)dr[ISSUE_TYPE];
			work.IssueNo = (int)dr[ISSUE_NO];
			work.IssueText = (string)dr[ISSUE_TEXT];
			work.Commentary = (string)dr[COMMENTARY];
			work.CorrectAnswer = (int)dr[CORRECT_ANSWER];
			work.IssueImageType = (int)dr[ISSUE_IMAGE_TYPE];
			work.IssueImageTypeSub = (int)dr[ISSUE_IMAGE_TYPE_SUB];
			work.IssueImageNo = (int)dr[ISSUE_IMAGE_NO];
			work.IssueImageSubNo = (int)dr[ISSUE_IMAGE_SUB_NO];
			work.IsCheck = (int)dr[IS_CHECK];
			work.Exclusion = (int)dr[EXCLUSION];
			work.CurrentResult = (int)dr[CURRENT_RESULT];
			work.LastTimeResult1 = (int)dr[LAST_TIME_RESULT_1];
			work.LastTimeResult2 = (int)dr[LAST_TIME_RESULT_2];
			work.LastTimeResult3 = (int)dr[LAST_TIME_RESULT_3];
			work.LastUpdateYear = (int)dr[LAST_UPDATE_YEAR];
			work.LastUpdateMonth = (int)dr[LAST_UPDATE_MONTH];
			work.LastUpdateDay = (int)dr[LAST_UPDATE_DAY];
			work.LastUpdateHour = (int)dr[LAST_UPDATE_HOUR];
			work.LastUpdateMinute = (int)dr[LAST_UPDATE_MINUTE];
			work.LastUpdateSecond = (int)dr[LAST_UPDATE_SECOND];

			lstMIssue.Add(work);
		}
		return lstMIssue;
	}
	//**********************************************************************
	/// <summary>
	/// 模試別データ取
	/// </summary>
	//**********************************************************************
	public List<MIssueEntity> selectDataByMoshi(int moshiNo, int count){
		// selectSqlByMoshi always puts count into a Limit clause, so a count of 0 returns an empty
		// list.
		MIssueEntity work;

		// SQLiteを初期化
		sqlDB = new SqliteDatabase("UM.sqlite");
		if(sqlDB == null){
			Debug.Log("not DB file! ");
			return null;
		}

		//  検索SQLを選択
		String sql;
		sql = selectSqlByMoshi(moshiNo, count);

		// 検索開始
		DataTable dtResult = sqlDB.ExecuteQuery(sql);

		// 格納用リストを作
		List<MIssueEntity> lstMIssue = new List<MIssueEntity>();

		foreach(DataRow dr in dtResult.Rows){
			work = new MIssueEntity();

			work.IssueClass = (int)dr[ISSUE_CLASS];
			work.MoshiNo = (int)dr[MOSHI_NO];
			work.IssueCategory = (int)dr[ISSUE_CATEGORY];
			work.CategoryInternalNo = (int)dr[CATEGORY_INTERNAL_NO];
			work.IssueType = (int)dr[ISSUE_TYPE];
			work.IssueNo = (int)dr[ISSUE_NO];
			work.IssueText = (string)dr[ISSUE_TEXT];
			work.Commentary = (string)dr[COMMENTARY];
			work.CorrectAnswer = (int)dr[CORRECT_ANSWER];
			work.IssueImageType = (int)dr[ISSUE_IMAGE_TYPE];
			work.IssueImageTypeSub = (int)dr[ISSUE_IMAGE_TYPE_SUB];
			work.IssueImageNo = (int)dr[ISSUE_IMAGE_NO];
			work.IssueImageSubNo = (int)dr[ISSUE_IMAGE_SUB_NO];
			work.IsCheck = (int)dr[IS_CHECK];
			work.Exclusion = (int)dr[EXCLUSION];
			work.CurrentResult = (int)dr[CURRENT_RESULT];
			work.LastTimeResult1 = (int)dr[LAST_TIME_RESULT_1];
			work.LastTimeResult2 = (int)dr[LAST_TIME_RESULT_2];
			work.LastTimeResult3 = (int)dr[LAST_TIME_RESULT_3];
			work.LastUpdateYear = (int)dr[LAST_UPDATE_YEAR];
			work.LastUpdateMonth = (int)dr[LAST_UPDATE_MONTH];
			work.LastUpdateDay = (int)dr[LAST_UPDATE_DAY];
			work.LastUpdateHour = (int)dr[LAST_UPDATE_HOUR];
			work.LastUpdateMinute = (int)dr[LAST_UPDATE_MINUTE];
			work.LastUpdateSecond = (int)dr[LAST_UPDATE_SECOND];

			lstMIssue.Add(work);
		}
		return lstMIssue;
	}


	//**********************************************************************
	/// <summary>
	/// 画像イシューデータ取
	/// </summary>
	//**********************************************************************
	public List<MIssueEntity> selectDataByImageIssue(int issueType){
		// Neither image query tests Exclusion, so rows flagged as excluded are returned here as
		// well.
		MIssueEntity work;

		// SQLiteを初期化
		sqlDB = new SqliteDatabase("UM.sqlite");
		if(sqlDB == null){
			Debug.Log("not DB file! ");
			return null;
		}

		//  検索SQLを選択
		String sql = string.Empty;
		// issueType 1 selects IssueClass 1 rows. Any other value, including 0 or a negative,
		// selects IssueClass 2 rows.
		if(issueType == 1){
			sql = selectSqlCategoryImageIssue();
		}else{
			sql = selectSqlMoshiImageIssue();
		}

		// 検索開始
		DataTable dtResult = sqlDB.ExecuteQuery(sql);

		// 格納用リストを作
		List<MIssueEntity> lstMIssue = new List<MIssueEntity>();

		foreach(DataRow dr in dtResult.Rows){
			work = new MIssueEntity();

			work.IssueClass = (int)dr[ISSUE_CLASS];
			work.MoshiNo = (int)dr[MOSHI_NO];
			work.IssueCategory = (int)dr[ISSUE_CATEGORY];
			work.CategoryInternalNo = (int)dr[CATEGORY_INTERNAL_NO];
			work.IssueType = (int)dr[ISSUE_TYPE];
			work.IssueNo = (int)dr[ISSUE_NO];
			work.IssueText = (string)dr[ISSUE_TEXT];
			work.Commentary = (string)dr[COMMENTARY];
			work.CorrectAnswer = (int)dr[CORRECT_ANSWER];
			work.IssueImageType = (int)dr[ISSUE_IMAGE_TYPE];
			work.IssueImageTypeSub = (int)dr[ISSUE_IMAGE_TYPE_SUB];
			work.IssueImageNo = (int)dr[ISSUE_IMAGE_NO];
			work.IssueImageSubNo = (int)dr[ISSUE_IMAGE_SUB_NO];
			work.IsCheck = (int)dr[IS_CHECK];
			work.Exclusion = (int)dr[EXCLUSION];
			work.CurrentResult = (int)dr[CURRENT_RESULT];
			work.LastTimeResult1 = (int)dr[LAST_TIME_RESULT_1];
			work.LastTimeResult2 = (int)dr[LAST_TIME_RESULT_2];
			work.LastTimeResult3 = (int)dr[LAST_TIME_RESULT_3];
			work.LastUpdateYear = (int)dr[LAST_UPDATE_YEAR];
			work.LastUpdateMonth = (int)dr[LAST_UPDATE_MONTH];
			work.LastUpdateDay = (int)dr[LAST_UPDATE_DAY];
			work.LastUpdateHour = (int)dr[LAST_UPDATE_HOUR];
			work.LastUpdateMinute = (int)dr[LAST_UPDATE_MINUTE];
			work.LastUpdateSecond = (int)dr[LAST_UPDATE_SECOND];

			lstMIssue.Add(work);
		}
		return lstMIssue;
	}

	//**********************************************************************
	/// <summary>
	/// ＤＢ問題データチェック数取
	/// </summary>
	//**********************************************************************
	public int getIssueCheckCount(){
		// 返却用
		int result = 0;

		// SQLiteを初期化
		sqlDB = new SqliteDatabase("UM.sqlite");
		if(sqlDB == null){
			Debug.Log("not DB file! ");
			return 0;
		}

		//  検索SQLを選択
		String sql = selectSqlCheckCount();

		// 検索開始
		DataTable dtResult = sqlDB.ExecuteQuery(sql);

		// Count(*) always yields exactly one row, so Rows[0] exists even when nothing is checked,
		// and the result is then 0.
		result = (int)dtResult.Rows[0] ["Count"];
		return result;
	}
	//**********************************************************************
	/// <summary>
	/// 問題分野の回答済み数取得
	/// </summary>
	//**********************************************************************
	public int getCategoryIssueAnsweredCount(){
		// 返却用
		int result = 0;

		// SQLiteを初期化
		sqlDB = new SqliteDatabase("UM.sqlite");
		if(sqlDB == null){
			Debug.Log("not DB file! ");
			return 0;
		}

		//  検索SQLを選択
		String sql = selectSqlCategoryAnsweredCount();

		// 検索開始
		DataTable dtResult = sqlDB.ExecuteQuery(sql);

		// The count covers IssueClass 1 rows whose LastTimeResult1 is anything but 0, across all
		// categories and regardless of Exclusion.
		result = (int)dtResult.Rows[0] ["Count"];
		return result;
	}

	//**********************************************************************
	/// <summary>
	///  データ更新
	/// </summary>
	//**********************************************************************
	public void updateDataResult(List<MIssueEntity> lstMIssue){

		// SQLiteを初期化
		if(sqlDB == null){
			// Reuses the object left by an earlier select or update if there is one.
			sqlDB = new SqliteDatabase("UM.sqlite");
		}

		// Each entity gets its own Update statement, run one at a time. An empty list runs
		// nothing.
		for(int i = 0; i < lstMIssue.Count; i++){
			// This resets only the caller's entity objects. updateSqlResult does not write
			// CurrentResult, so the stored column keeps its value.
			lstMIssue[i].CurrentResult = 0;

			//  更新SQLを選択
			String sql = updateSqlResult(lstMIssue[i]);

			// 更新実行
			sqlDB.ExecuteNonQuery(sql);
		}
	}
	//**********************************************************************
	/// <summary>
	///  データ更新（チェック項目を積極的初期化）
	/// </summary>
	//**********************************************************************
	public void updateDataCheckInit(){

		// SQLiteを初期化
		if(sqlDB == null){
			// Clears IsCheck on every row of M_Issue, because the statement has no Where clause.
			sqlDB = new SqliteDatabase("UM.sqlite");
		}

		//  更新SQLを選択
		String sql = updateSqlCheckInit();

		// 更新実行
		sqlDB.ExecuteNonQuery(sql);
	}
	//**********************************************************************
	/// <summary>
	///  データ更新（全情報を初期化）
	/// </summary>
	//**********************************************************************
	public void updateDataAllInit(){

		// SQLiteを初期化
		if(sqlDB == null){
			// Sets IsCheck, Exclusion, the three LastTimeResult columns and the LastUpdate columns
			// listed in updateSqlAllInit to 0 on every row.
			sqlDB = new SqliteDatabase("UM.sqlite");
		}

		//  更新SQLを選択
		String sql = updateSqlAllInit();

		// 更新実行
		sqlDB.ExecuteNonQuery(sql);
	}

	//**********************************************************************
	/// <summary>
	///  データ更新（汎用）
	///  （問題分野ごとの最終正解情報のクリアが必要な場合に使用する）
	/// </summary>
	//**********************************************************************
	public void updateData(string column, int key1, int key2, int key3, int key4, int key5, int key6, int val){

		// 既知のカラム以外は更新しない
		if(Array.IndexOf(UPDATABLE_COLUMNS, column) < 0){
			// The column name is pasted into the SQL text as it is, so only names found in
			// UPDATABLE_COLUMNS are accepted. Any other value, including null, is logged and
			// nothing is written.
			Debug.Log("invalid column! ");
			return;
		}

		//  更新SQLを選択（汎用）
		String sql = updateSql(column, key1, key2, key3, key4, key5, key6, val);

		// SQLiteを初期化
		if(sqlDB == null){
			sqlDB = new SqliteDatabase("UM.sqlite");
		}

		// 更新実行
		sqlDB.ExecuteNonQuery(sql);
	}

	//**********************************************************************
	// 通常出題用
	//**********************************************************************
	private string selectSqlByRandom(int[] categoryNoAry){
		// SQL
		string result = string.Empty;
		// Each category becomes its own parenthesized subquery ending in Limit 1, and the
		// subqueries are joined by Union all. The parentheses keep Order by and Limit inside each
		// subquery; outside one they would belong to the compound select as a whole. For {3, 5}
		// the text is " Select * From( ... IssueCategory = 3 ... Limit 1) Union all Select * From(
		// ... IssueCategory = 5 ... Limit 1)". A repeated number adds another subquery for the
		// same category.
		for(int i = 0; i < categoryNoAry.Length; i ++){
			// 分野毎独立Select文必要
			if(i > 0){
				// Added before every subquery except the first, so the text never starts with
				// Union all.
				result += " Union all";
			}
			result += " Select * From(";

			// @ 正解履歴から問題を取得
			result += " Select * From M_Issue";
			// IssueClass 1 is the same class that selectSqlByCategory and
			// selectSqlCategoryImageIssue filter on.
			result += " Where IssueClass = 1";					// 問題分野問題
			result += " And IssueCategory = " + categoryNoAry[i];	// 指定の問題分野
			result += " And Exclusion = 0";						// 除外フラグ＝0

			// Rows sort on three keys: LastTimeResult1 = 0 first, then LastTimeResult1 = 2, then
			// IsCheck = 1. For example, rows with (LastTimeResult1, IsCheck) of (1,1), (2,0) and
			// (0,0) rank as (2,2,1), (2,1,2) and (1,2,2), so (0,0) is kept. Rows that are equal on
			// all three keys have no defined order.
			result += " Order by ";
			result += " case LastTimeResult1 When 0 then 1 else 2 end,";		// 未正解を優先
			result += " case LastTimeResult1 When 2 then 1 else 2 end,";		// その次は保留を優先
			result += " case IsCheck When 1 then 1 else 2 end";				// 次にチェック項目優先

			// Closes the subquery and keeps a single row for this category.
			result+= " Limit 1)";
		}
		return result;
	}
	/// <summary>
	/// There is no IssueClass condition, so checked rows of every class are listed, sorted by
	/// IssueCategory and then IssueNo.
	/// </summary>
	private string selectSqlByChecked(){
		// SQL
		string result = string.Empty;

		result = "Select * From M_Issue";
		result += " Where Exclusion = 0";					// 除外フラグ = 0
		result += " And IsCheck = 1";						// チェックフラグ = 1
		result += " Order By IssueCategory, ";				// 問題分野番号でソート
		result += ISSUE_NO;									// 問題番号でソート
		result += ";";
		
		return result;

	}

	//**********************************************************************
	// 分野別出題用
	//**********************************************************************
	private string selectSqlByCategory(int category, int count){
		// SQL
		string result = string.Empty;

		result = "Select * From M_Issue";
		result += " Where IssueClass = 1";					// 問題分野問題
		result += " And IssueCategory = " + category;		// 指定の問題分野
		result += " And Exclusion = 0";						// 除外に設定していない

		// Example: rows with IssueNo 1, 2, 3 and LastTimeResult1 of 1, 0, 2 get ranks 3, 1, 2, so
		// they come back as IssueNo 2, 3, 1. Within each rank IssueNo ascends.
		result += " Order by ";											// @ ソート順は未正解、保留（バツ）、正解済み
		result += " case LastTimeResult1";
		result += " When 0 then 1";										// 未正解 ： 1位
		result += " when 2 then 2";										// 保留（バツ） ： 2位
		result += " else 3";											// その他（正解） ： 3位
		result += " end";
		result += ", IssueNo";											// 問題番号

		// A count of 0 or below leaves out Limit, so every matching row is returned.
		if(count > 0){
			result += " Limit " + count;					// チェック数分までの制限付与
		}
		result += ";";

		return result;
	}
	//**********************************************************************
	// 模試別出題用
	//**********************************************************************
	private string selectSqlByMoshi(int moshiNo, int count){
		// SQL
		string result = string.Empty;

		result = "Select * From M_Issue";
		// This method tests IssueClass 2 and MoshiNo only; IssueCategory is not part of the
		// filter.
		result += " Where IssueClass = 2";					// 模試問題
		result += " And MoshiNo = " + moshiNo;				// 指定の模試番号
		result += " And Exclusion = 0";						// 除外に設定していない

		result += " Order By IssueNo";						// 出題順は問題順
		// Appended whatever count is, unlike selectSqlByCategory. With count 5 the text ends "
		// Order By IssueNo Limit 5;".
		result += " Limit " + count;						// チェック数分までの制限付与
		result += ";";

		return result;
	}

	//**********************************************************************
	// 問題分野の回答済み数取得
	//**********************************************************************
	private string selectSqlCategoryAnsweredCount(){
		// SQL
		string result = string.Empty;

		// The alias Count is the column name that getCategoryIssueAnsweredCount reads back.
		result = "Select Count(*) as Count From M_Issue";
		result += " Where LastTimeResult1 != 0";			// 一度でも回答している
		result += " And IssueClass = 1";					// 問題分野
		result += ";";

		return result;
	}
	//**********************************************************************
	// チェック数取得
	//**********************************************************************
	private string selectSqlCheckCount(){
		// SQL
		string result = string.Empty;

		// The alias Count is the column name that getIssueCheckCount reads back.
		result = "Select Count(*) as Count From M_Issue";
		// Any nonzero IsCheck is counted here, whereas selectSqlByChecked lists only rows with
		// IsCheck = 1.
		result += " Where IsCheck != 0";					// チェックされている
		result += ";";

		return result;
	}
	//**********************************************************************
	// 問題分野 画像イシュー抜出
	//**********************************************************************
	private string selectSqlCategoryImageIssue(){
		// SQL
		string result = string.Empty;

		result = "Select * From M_Issue";
		result += " Where IssueClass = 1";					// 問題分野問題
		result += " And IssueImageType != 0";				// 画像イシューを抜きだす
		result += " And IssueImageType != 99";				// 画像不要な問題もあるので、そちらは除去する
		result += " Order By IssueNo";						// 出題順は問題順
		result += ";";

		return result;
	}
	//**********************************************************************
	// 模試 画像イシュー抜出
	//**********************************************************************
	private string selectSqlMoshiImageIssue(){
		// SQL
		string result = string.Empty;

		result = "Select * From M_Issue";
		result += " Where IssueClass = 2";					// 模試問題
		result += " And IssueImageType != 0";				// 画像イシューを抜きだす
		result += " And IssueImageType != 99";				// 画像不要な問題もあるので、そちらは除去する
		result += " Order By IssueNo";						// 出題順は問題順
		result += ";";

		return result;
	}

	//**********************************************************************
	// 問題分野成績更新
	//**********************************************************************
	private string updateSql(string columnNm, int key1, int key2, int key3, int key4, int key5, int key6, int val){
		// Keys are positional: key1 IssueClass, key2 MoshiNo, key3 IssueCategory, key4
		// CategoryInternalNo, key5 IssueType, key6 IssueNo. For example, ("IsCheck", 1, 0, 3, 2,
		// 1, 15, 1) gives "Update M_Issue Set IsCheck = 1 Where IssueClass = 1 And MoshiNo = 0 And
		// IssueCategory = 3 And CategoryInternalNo = 2 And IssueType = 1 And IssueNo = 15;". Every
		// row equal on all six columns is updated.
		string result = string.Empty;

		result = "Update M_Issue Set ";
		result += columnNm;									// ターゲットカラム
		result += " = ";
		// val is an int, so it lands as a bare numeric literal, such as "Set IsCheck = -1" for -1.
		result += val;											// 値
		result += " Where IssueClass = " + key1;				// 主キー
		result += " And MoshiNo = " + key2;						// 主キー
		result += " And IssueCategory = " + key3;				// 主キー
		result += " And CategoryInternalNo = " + key4;			// 主キー
		result += " And IssueType = " + key5;					// 主キー
		result += " And IssueNo = " + key6;						// 主キー
		result += ";";

		return result;
	}
	//**********************************************************************
	// 問題分野正誤更新
	//**********************************************************************
	private string updateSqlResult(MIssueEntity mIssue){
		// Writes back only the three LastTimeResult columns and the six LastUpdate columns.
		// IsCheck, Exclusion and CurrentResult on the entity are not written. The row is matched
		// on the same six key columns as updateSql.
		string result = string.Empty;

		result = "Update M_Issue Set ";

		// カラム更新
		result += "LastTimeResult1 = " + mIssue.LastTimeResult1 + ", ";
		result += "LastTimeResult2 = " + mIssue.LastTimeResult2 + ", ";
		result += "LastTimeResult3 = " + mIssue.LastTimeResult3 + ", ";
		result += "LastUpdateYear = " + mIssue.LastUpdateYear + ", ";
		result += "LastUpdateMonth = " + mIssue.LastUpdateMonth + ", ";
		result += "LastUpdateDay = " + mIssue.LastUpdateDay + ", ";
		result += "LastUpdateHour = " + mIssue.LastUpdateHour + ", ";
		result += "LastUpdateMinute = " + mIssue.LastUpdateMinute + ", ";
		// The last assignment has no trailing comma, so the Where clause follows it directly.
		result += "LastUpdateSecond = " + mIssue.LastUpdateSecond;

		// 主キー
		result += " Where IssueClass = " + mIssue.IssueClass;
		result += " And MoshiNo = " + mIssue.MoshiNo;
		result += " And IssueCategory = " + mIssue.IssueCategory;
		result += " And CategoryInternalNo = " + mIssue.CategoryInternalNo;
		result += " And IssueType = " + mIssue.IssueType;
		result += " And IssueNo = " + mIssue.IssueNo;
		result += ";";

		return result;
	}

	//**********************************************************************
	// チェック初期化
	//**********************************************************************
	private string updateSqlCheckInit(){
		string result = string.Empty;

		result = "Update M_Issue Set ";
		result += "IsCheck = 0 ";
		result += ";";

		return result;
	}
	//**********************************************************************
	// 全情報初期化
	//**********************************************************************
	private string updateSqlAllInit(){
		string result = string.Empty;

		// Every row gets 0 in each column assigned below. Key columns, IssueText, Commentary and
		// CorrectAnswer are not touched.
		result = "Update M_Issue Set ";
		result += "IsCheck = 0, ";
		result += "Exclusion = 0, ";
		result += "LastTimeResult1 = 0, ";
		result += "LastTimeResult2 = 0, ";
		result += "LastTimeResult3 = 0, ";
		result += "LastUpdateYear = 0, ";
		result += "LastUpdateMonth = 0, ";
		result += "LastUpdateDay = 0, ";
		result += "LastUpdateHour = 0, ";
		result += "LastUpdateMinute = 0";
		result += ";";

		return result;
	}
}
