/*
 * Models a content-delivery server's reply to an update check and evaluates its per-item
 * conditions on the local machine. The outer object holds the response kind with its raw text, the
 * result status, and a list of matched service items. Each USServiceData carries item metadata, a
 * product block and a list of USCondition entries. A condition's Rule picks which one of its four
 * nested checkers runs: registry key existence, registry value comparison, file existence, or OS
 * version comparison. Each checker reads the registry, the file system or the OS details each time
 * it is called and returns a bool, so results are never cached.
 */
using System;
using System.Collections;
using System.IO;

namespace QuadeNo
{
	/// <summary>
	///  Update checkの結果データ
	///    コンテンツ配信サーバーから受けた結果を保持する
	///  </summary>
	internal class USDataResponseUpdateCheck
	{
		/// <summary>
		/// Holds the service kind and the unparsed response text as received.
		/// </summary>
		public USResponse response;
		public USResult result;
		/// <summary>
		/// Untyped list, so element types are not enforced and every reader has to cast what it
		/// takes out.
		/// </summary>
		public ArrayList serviceDatas;

		public USDataResponseUpdateCheck()
		{
			response	= new USResponse();
			result		= new USResult();
			serviceDatas = new ArrayList();
		}

		/// <summary>
		/// コンテンツ配信サーバーが結果
		/// </summary>
		public class USResponse
		{
			public USResponse()
			{
				serviceKind	= 0;
				strReponseText	= "";
			}

			public const int SERVICE_KIND_UPDATE_DATA_CHECK = 1;
			public const int SERVICE_KIND_MSG_SEND_CHECK = 2;

			/// <summary>
			/// Stores any int unchecked; it is not limited to the two SERVICE_KIND constants above.
			/// </summary>
			public int Service
			{
				set { serviceKind = value; }
				get { return serviceKind; }
			}

			/// <summary>
			/// Decimal text of the stored kind, e.g. 2 gives "2".
			/// </summary>
			public string ServiceStr
			{
				get { return serviceKind.ToString(); }
			}

			public string ReponseText
			{
				set { strReponseText = value; }
				get { return strReponseText; }
			}


			//----------------
			//  変数
			//----------------
			private int	serviceKind;		// サービスの種類
			private string	strReponseText;	// 解析前のデータ保持
		}

		/// <summary>
		/// コンテンツ配信サーバー処理結果
		/// </summary>
		public class USResult
		{
			public USResult()
			{
				strStatus	= "";
				strResultText	= "";
			}

			public const string STATUS_SUCCESS = "success";

			public string Status
			{
				set { strStatus = value; }
				get { return strStatus; }
			}

			/// <summary>
			/// Lowercases the status before comparing, so "Success" or "SUCCESS" counts as success,
			/// while an empty status (the default) does not.
			/// </summary>
			public bool IsStatusSuccess()
			{
				string s = strStatus.ToLower();
				return s.CompareTo(STATUS_SUCCESS)==0 ? true : false;
			}

			public string ResultText
			{
				set { strResultText = value; }
				get { return strResultText; }
			}

			//----------------
			//  変数
			//----------------
			private string	strStatus;		// 結果
			private string	strResultText;	// 結果の説明
		}

		/// <summary>
		/// コンテンツ配信サーバーで適合した情報
		/// </summary>
		public class USServiceData
		{
			/// <summary>
			/// A new item defaults to LEVEL_LOW, STATUS_ENABLE and priority 0, with an empty id, so
			/// it reports IsEmpty until DataId is set.
			/// </summary>
			public USServiceData()
			{
				strServiceDataText = "";
				dataId		= "";
				title		= "";
				level		= LEVEL_LOW;
				date		= "";
				status		= STATUS_ENABLE;
				priority	= 0;
			}

