/*
 * Plain data holders, one class per table or result row, with public fields that access classes
 * fill and read. Apart from names and texts every field is an int, so flags and types are kept as
 * integers. MSystemEntity's fields share names with the M_System column constants in
 * MSystemAccess, which copies each row into one of these.
 */
using UnityEngine;

public class DMoshiResultEntity	{
	public int ResultNum;
	public int MoshiNo;
	public int IssueCount;
	public int CorrectCount;
	public int Score;
}

public class MCategoryEntity {	
	public int CategoryNo;
	public string CategoryNm;
}

public class MContentEntity {
	public MContentAccess.CONTENT_TYPE Content;
	public int IsOpen;
	public int ContentStatus;
}

/// <summary>
/// The last update time is kept as six separate integer fields rather than one date value.
/// </summary>
public class MIssueEntity {	
	public int IssueClass;
	public int MoshiNo;
	public int IssueCategory;
	public int CategoryInternalNo;
	public int IssueType;
	public int IssueNo;
	public string IssueText;
	public string Commentary;
	public int CorrectAnswer;
	public int IssueImageType;
	public int IssueImageTypeSub;
	public int IssueImageNo;
	public int IssueImageSubNo;
	public int IsCheck;	
	public int Exclusion;
	public int CurrentResult;
	public int LastTimeResult1;
	public int LastTimeResult2;
	public int LastTimeResult3;
	public int LastUpdateYear;
	public int LastUpdateMonth;
	public int LastUpdateDay;	
	public int LastUpdateHour;
	public int LastUpdateMinute;
	public int LastUpdateSecond;			
}

public class MIssueImageEntity {	
	public int ImageType;
	public int ImageTypeSub;
	public int ImageNo;
	public int ImageSubNo;
	public string ImageNm;
}

public class MIssueSubEntity {	
	public int IssueClass;
	public int MoshiNo;
	public int IssueNo;
	public int IssueSubNo;
	public string IssueText;
	public string Commentary;
	public int CorrectAnswer;
	public int IsCheck;
	public int CurrentResult;
	public int LastTimeResult1;
	public int LastTimeResult2;
	public int LastTimeResult3;
	public int LastUpdateYear;
	public int LastUpdateMonth;
	public int LastUpdateDay;	
	public int LastUpdateHour;
	public int LastUpdateMinute;
	public int LastUpdateSecond;			
}

/// <summary>
/// The field order matches the column order MSystemAccess uses in its insert statement.
/// </summary>
public class MSystemEntity {
	public int Idx;
	public int DBVersion;
	public int BGM;
	public int SE_OnOff;
	public int TweetFlg;
	public int ReviewFlg;
	public int ScreenMode;
	public int HeaderPos;
	public int FotterPos;
	public int FontSize;
	public int CurrentCheckLimit;
	public int NextIssueSetting;
	public int VibeSetting;
}
