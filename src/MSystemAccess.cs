/*
 * Reads and writes the M_System table in UM.sqlite by building SQL text and running it through
 * SqliteDatabase. selectData opens a new connection on each call and maps every returned row into
 * an MSystemEntity. The update and insert methods reuse that connection if one exists and open
 * their own otherwise. Each public method pairs with a private builder that joins column constants
 * and integer values into one statement, and callers pass the same public constants to updateData.
 */
using System.Collections.Generic;
using UnityEngine;

public class MSystemAccess
{
    /// <summary>
    /// Set by selectData and kept, and the write methods create it only while it is still null.
    /// </summary>
    SqliteDatabase sqlDB;
    private const string TABLE_NM = "M_System";
    public const string IDX = "Idx";
    public const string DB_VERSION = "DBVersion";
    public const string BGM = "BGM";
    public const string SE_ONOFF = "SE_OnOff";
    public const string TWEET_FLG = "TweetFlg";
    public const string REVIEW_FLG = "ReviewFlg";
    public const string SCREEN_MODE = "ScreenMode";
    public const string HEADER_POS = "HeaderPos";
    public const string FOTTER_POS = "FotterPos";
    public const string FONT_SIZE = "FontSize";
    public const string CURRENT_CHECK_LIMIT = "CurrentCheckLimit";
    public const string NEXT_ISSUE_SETTING = "NextIssueSetting";
    public const string VIBE_SETTING = "VibeSetting";

    public MSystemAccess()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// key1 is used only by M_SYSTEM_SELECT_BY_KEY, and an empty list comes back when no row
    /// matches.
    /// </summary>
    public List<MSystemEntity> selectData(MSystemAccess.SELECT_PATERN selectPatern, int key1 = 0)
    {
        // Every select replaces any earlier connection with a new one.
        sqlDB = new SqliteDatabase("UM.sqlite");

        if(sqlDB == null){
            UnityEngine.Debug.Log("not DB file! ");
            return null;
        }

        string sqlQuery = selectSql(selectPatern, key1);
        DataTable table = sqlDB.ExecuteQuery(sqlQuery);
        List<MSystemEntity> ret = new List<MSystemEntity>();
        foreach (DataRow row in table.Rows){
            MSystemEntity entity = new MSystemEntity();
            // Each value is unboxed with a cast to int, so the column must come back as a boxed
            // int; any other boxed type throws InvalidCastException here.
            entity.Idx = (int)row[MSystemAccess.IDX];
            entity.DBVersion = (int)row[MSystemAccess.DB_VERSION];
            entity.BGM = (int)row[MSystemAccess.BGM];
            entity.SE_OnOff = (int)row[MSystemAccess.SE_ONOFF];
            entity.TweetFlg = (int)row[MSystemAccess.TWEET_FLG];
            entity.ReviewFlg = (int)row[MSystemAccess.REVIEW_FLG];
            entity.ScreenMode = (int)row[MSystemAccess.SCREEN_MODE];
            entity.HeaderPos = (int)row[MSystemAccess.HEADER_POS];
            entity.FotterPos = (int)row[MSystemAccess.FOTTER_POS];
            entity.FontSize = (int)row[MSystemAccess.FONT_SIZE];
            entity.CurrentCheckLimit = (int)row[MSystemAccess.CURRENT_CHECK_LIMIT];
            entity.NextIssueSetting = (int)row[MSystemAccess.NEXT_ISSUE_SETTING];
            entity.VibeSetting = (int)row[MSystemAccess.VIBE_SETTING];
            ret.Add(entity);
        }
        return ret;
    }

    /// <summary>
    /// column goes into the SQL unquoted, so it must be one of the column constants. For example,
    /// updateData(MSystemAccess.BGM, 1, 0) runs "Update M_System Set BGM = 0 Where Idx = 1;", and
    /// no row changes if key1 matches none.
    /// </summary>
    public void updateData(string column, int key1, int val){
        string sqlQuery = updateSql(column, key1, val);
        if (sqlDB == null) {
            sqlDB = new SqliteDatabase("UM.sqlite");
        }
        sqlDB.ExecuteNonQuery(sqlQuery);
    }

    /// <summary>
    /// This overwrites every column except Idx in the row whose Idx equals key; entity.Idx itself
    /// is not read.
    /// </summary>
    public void updateDataAll(int key, MSystemEntity entity){
        string sqlQuery = updateAllSql(key, entity);
        if (sqlDB == null) {
            sqlDB = new SqliteDatabase("UM.sqlite");
        }
        sqlDB.ExecuteNonQuery(sqlQuery);       
    }

    /// <summary>
    /// The statement built for this has no Where clause, so the six settings are written to every
    /// row of M_System.
    /// </summary>
    public void updateDataSetting(int bgm, int se_onoff, int screenMode, int fontSize, int nextIssueSetting, int vibeSetting){
        string sqlQuery = updateSettingSql(bgm, se_onoff, screenMode, fontSize, nextIssueSetting, vibeSetting);
        if (sqlDB == null) {
            sqlDB = new SqliteDatabase("UM.sqlite");
        }
        sqlDB.ExecuteNonQuery(sqlQuery);       
    }

    /// <summary>
    /// This writes all thirteen columns, Idx included, taking Idx from the entity.
    /// </summary>
    public void insertData(MSystemEntity entity)
    {
        string sqlQuery = insertSql(entity);
        if(sqlDB == null){
            sqlDB = new SqliteDatabase("UM.sqlite");
        }
        sqlDB.ExecuteNonQuery(sqlQuery);		
    }