			//----------------
			//  変更禁止
			//----------------
			// LEVEL
			public const int LEVEL_HIGH		= 1;
			public const int LEVEL_MIDDLE	= 2;
			public const int LEVEL_LOW		= 3;
			// STATUS
			private const int STATUS_MIN		= 1;
			/// <summary>
			/// STATUS_MIN and STATUS_MAX bound the valid numeric status range used by StatusStr in
			/// both directions.
			/// </summary>
			private const int STATUS_MAX		= 3;
			public const int STATUS_ENABLE	= 1;
			public const int STATUS_DISABLE	= 2;
			public const int STATUS_TEST		= 3;
			/// <summary>
			/// Order must match the constants: index status-1 gives the text, so 1 is "enable", 2
			/// "disable" and 3 "test".
			/// </summary>
			static private string[] STATUS = { "enable", "disable", "test" };

			public int Priority
			{
				set { priority = value; }
				get {  return priority; }
			}

			/// <summary>
			/// Emptiness depends only on the data id; title, date and the other fields are ignored.
			/// </summary>
			public bool IsEmpty()
			{
				return string.IsNullOrEmpty(dataId); 
			}

			public string ServiceDataText
			{
				set { strServiceDataText = value; }
				get { return strServiceDataText; }
			}

			public string DataId
			{
				set { dataId = value; }
				get { return dataId; }
			}

			public string Title
			{
				set { title = value; }
				get { return title; }
			}

			/// <summary>
			/// The setter accepts any int, including values outside LEVEL_HIGH..LEVEL_LOW.
			/// </summary>
			public int Level
			{
				set { level = value; }
				get {  return level; }
			}

			public string Date
			{
				set { date = value; }
				get {  return date; }
			}

			public int Status
			{
				set { status = value; }
				get {  return status; }
			}
			public string StatusStr
			{
				// Resets to 0 first, so an unrecognised string leaves status 0 rather than the
				// previous value; the match ignores case, e.g. "DISABLE" matches index 1 and sets
				// status 2.
				set {
					status = 0;		// 変な値には０を設定
					for(int i=STATUS_MIN; i<=STATUS_MAX; i++ ) {
						if( string.Equals(value, STATUS[i-STATUS_MIN],
											StringComparison.CurrentCultureIgnoreCase) ) {
							status = i;
							break;
						}
					}
				}
				get {
					// Status 0 or any value outside 1..3, including one set through the int
					// property, reads back as "".
					return (status>=STATUS_MIN && status<=STATUS_MAX) ? STATUS[status-1] : "";
				}
			}

			//----------------
			//  変数
			//----------------
			private string	strServiceDataText;
			private string	dataId;
			private string	title;
			private int		level;
			private string	date;
			private int		status;
			private int		priority;

			//----------------
			//  PRODUCT
			//----------------
			public USProduct product = new USProduct();
			/// <summary>
			/// Product block of a service item; it counts as empty when it has no id.
			/// </summary>
			public class USProduct
			{
				public USProduct()
				{
					strId		= "";
					strVersion	= "";
					strName		= "";
					strProductText	= "";
				}

				public bool IsEmpty()
				{
					return string.IsNullOrEmpty(strId);
				}

				public string Id
				{
					set { strId = value; }
					get { return strId; }
				}

				public string Version
				{
					set { strVersion = value; }
					get { return strVersion; }
				}

				public string Name
				{
					set { strName = value; }
					get { return strName; }
				}

				public string ProductText
				{
					set { strProductText = value; }
					get { return strProductText; }
				}


				//----------------
				//  変数
				//----------------
				private string	strName;			// プロダクト名
				private string	strId;				// プロダクトID
				private string	strVersion;			// プロダクトバージョン
				private string	strProductText;		// プロダクト全体
			}

			//----------------
			//  CONDITION
			//----------------
			public ArrayList conditions = new ArrayList();

			/// <summary>
			/// A condition uses only the nested checker matching Rule; the other three keep their
			/// constructor defaults and are never consulted.
			/// </summary>
			public class USCondition
			{
				public USCondition()
				{
					nRule		= 0;
					strConditionText	= "";
				}

				//----------------
				//  変更禁止
				//----------------
				// RULE
				public const int TYPE_REG_EXIST		= 1;
				public const int TYPE_REG_COMPARE	= 2;
				public const int TYPE_FILE_EXIST		= 5;
				public const int TYPE_OS_VER_COMPARE = 10;

				public int Rule
				{
					set { nRule = value; }
					get {  return nRule; }
				}

				public string ConditionText
				{
					set { strConditionText = value; }
					get { return strConditionText; }
				}

