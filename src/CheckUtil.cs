/*
 * Answers whether questions exist for a category or in the checked set by counting the rows an
 * issue data access object returns; that object is created in Awake, and only the first instance
 * is kept across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チェックユーティリティクラス
/// </summary>
public class CheckUtil : SingletonMonoBehaviour<CheckUtil>
{
    MIssueAccess _mIssueAccs;
    
    /// <summary>
    /// 一回生成しているか判断
    /// </summary>
    static bool created = false;

    // Use this for initialization
    void Awake () {

        _mIssueAccs = new MIssueAccess();

        // 以前に生成されているか調べます
        if (this != SingletonMonoBehaviour<CheckUtil>.Instance)
        {
            // 既に作られていればAwakeをキャンセルし、破棄します
            Destroy(this);
            return;
        }

        // 破棄しません
        DontDestroyOnLoad(this.gameObject);
    }

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public bool checkExistCategoryIssue(int categoryNo)
    {
        bool exist = false;

        // The -1 second argument is passed as it is; any non-empty result counts as existing, so
        // zero rows gives false.
        int maxIssue = _mIssueAccs.selectDataByCategory(categoryNo, -1).Count;
        if (maxIssue > 0)
        {
            exist = true;
        }

        return exist;
    }

    public bool checkExistCheckedIssue()
    {
        bool exist = false;

        int maxIssue = _mIssueAccs.selectDataByChecked().Count;
        if (maxIssue > 0)
        {
            exist = true;
        }

        return exist;
    }
}
