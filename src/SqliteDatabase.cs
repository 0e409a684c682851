/*
 * Wraps one SQLite file in the app's writable data folder. The constructor builds the connection
 * string and, when the file is missing, runs the bundled .sql script of the same base name; SQLite
 * creates the file when that first connection opens. ExecuteQuery and ExecuteNonQuery each open a
 * fresh connection, run one command text, close it again, and turn any DbException into a
 * SqliteException carrying only its message.
 */
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// SQLiteデータベースへのアクセス
/// 書き込み可能なフォルダ（Application.persistentDataPath）のDBを開く。
/// 初回はStreamingAssetsの同名の.sql（スキーマと初期データ）から作成する。
/// 接続は呼び出しごとに開いて閉じる。
/// </summary>
public class SqliteDatabase
{
    private string _connectionString;

    public SqliteDatabase(string dbName)
    {
        string path = Path.Combine(Application.persistentDataPath, dbName);
        _connectionString = "Data Source=" + path + ";Version=3;";

        // 初回起動時は同梱のSQLからDBを作成する
        if (!File.Exists(path))
        {
            // The script shares the database's base name: "data.db" looks for "data.sql" in
            // StreamingAssets.
            string sqlPath = Path.Combine(Application.streamingAssetsPath, Path.GetFileNameWithoutExtension(dbName) + ".sql");
            ExecuteNonQuery(File.ReadAllText(sqlPath));
        }
    }

    /// <summary>
    /// Select文を実行して結果を返す
    /// INTEGERはint、TEXTはstring、NULLはnullで格納する
    /// </summary>
    public DataTable ExecuteQuery(string query)
    {
        DataTable dataTable = new DataTable();
        try
        {
            using (SqliteConnection connection = new SqliteConnection(_connectionString))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(query, connection))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DataRow row = new DataRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            object value = reader.GetValue(i);
                            // SQLite hands INTEGER values back as long. The cast keeps only the
                            // low 32 bits, so 4294967297 is stored as 1.
                            if (value is long)
                            {
                                value = (int)(long)value;
                            }
                            else if (value is System.DBNull)
                            {
                                value = null;
                            }
                            // Keys are the column names as the query returns them, so aliases in
                            // the SQL decide what callers look up.
                            row[reader.GetName(i)] = value;
                        }
                        dataTable.Rows.Add(row);
                    }
                }
            }
        }
        catch (System.Data.Common.DbException e)
        {
            throw new SqliteException(e.Message);
        }
        return dataTable;
    }

    /// <summary>
    /// 更新系のSQLを実行する
    /// </summary>
    public void ExecuteNonQuery(string query)
    {
        try
        {
            using (SqliteConnection connection = new SqliteConnection(_connectionString))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(query, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
        catch (System.Data.Common.DbException e)
        {
            throw new SqliteException(e.Message);
        }
    }
}