				/// <summary>
				/// Dispatches on Rule; the product id is passed only to the file check, which needs
				/// it to find the install path.
				/// </summary>
				public bool CheckConditions(string strProductId)
				{
				     switch( Rule ) {
						case USCondition.TYPE_REG_EXIST:
							return regExist.DoCheck();
						case USCondition.TYPE_REG_COMPARE:
							return regCompare.DoCheck();
						case USCondition.TYPE_FILE_EXIST:
							return fileExist.DoCheck(strProductId);
						case USCondition.TYPE_OS_VER_COMPARE:
							return osVerCompare.DoCheck();
						default:
							break;
					}
					// A rule value outside the four known types passes, so an unrecognised
					// condition never blocks an item.
					return true;
				}

				//----------------
				//  変数
				//----------------
				private int		nRule;
				private string	strConditionText;

				//----------------
				//  TYPE_REG_EXIST
				//----------------
				public USRegExist regExist = new USRegExist();
				/// <summary>
				/// Checks whether a registry item exists, through
				/// USBaseRegistryOperator.IsItemExist.
				/// </summary>
				public class USRegExist
				{
					public USRegExist()
					{
						strRegKey		= "";
						strComparison	= "";
					}

					//----------------
					//  変更禁止
					//----------------
					// COMPARISON
					public const string COMP_EXIST		= "1";
					public const string COMP_NOT_EXIST	= "2";

					public string RegKey
					{
						set { strRegKey = value; }
						get { return strRegKey; }
					}

					public string Comparison
					{
						set { strComparison = value; }
						get { return strComparison; }
					}

					public bool DoCheck()
					{
						bool bResult = USBaseRegistryOperator.IsItemExist( RegKey );
						// Only COMP_EXIST ("1") returns the raw result; "2", "" or any other value
						// inverts it, so the default empty comparison means "must not exist".
						return string.Equals(strComparison,COMP_EXIST) ? bResult : !bResult;
					}


					//----------------
					//  変数
					//----------------
					private string	strRegKey;
					private string	strComparison;
				}

				//----------------
				//  TYPE_REG_COMPARE
				//----------------
				public USRegCompare regCompare= new USRegCompare();
				/// <summary>
				/// Compares a named registry value with RegValue, either as text or version (codes
				/// 1-6) or as a DWORD (all other codes).
				/// </summary>
				public class USRegCompare
				{
					public USRegCompare()
					{
						strRegKey		= "";
						strRegName		= "";
						strRegValue		= "";
						strComparison	= "";
					}

					//----------------
					//  変更禁止
					//----------------
					// COMPARISON
					public const string COMP_SZ_EQUAL				= "1";
					public const string COMP_SZ_NOT_EQUAL			= "2";
					public const string COMP_SZ_LARGE_EQUAL			= "3";
					public const string COMP_SZ_LARGE				= "4";
					public const string COMP_SZ_SMALL_EQUAL			= "5";
					public const string COMP_SZ_SMALL				= "6";
					public const string COMP_DWORD_EQUAL			= "10";
					public const string COMP_DWORD_NOT_EQUAL		= "11";
					public const string COMP_DWORD_LARGE_EQUAL		= "12";
					public const string COMP_DWORD_LARGE			= "13";
					public const string COMP_DWORD_SMALL_EQUAL		= "14";
					public const string COMP_DWORD_SMALL			= "15";

					public string RegKey
					{
						// Trims whitespace and turns null into "", so key and name are always
						// non-null when read.
						set { strRegKey = value; strRegKey = (strRegKey != null) ? strRegKey.Trim() : ""; }
						get { return strRegKey; }
					}

					public string RegName
					{
						set { strRegName = value; strRegName = (strRegName != null) ? strRegName.Trim() : ""; }
						get { return strRegName; }
					}

					/// <summary>
					/// Not trimmed, so surrounding spaces take part in text equality.
					/// </summary>
					public string RegValue
					{
						set { strRegValue = value; }
						get { return strRegValue; }
					}

					public string Comparison
					{
						set { strComparison = value; }
						get { return strComparison; }
					}

