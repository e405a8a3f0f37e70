using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Comparison.Result
{
    /// <summary>
    /// The file type class
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class FileType : IEquatable<FileType>
    {
        /// <summary>
        /// Both fields are readonly and set only by the constructor, so an instance never changes
        /// after creation. GetHashCode relies on this to keep a FileType usable as a dictionary or
        /// set key.
        /// </summary>
        private readonly string fileFormat;
        private readonly string extension;

        /// <summary>
        /// The constructor is private, so the only instances are the static fields below, plus
        /// copies created when a serialized instance is read back. Descriptions repeat across types
        /// (every Markdown extension shares one), so the extension is what tells types apart.
        /// </summary>
        private FileType(string formatDescription, string ext)
        {
            fileFormat = formatDescription;
            extension = ext;
        }

        /// <summary>The unknown</summary>
        public static readonly FileType UNKNOWN = new FileType("Unknown", string.Empty);
        /// <summary>The as</summary>
        public static readonly FileType AS = new FileType("ActionScript Programming Language format", ".as");
        /// <summary>The as3</summary>
        public static readonly FileType AS3 = new FileType("ActionScript Programming Language format", ".as3");
        /// <summary>The asm</summary>
        public static readonly FileType ASM = new FileType("Assembler Programming Language format", ".asm");
        /// <summary>The BAT</summary>
        public static readonly FileType BAT = new FileType("Script file in DOS, OS/2 and Microsoft Windows", ".bat");
        /// <summary>The cmd</summary>
        public static readonly FileType CMD = new FileType("Script file in DOS, OS/2 and Microsoft Windows", ".cmd");
        /// <summary>The c</summary>
        public static readonly FileType C = new FileType("C-Based Programming Language format", ".c");
        /// <summary>The h format</summary>
        public static readonly FileType H = new FileType("C-Based header files contain definitions of Functions and Variables", ".h");
        /// <summary>The PDF</summary>
        public static readonly FileType PDF = new FileType("Adobe Portable Document format", ".pdf");
        /// <summary>The DOC format</summary>
        public static readonly FileType DOC = new FileType("Microsoft Word 97-2003 Document", ".doc");
        /// <summary>The DOCM format</summary>
        public static readonly FileType DOCM = new FileType("Microsoft Word Macro-Enabled Document", ".docm");
        /// <summary>The DOCX format</summary>
        public static readonly FileType DOCX = new FileType("Microsoft Word Document", ".docx");
        /// <summary>The DOT format</summary>
        public static readonly FileType DOT = new FileType("Microsoft Word 97-2003 Template", ".dot");
        /// <summary>The DOTM format</summary>
        public static readonly FileType DOTM = new FileType("Microsoft Word Macro-Enabled Template", ".dotm");
        /// <summary>The dotx format</summary>
        public static readonly FileType DOTX = new FileType("Microsoft Word Template", ".dotx");
        /// <summary>The XLS</summary>
        public static readonly FileType XLS = new FileType("Microsoft Excel 97-2003 Worksheet", ".xls");
        /// <summary>The xlt format</summary>
        public static readonly FileType XLT = new FileType("Microsoft Excel template", ".xlt");
        /// <summary>The XLSX format</summary>
        public static readonly FileType XLSX = new FileType("Microsoft Excel Worksheet", ".xlsx");
        /// <summary>The XLTM format</summary>
        public static readonly FileType XLTM = new FileType("Microsoft Excel macro-enabled template", ".xltm");
        /// <summary>The XLSB format</summary>
        public static readonly FileType XLSB = new FileType("Microsoft Excel Binary Worksheet", ".xlsb");
        /// <summary>The XLSM format</summary>
        public static readonly FileType XLSM = new FileType("Microsoft Excel Macro-Enabled Worksheet", ".xlsm");
        /// <summary>The POT</summary>
        public static readonly FileType POT = new FileType("Microsoft PowerPoint template", ".pot");
        /// <summary>The POTX format</summary>
        public static readonly FileType POTX = new FileType("Microsoft PowerPoint Template", ".potx");
        /// <summary>The PPS</summary>
        public static readonly FileType PPS = new FileType("Microsoft PowerPoint 97-2003 Slide Show", ".pps");
        /// <summary>The PPSX format</summary>
        public static readonly FileType PPSX = new FileType("Microsoft PowerPoint Slide Show", ".ppsx");
        /// <summary>The PPTX format</summary>
        public static readonly FileType PPTX = new FileType("Microsoft PowerPoint Presentation", ".pptx");
        /// <summary>The PPT format</summary>
        public static readonly FileType PPT = new FileType("Microsoft PowerPoint 97-2003 Presentation", ".ppt");
        /// <summary>The VSDX format</summary>
        public static readonly FileType VSDX = new FileType("Microsoft Visio Drawing", ".vsdx");
        /// <summary>The VSD format</summary>
        public static readonly FileType VSD = new FileType("Microsoft Visio 2003-2010 Drawing", ".vsd");
        /// <summary>The VSS format</summary>
        public static readonly FileType VSS = new FileType("Microsoft Visio 2003-2010 Stencil", ".vss");
        /// <summary>The VST format</summary>
        public static readonly FileType VST = new FileType("Microsoft Visio 2003-2010 Template", ".vst");
        /// <summary>The VDX format</summary>
        public static readonly FileType VDX = new FileType("Microsoft Visio 2003-2010 XML Drawing", ".vdx");
        /// <summary>The ONE format</summary>
        public static readonly FileType ONE = new FileType("Microsoft OneNote Document", ".one");
        /// <summary>The ODT format</summary>
        public static readonly FileType ODT = new FileType("OpenDocument Text", ".odt");
        /// <summary>The ODP format</summary>
        public static readonly FileType ODP = new FileType("OpenDocument Presentation", ".odp");
        /// <summary>The OTP format</summary>
        public static readonly FileType OTP = new FileType("OpenDocument Presentation Template", ".otp");
        /// <summary>The ODS format</summary>
        public static readonly FileType ODS = new FileType("OpenDocument Spreadsheet", ".ods");
        /// <summary>The OTT format</summary>
        public static readonly FileType OTT = new FileType("OpenDocument Text Template", ".ott");
        /// <summary>The RTF</summary>
        public static readonly FileType RTF = new FileType("Rich Text Document", ".rtf");
        /// <summary>The TXT</summary>
        public static readonly FileType TXT = new FileType("Plain Text Document", ".txt");
        /// <summary>The CSV</summary>
        public static readonly FileType CSV = new FileType("Comma Separated Values File", ".csv");
        /// <summary>The HTML format</summary>
        public static readonly FileType HTML = new FileType("HyperText Markup Language ", ".html");
        /// <summary>The MHTML</summary>
        public static readonly FileType MHTML = new FileType("Mime HTML", ".mhtml");
        /// <summary>The MOBI</summary>
        public static readonly FileType MOBI = new FileType("Mobipocket e-book format", ".mobi");
        /// <summary>The DICOM</summary>
        public static readonly FileType DCM = new FileType("Digital Imaging and Communications in Medicine", ".dcm");
        /// <summary>The DJVU</summary>
        public static readonly FileType DJVU = new FileType("Deja Vu format", ".djvu");
        /// <summary>The DWG</summary>
        public static readonly FileType DWG = new FileType("Autodesk Design Data Formats", ".dwg");
        /// <summary>The DXF</summary>
        public static readonly FileType DXF = new FileType("AutoCAD Drawing Interchange", ".dxf");
        /// <summary>The BMP</summary>
        public static readonly FileType BMP = new FileType("Bitmap Picture", ".bmp");
        /// <summary>The GIF</summary>
        public static readonly FileType GIF = new FileType("Graphics Interchange Format", ".gif");
        /// <summary>The JPEG</summary>
        public static readonly FileType JPEG = new FileType("Joint Photographic Experts Group", ".jpeg");
        /// <summary>The PNG</summary>
        public static readonly FileType PNG = new FileType("Portable Network Graphics", ".png");
        /// <summary>The SVG</summary>
        public static readonly FileType SVG = new FileType("Scalar Vector Graphics", ".svg");
        /// <summary>The EML</summary>
        public static readonly FileType EML = new FileType("E-mail Message", ".eml");
        /// <summary>The EMLX</summary>
        public static readonly FileType EMLX = new FileType("Apple Mail E-mail File", ".emlx");
        /// <summary>The MSG</summary>
        public static readonly FileType MSG = new FileType("Microsoft Outlook E-mail Message", ".msg");

        /// <summary>The cad</summary>
        public static readonly FileType CAD = new FileType("CAD file format", ".cad");

        /// <summary>The CPP</summary>
        public static readonly FileType CPP = new FileType("C-Based Programming Language format", ".cpp");
        /// <summary>The CC format</summary>
        public static readonly FileType CC = new FileType("C-Based Programming Language format", ".cc");
        /// <summary>The CXX format</summary>
        public static readonly FileType CXX = new FileType("C-Based Programming Language format", ".cxx");
        /// <summary>The HXX format</summary>
        public static readonly FileType HXX = new FileType("Header Files that are written in the C++ programming language", ".hxx");
        /// <summary>The HH</summary>
        public static readonly FileType HH = new FileType("Header information referenced by a C++ source code file", ".hh");
        /// <summary>The HPP format</summary>
        public static readonly FileType HPP = new FileType("Header Files that are written in the C++ programming language", ".hpp");
        /// <summary>The cmake format</summary>
        public static readonly FileType CMAKE = new FileType("Tool for managing the build process of software", ".cmake");
        /// <summary>The CS</summary>
        public static readonly FileType CS = new FileType("CSharp Programming Language format", ".cs");
        /// <summary>The CSX format</summary>
        public static readonly FileType CSX = new FileType("CSharp script file format", ".csx");
        /// <summary>The cake format</summary>
        public static readonly FileType CAKE = new FileType("CSharp cross-platform build automation system format", ".cake");
        /// <summary>The diff format</summary>
        public static readonly FileType DIFF = new FileType("Data comparison tool format", ".diff");
        /// <summary>The patch format</summary>
        public static readonly FileType PATCH = new FileType("List of differences format", ".patch");
        /// <summary>The rej format</summary>
        public static readonly FileType REJ = new FileType("Rejected files format", ".rej");
        /// <summary>The groovy format</summary>
        public static readonly FileType GROOVY = new FileType("Source code fIle written in Groovy format", ".groovy");
        /// <summary>The GVY format</summary>
        public static readonly FileType GVY = new FileType("Source code fIle written in Groovy format", ".gvy");
        /// <summary>The gradle format</summary>
        public static readonly FileType GRADLE = new FileType("Build-automation system format", ".gradle");
        /// <summary>The haml format</summary>
        public static readonly FileType HAML = new FileType("Markup language for simplified HTML generation", ".haml");
        /// <summary>The JS</summary>
        public static readonly FileType JS = new FileType("JavaScript Programming Language format", ".js");
        /// <summary>The ES6 format</summary>
        public static readonly FileType ES6 = new FileType("JavaScript standardised scripting language format", ".es6");
        /// <summary>The mjs format</summary>
        public static readonly FileType MJS = new FileType("Extension for EcmaScript module files", ".mjs");
        /// <summary>The pac format</summary>
        public static readonly FileType PAC = new FileType("Proxy Auto-Configuration file for JavaScript function format", ".pac");
        /// <summary>The json format</summary>
        public static readonly FileType JSON = new FileType("Lightweight format for storing and transporting data", ".json");
        /// <summary>The bowerrc format</summary>
        public static readonly FileType BOWERRC = new FileType("Configuration file for package control on the server-side", ".bowerrc");
        /// <summary>The jshintrc format</summary>
        public static readonly FileType JSHINTRC = new FileType("JavaScript code quality tool", ".jshintrc");
        /// <summary>The jscsrc format</summary>
        public static readonly FileType JSCSRC = new FileType("JavaScript configuration file format", ".jscsrc");
        /// <summary>The webmanifest format</summary>
        public static readonly FileType WEBMANIFEST = new FileType("Manifest file includes information about the app", ".webmanifest");
        /// <summary>The jsmap format</summary>
        public static readonly FileType JSMAP = new FileType("JSON file that contains information on how to translate code back to source code", ".js.map");
        /// <summary>The HAR</summary>
        public static readonly FileType HAR = new FileType("The HTTP Archive format", ".har");
        /// <summary>The Java</summary>
        public static readonly FileType JAVA = new FileType("Java Programming Language format", ".java");
        /// <summary>The less format</summary>
        public static readonly FileType LESS = new FileType("Dynamic preprocessor style sheet language format", ".less");
        /// <summary>The log format</summary>
        public static readonly FileType LOG = new FileType("Logging keeps a registry of events, processes, messages and communication", ".log");
        /// <summary>The make format</summary>
        public static readonly FileType MAKE = new FileType("Makefile is a file containing a set of directives used by a make build automation tool to generate a target/goal", ".make");
        /// <summary>The mk format</summary>
        public static readonly FileType MK = new FileType("Makefile is a file containing a set of directives used by a make build automation tool to generate a target/goalt", ".mk");
        /// <summary>The md format</summary>
        public static readonly FileType MD = new FileType("Markdown Language format", ".md");
        /// <summary>The mkd format</summary>
        public static readonly FileType MKD = new FileType("Markdown Language format", ".mkd");
        /// <summary>The mdwn format</summary>
        public static readonly FileType MDWN = new FileType("Markdown Language format", ".mdwn");
        /// <summary>The mdown format</summary>
        public static readonly FileType MDOWN = new FileType("Markdown Language format", ".mdown");
        /// <summary>The markdown format</summary>
        public static readonly FileType MARKDOWN = new FileType("Markdown Language format", ".markdown");
        /// <summary>The markdn format</summary>
        public static readonly FileType MARKDN = new FileType("Markdown Language format", ".markdn");
        /// <summary>The mdtxt format</summary>
        public static readonly FileType MDTXT = new FileType("Markdown Language format", ".mdtxt");
        /// <summary>The mdtext format</summary>
        public static readonly FileType MDTEXT = new FileType("Markdown Language format", ".mdtext");
        /// <summary>The ml format</summary>
        public static readonly FileType ML = new FileType("Caml Programming Language format", ".ml");
        /// <summary>The mli format</summary>
        public static readonly FileType MLI = new FileType("Caml Programming Language format", ".mli");
        /// <summary>The m format</summary>
        public static readonly FileType OBJC = new FileType("Objective-C Programming Language format", ".m");
        /// <summary>The mm format</summary>
        public static readonly FileType OBJCP = new FileType("Objective-C++ Programming Language format", ".mm");
        /// <summary>The php format</summary>
        public static readonly FileType PHP = new FileType("PHP Programming Language format", ".php");
        /// <summary>The php4 format</summary>
        public static readonly FileType PHP4 = new FileType("PHP Programming Language format", ".php4");
        /// <summary>The php5 format</summary>
        public static readonly FileType PHP5 = new FileType("PHP Programming Language format", ".php5");
        /// <summary>The phtml format</summary>
        public static readonly FileType PHTML = new FileType("Standard file extension for PHP 2 programs format", ".phtml");
        /// <summary>The CTP format</summary>
        public static readonly FileType CTP = new FileType("CakePHP Template format", ".ctp");
        /// <summary>The PL format</summary>
        public static readonly FileType PL = new FileType("Perl Programming Language format", ".pl");
        /// <summary>The PM format</summary>
        public static readonly FileType PM = new FileType("Perl module format", ".pm");
        /// <summary>The POD format</summary>
        public static readonly FileType POD = new FileType("Perl lightweight markup language format", ".pod");
        /// <summary>The T format</summary>
        public static readonly FileType T = new FileType("Perl test file format", ".t");
        /// <summary>The PSGI format</summary>
        public static readonly FileType PSGI = new FileType("Interface between web servers and web applications and frameworks written in the Perl programming", ".psgi");
        /// <summary>The p6 format</summary>
        public static readonly FileType P6 = new FileType("Perl Programming Language format", ".p6");
        /// <summary>The pl6 format</summary>
        public static readonly FileType PL6 = new FileType("Perl Programming Language format", ".pl6");
        /// <summary>The pm6 format</summary>
        public static readonly FileType PM6 = new FileType("Perl module format", ".pm6");
        /// <summary>The nqp format</summary>
        public static readonly FileType NQP = new FileType("Intermediate language used to build the Rakudo Perl 6 compiler", ".nqp");
        /// <summary>The properties format</summary>
        public static readonly FileType PROP = new FileType("Properties file format", ".properties");
        /// <summary>The cfg format</summary>
        public static readonly FileType CFG = new FileType("Configuration file used for storing settings", ".cfg");
        /// <summary>The conf format</summary>
        public static readonly FileType CONF = new FileType("Configuration file used on Unix and Linux based systems", ".conf");
        /// <summary>The directory format</summary>
        public static readonly FileType DIR = new FileType("Directory is a location for storing files on computer", ".directory");
        /// <summary>The py format</summary>
        public static readonly FileType PY = new FileType("Python Programming Language format", ".py");
        /// <summary>The rpy format</summary>
        public static readonly FileType RPY = new FileType("Python-based file engine to create and run games", ".rpy");
        /// <summary>The pyw format</summary>
        public static readonly FileType PYW = new FileType("Files used in Windows to indicate a script needs to be run", ".pyw");
        /// <summary>The cpy format</summary>
        public static readonly FileType CPY = new FileType("Controller Python Script format", ".cpy");
        /// <summary>The GYP format</summary>
        public static readonly FileType GYP = new FileType("Build automation tool format", ".gyp");
        /// <summary>The gypi format</summary>
        public static readonly FileType GYPI = new FileType("Build automation tool format", ".gypi");
        /// <summary>The pyi format</summary>
        public static readonly FileType PYI = new FileType("Python Interface file format", ".pyi");
        /// <summary>The IPY</summary>
        public static readonly FileType IPY = new FileType("IPython Script format", ".ipy");
        /// <summary>The rst format</summary>
        public static readonly FileType RST = new FileType("Lightweight markup language", ".rst");
        /// <summary>The RB</summary>
        public static readonly FileType RB = new FileType("Ruby Programming Language format", ".rb");
        /// <summary>The ERB</summary>
        public static readonly FileType ERB = new FileType("Ruby Programming Language format", ".erb");
        /// <summary>The rjs</summary>
        public static readonly FileType RJS = new FileType("Ruby Programming Language format", ".rjs");
        /// <summary>The gemspec format</summary>
        public static readonly FileType GEMSPEC = new FileType("Developer file that specifies the attributes of a RubyGems", ".gemspec");
        /// <summary>The rake format</summary>
        public static readonly FileType RAKE = new FileType("Ruby build automation tool", ".rake");
        /// <summary>The ru format</summary>
        public static readonly FileType RU = new FileType("Rack configuration file format", ".ru");
        /// <summary>The podspec format</summary>
        public static readonly FileType PODSPEC = new FileType("Ruby build settings format", ".podspec");
        /// <summary>The RBI format</summary>
        public static readonly FileType RBI = new FileType("Ruby Interface file format", ".rbi");
        /// <summary>The sass format</summary>
        public static readonly FileType SASS = new FileType("Style sheet language format", ".sass");
        /// <summary>The SCSS format</summary>
        public static readonly FileType SCSS = new FileType("Style sheet language format", ".scss");
        /// <summary>The scala format</summary>
        public static readonly FileType SCALA = new FileType("Scala Programming Language format", ".scala");
        /// <summary>The sbt format</summary>
        public static readonly FileType SBT = new FileType("SBT build tool for Scala format", ".sbt");
        /// <summary>The sc format</summary>
        public static readonly FileType SC = new FileType("Scala worksheet format", ".sc");
        /// <summary>The SH</summary>
        public static readonly FileType SH = new FileType("Script programmed for bash format", ".sh");
        /// <summary>The bash format</summary>
        public static readonly FileType BASH = new FileType("Type of interpreter that processes shell commands", ".bash");
        /// <summary>The bashrc files</summary>
        public static readonly FileType BASHRC = new FileType("File determines the behavior of interactive shells", ".bashrc");
        /// <summary>The ebuild format</summary>
        public static readonly FileType EBUILD = new FileType("Specialized bash script which automates compilation and installation procedures for software packages", ".ebuild");
        /// <summary>The SQL</summary>
        public static readonly FileType SQL = new FileType("Structured Query Language format", ".sql");
        /// <summary>The dsql format</summary>
        public static readonly FileType DSQL = new FileType("Dynamic Structured Query Language format", ".dsql");
        /// <summary>The vim format</summary>
        public static readonly FileType VIM = new FileType("Vim source code file format", ".vim");
        /// <summary>The YAML</summary>
        public static readonly FileType YAML = new FileType("Human-readable data-serialization language format", ".yaml");
        /// <summary>The yml</summary>
        public static readonly FileType YML = new FileType("Human-readable data-serialization language format", ".yml");

        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <value>
        /// The file format.
        /// </value>
        public string FileFormat => fileFormat;

        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <value>
        /// The extension.
        /// </value>
        public string Extension => extension;

        /// <summary>
        /// Gets the file type from a file name or extension.
        /// </summary>
        /// <param name="fileNameOrExtension">Name of the file name or extension.</param>
        /// <returns></returns>
        public static FileType FromFileNameOrExtension(string fileNameOrExtension)
        {
            // This maps a file name or a bare extension to a type. "Report.DOCX",
            // "C:\\docs\\report.docx" and ".docx" all give DOCX. "docx" without a dot has no
            // extension and gives UNKNOWN, and so does null.
            FileType fileType = default;
            // Path.GetExtension keeps the leading dot, matching how the Extension values are
            // stored. It takes only the part after the last dot, so "archive.tar.gz" gives ".gz".
            // It gives an empty string when there is no dot and null for null input. On .NET
            // Framework it throws ArgumentException for names containing invalid path characters,
            // and that is not caught here.
            var extension = Path.GetExtension(fileNameOrExtension);
            // The last two dotted parts together, so "app.js.map" can match ".js.map".
            var twoPartExtension = Path.GetExtension(Path.GetFileNameWithoutExtension(fileNameOrExtension)) + extension;
            // This is a linear scan in yield order, and the first match wins. Returning from
            // inside the loop stops the iterator early. A type declared as a field but not yielded
            // by GetSupportedFileTypes can never be found by this lookup.
            foreach (FileType supportedType in GetSupportedFileTypes())
            {
                fileType = supportedType;

                // The comparison is invariant and case-insensitive, so ".PDF", ".Pdf" and ".pdf"
                // all match PDF. A null extension compares unequal to every entry instead of
                // throwing, because the instance being called on always has a non-null Extension.
                if (fileType.Extension.Equals(extension, StringComparison.InvariantCultureIgnoreCase)
                    || fileType.Extension.Equals(twoPartExtension, StringComparison.InvariantCultureIgnoreCase))
                {
                    return fileType;
                }
            }

            // This is reached for empty, null or unlisted extensions. UNKNOWN is returned as a
            // sentinel rather than null, so callers can compare against it directly.
            return UNKNOWN;
        }

        /// <summary>
        /// Gets the supported file types.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<FileType> GetSupportedFileTypes()
        {
            // The yield order here is also the lookup priority in FromFileNameOrExtension. Each
            // call builds a new iterator that produces items only as they are requested. UNKNOWN
            // is not yielded, so it never appears among the supported types; lookup still falls
            // back to it when nothing matches.
            yield return PDF;
            yield return DOC;
            yield return DOCM;
            yield return DOCX;
            yield return DOT;
            yield return DOTM;
            yield return DOTX;
            yield return XLS;
            yield return XLT;
            yield return XLSX;
            yield return XLTM;
            yield return XLSB;
            yield return XLSM;
            yield return POT;
            yield return POTX;
            yield return PPS;
            yield return PPSX;
            yield return PPTX;
            yield return PPT;
            yield return VSDX;
            yield return VSD;
            yield return VSS;
            yield return VST;
            yield return VDX;
            yield return ONE;
            yield return ODT;
            yield return ODP;
            yield return OTP;
            yield return ODS;
            yield return OTT;
            yield return RTF;
            yield return TXT;
            yield return CSV;
            yield return HTML;
            yield return MHTML;
            yield return MOBI;
            yield return DCM;
            yield return DJVU;
            yield return DWG;
            yield return DXF;
            yield return BMP;
            yield return GIF;
            yield return JPEG;
            yield return PNG;
            yield return SVG;
            yield return EML;
            yield return EMLX;
            yield return MSG;
            yield return CAD;
            yield return TXT;
            yield return AS;
            yield return AS3;
            yield return ASM;
            yield return BAT;
            yield return CMD;
            yield return C;
            yield return H;
            yield return CPP;
            yield return CC;
            yield return CXX;
            yield return HXX;
            yield return HH;
            yield return HPP;
            yield return CMAKE;
            yield return CS;
            yield return CSX;
            yield return CAKE;
            yield return DIFF;
            yield return PATCH;
            yield return REJ;
            yield return GROOVY;
            yield return GVY;
            yield return GRADLE;
            yield return HAML;
            yield return JS;
            yield return ES6;
            yield return MJS;
            yield return PAC;
            yield return JSON;
            yield return BOWERRC;
            yield return JSHINTRC;
            yield return JSCSRC;
            yield return WEBMANIFEST;
            yield return JSMAP;
            yield return HAR;
            yield return JAVA;
            yield return LESS;
            yield return LOG;
            yield return MAKE;
            yield return MK;
            yield return MD;
            yield return MKD;
            yield return MDWN;
            yield return MDOWN;
            yield return MARKDOWN;
            yield return MARKDN;
            yield return MDTXT;
            yield return MDTEXT;
            yield return ML;
            yield return MLI;
            yield return OBJC;
            yield return OBJCP;
            yield return PHP;
            yield return PHP4;
            yield return PHP5;
            yield return PHTML;
            yield return CTP;
            yield return PL;
            yield return PM;
            yield return POD;
            yield return T;
            yield return PSGI;
            yield return P6;
            yield return PL6;
            yield return PM6;
            yield return NQP;
            yield return PROP;
            yield return CFG;
            yield return CONF;
            yield return DIR;
            yield return PY;
            yield return RPY;
            yield return PYW;
            yield return CPY;
            yield return GYP;
            yield return GYPI;
            yield return PYI;
            yield return IPY;
            yield return RST;
            yield return RB;
            yield return ERB;
            yield return RJS;
            yield return GEMSPEC;
            yield return RAKE;
            yield return RU;
            yield return PODSPEC;
            yield return RBI;
            yield return SASS;
            yield return SCSS;
            yield return SCALA;
            yield return SBT;
            yield return SC;
            yield return SH;
            yield return BASH;
            yield return BASHRC;
            yield return EBUILD;
            yield return SQL;
            yield return DSQL;
            yield return VIM;
            yield return YAML;
            yield return YML;
        }

        /// <summary>
        /// Determines whether the specified <see cref="FileType" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="FileType" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="FileType" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(FileType other)
        {
            // The is-null pattern tests for a null reference directly, without going through the
            // overloaded == operator.
            if (other is null)
            {
                return false;
            }

            // This is the fast path for the usual case where both sides are the same static field.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality goes by value: both the description and the extension must match, compared
            // ordinally and case-sensitively. A copy of DOCX read back through serialization is a
            // new object, yet it still equals DOCX. CPP and CC share a description but differ by
            // extension, so they are unequal.
            return string.Equals(FileFormat, other.FileFormat) && string.Equals(Extension, other.Extension);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Null and objects of any other type give false. Anything that is a FileType is passed
            // to the typed Equals.
            FileType other = default;

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is null))
            {
                // as yields null for objects that are not a FileType, and these then fall through
                // to false.
                other = obj as FileType;
            }

            // This != is the overloaded operator. It goes through object.Equals(object, object),
            // which returns false for a null argument without calling back into this method, so
            // the check does not loop.
            if (other != null)
            {
                return Equals(other);
            }

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap on overflow instead of throwing when the
            // build enables overflow checking. Multiplying the first hash before the XOR keeps
            // swapped field values from hashing alike, which XOR alone would do. Both fields
            // compared by Equals feed in, so equal types always give equal hashes. String hashes
            // are not promised to be stable across runtimes, so this value should not be stored.
            unchecked
            {
                return (FileFormat.GetHashCode() * 397) ^ Extension.GetHashCode();
            }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator ==(FileType left, FileType right)
        {
            // object.Equals(object, object) handles null on either side and otherwise calls the
            // overridden Equals(object). Both null gives true, and one null gives false, so PDF ==
            // null is false. Writing left == right here would call this operator again and
            // recurse.
            var left1 = left;
            var right1 = right;

            return Equals(left1, right1);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator !=(FileType left, FileType right)
        {
            // This is the exact negation of ==, so the two operators can never disagree, including
            // for null operands.
            var left1 = left;
            var right1 = right;

            return !Equals(left1, right1);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // DOCX prints as "Microsoft Word Document (.docx)". UNKNOWN prints only its
            // description, "Unknown", since its empty extension would otherwise show as "Unknown
            // ()".
            FileType fileType = this;

            // This uses the overloaded != and so value equality, which means a deserialized copy
            // of UNKNOWN is also treated as UNKNOWN.
            if (fileType != UNKNOWN)
            {
                return FileFormat + " (" + Extension + ")";
            }

            return FileFormat ?? "";
        }
    }
}
