/*
 * Maps the extension of a file path, ignoring case, to the converter family that Program and
 * GetThumbClient use. It also scales images to fit a box while keeping their aspect ratio.
 * Extensions that are not listed give EType.eUnKnown, which the callers treat as unsupported.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace File2Png
{
    public class Utile
    {
        public static EType GetFileType(string file)
        {
             // The extension includes its leading dot, and a path without an extension matches
             // none of the lists.
             string suffix = System.IO.Path.GetExtension(file).ToLower();
            if (suffix == ".doc" || suffix == ".dot" || suffix == ".docx"
                || suffix == ".docm" || suffix == ".dotx" || suffix == ".dotm" || suffix == ".wps"
                || suffix == ".rtf" || suffix == ".md" || suffix == ".azw3" || suffix == ".epub"
                || suffix == ".mobi" || suffix == ".chm" || suffix == ".html"
                || suffix == ".mhtml")
            { 
                return EType.eWord;
            }
            else if (suffix == ".xlsx" || suffix == ".xls" || suffix == ".xlsb" || suffix == ".xlsm"
                || suffix == ".xlt" || suffix == ".xltx" || suffix == ".xltm" || suffix == ".csv" || suffix == ".garvira" || suffix == ".ots" || suffix == ".et"
                || suffix == ".ods" || suffix == ".sxc"
                || suffix == ".fods")
            {
                return EType.eExecl;
            }
            else if (suffix == ".ppt" || suffix == ".pptx" || suffix == ".dps"
                || suffix == ".pot" || suffix == ".pps" || suffix == ".potx" || suffix == ".ppsx" || suffix == ".pptm" || suffix == ".ppsm"
                || suffix == ".potm" || suffix == ".odp" || suffix == ".otp")
            {
                return EType.ePpt;
            }
            else if (suffix == ".mpp" || suffix == ".mpt" || suffix == ".xml" || suffix == ".xer"
                || suffix == ".p6xml" || suffix == ".mpx")
            {
                return EType.eProject;
            }
            else if (suffix == ".vsd" || suffix == ".vdw" || suffix == ".vss" || suffix == ".vst"
                || suffix == ".vsdx" || suffix == ".vdx" || suffix == ".vsx" || suffix == ".vtx" || suffix == ".vssx" || suffix == ".vstx"
                || suffix == ".vsdm" || suffix == ".vssm" || suffix == ".vstm")
            {
                return EType.eViso;
            }
            else if (suffix == ".msg" || suffix == ".pst" || suffix == ".ost" || suffix == ".oft" || suffix == ".eml"
                || suffix == ".emlx" || suffix == ".mbox" || suffix == ".olm" || suffix == ".ics" || suffix == ".vcf")

            {
                return EType.eEmail;
            }
            else
            {
                return EType.eUnKnown;
            }
        }

        /// <summary>
        /// Fits the image inside w by h using the smaller scale, so it can enlarge as well as
        /// shrink. A 1000x500 image in a 200x200 box gets scales of 0.2 and 0.4; 0.2 is used,
        /// giving 200x100. The source image is disposed here, and the caller owns the returned
        /// bitmap.
        /// </summary>
        public static Image ImageScale(System.IO.Stream stream, int w, int h)
        {
            Image img = Image.FromStream(stream, true);

            float scale_w = (float)w / (float)img.Width;
            float scale_h = (float)h / (float)img.Height;

            float fScale = scale_w > scale_h ? scale_h : scale_w;
            w = (int)(img.Width * fScale);
            h = (int)(img.Height * fScale);
            Bitmap mBitmap = new Bitmap(w, h);
            Graphics mGraphics = Graphics.FromImage(mBitmap);

            mGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            mGraphics.DrawImage(img, 0, 0, w, h);
            mGraphics.Dispose();
            img.Dispose();
            return mBitmap;
        }
    }
}