					/// <summary>
					/// Codes 1-6 read the value as a string; everything else, including unknown
					/// codes and the empty default, falls to the DWORD branch.
					/// </summary>
					public bool DoCheck()
					{
						if (string.Equals(Comparison, COMP_SZ_EQUAL)        ||
						    string.Equals(Comparison, COMP_SZ_NOT_EQUAL)    ||
						    string.Equals(Comparison, COMP_SZ_LARGE_EQUAL)  ||
						    string.Equals(Comparison, COMP_SZ_LARGE)        ||
						    string.Equals(Comparison, COMP_SZ_SMALL_EQUAL)  ||
						    string.Equals(Comparison, COMP_SZ_SMALL))
						{
						    string strRegData = "";
						    if (USBaseRegistryOperator.GetRegData(RegKey, RegName, out strRegData))
						    {
						        if (string.Equals(Comparison, COMP_SZ_EQUAL))
						        {
						            // Case-sensitive, culture-aware comparison, so "ABC" and "abc"
						            // differ.
						            return (string.Compare(RegValue, strRegData) == 0);
						        }
						        else if (string.Equals(Comparison, COMP_SZ_NOT_EQUAL))
						        {
						            return (string.Compare(RegValue, strRegData) != 0);
						        }
						        else if (string.Equals(Comparison, COMP_SZ_LARGE_EQUAL))
						        {
						            // Ordering codes compare registry data on the left with
						            // RegValue on the right, first as System.Version and then, if
						            // parsing fails, as doubles. Example: data "10.0.1" >= value
						            // "9.5" is true as versions, though false as text; data "12"
						            // vs "9" fails Version.Parse (one component) and falls back to
						            // 12 >= 9. If both parses fail, the result is false.
						            try
						            {
						                return (Version.Parse(strRegData) >= Version.Parse(RegValue));
						            }
						            catch (Exception)
						            {
						                try { return (Convert.ToDouble(strRegData) >= Convert.ToDouble(RegValue)); } catch { return false; }
						            }
						        }
						        else if (string.Equals(Comparison, COMP_SZ_LARGE))
						        {
						            try
						            {
						                return (Version.Parse(strRegData) > Version.Parse(RegValue));
						            }
						            catch (Exception)
						            {
						                try { return (Convert.ToDouble(strRegData) > Convert.ToDouble(RegValue)); } catch { return false; }
						            }
						        }
						        else if (string.Equals(Comparison, COMP_SZ_SMALL_EQUAL))
						        {
						            try
						            {
						                return (Version.Parse(strRegData) <= Version.Parse(RegValue));
						            }
						            catch
						            {
						                try { return (Convert.ToDouble(strRegData) <= Convert.ToDouble(RegValue)); } catch { return false; }
						            }
						        }
						        else if (string.Equals(Comparison, COMP_SZ_SMALL))
						        {
						            try
						            {
						                return (Version.Parse(strRegData) < Version.Parse(RegValue));
						            }
						            catch
						            {
						                try { return (Convert.ToDouble(strRegData) < Convert.ToDouble(RegValue)); } catch { return false; }
						            }
						        }
						        else
						        {
						            return false;
						        }
						    }
						    else
						    {
						        // When the value cannot be read, only "not equal" succeeds; every
						        // other text or ordering code fails.
						        if (string.Equals(Comparison, COMP_SZ_EQUAL))
						        {
						            return false;
						        }
						        else if (string.Equals(Comparison, COMP_SZ_NOT_EQUAL))
						        {
						            return true;
						        }
						        else
						        {
						            return false;
						        }
						    }
						}
						else
						{
						    uint dwRegData = 0;
						    int nRegDwordData = 0;
						    // The DWORD path runs for any code that is not a text code, so an
						    // unknown code reaches the switch default and returns false.
						    if (USBaseRegistryOperator.GetRegData(RegKey, RegName, ref dwRegData))
						    {
						        // The unsigned value is reinterpreted as signed, so 0xFFFFFFFF
						        // becomes -1 and anything above int.MaxValue compares as negative.
						        nRegDwordData = (int)dwRegData;
						        int nRegValue = 0;
						        try
						        {
						            // RegValue must parse as Int32 even for equality codes; if it
						            // does not, the error is logged and the check fails.
						            nRegValue = Convert.ToInt32(RegValue);
						        }
						        catch (Exception ex)
						        {
						            USBaseLog.TraceError("USRegCompare:{0}-{1}", RegValue, ex.Message);
						            return false;
						        }

						        switch (Comparison)
						        {
						            case COMP_DWORD_EQUAL:
						                // Equality compares decimal text, not numbers: RegValue
						                // "07" or "+7" parses to 7, but does not equal the
						                // registry value 7 here, while the ordering codes below
						                // compare the parsed integers.
						                return string.Equals( Convert.ToString(nRegDwordData), RegValue );
						            case COMP_DWORD_NOT_EQUAL:
						                return !string.Equals( Convert.ToString(nRegDwordData), RegValue );
						            case COMP_DWORD_LARGE_EQUAL:
						                return nRegDwordData >= nRegValue;
						            case COMP_DWORD_LARGE:
						                return nRegDwordData > nRegValue;
						            case COMP_DWORD_SMALL_EQUAL:
						                return nRegDwordData <= nRegValue;
						            case COMP_DWORD_SMALL:
						                return nRegDwordData < nRegValue;
						            default:
						                return false;
						        }

						    }
						    else
						    {
						        // An unreadable DWORD satisfies only "not equal"; all other codes,
						        // including unknown ones, fail.
						        if (string.Equals(Comparison, COMP_DWORD_NOT_EQUAL))
						        {
						            return true;
						        }
						        else
						        {
						            return false;
						        }
						    }

						}
					}

