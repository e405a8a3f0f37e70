using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace PubMethod
{
    //公共方法
    public static class pubMethod
    {
        //删除目录（含子目录和文件），失败不抛出
        public static void DeleteFolder(string strDir)
        {
            try
            {
                if (!string.IsNullOrEmpty(strDir) && Directory.Exists(strDir))
                {
                    Directory.Delete(strDir, true);
                }
            }
            catch
            {
            }
        }

        //追加一行日志
        public static void writelog(string strLogFile, string strLogInfo)
        {
            try
            {
                File.AppendAllText(strLogFile, string.Format("[{0:yyyy-MM-dd HH:mm:ss}]{1}{2}", DateTime.Now, strLogInfo, Environment.NewLine), Encoding.UTF8);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Splits strSrc at cSplit into three parts; missing parts are empty and the third keeps
        /// any further separators. "u1:0:job" gives "u1", "0", "job"; "3-5" split at '-' gives
        /// "3", "5", "".
        /// </summary>
        public static void AnalyzePageInfoSplitStr(string strSrc, char cSplit, out string strFirst, out string strSecond, out string strThird)
        {
            string[] arrParts = (strSrc ?? string.Empty).Split(new char[] { cSplit }, 3);
            strFirst = arrParts.Length > 0 ? arrParts[0].Trim() : string.Empty;
            strSecond = arrParts.Length > 1 ? arrParts[1].Trim() : string.Empty;
            strThird = arrParts.Length > 2 ? arrParts[2].Trim() : string.Empty;
        }

        //图片格式：扩展名（可带点，不分大小写）转图片格式，无法识别时为jpg
        public static ImageFormat picFormat(string strExt)
        {
            switch (strExt.Trim().TrimStart('.').ToLower())
            {
                case "png":
                    return ImageFormat.Png;
                case "bmp":
                    return ImageFormat.Bmp;
                case "gif":
                    return ImageFormat.Gif;
                case "tif":
                case "tiff":
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Jpeg;
            }
        }

        /// <summary>
        /// Managed form of kernel32's WritePrivateProfileString (absent under Mono): sets
        /// key=value in [section] of the INI file, adding the section, the key or the file as
        /// needed.
        /// </summary>
        public static bool WritePrivateProfileString(string strSection, string strKey, string strValue, string strFileName)
        {
            try
            {
                List<string> lines = File.Exists(strFileName) ? new List<string>(File.ReadAllLines(strFileName, Encoding.UTF8)) : new List<string>();
                int nSection = lines.FindIndex(l => l.Trim().Equals("[" + strSection + "]", StringComparison.OrdinalIgnoreCase));
                if (nSection < 0)
                {
                    lines.Add("[" + strSection + "]");
                    nSection = lines.Count - 1;
                }
                int nEnd = nSection + 1;
                while (nEnd < lines.Count && !lines[nEnd].Trim().StartsWith("["))
                {
                    nEnd++;
                }
                int nKey = lines.FindIndex(nSection + 1, nEnd - nSection - 1, l => l.Split('=')[0].Trim().Equals(strKey, StringComparison.OrdinalIgnoreCase));
                if (nKey >= 0)
                {
                    lines[nKey] = strKey + "=" + strValue;
                }
                else
                {
                    lines.Insert(nEnd, strKey + "=" + strValue);
                }
                File.WriteAllLines(strFileName, lines.ToArray(), new UTF8Encoding(false));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
