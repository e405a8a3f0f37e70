using System;
using System.Collections.Generic;
#if NETFRAMEWORK
#endif

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents definition of file type by its extension.
    /// There are some commonly used file types available as static members.
    /// </summary>
    public sealed partial class FileType : IEquatable<FileType>
    {
        /// <summary>
        /// Returns an enumerable list of the commonly used file types known to the parser.
        /// </summary>
        public static IEnumerable<FileType> FileTypes
        {
            get
            {
                yield return DOC;
                yield return DOT;
                yield return DOCX;
                yield return DOCM;
                yield return DOTX;
                yield return DOTM;
                yield return TXT;
                yield return ODT;
                yield return OTT;
                yield return RTF;

                yield return PDF;
                yield return HTML;
                yield return XHTML;
                yield return MHTML;
                yield return MD;
                yield return XML;

                yield return CHM;
                yield return EPUB;
                yield return FB2;

                yield return XLS;
                yield return XLT;
                yield return XLSX;
                yield return XLSM;
                yield return XLSB;
                yield return XLTX;
                yield return XLTM;
                yield return ODS;
                yield return OTS;
                yield return CSV;
                yield return XLA;
                yield return XLAM;

                yield return PPT;
                yield return PPS;
                yield return POT;
                yield return PPTX;
                yield return PPTM;
                yield return POTX;
                yield return POTM;
                yield return PPSX;
                yield return PPSM;
                yield return ODP;
                yield return OTP;

                yield return PST;
                yield return OST;
                yield return EML;
                yield return EMLX;
                yield return MSG;

                yield return ONE;

                yield return ZIP;

                yield return TIF;
                yield return TIFF;
                yield return JPG;
                yield return JPEG;
                yield return PNG;
                yield return GIF;
                yield return BMP;
                yield return ICO;
                yield return JP2;
                yield return JPF;
                yield return JPX;
                yield return JPM;
                yield return J2C;
                yield return J2K;
                yield return JPC;
                yield return DIB;
                yield return WMF;
                yield return EMF;
                yield return WEBP;
                yield return DJVU;
                yield return CGM;
                yield return PCL;
                yield return PSD;
                yield return DCM;
                yield return PS;
                yield return EPS;
                yield return ODG;
                yield return SVG;
                yield return PICT;
            }
        }
    }
}
