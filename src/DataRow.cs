/*
 * Holds one result row as a dictionary from column name to value, with an indexer that tolerates
 * absent columns.
 */
using UnityEngine;
using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// 1行分のデータ（カラム名と値）
/// </summary>
public class DataRow : System.Collections.Generic.Dictionary<string, object>
{
    /// <summary>
    /// 指定カラムの値を返す
    /// </summary>
    public object this[string column]
    {
        // Returns null for an unknown column instead of throwing, so callers must expect null.
        get
        {
            if (this.ContainsKey(column))
            {
                return base[column];
            }
            return null;
        }
        set
        {
            if (this.ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                this.Add(column, value);
            }
        }
    }
}  
