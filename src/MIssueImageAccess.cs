/**************************************************************************************************/
/// <summary>
/// 標識問題画像情報テーブルにアクセスするクラス
/// </summary>
/// <history>2014/07/03 : 新規作成</history>
/**************************************************************************************************/

using System;
using System.Collections.Generic;
using System.Data;

using UnityEngine;

/// <summary>
/// Reads the M_IssueImage table. selectData opens a new SqliteDatabase, has selectSql build a query
/// for either every row or the rows matching four key columns, and maps each row to an
/// MIssueImageEntity. Nothing in the class writes to the table.
/// </summary>
public class MIssueImageAccess {

	// 選択パターン
	public enum SELECT_PATERN{
		M_ISSUE_IMAGE_SELECT_ALL,						// 全検索
		M_ISSUE_IMAGE_SELECT_BY_KEY,					// 主キーでの検索
	}

	/// <summary>
	/// Replaced by a new instance on every selectData call.
	/// </summary>
	SqliteDatabase sqlDB;

	/*** テーブル定義  ***/
	private const string TABLE_NM = "M_IssueImage";

	/***   カラム定義    ***/
	public const string IMAGE_TYPE = "ImageType";				// 画像種別
	public const string IMAGE_TYPE_SUB = "ImageTypeSub";		// 画像サブ種別
	public const string IMAGE_NO = "ImageNo";					// 画像番号
	public const string IMAGE_SUB_NO = "ImageSubNo";			// 画像サブ番号
	public const string IMAGE_NM = "ImageNm";					// 画像名


	//**********************************************************************
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//**********************************************************************
	public MIssueImageAccess(){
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
	/// 標識問題画像データ取得
	/// 引数：抜出パターン正解履歴付き
	/// </summary>
	//**********************************************************************
	public List<MIssueImageEntity> selectData(SELECT_PATERN selectPatern, int key1 = 0, int key2 = 0, int key3 = 0, int key4 = 0){
		// The key arguments default to 0 and are used only by M_ISSUE_IMAGE_SELECT_BY_KEY; the ALL
		// pattern ignores them.
		MIssueImageEntity work;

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
		List<MIssueImageEntity> lstMIssueImage  = new List<MIssueImageEntity>();

		// ImageType, ImageTypeSub, ImageNo and ImageSubNo must hold ints and ImageNm must hold a
		// string. Any other stored type throws InvalidCastException on the cast.
		foreach(DataRow dr in dtResult.Rows){
			work = new MIssueImageEntity();

			work.ImageType = (int)dr[IMAGE_TYPE];
			work.ImageTypeSub = (int)dr[IMAGE_TYPE_SUB];
			work.ImageNo = (int)dr[IMAGE_NO];
			work.ImageSubNo = (int)dr[IMAGE_SUB_NO];
			work.ImageNm = (string)dr[IMAGE_NM];

			lstMIssueImage.Add(work);
		}
		return lstMIssueImage;
	}

	//**********************************************************************
	// 全抜き出し
	// 主キー抜き出し
	//**********************************************************************
	private string selectSql(SELECT_PATERN selectPatern, int key1 = 0, int key2 = 0, int key3 = 0, int key4 = 0){
		// SQL
		string result = string.Empty;

		// Both enum members have a case. A value outside them leaves the SQL as an empty string.
		switch(selectPatern){
			case SELECT_PATERN.M_ISSUE_IMAGE_SELECT_ALL:
				result = "Select * From M_IssueImage";
				result += ";";
				break;
			case SELECT_PATERN.M_ISSUE_IMAGE_SELECT_BY_KEY:
				result = "Select * From M_IssueImage";
				// Example: keys (1, 0, 4, 2) give " Where ImageType = 1 And ImageTypeSub = 0 And
				// ImageNo = 4 And ImageSubNo = 2;".
				result += " Where ImageType = " + key1;			// 主キー：画像種別
				result += " And ImageTypeSub = " + key2;		// 主キー：画像サブ種別
				result += " And ImageNo = " + key3;				// 主キー：画像番号
				result += " And ImageSubNo = " + key4;			// 主キー：画像サブ番号
				result += ";";
				break;
		}
		return result;
	}
}
