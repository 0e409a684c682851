/*
 * Reads and writes mock-exam result rows in the D_MoshiResult table of UM.sqlite. Each public
 * method builds its SQL as a string in a private helper and runs it through SqliteDatabase. Read
 * methods open a fresh SqliteDatabase on every call and map each returned row to a
 * DMoshiResultEntity. Write methods reuse the instance held in sqlDB and create one only while it
 * is null. getLastResultNum and getTargetMoshiNo both look at the row with the highest ResultNum,
 * so both describe the most recent result.
 */
using System.Data;
using System.Collections.Generic;
using UnityEngine;

public class DMoshiResultAccess
{
    /// <summary>
    /// Shared by all methods: reads overwrite it, and writes only fill it when it is still null.
    /// </summary>
    private SqliteDatabase sqlDB = null;

    public enum SELECT_PATERN
    {
        D_MOSHI_RESULT_SELECT_ALL, //全件
        D_MOSHI_RESULT_SELECT_BY_KEY //キー指定
    }

    private const string TABLE_NM = "D_MoshiResult";
    public const string RESULT_NUM = "ResultNum";
    public const string MOSHI_NO = "MoshiNo";
    public const string ISSUE_COUNT = "IssueCount";
    public const string CORRECT_COUNT = "CorrectCount";
    public const string SCORE = "Score";

    //更新可能なカラム
    private static readonly string[] UPDATE_COLUMNS = { RESULT_NUM, MOSHI_NO, ISSUE_COUNT, CORRECT_COUNT, SCORE };

    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// 模試結果データの取得
    /// </summary>
    /// <param name="key1">Key項目1（指定しない場合は0　※結果番号）</param>
    /// <returns>Entityのリスト</returns>
    public List<DMoshiResultEntity> selectData(SELECT_PATERN selectPatern, int key1 = 0)
    {
        // Assigned on every read, replacing any instance an earlier write left in sqlDB.
        this.sqlDB = new SqliteDatabase("UM.sqlite");
        if (this.sqlDB == null)
        {
            Debug.Log("not DB file! ");
            return null;
        }

        //select文の作成
        string sql = selectSql(selectPatern, key1);
        // Rows are read through the column-name constants, so the table's column names must match
        // them exactly.
        DataTable dt = sqlDB.ExecuteQuery(sql);

        List<DMoshiResultEntity> result = new List<DMoshiResultEntity>();

        foreach (DataRow record in dt.Rows)
        {
            DMoshiResultEntity entity = new DMoshiResultEntity();
            // Each value is unboxed to int; a column absent from the row comes back null from
            // DataRow's indexer, and the cast then throws.
            entity.ResultNum = (int)record[RESULT_NUM];
            entity.MoshiNo = (int)record[MOSHI_NO];
            entity.IssueCount = (int)record[ISSUE_COUNT];
            entity.CorrectCount = (int)record[CORRECT_COUNT];
            entity.Score = (int)record[SCORE];

            result.Add(entity);
        }

        return result;
    }
    /// <summary>
    /// 今回の模試を取得
    /// </summary>
    public int getTargetMoshiNo()
    {
        // Stays 0 when the table is empty, and the step below turns that into 1.
        int rslt = 0;
        this.sqlDB = new SqliteDatabase("UM.sqlite");
        if (this.sqlDB == null)
        {
            Debug.Log("not DB file! ");
            // Same answer as an empty table: the first exam number.
            return 1;
        }

        //sql文の作成
        string sql = selectTargetMoshiSql();
        DataTable dt = sqlDB.ExecuteQuery(sql);

        if (dt.Rows.Count > 0)
        {
            rslt = (int)dt.Rows[0][MOSHI_NO];
        }

        // Cycles MoshiNo through 1 to 6: a last value of 3 gives 4, a last value of 6 or more
        // gives 1, and an empty table gives 0 and then 1.
        if (rslt < 6)
        {
            rslt++;
        }
        else
        {
            rslt = 1;
        }

        return rslt;
    }
    public int getLastResultNum()
    {
        // Returned unchanged when the table has no rows.
        int rslt = 0;
        this.sqlDB = new SqliteDatabase("UM.sqlite");
        if (this.sqlDB == null)
        {
            Debug.Log("not DB file! ");
            return 0;
        }

        //sql文の作成
        string sql = selectLastResultNumSql();
        DataTable dt = sqlDB.ExecuteQuery(sql);

        if (dt.Rows.Count > 0)
        {
            rslt = (int)dt.Rows[0][RESULT_NUM];
        }

        return rslt;
    }

