/*
 * Central table of constants shared across the program: the update-service endpoint and post key,
 * event names for exit and uninstall signalling, command-line switches and exit codes, registry
 * key and value names, and the element names of the XML request and response. It also holds
 * resource-backed tables indexed by level minus one, plus the placeholders and image names that
 * USHtmlTemplateMng substitutes into HTML templates. The static arrays and strings are filled
 * once, when the type is first used, from the Properties resources, so they follow the culture in
 * effect at that moment.
 */
using System;
using System.Windows.Forms;
using QuadeNo.Properties;
using System.Drawing;

namespace QuadeNo
{
    class USDataConst
    {
        //update
        public const String strUpdateHostURL = "http://www.vendor.example/updateService/service.php";
        public const String strPostKeyXml = "xml=";
        /// <summary>
        /// These names must match wherever the events are created or opened, since processes find a
        /// named event only by its exact string.
        /// </summary>
        public const String strEventProgramExitInd = "QuadeNo_EventProgramExitInd";    //QuadeNo終了要求イベント
        public const String strEventProgramExitFinishInd = "QuadeNo_EventProgramExitFinishInd";    //QuadeNo終了要求完了イベント
        public const String strEventProgramUninstall = "QuadeNo_EventProgramUninstall";    //QuadeNoアンインストールイベント
        public const String strHomepageRef = "http://www.vendor.example/";    //ホームページ
        public const String strParamLogPath = "/log";         //パラメータ(ログファイル出力先)
        public const String strParamCheckAtOnce = "/checkatonce";   //パラメータ(中規模以上のサービスデータが更新された場合でも即時に通知を行う)
        /// <summary>
        /// Process exit codes; only zero means normal termination.
        /// </summary>
        public const int nReturnVal_ExitNormal = 0;           //正常終了
        public const int nReturnVal_ParamErr = -1;            //パラメータエラーでの起動
        public const int nReturnVal_RunAlreadyErr = -2;       //既に実行中
        public const int nMaxBytesLen_UserId = 240;
        public const int nBalloonTipSeconds = 10;  //バルーンヒント_表示時間
        public const int nMsgBoxTipSeconds = 60;   //メッセージボックスのアイドル時間
        public static Icon[] AnimateDownloadIcons = {Resources.down1,Resources.down2};
        /// <summary>
        /// Indexed by level minus one, clamped, through USHtmlTemplateMng.GetProductLevelText:
        /// level 1 gives the IMPORTANT text and level 3 the OPTION text.
        /// </summary>
        public static String[] strProductLevelText = {Resources.IDS_PRODUCTLEVEL_IMPORTANT,Resources.IDS_PRODUCTLEVEL_RECOMMEND,Resources.IDS_PRODUCTLEVEL_OPTION};
        /// <summary>
        /// Ordered differently from strProductLevelText: through GetMsgLevelText, level 1 yields
        /// the RECOMMEND text and level 2 the IMPORTANT text.
        /// </summary>
        public static String[] strMsgLevelText = {Resources.IDS_MSGLEVEL_RECOMMEND,Resources.IDS_MSGLEVEL_IMPORTANT,Resources.IDS_MSGLEVEL_OPTION};
        /// <summary>
        /// Ordered High, Middle, Low to match LEVEL_HIGH = 1 through LEVEL_LOW = 3 minus one;
        /// GetLevelIconPathFile uses only its length for clamping and returns embedded icons
        /// instead of these files.
        /// </summary>
        public static String[] strLevelIcon = {"High.ico", "Middle.ico", "Low.ico"};
        /// <summary>
        /// Joined to PicPath by GetLevelPicPathFile, so level 2 resolves to Middle.gif in the Image
        /// folder.
        /// </summary>
        public static String[] strLevelPic = { "High.gif", "Middle.gif", "Low.gif" };
        public static String strDownloadConfirmTitle = Resources.IDS_DOWNLOADCONFIRMTITLE;
        public static String strInstallConfirmTitle = Resources.IDS_INSTALLCONFIRMTITLE;
        public static String strInstallTitle = Resources.IDS_INSTALLTITLE;
        public static String strDescriptionTitle = Resources.IDS_DESCRIPTIONTITLE;
        public static String strDownloadFinishTitle = Resources.IDS_DOWNLOADFINISHTITLE;
        public static String strMessageDispTitle = Resources.IDS_MESSAGEDISPTITLE;

        //ブラウザ関係_Htmlテンプレート
        public const String strDownloadTmpFolder = "QuadeNo";          //HTML表示用Htmlテンプレートを格納するTempフォルダ名
        /// <summary>
        /// Appended to the executable folder by USHtmlTemplateMng, whose PicPath setter then turns
        /// the backslashes into forward slashes.
        /// </summary>
        public const String strPicPath = "Image\\";                    //実行ファイルからの実行画像相対パス
        /// <summary>
        /// picIndexStart aliases picLogo and picIndexEnd aliases picBk1, so the replacement loop
        /// visits 0, 1 and 2. Each value indexes strTemplatePic and strTemplatePicKeyword, which
        /// must keep the same length and order as this enum.
        /// </summary>
        public enum TemplatePics { picIndexStart = 0, picLogo = 0, picBk = 1, picBk1=2, picIndexEnd=2 };
        public static String[] strTemplatePic = { "mb_logo.jpg", "bg.jpg", "bg_1.jpg"};
        /// <summary>
        /// Entry i is replaced by the path of strTemplatePic[i], e.g. "$$$bkimg$$$" becomes PicPath
        /// plus "bg.jpg".
        /// </summary>
        public static String[] strTemplatePicKeyword = { "$$$logoimg$$$", "$$$bkimg$$$", "$$$bkimg1$$$" };
        /// <summary>
        /// Placeholders in the HTML templates, swapped through ReplaceKeyword, which replaces every
        /// occurrence.
        /// </summary>
        public const String strTemplateLevelImg = "$$$levelimg$$$";
        public const String strTemplateLevelText = "$$$leveltext$$$";
        public const String strTemplateTitle = "$$$title$$$";
        public const String strTemplateDescription = "$$$description$$$";
        public const String strTempFileInstallMethod = "InstallMethod.html";
        public const String strTempFileDescription = "Description.html";