					//----------------
					//  変数
					//----------------
					private string	strRegKey;
					private string	strRegName;
					private string	strRegValue;
					private string	strComparison;
				}

				//----------------
				//  TYPE_FILE_EXIST
				//----------------
				public USFileExist fileExist= new USFileExist();
				/// <summary>
				/// Checks whether a file exists, using either a path under the product's install
				/// folder or a path that may start with a %WINSYSDIR% or %COMMONFILES% token.
				/// </summary>
				public class USFileExist
				{
					public USFileExist()
					{
						strFilepathType	= "";
						strFilepath		= "";
						strComparison	= "";
					}

					//----------------
					//  変更禁止
					//----------------
					// FILE_PATH_TYPE
					public const string FILE_PATH_TYPE_INSTALL   = "1";	// インストールパス指定
					public const string FILE_PATH_TYPE_SYSTEM    = "2";	// システムパス指定
					public const string FILE_PATH_SYS_FIRST_SEP  = "%";	// システム区切り文字
					public const string FILE_PATH_SYS_LAST_SEP   = "%";	// システム区切り文字
					public const string FILE_PATH_SYS_WINSYSDIR  = "WINSYSDIR";	// WINSYSフォルダ
					public const string FILE_PATH_SYS_COMMDIR    = "COMMONFILES";	// COMMONFILESフォルダ
					// COMPARISON
					public const string COMP_FILEPATH_EXIST		= "1";
					public const string COMP_FILEPATH_NOT_EXIST	= "2";

					public string FilepathType
					{
						// Trims surrounding whitespace so that the type code "2" is matched
						// exactly.
						set { strFilepathType = value; strFilepathType = strFilepathType.Trim(); }
						get { return strFilepathType; }
					}

					public string Filepath
					{
						set { strFilepath = value; strFilepath = strFilepath.Trim(); }
						get { return strFilepath; }
					}

					public string Comparison
					{
						set { strComparison = value; }
						get { return strComparison; }
					}

