/*
 * Holds an HTML template string and rewrites placeholders in it, resolving image references
 * against an Image folder beside the executable. The constructor computes that folder once.
 * ReplaceKeyword and ReplaceAllTemplatePics then edit Template in place, so Template must be set
 * before they are called. Static helpers turn a numeric level into a text, picture path or icon,
 * clamping out-of-range levels to the first or last entry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QuadeNo.Properties;

namespace QuadeNo
{
    public class USHtmlTemplateMng
    {
        protected String strExePath = "";
        protected String strPicPath = "";
        protected String strTemplate = "";
        public USHtmlTemplateMng()
        {
            strExePath = USHtmlTemplateMng.GetExePath();
            PicPath = strExePath + USDataConst.strPicPath;
        }
        public String Template
        {
            get { return strTemplate; }
            set { strTemplate = value; }
        }
        public String ExePath
        {
            get { return strExePath; }
        }
        public String PicPath
        {
            get { return strPicPath; }
            // Backslashes become forward slashes for use in HTML, e.g. C:\App\Image\ becomes
            // C:/App/Image/; the second assignment overwrites the raw value.
            set { strPicPath = value; strPicPath = strPicPath.Replace('\\', '/'); }
        }
        public void ReplaceKeyword(String strKeyword, String strValue)
        {
            // Replaces every occurrence; on the default empty template it changes nothing.
            strTemplate = strTemplate.Replace(strKeyword, strValue);
        }
        public void ReplaceAllTemplatePics()
        {
            // Walks enum values 0 through 2, pairing each keyword with the matching picture file.
            for (USDataConst.TemplatePics i = USDataConst.TemplatePics.picIndexStart; i <= USDataConst.TemplatePics.picIndexEnd; i++ )
            {
                ReplaceKeyword(GetTemplatePicKeyword(i), GetTemplatePicPathFile(i));
            }
        }

        public static String GetExePath()
        {
            String strExePath = "";
            int n = Application.ExecutablePath.LastIndexOf('\\');
            strExePath = Application.ExecutablePath.Substring(0, n + 1);
            return strExePath;
        }
        public String GetLevelPicPathFile(int nLevel)
        {
            // Levels are 1-based: 0 or below maps to index 0, 5 maps to the last index, and 2
            // selects Middle.gif.
            int nIndex = nLevel - 1;
            if (nIndex < 0) nIndex = 0;
            else if (nIndex >= USDataConst.strLevelPic.Length) nIndex = USDataConst.strLevelPic.Length - 1;

            return PicPath + USDataConst.strLevelPic[nIndex];
        }
        /// <summary>
        /// Returns a bitmap drawn from an embedded icon, not a path; strLevelIcon serves only to
        /// bound the index.
        /// </summary>
        public static Image GetLevelIconPathFile(int nLevel)
        {
            int nIndex = nLevel - 1;
            if (nIndex < 0) nIndex = 0;
            else if (nIndex >= USDataConst.strLevelIcon.Length) nIndex = USDataConst.strLevelIcon.Length - 1;

            Icon icon;
            switch (nIndex) {
                   case 0:    //High
                        icon = Resources.High;
                        break;
                    case 1:   //Middle
                        icon = Resources.Middle;
                        break;
                    default: //Low
                        icon = Resources.Low;
                        break;
            }
            return icon.ToBitmap();
        }
        public static String GetMsgLevelText(int nLevel)
        {
            int nIndex = nLevel - 1;
            if (nIndex < 0) nIndex = 0;
            else if (nIndex >= USDataConst.strMsgLevelText.Length) nIndex = USDataConst.strMsgLevelText.Length - 1;
            return USDataConst.strMsgLevelText[nIndex];
        }
        public static String GetProductLevelText(int nLevel)
        {
            int nIndex = nLevel - 1;
            if (nIndex < 0) nIndex = 0;
            else if (nIndex >= USDataConst.strProductLevelText.Length) nIndex = USDataConst.strProductLevelText.Length - 1;
            return USDataConst.strProductLevelText[nIndex];
        }
        /// <summary>
        /// The enum value is the array index, so picBk (1) selects "bg.jpg".
        /// </summary>
        private String GetTemplatePicPathFile(USDataConst.TemplatePics pic)
        {
            return PicPath + USDataConst.strTemplatePic[Convert.ToInt32(pic)];
        }
        private String GetTemplatePicKeyword(USDataConst.TemplatePics pic)
        {
            return USDataConst.strTemplatePicKeyword[Convert.ToInt32(pic)];
        }
    }
}
