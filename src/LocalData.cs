using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ローカル変数
/// </summary>
public class LocalData : MonoBehaviour
{
    public MSystemEntity mSystemEntity;

    /// <summary>
    /// Replaced wholly on each load; currentIssueIdx indexes into it.
    /// </summary>
    public List<MIssueEntity> lstMIssue;
    public int currentIssueCheckCount;
    public int currentIssueIdx;
    public int currentIssueSubIdx;
    /// <summary>
    /// Index into lstMIssueSub for the big question now being answered.
    /// </summary>
    public int currentIssuedBigIssueCount = 0;
    public int answerCount;
    public int currentCorrectCount;
    public int score;
    public int issueDispType;

    /// <summary>
    /// 大問扱いの情報
    /// </summary>
    public List<List<MIssueSubEntity>> lstMIssueSub = new List<List<MIssueSubEntity>>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
