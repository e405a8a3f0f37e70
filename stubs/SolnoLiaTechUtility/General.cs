// Stand-in for the vendor library's general utilities (enum descriptions, JSON, Explorer, disk space, bitmaps) that 011_PDFConvert calls.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Web.Script.Serialization;

namespace SolnoLiaTech.Utility.General
{
    public static class GeneralUtility
    {
        /// <summary>
        /// The member's Description attribute, or its name when it has none.
        /// </summary>
        public static string GetDescriptionByEnum(this Enum value)
        {
            string name = value.ToString();
            var field = value.GetType().GetField(name);
            var attributes = field == null ? new object[0] : field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? ((DescriptionAttribute)attributes[0]).Description : name;
        }

        public static T JsonDeserialize<T>(string json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }

        public static void OpenFolderAndSelectFile(string path)
        {
            if (Directory.Exists(path))
                Process.Start("explorer.exe", "\"" + path + "\"");
            else
                Process.Start("explorer.exe", "/select,\"" + path + "\"");
        }

        /// <summary>
        /// Free bytes on the drive holding the given root.
        /// </summary>
        public static long GetHardDiskFreeSpace(string root)
        {
            return new DriveInfo(root).AvailableFreeSpace;
        }

        /// <summary>
        /// The number the text holds, or 0.
        /// </summary>
        public static int ToInt(this string value)
        {
            int.TryParse(value, out int result);
            return result;
        }
    }

    public static class ImagesUtility
    {
        public static Bitmap DeepClone(Bitmap bitmap)
        {
            return new Bitmap(bitmap);
        }
    }
}