    public void updateData(
        string column,
        int key1,
        int val)
    {
        // The column name is spliced into the SQL text unquoted, so only names in UPDATE_COLUMNS
        // get through, matched case-insensitively; any other name logs and changes nothing.
        if (System.Array.FindIndex(UPDATE_COLUMNS, c => string.Equals(c, column, System.StringComparison.OrdinalIgnoreCase)) < 0)
        {
            Debug.Log("invalid column! ");
            return;
        }

        string sql = updateSql(column, key1, val);

        // Reuses the instance left by an earlier call and creates one only on first use.
        if(this.sqlDB == null)
        {
            this.sqlDB = new SqliteDatabase("UM.sqlite");
        }
        this.sqlDB.ExecuteNonQuery(sql);
    }

    public void insertData(DMoshiResultEntity entity)
    {
        // All five fields are written as integer literals; ResultNum is the value later used to
        // find this row in updates and key selects.
        string sql = insertSql(entity);

        if (this.sqlDB == null)
        {
            this.sqlDB = new SqliteDatabase("UM.sqlite");
        }
        this.sqlDB.ExecuteNonQuery(sql);
    }

    public void deleteAll()
    {
        // No Where clause, so every result row is removed.
        string sql = "Delete From " + TABLE_NM + ";";

        if (this.sqlDB == null)
        {
            this.sqlDB = new SqliteDatabase("UM.sqlite");
        }
        this.sqlDB.ExecuteNonQuery(sql);
    }

    //////以下プライベートメソッド////////

    //selectSqlの作成
    private string selectSql(SELECT_PATERN selectPatern, int key1)
    {
        string sql = string.Empty;

        // A pattern outside the two cases leaves sql as an empty string.
        switch (selectPatern)
        {
            case SELECT_PATERN.D_MOSHI_RESULT_SELECT_ALL:
                sql = "Select * From D_MoshiResult";
                sql += " Order by " + RESULT_NUM;
                sql += ";";
                break;
            case SELECT_PATERN.D_MOSHI_RESULT_SELECT_BY_KEY:
                sql = "Select * From D_MoshiResult";
                // With the default key1 of 0, this matches only a row whose ResultNum is 0.
                sql += " Where " + RESULT_NUM + " = " + key1;
                sql += ";";
                break;
        }
        return sql;
    }

    //ターゲットになるMoshiのsql
    private string selectTargetMoshiSql()
    {
        string sql = string.Empty;

        sql = "Select * from D_MoshiResult";
        // Newest result first, and Limit 1 keeps only that row.
        sql += " Order by ResultNum Desc";
        sql += " Limit 1;";

        return sql;
    }
    //最終人のresultNumを取るのsql
    private string selectLastResultNumSql()
    {
        string sql = string.Empty;

        sql = "Select * from D_MoshiResult";
        sql += " Order by ResultNum Desc";
        sql += " Limit 1;";

        return sql;
    }

    //updateSqlの作成
    private string updateSql(
        string columnNm,
        int key1,
        int val
        )
    {
        string sql = string.Empty;
        sql = "Update D_MoshiResult Set ";
        sql += columnNm;
        sql += " = ";
        sql += val;
        // Changes every row whose ResultNum equals key1; e.g. column Score, key1 5, val 80 gives
        // "Update D_MoshiResult Set Score = 80 Where ResultNum = 5;".
        sql += " Where " + RESULT_NUM + " = " + key1;
        sql += ";";

        return sql;
    }

    //insertSqlの作成
    private string insertSql(DMoshiResultEntity entity)
    {
        string sql = string.Empty;

        sql = "Insert into D_MoshiResult";
        // CorrectCount comes before IssueCount here, and the Values list below uses the same
        // order, so each value lands in its own column.
        sql += "(ResultNum, ";
        sql += "MoshiNo, ";
        sql += "CorrectCount, ";
        sql += "IssueCount, ";
        sql += SCORE;
        sql += ")Values(";
        sql += entity.ResultNum + ", ";
        sql += entity.MoshiNo + ", ";
        sql += entity.CorrectCount + ", ";
        sql += entity.IssueCount + ", ";
        sql += entity.Score;
        sql += ");";

        return sql;
    }
}