    private string selectSql(MSystemAccess.SELECT_PATERN selectPatern, int key1 = 0)
    {
        // A pattern with no matching case returns this empty string.
        string ret = string.Empty;

        switch (selectPatern){
            case SELECT_PATERN.M_SYSTEM_SELECT_ALL:
                ret = "Select * From " + TABLE_NM;
                ret += ";";
                break;
            case MSystemAccess.SELECT_PATERN.M_SYSTEM_SELECT_BY_KEY:
                ret = "Select * From " + TABLE_NM;
                // For example, key1 = 1 gives "Select * From M_System Where Idx = 1;".
                ret += " Where " + MSystemAccess.IDX + " = " + key1;
                ret += ";";		
                break;
        }

        return ret;
    }

    private string updateSql(string columnNm, int key1, int val)
    {
        string ret = string.Empty;

        ret = "Update " + TABLE_NM + " Set ";
        ret += columnNm;
        ret += " = ";
        // Values are integers appended as text, so they need no quoting.
        ret += val;
        ret += " Where " + MSystemAccess.IDX + " = " + key1;
        ret += ";";

        return ret;
    } 

    private string updateAllSql(int key, MSystemEntity entity)
    {
        string ret = string.Empty;

        ret = "Update " + TABLE_NM + " Set ";
        ret += MSystemAccess.DB_VERSION         +   " = " + entity.DBVersion + ", ";
        ret += MSystemAccess.BGM                +   " = " + entity.BGM + ", ";
        ret += MSystemAccess.SE_ONOFF           +   " = " + entity.SE_OnOff + ", ";
        ret += MSystemAccess.TWEET_FLG          +   " = " + entity.TweetFlg + ", ";
        ret += MSystemAccess.REVIEW_FLG         +   " = " + entity.ReviewFlg + ", ";
        ret += MSystemAccess.SCREEN_MODE        +   " = " + entity.ScreenMode + ", ";
        ret += MSystemAccess.HEADER_POS         +   " = " + entity.HeaderPos + ", ";
        ret += MSystemAccess.FOTTER_POS         +   " = " + entity.FotterPos + ", ";
        ret += MSystemAccess.FONT_SIZE         +    " = " + entity.FontSize + ", ";
        ret += MSystemAccess.CURRENT_CHECK_LIMIT + " = " + entity.CurrentCheckLimit + ", ";
        ret += MSystemAccess.NEXT_ISSUE_SETTING + " = " + entity.NextIssueSetting + ", ";
        // The last assignment has no trailing comma, so the Where clause follows directly.
        ret += MSystemAccess.VIBE_SETTING + " = " + entity.VibeSetting;
        ret += " Where " + MSystemAccess.IDX + " = " + key;
        ret += ";";
                     
        return ret;
    }

    private string updateSettingSql(int bgm, int se_onoff, int screenMode, int fontSize, int nextIssueSetting, int vibeSetting)
    {
        string ret = string.Empty;

        ret = "Update " + TABLE_NM + " Set ";
        // These separators are commas without spaces, which SQL treats the same as the ", " used
        // elsewhere.
        ret += MSystemAccess.BGM                    +   " = " + bgm + ",";
        ret += MSystemAccess.SE_ONOFF               +   " = " + se_onoff + ",";
        ret += MSystemAccess.SCREEN_MODE            +   " = " + screenMode + ",";
        ret += MSystemAccess.FONT_SIZE              +   " = " + fontSize + ",";
        ret += MSystemAccess.NEXT_ISSUE_SETTING     +   " = " + nextIssueSetting + ",";
        ret += MSystemAccess.VIBE_SETTING           +   " = " + vibeSetting;
        ret += ";";
                     
        return ret;
    }

    private string insertSql(MSystemEntity entity)
    {
        string ret = string.Empty;

        ret = "Insert Into " + TABLE_NM + "(";
        ret += MSystemAccess.IDX + ", ";
        ret += MSystemAccess.DB_VERSION + ", ";
        ret += MSystemAccess.BGM + ", ";
        ret += MSystemAccess.SE_ONOFF + ", ";
        ret += MSystemAccess.TWEET_FLG + ", ";
        ret += MSystemAccess.REVIEW_FLG + ", ";
        ret += MSystemAccess.SCREEN_MODE + ", ";
        ret += MSystemAccess.HEADER_POS + ", ";
        ret += MSystemAccess.FOTTER_POS + ", ";
        ret += MSystemAccess.FONT_SIZE + ", ";
        ret += MSystemAccess.CURRENT_CHECK_LIMIT + ", ";
        ret += MSystemAccess.NEXT_ISSUE_SETTING + ", ";
        ret += MSystemAccess.VIBE_SETTING;
        // The value list must stay in the same order as the column list above.
        ret += ")Values(";
        ret += entity.Idx + ", ";
        ret += entity.DBVersion + ", ";
        ret += entity.BGM + ", ";
        ret += entity.SE_OnOff + ", ";
        ret += entity.TweetFlg + ", ";
        ret += entity.ReviewFlg + ", ";
        ret += entity.ScreenMode + ", ";
        ret += entity.HeaderPos + ", ";
        ret += entity.FotterPos + ", ";
        ret += entity.FontSize + ", ";
        ret += entity.CurrentCheckLimit + ", ";
        ret += entity.NextIssueSetting + ", ";
        ret += entity.VibeSetting;
        ret += ");";
            
        return ret;
    }  

    public enum SELECT_PATERN
    {	
        M_SYSTEM_SELECT_ALL,			
        M_SYSTEM_SELECT_BY_KEY,			
    }		
}
