// How tracked changes show when a ZenbeMex document is laid out into pages (PDF and page images).
namespace ZenbeMex.Layout
{
    public class LayoutOptions
    {
        private readonly RevisionOptions _revisionOptions = new RevisionOptions();

        public RevisionOptions RevisionOptions
        {
            get { return _revisionOptions; }
        }
    }

    /// <summary>
    /// With revision marks the changes are laid out marked, as LibreOffice shows them; without marks the
    /// pages show the text with every change accepted, or, with ShowOriginalRevision, rejected.
    /// </summary>
    public class RevisionOptions
    {
        public RevisionOptions()
        {
            ShowRevisionMarks = true;
            ShowRevisionBars = true;
        }

        public bool ShowRevisionMarks { get; set; }

        /// <summary>
        /// LibreOffice draws change bars with the marks; without marks there are no bars to show.
        /// </summary>
        public bool ShowRevisionBars { get; set; }

        public bool ShowOriginalRevision { get; set; }
    }
}
