using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Results
{
    /// <summary>
    /// Format family enumeration.
    /// </summary>
	[ComVisible(false)]
	public class FormatFamily
	{
        /// <summary>
        /// Unknown format family.
        /// </summary>
        public static readonly FormatFamily Unknown = new FormatFamily("unknown");
        /// <summary>
        /// Word processing format family.
        /// </summary>
        public static readonly FormatFamily WordProcessing = new FormatFamily("wordprocessing");
        /// <summary>
        /// Spreadsheet format family.
        /// </summary>
        public static readonly FormatFamily Spreadsheet = new FormatFamily("spreadsheet");
        /// <summary>
        /// Presentation format family.
        /// </summary>
        public static readonly FormatFamily Presentation = new FormatFamily("presentation");
        /// <summary>
        /// Project management format family.
        /// </summary>
        public static readonly FormatFamily ProjectManagement = new FormatFamily("projectmanagement");
        /// <summary>
        /// Note format family.
        /// </summary>
        public static readonly FormatFamily Note = new FormatFamily("note");
        /// <summary>
        /// Diagram format family.
        /// </summary>
        public static readonly FormatFamily Diagram = new FormatFamily("diagram");
        /// <summary>
        /// Electronic mail (email) format family.
        /// </summary>
        public static readonly FormatFamily Email = new FormatFamily("email");
        /// <summary>
        /// Archive format family.
        /// </summary>
        public static readonly FormatFamily Archive = new FormatFamily("archive");
        /// <summary>
        /// Portable Document Format (PDF) format family.
        /// </summary>
        public static readonly FormatFamily Pdf = new FormatFamily("pdf");
        /// <summary>
        /// Electronic book format family.
        /// </summary>
        public static readonly FormatFamily Ebook = new FormatFamily("ebook");
        /// <summary>
        /// Database format family.
        /// </summary>
        public static readonly FormatFamily Database = new FormatFamily("database");
        /// <summary>
        /// Markup language format family.
        /// </summary>
        public static readonly FormatFamily Markup = new FormatFamily("markup");
        /// <summary>
        /// Digital audio format family.
        /// </summary>
        public static readonly FormatFamily Audio = new FormatFamily("audio");
        /// <summary>
        /// Digital video format family.
        /// </summary>
        public static readonly FormatFamily Video = new FormatFamily("video");
        /// <summary>
        /// Image format family.
        /// </summary>
        public static readonly FormatFamily Image = new FormatFamily("image");
        /// <summary>
        /// Scientific format family.
        /// </summary>
        public static readonly FormatFamily ScientificFormat = new FormatFamily("scientificformat");
        /// <summary>
        /// Programming language source code format family.
        /// </summary>
        public static readonly FormatFamily SourceCode = new FormatFamily("sourcecode");
        /// <summary>
        /// Executable file format family.
        /// </summary>
        public static readonly FormatFamily Executable = new FormatFamily("executable");
        /// <summary>
        /// Computer-aided design (CAD) format family.
        /// </summary>
        public static readonly FormatFamily Cad = new FormatFamily("cad");
        /// <summary>
        /// Font format family.
        /// </summary>
        public static readonly FormatFamily Font = new FormatFamily("font");
        /// <summary>
        /// Calendar format family.
        /// </summary>
        public static readonly FormatFamily Calendar = new FormatFamily("calendar");
        /// <summary>
        /// Torrent format family.
        /// </summary>
        public static readonly FormatFamily Torrent = new FormatFamily("torrent");
        /// <summary>
        /// Medicine format family.
        /// </summary>
        public static readonly FormatFamily Medicine = new FormatFamily("medicine");

        /// <summary>
        /// Only name state. The constructor is private and the class is not partial, so the static
        /// fields below are the only instances. Without an Equals override, two families are equal
        /// only when they are the same instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _name;

        /// <summary>
        /// Must stay below every static field it lists. Static initializers run in textual order,
        /// so placed above them this array would hold nulls. The explicit size 24 must match the
        /// entry count or the code will not compile.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly FormatFamily[] _array = new FormatFamily[24] {
            Unknown, WordProcessing, Spreadsheet, Presentation, ProjectManagement, Note, Diagram, Email,
            Archive, Pdf, Ebook, Database, Markup, Audio, Video, Image, ScientificFormat, SourceCode,
            Executable, Cad, Font, Calendar, Torrent, Medicine
        };

        /// <summary>
        /// Private so that no families beyond the predefined set can be created.
        /// </summary>
        private FormatFamily(string name)
		{
            _name = name;
		}

        /// <summary>
        /// Name of the format family.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Name of the format family.
        /// </summary>
        /// <returns>String.</returns>
		public override string ToString()
		{
			// Returns the same lowercase key as Name, for example "wordprocessing", so formatting
			// a family and reading Name give equal strings.
			return _name;
		}
	}
}