        public const String strTemplateInstalltitle = "$$$install_title$$$";
        public const String strTemplateInstallMethod = "$$$install_desc$$$";

        /// <summary>
        /// Executable folder with its trailing backslash, computed the same way as
        /// USHtmlTemplateMng.GetExePath. A path with no backslash yields an empty string, because
        /// LastIndexOf returns -1 and Substring(0, 0) follows.
        /// </summary>
        public static String ExePath
        {
            get
            {
                String strExePath = "";
                int n = Application.ExecutablePath.LastIndexOf('\\');
                strExePath = Application.ExecutablePath.Substring(0, n + 1);
                return strExePath;
            }
        }

        //Registry
        //パス
        public const String strBaseKey = "Software\\Zallevel\\UpdateService";
        //Updata_Base
        public const String strItemTestMode = "TestMode";  //テストモード
        //--Updata_Me--
        public const String strItemMyInstallPath = "";
        public const String strItemMyVersion = "Version";
        public const String strItemMyProductId = "ProductID";
        public const String strItemMachineId = "UMID";
        //--Products--
        public const String strKeyProducts = "Products";
        public const String strItemProductVersion = "ProductVersion";
        public const String strItemBaseVersion = "BaseVersion";
        public const String strItemProductInstallPath = "InstallDir";
        //--Maintenance--
        public const String strItemUpdateMode = "UpdateMode";
        public const String strItemUpdateDate = "UpdateDate";
        public const String strItemUpdateTime = "UpdateTime";
        public const String strItemMessageMode = "MessageMode";
        public const String strItemMessageTime = "MessageTime";
        //--Updata_Communication--
        public const String strItemUpdateServer = "UpdateServer";
        //--Updata_Conf--
        public const String strItemDisplayedDataId = "DisplayedDataId";




        //上記に登録した値へのアクセスに使用
        //キータイプ
        public const String strHKLM = "HKLM";
        /// <summary>
        /// Text labels naming the local-machine and current-user hives.
        /// </summary>
        public const String strHKCU = "HKCU";

        public static Microsoft.Win32.RegistryKey hkeyRoot = Microsoft.Win32.Registry.LocalMachine;   //AppRoot 使用禁止!!!!
        /// <summary>
        /// Static field holding the current-user hive, shared by every user of this class.
        /// </summary>
        public static Microsoft.Win32.RegistryKey hkeyUserRoot = Microsoft.Win32.Registry.CurrentUser;   //AppRoot

        //送信XMLタグ
        public const String TAG_REQUEST = "request";
        public const String TAG_SERVICE = "service";
        public const String TAG_MODE = "mode";
        public const String TAG_MACHINE = "machine";
        public const String TAG_ID = "id";
        public const String TAG_UNIQUE = "unique";
        public const String TAG_OSINFO = "osinfo";
        public const String TAG_TYPE = "type";
        public const String TAG_PLATFORMID = "platformid";
        public const String TAG_MAJOR = "major";
        public const String TAG_MINOR = "minor";
        public const String TAG_SERVICEDATA = "servicedata";
        public const String TAG_PRODUCTS = "products";
        public const String TAG_PRODUCT = "product";
        public const String TAG_VERSION = "version";
        public const String TAG_LIC = "lic";
        public const String TAG_DATE = "date";
        public const String TAG_PRIORITY = "priority";
        //受信XMLタグ
        public const String TAG_RESPONSE = "response";
        public const String TAG_RESULT = "result";
        public const String TAG_STATUS = "status";
        public const String TAG_NAME = "name";
        public const String TAG_TITLE = "title";
        public const String TAG_LEVEL = "level";
        public const String TAG_DESCRIPTION = "description";
        public const String TAG_URL = "url";
        public const String TAG_SIZE = "size";
        public const String TAG_DIVIDED = "divided";
        public const String TAG_HTMLPAGE = "htmlpage";
        public const String TAG_CONDITIONS = "conditions";
        public const String TAG_CONDITION = "condition";
        public const String TAG_RULE = "rule";
        public const String TAG_REGKEY = "regkey";
        public const String TAG_REGNAME = "regname";
        public const String TAG_COMPARISON = "comparison";
        public const String TAG_REGVALUE = "regvalue";
        public const String TAG_FILEPATHTYPE = "filepathtype";
        public const String TAG_FILEPATH = "filepath";
        //ダウンロードタグ
        public const String TAG_DOWNLOAD = "download";
        public const String TAG_DESCURL = "desc_url";
        public const String TAG_DESCINSTALL = "desc_install";

        /// <summary>
        /// Composite format for numbered suffixes: String.Format with 3 yields ".03", and with 12
        /// yields ".12".
        /// </summary>
        public const String strDividedFileFormat = ".{0:00}";
    }
}