					/// <summary>
					/// Builds an absolute path, then tests it with File.Exists; Comparison "1"
					/// wants the file present, and any other value wants it absent.
					/// </summary>
					public bool DoCheck(string strProductId)
					{
						string strFilepath2;
						// Only type "2" uses system tokens; "1", "" and any other value take the
						// install-path branch.
						if( strFilepathType.Equals(FILE_PATH_TYPE_SYSTEM) )
						{
							int nStart = Filepath.IndexOf(FILE_PATH_SYS_FIRST_SEP);
							int nLast = 0;
							if( nStart >= 0 )
							{
								nLast = Filepath.IndexOf(FILE_PATH_SYS_LAST_SEP, nStart+1);;
							}
							// A token is expanded only when the path starts with '%' and a closing
							// '%' follows; a '%' elsewhere leaves the path unchanged.
							if( nStart == 0 &&
								nLast > 0 )
							{
								string strSysSpec = Filepath.Substring( nStart+1, nLast-nStart-1 );
				
								// Uppercased so that token names match without regard to case,
								// e.g. "%WinSysDir%".
								strSysSpec = strSysSpec.ToUpper();
								string strSysPath = "";
								if( string.Compare( strSysSpec, FILE_PATH_SYS_WINSYSDIR )==0 )
								{
									// WINDOWS SYSTEMフォルダ
									strSysPath = Environment.GetFolderPath( Environment.SpecialFolder.System );
									// Joins folder and remainder with exactly one backslash: a
									// doubled one is skipped and a missing one is added. For
									// "%WINSYSDIR%\x.dll" and a folder without a trailing '\',
									// neither branch fires and "folder\x.dll" results;
									// "%WINSYSDIR%" alone yields just the folder.
									if( strSysPath[strSysPath.Length-1]=='\\' && Filepath.Length>nLast+1 && Filepath[nLast+1]=='\\' ) {
										nLast++;
									} else if( strSysPath[strSysPath.Length-1]!='\\' && Filepath.Length>nLast+1 && Filepath[nLast+1]!='\\' ) {
										strSysPath += "\\";
									}
									strFilepath2 = strSysPath + Filepath.Substring(nLast+1);
								}
								else if( string.Compare( strSysSpec, FILE_PATH_SYS_COMMDIR )==0 )
								{
									// COMMON FILESフォルダ
									strSysPath = Environment.GetFolderPath( Environment.SpecialFolder.CommonProgramFiles );
									if( strSysPath[strSysPath.Length-1]=='\\' && Filepath.Length>nLast+1 && Filepath[nLast+1]=='\\' ) {
										nLast++;
									} else if( strSysPath[strSysPath.Length-1]!='\\' && Filepath.Length>nLast+1 && Filepath[nLast+1]!='\\' ) {
										strSysPath += "\\";
									}
									strFilepath2 = strSysPath + Filepath.Substring(nLast+1);
								}
								else
								{
									// An unrecognised token is left in place, so the literal path
									// including '%' signs is tested.
									strFilepath2 = Filepath;
								}
							}
							else
							{
								strFilepath2 = Filepath;
							}
						}
						else
						{
							// The install path is looked up by product id, and Filepath is treated
							// as relative to it.
							strFilepath2 = USBaseRegistryOperator.GetProductPath(strProductId);
							if( string.IsNullOrEmpty(strFilepath2) )
							{
								// 該当するプロダクトパスが無い場合は
								if( string.Compare( Comparison, COMP_FILEPATH_EXIST )==0 )
								{
									return false;
								}
								else
								{
									return true;
								}
							}
							// Joins with exactly one backslash: "C:\App\" + "\bin\a.dll" gives
							// "C:\App\bin\a.dll", and "C:\App" + "bin\a.dll" gives
							// "C:\App\bin\a.dll". An empty Filepath leaves the folder itself, for
							// which File.Exists returns false.
							if( strFilepath2[strFilepath2.Length-1]=='\\' && Filepath.Length>0 && Filepath[0]=='\\' ) {
								strFilepath2 = strFilepath2 + Filepath.Substring(1);
							} else if( strFilepath2[strFilepath2.Length-1]!='\\' && Filepath.Length>0 && Filepath[0]!='\\' ) {
								strFilepath2 = strFilepath2 + "\\" + Filepath;
							} else {
								strFilepath2 = strFilepath2 + Filepath;
							}
						}
						// File.Exists returns false for directories and for paths it cannot check,
						// which the "not exist" comparison then treats as passing.
						bool bResult = File.Exists(strFilepath2);
						return (string.Equals(Comparison, COMP_FILEPATH_EXIST)) ? bResult : !bResult;
					}
				

					//----------------
					//  変数
					//----------------
					private	string		strFilepathType;
					private	string		strFilepath;
					private string		strComparison;
				}

