/*
 * Loads category rows (CategoryNo, CategoryNm) from the M_Category table of UM.sqlite, either all
 * rows or the one matching a category number. It returns them as a list of MCategoryEntity. Each
 * call opens a new SqliteDatabase and builds its query in selectSql.
 */
using System.Data;
using System.Collections.Generic;
using UnityEngine;

public class MCategoryAccess
{
    private SqliteDatabase sqlDB = null;

    public enum SELECT_PATERN
    {
        M_CATEGORY_SELECT_ALL, //全件
        M_CATEGORY_SELECT_BY_KEY //キー指定
    }

    private const string TABLE_NM = "M_Category";
    public const string CATEGORY_NO = "CategoryNo";
    public const string CATEGORY_NM = "CategoryNm";

    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// カテゴリーデータの取得
    /// </summary>
    /// <param name="key1">Key項目1（指定しない場合は0　※カテゴリー番号）</param>
    /// <returns>Entityのリスト</returns>
    public List<MCategoryEntity> selectData(SELECT_PATERN selectPatern, int key1 = 0)
    {
        // Replaced on every call; nothing else in this class reads it.
        this.sqlDB = new SqliteDatabase("UM.sqlite");
        if (this.sqlDB == null)
        {
            Debug.Log("not DB file! ");
            return null;
        }

        //select文の作成
        string sql = selectSql(selectPatern, key1);
        DataTable dt = sqlDB.ExecuteQuery(sql);

        List<MCategoryEntity> result = new List<MCategoryEntity>();

        foreach (DataRow record in dt.Rows)
        {
            MCategoryEntity entity = new MCategoryEntity();
            entity.CategoryNo = (int)record[CATEGORY_NO];
            // A null name stays null after this cast, while a non-string value throws.
            entity.CategoryNm = (string)record[CATEGORY_NM];

            result.Add(entity);
        }

        return result;
    }

    //////以下プライベートメソッド////////

    //selectSqlの作成
    private string selectSql(SELECT_PATERN selectPatern, int key1)
    {
        string sql = string.Empty;

        switch (selectPatern)
        {
            case SELECT_PATERN.M_CATEGORY_SELECT_ALL:
                // There is no Order by, so the rows come back in whatever order the database
                // returns them.
                sql = "Select * From M_Category";
                sql += ";";
                break;
            case SELECT_PATERN.M_CATEGORY_SELECT_BY_KEY:
                sql = "Select * From M_Category";
                // With the default key1 of 0, this matches only a category numbered 0.
                sql += " Where " + CATEGORY_NO + " = " + key1;
                sql += ";";
                break;
        }

        return sql;
    }

}
