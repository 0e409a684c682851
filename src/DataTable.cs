using System.Collections.Generic;

/// <summary>
/// Select結果（DataRowのリスト）
/// </summary>
public class DataTable
{
    /// <summary>
    /// 取得した行
    /// </summary>
    public List<DataRow> Rows { get; private set; }

    public DataTable()
    {
        Rows = new List<DataRow>();
    }
}
