/*
 * Reads and updates per-feature setting rows in the M_Content table. The Content column holds a
 * CONTENT_TYPE value stored as its integer code, and IsOpen and ContentStatus hold integer
 * settings. Reads open a fresh SqliteDatabase on each call and map rows to MContentEntity.
 * updateData checks the column name against a fixed list, then runs an Update keyed by the
 * CONTENT_TYPE code and reuses the instance in sqlDB.
 */
using System.Data;
using System.Collections.Generic;
using UnityEngine;

public class MContentAccess
{
    private SqliteDatabase sqlDB = null;

    public enum SELECT_PATERN
    {
        M_CONTENT_SELECT_ALL, //全件
        M_CONTENT_SELECT_BY_KEY //キー指定
    }

    /// <summary>
    /// The numbers are the codes stored in the Content column, so existing members must keep their
    /// values.
    /// </summary>
    public enum CONTENT_TYPE
    {
        NONE = 0, //未指定
        DARK_MODE_SETTING = 1, //ダークモード設定
        MOSHI_STUDY = 2, //模試（間違えた問題でやり直しが有効になっているか）
        REVIEW_BUTTON = 3,//復習ボタンの設定
        SEIGO_BUTTON_DESIGN = 4, //正誤ボタンデザイン
        CATEGORY_BIG_ISSUE = 5, //カテゴリー別問題取得の時の件数
        ISSUE_DISP_TYPE = 6, //問題表示タイプの設定
    }

    private const string TABLE_NM = "M_Content";
    public const string CONTENT = "Content";
    public const string IS_OPEN = "IsOpen";
    public const string CONTENT_STATUS = "ContentStatus";

    //更新可能なカラム
    private static readonly string[] UPDATE_COLUMNS = { CONTENT, IS_OPEN, CONTENT_STATUS };


    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// コンテンツ設定データの取得
    /// </summary>
    /// <param name="key1">Key項目1（指定しない場合はNONE　※コンテンツ種別）</param>
    /// <returns>Entityのリスト</returns>
    public List<MContentEntity> selectData(SELECT_PATERN selectPatern, CONTENT_TYPE key1 = CONTENT_TYPE.NONE)
    {
        // Assigned on every read, replacing any instance that updateData left in sqlDB.
        this.sqlDB = new SqliteDatabase("UM.sqlite");
        if (this.sqlDB == null)
        {
            Debug.Log("not DB file! ");
            return null;
        }

        //select文の作成
        string sql = selectSql(selectPatern, key1);
        DataTable dt = sqlDB.ExecuteQuery(sql);

        List<MContentEntity> result = new List<MContentEntity>();

        foreach (DataRow record in dt.Rows)
        {
            MContentEntity entity = new MContentEntity();
            // The stored code is unboxed straight to CONTENT_TYPE, which succeeds only when the
            // boxed value is an int.
            entity.Content = (CONTENT_TYPE)record[CONTENT];
            entity.IsOpen = (int)record[IS_OPEN];
            entity.ContentStatus = (int)record[CONTENT_STATUS];

            result.Add(entity);
        }

        return result;
    }

    public void updateData(
    string column,
         CONTENT_TYPE key1,
         int val)
    {
        // Only Content, IsOpen or ContentStatus, compared case-insensitively, can reach the Set
        // clause; any other name logs and returns.
        if (System.Array.FindIndex(UPDATE_COLUMNS, c => string.Equals(c, column, System.StringComparison.OrdinalIgnoreCase)) < 0)
        {
            Debug.Log("invalid column! ");
            return;
        }

        string sql = updateSql(column, key1, val);

        if (this.sqlDB == null)
        {
            this.sqlDB = new SqliteDatabase("UM.sqlite");
        }
        this.sqlDB.ExecuteNonQuery(sql);
    }

    //////以下プライベートメソッド////////

    //selectSqlの作成
    private string selectSql(SELECT_PATERN selectPatern, CONTENT_TYPE key1 = CONTENT_TYPE.NONE)
    {
        string sql = string.Empty;

        switch (selectPatern)
        {
            case SELECT_PATERN.M_CONTENT_SELECT_ALL:
                sql = "Select * From M_Content";
                sql += ";";
                break;
            case SELECT_PATERN.M_CONTENT_SELECT_BY_KEY:
                sql = "Select * From M_Content";
                // The enum is written as its integer code, e.g. REVIEW_BUTTON becomes "Where
                // Content = 3", and NONE gives 0.
                sql += " Where " + CONTENT + " = " + (int)key1;
                sql += ";";
                break;
        }

        return sql;
    }

    //updateSqlの作成
    private string updateSql(
    string columnNm,
    CONTENT_TYPE key1,
    int val
    )
    {
        string sql = string.Empty;
        sql = "Update M_Content Set ";
        sql += columnNm;
        sql += " = ";
        sql += val;
        // Example: column IsOpen, key1 DARK_MODE_SETTING and val 1 give "Update M_Content Set
        // IsOpen = 1 Where Content = 1;".
        sql += " Where " + CONTENT + " = " + (int)key1;
        sql += ";";

        return sql;
    }
}
