/**************************************************************************************************/
/// <summary>
/// 標識異常事態サブテーブルにアクセスするクラス
/// </summary>
/// <history>2018/07/04 : 新規作成</history>
/**************************************************************************************************/

using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

/// <summary>
/// Reads the M_IssueSub table, whose key columns are IssueClass, MoshiNo, IssueNo and IssueSubNo.
/// selectData opens a new SqliteDatabase, has selectSql build one of three queries, and maps every
/// row to an MIssueSubEntity. Nothing in the class writes to the table.
/// </summary>
public class MIssueSubAccess {

	// 選択パターン
	public enum SELECT_PATERN{
		M_ISSUE_SUB_SELECT_ALL,							// 全検索
		M_ISSUE_SUB_SELECT_BY_ISSUE_NO,
		M_ISSUE_SUB_SELECT_BY_KEY,						// 主キーでの検索
	}

	/// <summary>
	/// Replaced by a new instance on every selectData call.
	/// </summary>
	SqliteDatabase sqlDB;

	/*** テーブル定義  ***/
	private const string TABLE_NM = "M_IssueSub";

	/***   カラム定義    ***/
	public const string ISSUE_CLASS = "IssueClass";					// 問題種別番号
	public const string MOSHI_NO = "MoshiNo";						// 模試番号
	public const string ISSUE_NO = "IssueNo";						// 問題番号
	public const string ISSUE_SUB_NO = "IssueSubNo";				// 問題サブ番号
	public const string ISSUE_TEXT = "IssueText";					// 問題文
	public const string COMMENTARY = "Commentary";					// 解説
	public const string CORRECT_ANSWER = "CorrectAnswer";			// 正解番号
	public const string IS_CHECK = "IsCheck";						// チェック
	public const string CURRENT_RESULT = "CurrentResult";			// 問題の正誤
	public const string LAST_TIME_RESULT_1 = "LastTimeResult1";		// 前回の正誤1
	public const string LAST_TIME_RESULT_2 = "LastTimeResult2";		// 前回の正誤2
	public const string LAST_TIME_RESULT_3 = "LastTimeResult3";		// 前回の正誤3
	public const string LAST_UPDATE_YEAR = "LastUpdateYear";		// 最終更新年
	public const string LAST_UPDATE_MONTH = "LastUpdateMonth";		// 最終更新月
	public const string LAST_UPDATE_DAY = "LastUpdateDay";			// 最終更新日
	public const string LAST_UPDATE_HOUR = "LastUpdateHour";		// 最終更新時
	public const string LAST_UPDATE_MINUTE = "LastUpdateMinute";	// 最終更新分
	public const string LAST_UPDATE_SECOND = "LastUpdateSecond";	// 最終更新秒

	//**********************************************************************
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//**********************************************************************
	public MIssueSubAccess(){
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
	/// データ取
	/// 引数：抜出パターン正解履歴付き
	/// </summary>
	//**********************************************************************
	public List<MIssueSubEntity> selectData(SELECT_PATERN selectPatern, int key1 = 0, int key2 = 0, int key3 = 0, int key4 = 0){
		// Keys are positional: key1 IssueClass, key2 MoshiNo, key3 IssueNo, key4 IssueSubNo. Each
		// pattern reads only the keys its query needs, and the defaults fill the rest with 0.
		MIssueSubEntity work;

		// SQLiteを初期化
		sqlDB = new SqliteDatabase("UM.sqlite");
		if(sqlDB == null){
			Debug.Log("not DB file! ");
			return null;
		}

		//  検索SQLを選択
		String sql;
		sql = selectSql(selectPatern, key1, key2, key3, key4);

		// 検索開始
		DataTable dtResult = sqlDB.ExecuteQuery(sql);

		// 格納用リストを作
		List<MIssueSubEntity> lstMIssueSub = new List<MIssueSubEntity>();

		// Every mapped column except IssueText and Commentary must hold an int. Any other stored
		// type, DBNull included, throws InvalidCastException.
		foreach(DataRow dr in dtResult.Rows){
			work = new MIssueSubEntity();

			work.IssueClass = (int)dr[ISSUE_CLASS];
			work.MoshiNo = (int)dr[MOSHI_NO];
			work.IssueNo = (int)dr[ISSUE_NO];
			work.IssueSubNo = (int)dr[ISSUE_SUB_NO];
			work.IssueText = (string)dr[ISSUE_TEXT];
			work.Commentary = (string)dr[COMMENTARY];
			work.CorrectAnswer = (int)dr[CORRECT_ANSWER];
			work.IsCheck = (int)dr[IS_CHECK];
			// CurrentResult is set to 0 instead of being read, so every returned entity starts at
			// 0 whatever the table holds.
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

			lstMIssueSub.Add(work);
		}
		return lstMIssueSub;
	}

	//**********************************************************************
	private string selectSql(SELECT_PATERN selectPatern, int key1 = 0, int key2 = 0, int key3 = 0, int key4 = 0){
		// SQL
		string result = string.Empty;

		// A value outside the three enum members leaves the SQL as an empty string.
		switch(selectPatern){
			case SELECT_PATERN.M_ISSUE_SUB_SELECT_ALL:
				result = "Select * From M_IssueSub";
				// Example: rows (2,1,5,1), (1,0,3,2) and (1,0,3,1), given as (IssueClass, MoshiNo,
				// IssueNo, IssueSubNo), come back as (1,0,3,1), (1,0,3,2), (2,1,5,1).
				result += " Order by IssueClass, ";				// 問題種別番号順
				result += "MoshiNo, ";							// 模試番号順
				result += "IssueNo, ";							// 問題番号順
				result += ISSUE_SUB_NO;							// 問題サブ番号順
				result += ";";
				break;
			// Returns every row of one IssueClass, MoshiNo and IssueNo combination and ignores
			// key4. For example, keys (2, 1, 5) give " Where IssueClass = 2 And MoshiNo = 1 And
			// IssueNo = 5 Order by IssueSubNo;".
			case SELECT_PATERN.M_ISSUE_SUB_SELECT_BY_ISSUE_NO:
				result = "Select * From M_IssueSub";
				result += " Where IssueClass = " + key1;		// 指定の問題種別番号
				result += " And MoshiNo = " + key2;				// 指定の模試番号
				result += " And IssueNo = " + key3;				// 指定の問題番号
				result += " Order by IssueSubNo";				// 問題サブ番号順
				result += ";";
				break;
			case SELECT_PATERN.M_ISSUE_SUB_SELECT_BY_KEY:
				// Uses all four keys and has no Order by, so it returns only the rows equal on
				// every key column.
				result = "Select * From M_IssueSub";
				result += " Where IssueClass = " + key1;		// 主キー：指定の問題種別番号
				result += " And MoshiNo = " + key2;				// 主キー：指定の模試番号
				result += " And IssueNo = " + key3;				// 主キー：指定の問題番号
				result += " And IssueSubNo = " + key4;			// 主キー：指定の問題サブ番号
				result += ";";
				break;
		}
		return result;
	}
}
