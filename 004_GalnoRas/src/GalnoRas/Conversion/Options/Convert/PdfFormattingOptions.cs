using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Defines formatting options for PDF conversion.
    /// </summary>
    [Serializable]
	[ComVisible(false)]
	public sealed class PdfFormattingOptions : ValueObject
	{
        // The Default Pagemode.
        private PdfPageMode pageMode = PdfPageMode.UseNone;

        /// <summary>
        /// Starts on the named Default layout rather than null, like both page-mode fields, so a
        /// new instance always holds a value here. Default leaves the layout choice to the viewer.
        /// </summary>
        private PdfPageLayout pageLayout = PdfPageLayout.Default;

        // The bool to show Title of document as title bar caption.
        private bool displayDocTitle;

        // The bool to hide Menu bar.
        private bool hideMenuBar;

        // The bool to hide Toolbar.
		private bool hideToolBar;

        // The bool to hide UI.
        private bool hideWindowUI;

        // The bool to resize document window to fit.
        private bool fitWindow;

        // The bool to center the window.
        private bool centerWindow;

        // The PdfPageMode of Non Full Screen.
        private PdfPageMode nonFullScreenPageMode = PdfPageMode.UseNone;

        // The PdfDirection.
        private PdfDirection direction = PdfDirection.L2R;

        /// <summary>
        /// Convert Options for Pdf File
        /// </summary>
        public PdfFormattingOptions()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether position document window is centered on the screen.
        /// Default is false.
        /// </summary>
        public bool CenterWindow
        {
            get { return centerWindow; }
            set { centerWindow = value; }
        }

        /// <summary>
        /// Gets or sets the predominant reading order for text(i.e display the document RightToLeft or display the documnet LefttoRight)
        /// </summary>
        public PdfDirection Direction
        {
            // Starts as L2R, so left-to-right reading order applies unless this is set.
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether title bar displays document's title obtained from the metadata title.
        /// </summary>
        public bool DisplayDocTitle
        {
            get { return displayDocTitle; }
            set { displayDocTitle = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Resize document window to fit the size of the first page displayed. 
        /// Default is false.
        /// </summary>
        public bool FitWindow
        {
            get { return fitWindow; }
            set { fitWindow = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Hides PDF viewer application's menu when the document is active
        /// Default is false.
        /// </summary>
        public bool HideMenuBar
        {
            get { return hideMenuBar; }
            set { hideMenuBar = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether hides PDF viewer application's tool bar when the document is active
        /// Default is false.
        /// </summary>
        public bool HideToolBar
        {
            get { return hideToolBar; }
            set { hideToolBar = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether hides user interface elements in the document's window (such as scroll bars and navigation controls), leaving only the document's contents displayed.
        /// Default is false.
        /// </summary>
        public bool HideWindowUI
        {
            get { return hideWindowUI; }
            set { hideWindowUI = value; }
        }

        /// <summary>
        /// Gets or sets the page mode for exit Full Screen Mode.
        /// </summary>
        public PdfPageMode NonFullScreenPageMode
        {
            // Has an effect only when PageMode is FullScreen: it is the mode the viewer falls back
            // to on leaving full screen. It starts on UseNone.
            get { return nonFullScreenPageMode; }
            set { nonFullScreenPageMode = value; }
        }

        /// <summary>
        /// Gets or sets the page layout of PDF document containing information on how pages are displayed by the viewer upon opening.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get { return pageLayout; }
            set { pageLayout = value; }
        }

        /// <summary>
        /// Gets or sets the page mode of PDF document containing information on what type of components must be displayed by the viewer on doucument upon opening.
        /// </summary>
        public PdfPageMode PageMode
        {
            get { return pageMode; }
            set { pageMode = value; }
        }

        /// <summary>
        /// Provides inherited enumerator for equality components
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // All ten settings are listed, so two instances are equal only when every one matches.
            // A new setting left out of this list would not affect equality, and two instances
            // differing only in that setting would compare equal.
            yield return CenterWindow;
			yield return Direction;
            yield return DisplayDocTitle;
			yield return FitWindow;
            yield return HideMenuBar;
            yield return HideToolBar;
            yield return HideWindowUI;
			yield return NonFullScreenPageMode;
            yield return PageLayout;
            yield return PageMode;
        }
	}
}
