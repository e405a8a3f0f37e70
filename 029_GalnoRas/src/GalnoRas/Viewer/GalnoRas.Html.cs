/*
 * Describes file formats as value objects that pair a format label with an extension, and resolves
 * them from an extension, a file path, a media type or the content of a stream. FromFilePath feeds
 * FromExtension, which scans the array built by GetSupportedFileTypes in order, so the first entry
 * with a matching extension wins. FromStream delegates to a format detector and maps its result
 * through ViewerFileTypes, falling back to Unknown when detection fails. The font types that
 * follow build folder-based font sources, pass them to the shared FontConfigurator under a lock,
 * and model bold and italic as a two-bit flag value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.IO;
using GalnoRas.Viewer.Logging;
 
namespace GalnoRas.Viewer
{
    /// <summary>
    /// Equality is by value: two instances are equal when both FileFormat and Extension match
    /// ordinally, so a freshly constructed FileType can equal one of the static entries. Both
    /// properties have public setters and are serialized as plain auto-properties.
    /// </summary>
    [Serializable]
    public sealed class FileType : IEquatable<FileType>
    {
        /// <summary>
        /// Leaves FileFormat and Extension null; ToString and GetHashCode handle the nulls, and
        /// Equals treats two null-valued instances as equal.
        /// </summary>
        public FileType()
        {
        }
 
        public FileType(String fileFormat, String extension)
        {
            this.FileFormat = fileFormat;
            this.Extension = extension;
        }
 
        /// <summary>
        /// Unknown has an empty extension. The lookup methods return it whenever they find no
        /// match, and ToString uses it to choose its output form.
        /// </summary>
        public static readonly FileType Unknown = new FileType(StringTable.Lookup(678705359), String.Empty);
        public static readonly FileType ZIP = new FileType(StringTable.Lookup(678696340), StringTable.Lookup(678703348));
        public static readonly FileType TAR = new FileType(StringTable.Lookup(678696442), StringTable.Lookup(678703151));
        public static readonly FileType XZ = new FileType(StringTable.Lookup(678696413), StringTable.Lookup(678696239));
        public static readonly FileType TXZ = new FileType(StringTable.Lookup(678696229), StringTable.Lookup(678696203));
        /// <summary>
        /// TARXZ takes the same format label as TXZ and differs only in extension, so the two
        /// compare unequal even though both print the same format. TARGZ and TGZ, and TarZst and
        /// Tzst, pair up the same way.
        /// </summary>
        public static readonly FileType TARXZ = new FileType(StringTable.Lookup(678696229), StringTable.Lookup(678696192));
        public static readonly FileType TGZ = new FileType(StringTable.Lookup(678696210), StringTable.Lookup(678696288));
        public static readonly FileType TARGZ = new FileType(StringTable.Lookup(678696210), StringTable.Lookup(678696317));
        public static readonly FileType BZ2 = new FileType(StringTable.Lookup(678696271), StringTable.Lookup(678696107));
        public static readonly FileType RAR = new FileType(StringTable.Lookup(678696096), StringTable.Lookup(678696078));
        public static readonly FileType GZ = new FileType(StringTable.Lookup(678696091), StringTable.Lookup(678696173));
        /// <summary>
        /// GZIP shares its format label with GZ. A lookup by either extension returns its own
        /// entry, but both describe the same format.
        /// </summary>
        public static readonly FileType GZIP = new FileType(StringTable.Lookup(678696091), StringTable.Lookup(678696187));
        public static readonly FileType SevenZip = new FileType(StringTable.Lookup(678696183), StringTable.Lookup(678703140));
        public static readonly FileType CPIO = new FileType(StringTable.Lookup(678696140), StringTable.Lookup(678696148));
        public static readonly FileType Zstandard = new FileType(StringTable.Lookup(678695968), StringTable.Lookup(678703154));
        public static readonly FileType Tzst = new FileType(StringTable.Lookup(678695984), StringTable.Lookup(678695940));
        public static readonly FileType TarZst = new FileType(StringTable.Lookup(678695984), StringTable.Lookup(678695952));
        public static readonly FileType Iso = new FileType(StringTable.Lookup(678696033), StringTable.Lookup(678696063));
        public static readonly FileType Lha = new FileType(StringTable.Lookup(678696052), StringTable.Lookup(678696002));
        public static readonly FileType Cab = new FileType(StringTable.Lookup(678696031), StringTable.Lookup(678718377));
        public static readonly FileType DXF = new FileType(StringTable.Lookup(678718374), StringTable.Lookup(678703762));
        public static readonly FileType DWG = new FileType(StringTable.Lookup(678718363), StringTable.Lookup(678703814));
        public static readonly FileType DWT = new FileType(StringTable.Lookup(678718463), StringTable.Lookup(678718424));
        public static readonly FileType STL = new FileType(StringTable.Lookup(678718421), StringTable.Lookup(678703653));
        public static readonly FileType IFC = new FileType(StringTable.Lookup(678718256), StringTable.Lookup(678703656));
        public static readonly FileType DWF = new FileType(StringTable.Lookup(678718313), StringTable.Lookup(678703827));
        public static readonly FileType FBX = new FileType(StringTable.Lookup(678718324), StringTable.Lookup(678718276));
        public static readonly FileType DWFX = new FileType(StringTable.Lookup(678718289), StringTable.Lookup(678718128));
        public static readonly FileType DGN = new FileType(StringTable.Lookup(678718092), StringTable.Lookup(678703817));
        public static readonly FileType PLT = new FileType(StringTable.Lookup(678718189), StringTable.Lookup(678703620));
        public static readonly FileType CF2 = new FileType(StringTable.Lookup(678718204), StringTable.Lookup(678703666));
        public static readonly FileType OBJ = new FileType(StringTable.Lookup(678718174), StringTable.Lookup(678718015));
        /// <summary>
        /// HPG uses the same format label as PLT, so two distinct extensions resolve to entries
        /// with one shared format string.
        /// </summary>
        public static readonly FileType HPG = new FileType(StringTable.Lookup(678718189), StringTable.Lookup(678703633));
        public static readonly FileType IGS = new FileType(StringTable.Lookup(678718004), StringTable.Lookup(678703631));
        public static readonly FileType VSD = new FileType(StringTable.Lookup(678718079), StringTable.Lookup(678706786));
        public static readonly FileType VSDX = new FileType(StringTable.Lookup(678718022), StringTable.Lookup(678706570));
        public static readonly FileType VSS = new FileType(StringTable.Lookup(678717866), StringTable.Lookup(678706782));
        public static readonly FileType VSSX = new FileType(StringTable.Lookup(678717866), StringTable.Lookup(678706579));
        public static readonly FileType VSDM = new FileType(StringTable.Lookup(678717873), StringTable.Lookup(678706679));
        public static readonly FileType VST = new FileType(StringTable.Lookup(678717847), StringTable.Lookup(678706592));
        public static readonly FileType VSTX = new FileType(StringTable.Lookup(678717847), StringTable.Lookup(678706671));
        public static readonly FileType VSTM = new FileType(StringTable.Lookup(678717938), StringTable.Lookup(678706683));
        public static readonly FileType VSSM = new FileType(StringTable.Lookup(678717743), StringTable.Lookup(678706627));
        public static readonly FileType VSX = new FileType(StringTable.Lookup(678717696), StringTable.Lookup(678706603));
        public static readonly FileType VTX = new FileType(StringTable.Lookup(678717795), StringTable.Lookup(678706621));
        public static readonly FileType VDW = new FileType(StringTable.Lookup(678717773), StringTable.Lookup(678706566));
        public static readonly FileType VDX = new FileType(StringTable.Lookup(678717781), StringTable.Lookup(678706753));
        public static readonly FileType EPUB = new FileType(StringTable.Lookup(678717616), StringTable.Lookup(678703412));
        public static readonly FileType MOBI = new FileType(StringTable.Lookup(678717594), StringTable.Lookup(678706992));
        public static readonly FileType AZW3 = new FileType(StringTable.Lookup(678717667), StringTable.Lookup(678706963));
        public static readonly FileType MSG = new FileType(StringTable.Lookup(678717658), StringTable.Lookup(678706441));
        public static readonly FileType EML = new FileType(StringTable.Lookup(678717479), StringTable.Lookup(678706553));
        public static readonly FileType NSF = new FileType(StringTable.Lookup(678717450), StringTable.Lookup(678717463));
        public static readonly FileType MBOX = new FileType(StringTable.Lookup(678717548), StringTable.Lookup(678717515));
        public static readonly FileType EMLX = new FileType(StringTable.Lookup(678717511), StringTable.Lookup(678706322));
        public static readonly FileType PST = new FileType(StringTable.Lookup(678719406), StringTable.Lookup(678706336));
        public static readonly FileType OST = new FileType(StringTable.Lookup(678719384), StringTable.Lookup(678706550));
        public static readonly FileType TIF = new FileType(StringTable.Lookup(678719480), StringTable.Lookup(678719424));
        public static readonly FileType TIFF = new FileType(StringTable.Lookup(678719453), StringTable.Lookup(678703688));
        public static readonly FileType JPG = new FileType(StringTable.Lookup(678719294), StringTable.Lookup(678684517));
        public static readonly FileType JPEG = new FileType(StringTable.Lookup(678719294), StringTable.Lookup(678684495));
        public static readonly FileType JFIF = new FileType(StringTable.Lookup(678719245), StringTable.Lookup(678719330));
        public static readonly FileType PNG = new FileType(StringTable.Lookup(678719358), StringTable.Lookup(678682704));
        public static readonly FileType GIF = new FileType(StringTable.Lookup(678719327), StringTable.Lookup(678684346));
        public static readonly FileType APNG = new FileType(StringTable.Lookup(678719159), StringTable.Lookup(678719215));
        public static readonly FileType BMP = new FileType(StringTable.Lookup(678719227), StringTable.Lookup(678684507));
        public static readonly FileType TGA = new FileType(StringTable.Lookup(678719171), StringTable.Lookup(678719022));
        public static readonly FileType ICO = new FileType(StringTable.Lookup(678719035), StringTable.Lookup(678703459));
        public static readonly FileType JP2 = new FileType(StringTable.Lookup(678718987), StringTable.Lookup(678703545));
        public static readonly FileType JPF = new FileType(StringTable.Lookup(678719083), StringTable.Lookup(678703509));
        public static readonly FileType JPX = new FileType(StringTable.Lookup(678719083), StringTable.Lookup(678703586));
        public static readonly FileType JPM = new FileType(StringTable.Lookup(678719083), StringTable.Lookup(678703615));
        public static readonly FileType J2C = new FileType(StringTable.Lookup(678719088), StringTable.Lookup(678703542));
        public static readonly FileType J2K = new FileType(StringTable.Lookup(678719088), StringTable.Lookup(678703491));
        public static readonly FileType JPC = new FileType(StringTable.Lookup(678719088), StringTable.Lookup(678703512));
        public static readonly FileType JLS = new FileType(StringTable.Lookup(678719068), StringTable.Lookup(678718880));
        public static readonly FileType DIB = new FileType(StringTable.Lookup(678718909), StringTable.Lookup(678684343));
        public static readonly FileType WMF = new FileType(StringTable.Lookup(678703437), StringTable.Lookup(678684496));
        public static readonly FileType WMZ = new FileType(StringTable.Lookup(678718864), StringTable.Lookup(678718966));
        public static readonly FileType EMF = new FileType(StringTable.Lookup(678718915), StringTable.Lookup(678684333));
        public static readonly FileType EMZ = new FileType(StringTable.Lookup(678718755), StringTable.Lookup(678718744));
        public static readonly FileType WEBP = new FileType(StringTable.Lookup(678718741), StringTable.Lookup(678703696));
        public static readonly FileType DNG = new FileType(StringTable.Lookup(678718820), StringTable.Lookup(678703532));
        public static readonly FileType CDR = new FileType(StringTable.Lookup(678718815), StringTable.Lookup(678703283));
        public static readonly FileType CMX = new FileType(StringTable.Lookup(678718640), StringTable.Lookup(678718610));
        public static readonly FileType DJVU = new FileType(StringTable.Lookup(678718703), StringTable.Lookup(678703684));
        public static readonly FileType CGM = new FileType(StringTable.Lookup(678703253), StringTable.Lookup(678703256));
        public static readonly FileType PCL = new FileType(StringTable.Lookup(678707123), StringTable.Lookup(678707110));
        public static readonly FileType PSD = new FileType(StringTable.Lookup(678718718), StringTable.Lookup(678703446));
        public static readonly FileType PSB = new FileType(StringTable.Lookup(678718687), StringTable.Lookup(678718513));
        public static readonly FileType DCM = new FileType(StringTable.Lookup(678718478), StringTable.Lookup(678703604));
        public static readonly FileType PS = new FileType(StringTable.Lookup(678718492), StringTable.Lookup(678705228));
        public static readonly FileType EPS = new FileType(StringTable.Lookup(678718566), StringTable.Lookup(678707113));
        public static readonly FileType ODG = new FileType(StringTable.Lookup(678718555), StringTable.Lookup(678706253));
        public static readonly FileType FODG = new FileType(StringTable.Lookup(678718555), StringTable.Lookup(678716347));
        public static readonly FileType SVG = new FileType(StringTable.Lookup(678716343), StringTable.Lookup(678664008));
        public static readonly FileType SVGZ = new FileType(StringTable.Lookup(678716395), StringTable.Lookup(678716356));
        public static readonly FileType OTG = new FileType(StringTable.Lookup(678716368), StringTable.Lookup(678716173));
        public static readonly FileType HTM = new FileType(StringTable.Lookup(678716186), StringTable.Lookup(678716285));
        public static readonly FileType HTML = new FileType(StringTable.Lookup(678716186), StringTable.Lookup(678677974));
        public static readonly FileType MHT = new FileType(StringTable.Lookup(678716234), StringTable.Lookup(678703974));
        public static readonly FileType MHTML = new FileType(StringTable.Lookup(678716242), StringTable.Lookup(678716069));
        public static readonly FileType XML = new FileType(StringTable.Lookup(678716080), StringTable.Lookup(678703987));
        public static readonly FileType ONE = new FileType(StringTable.Lookup(678716033), StringTable.Lookup(678706365));
        public static readonly FileType PDF = new FileType(StringTable.Lookup(678716138), StringTable.Lookup(678705174));
        public static readonly FileType XPS = new FileType(StringTable.Lookup(678716110), StringTable.Lookup(678703791));
        public static readonly FileType OXPS = new FileType(StringTable.Lookup(678716110), StringTable.Lookup(678703750));
        public static readonly FileType TEX = new FileType(StringTable.Lookup(678715939), StringTable.Lookup(678704031));
        public static readonly FileType OFD = new FileType(StringTable.Lookup(678715919), StringTable.Lookup(678716014));
        public static readonly FileType PPT = new FileType(StringTable.Lookup(678716027), StringTable.Lookup(678706926));
        public static readonly FileType PPTX = new FileType(StringTable.Lookup(678715973), StringTable.Lookup(678706880));
        public static readonly FileType PPS = new FileType(StringTable.Lookup(678715838), StringTable.Lookup(678706908));
        public static readonly FileType PPSX = new FileType(StringTable.Lookup(678715802), StringTable.Lookup(678706729));
        public static readonly FileType ODP = new FileType(StringTable.Lookup(678715901), StringTable.Lookup(678706194));
        public static readonly FileType FODP = new FileType(StringTable.Lookup(678715869), StringTable.Lookup(678706287));
        public static readonly FileType POT = new FileType(StringTable.Lookup(678715700), StringTable.Lookup(678706713));
        public static readonly FileType PPTM = new FileType(StringTable.Lookup(678715666), StringTable.Lookup(678706710));
        public static readonly FileType POTX = new FileType(StringTable.Lookup(678715717), StringTable.Lookup(678706701));
        public static readonly FileType POTM = new FileType(StringTable.Lookup(678715573), StringTable.Lookup(678706725));
        public static readonly FileType PPSM = new FileType(StringTable.Lookup(678715639), StringTable.Lookup(678706737));
        public static readonly FileType OTP = new FileType(StringTable.Lookup(678715425), StringTable.Lookup(678706299));
        public static readonly FileType XLS = new FileType(StringTable.Lookup(678715416), StringTable.Lookup(678707062));
        /// <summary>
        /// Excel2003XML reuses XML's extension string. FromExtension returns the first match in
        /// GetSupportedFileTypes, and XML comes before Excel2003XML in that array, so an extension
        /// lookup for that string yields XML and never Excel2003XML.
        /// </summary>
        public static readonly FileType Excel2003XML = new FileType(StringTable.Lookup(678715488), StringTable.Lookup(678703987));
        public static readonly FileType NUMBERS = new FileType(StringTable.Lookup(678715483), StringTable.Lookup(678717359));
        public static readonly FileType XLSX = new FileType(StringTable.Lookup(678717368), StringTable.Lookup(678707029));
        public static readonly FileType XLSM = new FileType(StringTable.Lookup(678717333), StringTable.Lookup(678706849));
        public static readonly FileType XLSB = new FileType(StringTable.Lookup(678717382), StringTable.Lookup(678706834));
        public static readonly FileType CSV = new FileType(StringTable.Lookup(678717223), StringTable.Lookup(678704116));
        public static readonly FileType GARVIRA = new FileType(StringTable.Lookup(678717189), StringTable.Lookup(678703916));
        public static readonly FileType ODS = new FileType(StringTable.Lookup(678717285), StringTable.Lookup(678706181));
        public static readonly FileType FODS = new FileType(StringTable.Lookup(678717254), StringTable.Lookup(678717118));
        public static readonly FileType OTS = new FileType(StringTable.Lookup(678717066), StringTable.Lookup(678706288));
        public static readonly FileType XLAM = new FileType(StringTable.Lookup(678717154), StringTable.Lookup(678717133));
        public static readonly FileType XLTM = new FileType(StringTable.Lookup(678717145), StringTable.Lookup(678706825));
        public static readonly FileType XLT = new FileType(StringTable.Lookup(678716980), StringTable.Lookup(678706821));
        public static readonly FileType XLTX = new FileType(StringTable.Lookup(678716949), StringTable.Lookup(678706877));
        public static readonly FileType SXC = new FileType(StringTable.Lookup(678716995), StringTable.Lookup(678716833));
        public static readonly FileType MPP = new FileType(StringTable.Lookup(678716862), StringTable.Lookup(678706655));
        public static readonly FileType MPT = new FileType(StringTable.Lookup(678716825), StringTable.Lookup(678706492));
        public static readonly FileType MPX = new FileType(StringTable.Lookup(678716920), StringTable.Lookup(678716882));
        public static readonly FileType AS = new FileType(StringTable.Lookup(678716719), StringTable.Lookup(678716727));
        public static readonly FileType AS3 = new FileType(StringTable.Lookup(678716719), StringTable.Lookup(678716685));
        public static readonly FileType ASM = new FileType(StringTable.Lookup(678716698), StringTable.Lookup(678716785));
        public static readonly FileType BAT = new FileType(StringTable.Lookup(678716750), StringTable.Lookup(678716753));
        public static readonly FileType C = new FileType(StringTable.Lookup(678716590), StringTable.Lookup(678716553));
        public static readonly FileType CC = new FileType(StringTable.Lookup(678716544), StringTable.Lookup(678716653));
        public static readonly FileType CMAKE = new FileType(StringTable.Lookup(678716667), StringTable.Lookup(678716618));
        public static readonly FileType CPP = new FileType(StringTable.Lookup(678716544), StringTable.Lookup(678716613));
        public static readonly FileType CS = new FileType(StringTable.Lookup(678716626), StringTable.Lookup(678703119));
        public static readonly FileType VB = new FileType(StringTable.Lookup(678716472), StringTable.Lookup(678703214));
        public static readonly FileType CSS = new FileType(StringTable.Lookup(678716435), StringTable.Lookup(678503570));
        public static readonly FileType CXX = new FileType(StringTable.Lookup(678716544), StringTable.Lookup(678716543));
        public static readonly FileType DIFF = new FileType(StringTable.Lookup(678716532), StringTable.Lookup(678716507));
        public static readonly FileType ERB = new FileType(StringTable.Lookup(678716503), StringTable.Lookup(678722489));
        public static readonly FileType GROOVY = new FileType(StringTable.Lookup(678722486), StringTable.Lookup(678722448));
        public static readonly FileType H = new FileType(StringTable.Lookup(678722530), StringTable.Lookup(678722502));
        public static readonly FileType HAML = new FileType(StringTable.Lookup(678722525), StringTable.Lookup(678722361));
        public static readonly FileType HH = new FileType(StringTable.Lookup(678722357), StringTable.Lookup(678722335));
        public static readonly FileType JAVA = new FileType(StringTable.Lookup(678722325), StringTable.Lookup(678722417));
        public static readonly FileType JS = new FileType(StringTable.Lookup(678722381), StringTable.Lookup(678722391));
        public static readonly FileType JSON = new FileType(StringTable.Lookup(678722221), StringTable.Lookup(678722183));
        public static readonly FileType LESS = new FileType(StringTable.Lookup(678722195), StringTable.Lookup(678722276));
        public static readonly FileType LOG = new FileType(StringTable.Lookup(678722288), StringTable.Lookup(678722241));
        public static readonly FileType M = new FileType(StringTable.Lookup(678722270), StringTable.Lookup(678722096));
        public static readonly FileType MAKE = new FileType(StringTable.Lookup(678722063), StringTable.Lookup(678722155));
        public static readonly FileType MD = new FileType(StringTable.Lookup(678722151), StringTable.Lookup(678722117));
        public static readonly FileType ML = new FileType(StringTable.Lookup(678722131), StringTable.Lookup(678721977));
        public static readonly FileType MM = new FileType(StringTable.Lookup(678721975), StringTable.Lookup(678721943));
        public static readonly FileType PHP = new FileType(StringTable.Lookup(678722029), StringTable.Lookup(678721994));
        public static readonly FileType PL = new FileType(StringTable.Lookup(678721991), StringTable.Lookup(678722005));
        public static readonly FileType PROPERTIES = new FileType(StringTable.Lookup(678721827), StringTable.Lookup(678721800));
        public static readonly FileType PY = new FileType(StringTable.Lookup(678721822), StringTable.Lookup(678721890));
        public static readonly FileType RB = new FileType(StringTable.Lookup(678721912), StringTable.Lookup(678721857));
        public static readonly FileType RST = new FileType(StringTable.Lookup(678721887), StringTable.Lookup(678721723));
        public static readonly FileType SASS = new FileType(StringTable.Lookup(678721712), StringTable.Lookup(678721763));
        public static readonly FileType SCALA = new FileType(StringTable.Lookup(678721791), StringTable.Lookup(678721754));
        public static readonly FileType SCM = new FileType(StringTable.Lookup(678721749), StringTable.Lookup(678721591));
        public static readonly FileType SCRIPT = new FileType(StringTable.Lookup(678721548), StringTable.Lookup(678721642));
        public static readonly FileType SH = new FileType(StringTable.Lookup(678721636), StringTable.Lookup(678721612));
        public static readonly FileType SML = new FileType(StringTable.Lookup(678721626), StringTable.Lookup(678723519));
        public static readonly FileType SQL = new FileType(StringTable.Lookup(678723508), StringTable.Lookup(678723554));
        public static readonly FileType VIM = new FileType(StringTable.Lookup(678723583), StringTable.Lookup(678723527));
        public static readonly FileType YAML = new FileType(StringTable.Lookup(678723548), StringTable.Lookup(678723360));
        public static readonly FileType DOC = new FileType(StringTable.Lookup(678723388), StringTable.Lookup(678707179));
        public static readonly FileType DOCX = new FileType(StringTable.Lookup(678723358), StringTable.Lookup(678707147));
        public static readonly FileType CHM = new FileType(StringTable.Lookup(678723447), StringTable.Lookup(678723247));
        public static readonly FileType DOCM = new FileType(StringTable.Lookup(678723236), StringTable.Lookup(678707143));
        public static readonly FileType DOT = new FileType(StringTable.Lookup(678723217), StringTable.Lookup(678707155));
        public static readonly FileType DOTX = new FileType(StringTable.Lookup(678723324), StringTable.Lookup(678706984));
        public static readonly FileType DOTM = new FileType(StringTable.Lookup(678723286), StringTable.Lookup(678706980));
        public static readonly FileType RTF = new FileType(StringTable.Lookup(678723098), StringTable.Lookup(678706266));
        public static readonly FileType TXT = new FileType(StringTable.Lookup(678704053), StringTable.Lookup(678704056));
        public static readonly FileType ODT = new FileType(StringTable.Lookup(678723174), StringTable.Lookup(678706390));
        public static readonly FileType OTT = new FileType(StringTable.Lookup(678723141), StringTable.Lookup(678706184));
        public static readonly FileType VCF = new FileType(StringTable.Lookup(678723000), StringTable.Lookup(678706429));
        public static readonly FileType AI = new FileType(StringTable.Lookup(678722959), StringTable.Lookup(678722967));
        public static readonly FileType PSM1 = new FileType(StringTable.Lookup(678723053), StringTable.Lookup(678723014));
        public static readonly FileType PS1 = new FileType(StringTable.Lookup(678723026), StringTable.Lookup(678722868));
        public static readonly FileType PSD1 = new FileType(StringTable.Lookup(678722817), StringTable.Lookup(678722929));
 
        public String FileFormat { get; set; }
 
        public String Extension { get; set; }
 
        /// <summary>
        /// Normalizes the input by adding the shared prefix string when it is missing. It then
        /// compares against each supported entry's Extension using invariant-culture,
        /// case-insensitive comparison and returns the first hit. Null or empty input returns
        /// Unknown before any scan, and so does an extension that matches nothing.
        /// </summary>
        public static FileType FromExtension(String extension)
        {
            if (String.IsNullOrEmpty(extension))
                return Unknown;
            // The prefix is added only when absent, so inputs with and without it resolve the same
            // way. For example, passing the prefix plus "x" and passing just "x" both end up
            // comparing the same string.
            if (!extension.StartsWith(StringTable.Lookup(678439653)))
                extension = StringTable.Lookup(678439653) + extension;
            // The scan follows array order, so entries placed earlier shadow later ones that carry
            // the same extension.
            foreach (FileType fileType in GetSupportedFileTypes())
                if (fileType.Extension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
                    return fileType;
            return Unknown;
        }
 
        /// <summary>
        /// Builds an extension key from a path and defers to FromExtension. When the file name
        /// without its last extension ends with TAR's extension string, the key becomes that string
        /// followed by the last extension. The stem test is case-insensitive, but the prepended
        /// text is always the stored TAR string.
        /// </summary>
        public static FileType FromFilePath(String filePath)
        {
            // Path.GetExtension returns only the final extension, so a second extension in the
            // name is not seen here. The stem test that follows restores it for the TAR case only.
            String extension = Path.GetExtension(filePath);
            // For a name of the form stem + TAR string + E, where E is the last extension, the key
            // becomes TAR string + E. FromExtension then looks that whole string up, rather than E
            // alone.
            if (Path.GetFileNameWithoutExtension(filePath).EndsWith(StringTable.Lookup(678703151), StringComparison.InvariantCultureIgnoreCase))
                extension = StringTable.Lookup(678703151) + extension;
            return FromExtension(extension);
        }
 
        /// <summary>
        /// Null or empty media types short-circuit to Unknown. Otherwise the media type is resolved
        /// through FileTypeLookup, with a HasFileType check before GetFileType, and Unknown is
        /// returned when the check fails.
        /// </summary>
        public static FileType FromMediaType(String mediaType)
        {
            if (String.IsNullOrEmpty(mediaType))
                return Unknown;
            FileType fileType = Unknown;
            if (FileTypeLookup.HasFileType(mediaType))
                fileType = FileTypeLookup.GetFileType(mediaType);
            return fileType;
        }
 
        /// <summary>
        /// Shorthand for detection without a password and without logging. It routes through the
        /// ILogger overload with NullLogger.Instance.
        /// </summary>
        public static FileType FromStream(Stream stream)
        {
            return FromStream(stream, NullLogger.Instance);
        }
 
        /// <summary>
        /// Adds a password to detection but discards trace output by passing NullLogger.Instance. A
        /// bare null second argument would be ambiguous between this overload and the ILogger one,
        /// so callers must cast it.
        /// </summary>
        public static FileType FromStream(Stream stream, String password)
        {
            return FromStream(stream, password, NullLogger.Instance);
        }
 
        /// <summary>
        /// A null stream returns Unknown without touching the detector. Otherwise detection runs
        /// with a null password.
        /// </summary>
        public static FileType FromStream(Stream stream, ILogger logger)
        {
            if (stream == null)
                return Unknown;
            return CheckFileType(stream, null, logger);
        }
 
        /// <summary>
        /// The full overload that all the other FromStream forms reach. It has the same null-stream
        /// rule and passes the password through unchanged.
        /// </summary>
        public static FileType FromStream(Stream stream, String password, ILogger logger)
        {
            if (stream == null)
                return Unknown;
            return CheckFileType(stream, password, logger);
        }
 
        /// <summary>
        /// Runs content-based detection and converts the detector's format value into a FileType.
        /// The stream is wrapped before being handed to the detector. Any exception thrown by
        /// detection is swallowed and only traced, so malformed or unreadable input yields Unknown
        /// instead of propagating.
        /// </summary>
        private static FileType CheckFileType(Stream stream, String password, ILogger logger)
        {
            FileType result = Unknown;
            FileFormatDetector detector = new FileFormatDetector();
            ReadOnlyStreamWrapper wrapper = new ReadOnlyStreamWrapper(stream);
            // Starting at Undefined means that a failed detection and an unrecognized format both
            // fall through to the Unknown result below.
            FileFormat2 format = FileFormat2.Undefined;
            try
            {
                format = detector.DetectFormatWithPassword(wrapper, password);
            }
            catch (Exception)
            {
                // The exception object is not logged, only a fixed trace message. Callers
                // therefore cannot tell from the return value alone whether detection threw or
                // simply found nothing.
                logger.Trace(StringTable.Lookup(678695643));
            }
            // Only a defined format is mapped through ViewerFileTypes; Undefined keeps the Unknown
            // default.
            if (format != FileFormat2.Undefined)
                result = ViewerFileTypes.GetFileType(format);
            return result;
        }
 
        /// <summary>
        /// Builds a new array on each call, so callers can reorder or replace its slots without
        /// affecting later calls. The element order matters because FromExtension returns the first
        /// matching entry. Unknown is not in the list, so it can never be matched by extension.
        /// </summary>
        public static IEnumerable<FileType> GetSupportedFileTypes()
        {
            return new FileType[]{ZIP, RAR, TAR, BZ2, GZ, GZIP, DXF, DWG, STL, IFC, CF2, PLT, OBJ, IGS, HPG, DWF, DGN, DWT, VSD, VSDX, VSS, VSSX, VSDM, VST, VSTX, VSTM, VSSM, VSX, VTX, VDW, VDX, EPUB, MOBI, AZW3, MSG, EML, EMLX, NSF, PST, OST, TIF, TIFF, JPG, JPEG, JFIF, PNG, GIF, BMP, ICO, JP2, JPF, JPX, JPM, J2C, J2K, JPC, DIB, WMF, WMZ, EMF, EMZ, WEBP, DNG, CDR, CMX, DJVU, CGM, PCL, PSD, PSB, DCM, PS, EPS, ODG, FODG, SVG, SVGZ, HTM, HTML, MHT, MHTML, XML, Excel2003XML, ONE, PDF, XPS, OXPS, TEX, OFD, PPT, PPTX, PPS, PPSX, FODP, ODP, POT, PPTM, POTX, POTM, PPSM, OTP, XLS, XLT, XLTX, XLSX, XLSM, XLSB, XLAM, XLTM, CSV, GARVIRA, ODS, OTS, MPP, MPT, MPX, AS, AS3, ASM, BAT, C, CC, CMAKE, CPP, CS, VB, CSS, CXX, DIFF, ERB, GROOVY, H, HAML, HH, JAVA, JS, JSON, LESS, LOG, M, MAKE, MD, ML, MM, PHP, PL, PROPERTIES, PY, RB, RST, SASS, SCALA, SCM, SCRIPT, SH, SML, SQL, VIM, YAML, DOC, DOCX, DOCM, DOT, DOTX, DOTM, RTF, TXT, ODT, OTT, VCF, FODS, SXC, NUMBERS, OTG, CHM, AI, MBOX, TGA, APNG, JLS, TGZ, TARGZ, TXZ, TARXZ, XZ, SevenZip, PS1, PSM1, PSD1, FBX, CPIO, Zstandard, Tzst, TarZst, Iso, Lha, Cab, DWFX};
        }
 
        /// <summary>
        /// Delegates to EncodingDetector for a file path. It sits here as a convenience entry point
        /// beside the format lookups.
        /// </summary>
        public static Encoding DetectEncoding(String filePath)
        {
            return EncodingDetector.DetectEncodingFromPath(filePath);
        }
 
        /// <summary>
        /// Same delegation for an open stream.
        /// </summary>
        public static Encoding DetectEncoding(Stream stream)
        {
            return EncodingDetector.DetectEncodingFromStream(stream);
        }
 
        /// <summary>
        /// Unknown prints just its format label, or an empty string when that label is null. Every
        /// other value prints the format, a separator string, the extension and a closing string.
        /// </summary>
        public override String ToString()
        {
            // The comparison uses the overloaded != operator, so any instance equal by value to
            // Unknown takes the short branch, not only the static Unknown object.
            if (this != Unknown)
            {
                return FileFormat + StringTable.Lookup(678695481) + Extension + StringTable.Lookup(678439669);
            }
            return FileFormat ?? String.Empty;
        }
 
        /// <summary>
        /// Returns false for null and short-circuits on the same reference. Otherwise it compares
        /// both fields with ordinal, case-sensitive String.Equals, which treats two null fields as
        /// equal.
        /// </summary>
        public bool Equals(FileType other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // This comparison is case-sensitive, unlike FromExtension's case-insensitive matching.
            // Two entries whose extensions differ only in letter case are therefore distinct
            // values here.
            return String.Equals(FileFormat, other.FileFormat) && String.Equals(Extension, other.Extension);
        }
 
        /// <summary>
        /// Defers to the typed Equals after a null check, a reference check and an `as` cast.
        /// Objects of any other type compare unequal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            var type = obj as FileType;
            return type != null && Equals(type);
        }
 
        /// <summary>
        /// Combines the field hashes as (h1 * 397) ^ h2, counting a null field as 0, and wraps on
        /// overflow in the default unchecked context. For example, h1 = 1 and h2 = 2 give 397 ^ 2 =
        /// 399. The result is consistent with Equals because it uses the same two fields.
        /// </summary>
        public override int GetHashCode()
        {
            return ((FileFormat != null ? FileFormat.GetHashCode() : 0) * 397) ^ (Extension != null ? Extension.GetHashCode() : 0);
        }
 
        /// <summary>
        /// Object.Equals returns true when both sides are null and false when exactly one is.
        /// Otherwise it calls left.Equals(right), so == never throws on null operands.
        /// </summary>
        public static bool operator ==(FileType left, FileType right)
        {
            return Object.Equals(left, right);
        }
 
        /// <summary>
        /// The exact negation of ==, with the same null handling.
        /// </summary>
        public static bool operator !=(FileType left, FileType right)
        {
            return !Object.Equals(left, right);
        }
    }
}
namespace GalnoRas.Viewer.Fonts
{
    /// <summary>
    /// Describes one folder to search for fonts, plus whether its subfolders are included. Both
    /// values are fixed at construction and kept in readonly fields, so equality and hash code stay
    /// stable for the object's lifetime. SearchOption here is the Fonts namespace's own type,
    /// because members of the enclosing namespace are found before types imported by the file's
    /// using directives such as System.IO.
    /// </summary>
    public sealed class FolderFontSource : IFontSource, IEquatable<FolderFontSource>
    {
        private readonly String pfolderPath;
        private readonly SearchOption psearchOption;
 
        /// <summary>
        /// Validates eagerly. A null path throws ArgumentNullException, and a path whose directory
        /// does not exist at this moment throws DirectoryNotFoundException, with the path embedded
        /// in the message. The directory's existence is checked only here, not on later use.
        /// </summary>
        public FolderFontSource(String folderPath, SearchOption searchOption)
        {
            if (folderPath == null)
                throw new ArgumentNullException(StringTable.Lookup(678722893));
            if (!Directory.Exists(folderPath))
                throw new DirectoryNotFoundException(StringTable.Lookup(678722906) + folderPath + StringTable.Lookup(678439653));
            this.pfolderPath = folderPath;
            this.psearchOption = searchOption;
        }
 
        public String FolderPath
        {
            get
            {
                return pfolderPath;
            }
        }
 
        public SearchOption SearchOption
        {
            get
            {
                return psearchOption;
            }
        }
 
        /// <summary>
        /// True only for AllFolders; any other SearchOption value means just the top folder.
        /// </summary>
        internal Boolean IncludesSubfolders()
        {
            return this.SearchOption == GalnoRas.Viewer.Fonts.SearchOption.AllFolders;
        }
 
        /// <summary>
        /// Appends one of two fixed suffix strings depending on whether subfolders are searched, so
        /// two sources with the same path print differently.
        /// </summary>
        public override String ToString()
        {
            if (this.SearchOption == GalnoRas.Viewer.Fonts.SearchOption.AllFolders)
                return FolderPath + StringTable.Lookup(678722693);
            return FolderPath + StringTable.Lookup(678722721);
        }
 
        /// <summary>
        /// Two sources are equal when their paths match ordinally and their search options match.
        /// The path check is case-sensitive and literal, so two spellings of the same folder, such
        /// as ones differing in letter case or a trailing separator, count as different sources.
        /// </summary>
        public bool Equals(FolderFontSource other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return String.Equals(FolderPath, other.FolderPath) && this.SearchOption == other.SearchOption;
        }
 
        /// <summary>
        /// Defers to the typed Equals after null, reference and type checks.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            var source = obj as FolderFontSource;
            return source != null && Equals(source);
        }
 
        /// <summary>
        /// FolderPath cannot be null because the constructor rejects null, so no null guard is
        /// needed. The enum is cast to its integer value and XORed with the path hash times 397.
        /// </summary>
        public override int GetHashCode()
        {
            return (FolderPath.GetHashCode() * 397) ^ (int)this.SearchOption;
        }
 
        /// <summary>
        /// Null-tolerant equality through Object.Equals, matching the pattern FileType uses.
        /// </summary>
        public static bool operator ==(FolderFontSource left, FolderFontSource right)
        {
            return Object.Equals(left, right);
        }
 
        public static bool operator !=(FolderFontSource left, FolderFontSource right)
        {
            return !Object.Equals(left, right);
        }
    }
    /// <summary>
    /// Process-wide entry point for configuring font sources. Both methods take the same private
    /// lock, so a replace and a reset never run at the same time. The shared
    /// FontConfigurator.Instance carries the resulting state.
    /// </summary>
    public static class FontSettings
    {
        /// <summary>
        /// A private lock object, so code outside this class cannot take the same lock and block
        /// these calls.
        /// </summary>
        private static readonly Object syncRoot = new Object();
 
        /// <summary>
        /// Because of params, calling this with no arguments passes an empty array, not null, and
        /// replaces the sources with an empty sequence. Only an explicit null array throws. Null
        /// elements inside the array are not checked here.
        /// </summary>
        public static void SetFontSources(params IFontSource[] fontSources)
        {
            if (fontSources == null)
                throw new ArgumentNullException(StringTable.Lookup(678722807), StringTable.Lookup(678722764));
            lock (syncRoot)
            {
                FontConfigurator.Instance.ReplaceSources(fontSources.AsEnumerable<IFontSource>());
            }
        }
 
        /// <summary>
        /// Runs under the same lock as SetFontSources, so a reset cannot interleave with a
        /// replacement.
        /// </summary>
        public static void ResetFontSources()
        {
            lock (syncRoot)
            {
                FontConfigurator.Instance.ResetAll();
            }
        }
    }
    /// <summary>
    /// A small flag value in which bit 0 means bold and bit 1 means italic, giving Regular = 0,
    /// Bold = 1, Italic = 2 and BoldItalic = 3. Every value the shown members can build stays in 0
    /// to 3, because the operators only combine or clear those two bits. The default struct value
    /// is 0, which is Regular.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public struct FontStyles : IEquatable<FontStyles>
    {
        private readonly Byte pvalue;
 
        /// <summary>
        /// Private so that outside callers cannot set bits beyond the two flags. Only the static
        /// fields and the operators use it.
        /// </summary>
        private FontStyles(Byte value)
        {
            pvalue = value;
        }
 
        /// <summary>
        /// Maps each flag to its bit and ORs them together, so (true, true) gives 1 | 2 = 3, the
        /// same value as BoldItalic.
        /// </summary>
        public FontStyles(Boolean isBold, Boolean isItalic)
        {
            var boldValue = isBold ? 1 : 0;
            var italicValue = isItalic ? 2 : 0;
            this.pvalue = (Byte)(italicValue | boldValue);
        }
 
        public static readonly FontStyles Regular = new FontStyles(0);
        public static readonly FontStyles Bold = new FontStyles(1);
        public static readonly FontStyles Italic = new FontStyles(2);
        public static readonly FontStyles BoldItalic = new FontStyles(3);
 
        /// <summary>
        /// Maps the four valid byte values to fixed names; the same strings are what TryParse
        /// accepts. The throwing branch covers any byte outside 0 to 3.
        /// </summary>
        public String Name
        {
            get
            {
                switch (pvalue)
                {
                    case 0:
                        return StringTable.Lookup(678722595);
                    case 1:
                        return StringTable.Lookup(678722621);
                    case 2:
                        return StringTable.Lookup(678722570);
                    case 3:
                        return StringTable.Lookup(678722565);
                    default:
                        throw new InvalidOperationException(StringTable.Lookup(678722580) +
                                                            pvalue + StringTable.Lookup(678720418));
                }
            }
        }
 
        public Boolean IsBold
        {
            get
            {
                // Tests bit 0 alone, so BoldItalic (3) reports true: 3 & 1 = 1.
                return (pvalue & 1) == 1;
            }
        }
 
        public Boolean IsItalic
        {
            get
            {
                // Tests bit 1 alone: BoldItalic (3) & 2 = 2, which is true, while Bold (1) & 2 =
                // 0, which is false.
                return (pvalue & 2) == 2;
            }
        }
 
        public override String ToString()
        {
            return Name;
        }
 
        public Boolean Equals(FontStyles other)
        {
            return pvalue == other.pvalue;
        }
 
        /// <summary>
        /// Returns false when Validation.IsNull reports the argument as null. Otherwise it requires
        /// a boxed FontStyles and compares the stored bytes.
        /// </summary>
        public override Boolean Equals(Object other)
        {
            if (Validation.IsNull(other))
            {
                return false;
            }
            return other is FontStyles && Equals((FontStyles)other);
        }
 
        public override Int32 GetHashCode()
        {
            return pvalue.GetHashCode();
        }
 
        public static Boolean operator ==(FontStyles first, FontStyles second)
        {
            return first.Equals(second);
        }
 
        public static Boolean operator !=(FontStyles first, FontStyles second)
        {
            return !first.Equals(second);
        }
 
        /// <summary>
        /// Union of flags. For example, Bold + Italic = 1 | 2 = 3 = BoldItalic, and adding a style
        /// already present changes nothing.
        /// </summary>
        public static FontStyles operator +(FontStyles first, FontStyles second)
        {
            return new FontStyles((Byte)(first.pvalue | second.pvalue));
        }
 
        /// <summary>
        /// Removes the subtrahend's bits. For example, BoldItalic - Bold = 3 &amp; ~1 = 2 = Italic,
        /// and Regular - Bold stays 0 rather than going negative.
        /// </summary>
        public static FontStyles operator -(FontStyles minuend, FontStyles subtrahend)
        {
            return new FontStyles((Byte)(minuend.pvalue & ~subtrahend.pvalue));
        }
 
        /// <summary>
        /// Exposes the raw flag byte (0 to 3), so that bit 0 and bit 1 can be tested directly.
        /// </summary>
        public static explicit operator Byte(FontStyles input)
        {
            return input.pvalue;
        }
 
        /// <summary>
        /// Accepts exactly the four names that Name returns, compared ordinally and ignoring case,
        /// so TryParse(s.Name, out x) gives back s for every valid value. A null or unmatched
        /// string sets parsed to Regular and returns false, so callers must check the return value
        /// rather than the out value.
        /// </summary>
        public static Boolean TryParse(String style, out FontStyles parsed)
        {
            if (String.Equals(StringTable.Lookup(678722595), style, StringComparison.OrdinalIgnoreCase))
            {
                parsed = Regular;
                return true;
            }
            if (String.Equals(StringTable.Lookup(678722621), style, StringComparison.OrdinalIgnoreCase))
            {
                parsed = Bold;
                return true;
            }
            if (String.Equals(StringTable.Lookup(678722570), style, StringComparison.OrdinalIgnoreCase))
            {
                parsed = Italic;
                return true;
            }
            if (String.Equals(StringTable.Lookup(678722565), style, StringComparison.OrdinalIgnoreCase))
            {
                parsed = BoldItalic;
                return true;
            }
            parsed = Regular;
            return false;
        }
    }
}