				//----------------
				//  TYPE_OS_VER_COMPARE
				//----------------
				public USOSVerCompare osVerCompare= new USOSVerCompare();
				/// <summary>
				/// Compares the running OS, read fresh through USOsinfo on each check, against a
				/// required platform id and major/minor version.
				/// </summary>
				public class USOSVerCompare
				{
					public USOSVerCompare()
					{
						// Platform id defaults to 2 and major/minor to 0; the empty default
						// comparison makes DoCheck return false.
						nPlatformId		= 2;
						nMajor		= 0;
						nMinor		= 0;
						strComparison	= "";
					}

					//----------------
					//  変更禁止
					//----------------
					public const string COMP_EQUAL			= "1";
					public const string COMP_LARGE_EQUAL	= "2";
					public const string COMP_LARGE			= "3";
					public const string COMP_SMALL_EQUAL	= "4";
					public const string COMP_SMALL			= "5";

					public int PlatformId
					{
						set { nPlatformId = value; }
						get { return nPlatformId; }
					}

					public int Major
					{
						set { nMajor = value; }
						get { return nMajor; }
					}

					public int Minor
					{
						set { nMinor = value; }
						get { return nMinor; }
					}

					public string Comparison
					{
						set { strComparison = value; }
						get { return strComparison; }
					}

					public bool DoCheck()
					{
						USOsinfo osinfo = new USOsinfo();
						osinfo.GetOSInfo();

						switch( Comparison )
						{
							// PlatformId / Major / Minor の順に優先してチェック
							case COMP_EQUAL:		// ＝
								// Equality requires all three fields to match.
								return (osinfo.PlatformId==this.PlatformId) && (osinfo.Major==Major) && (osinfo.Minor==Minor);
							case COMP_LARGE_EQUAL:	// ＞＝
								// Ordering is lexicographic over (PlatformId, Major, Minor): a
								// differing platform decides the result first, then major, then
								// minor. Example: required 2/6/1 with ">=": OS 2/10/0 passes on
								// major 10 > 6; OS 2/6/0 fails on minor 0 < 1; OS 2/5/9 fails
								// because a smaller major falls through to false.
								if (osinfo.PlatformId < this.PlatformId) { return false; } // platformＩＤが規定より小さいなら偽
								if (osinfo.PlatformId > this.PlatformId) { return true;  }
								if (osinfo.Major > Major) { return true;  } // majorが規定より大きくなれば真
								if (osinfo.Major == Major)
								{
									return osinfo.Minor >= Minor;
								}
								return false;
							case COMP_LARGE:		// ＞
								if (osinfo.PlatformId < this.PlatformId) { return false; } // platformＩＤが規定より小さいなら偽
								if (osinfo.PlatformId > this.PlatformId) { return true; }
								if (osinfo.Major > Major) { return true; } // majorが規定より大きくなれば真
								if (osinfo.Major == Major)
								{
									return osinfo.Minor > Minor;
								}
								return false;
							case COMP_SMALL_EQUAL:	// ＜＝
								if (osinfo.PlatformId > this.PlatformId) { return false; } // platformＩＤが規定より大きいなら偽
								if (osinfo.PlatformId < this.PlatformId) { return true;  }
								if (osinfo.Major < Major) { return true;  } // majorが規定より小さくなれば真
								if (osinfo.Major == Major)
								{
									return osinfo.Minor <= Minor;
								}
								return false;
							case COMP_SMALL:		// ＜
								if (osinfo.PlatformId > this.PlatformId) { return false; } // platformＩＤが規定より大きいなら偽
								if (osinfo.PlatformId < this.PlatformId) { return true; }
								if (osinfo.Major < Major) { return true; } // majorが規定より小さくなれば真
								if (osinfo.Major == Major)
								{
									return osinfo.Minor < Minor;
								}
								return false;
							default:
								break;
						}
						// An unrecognised comparison code fails the condition.
						return false;
					}

					//----------------
					//  変数
					//----------------
					private int		nPlatformId;
					private int		nMajor;
					private int		nMinor;
					private string	strComparison;
				}

			}//USCondition
		}//USServiceData

	}//USDataResponseUpdateCheck
}
