namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Settings shared by every kind of view: the view-type flags and the per-format options.
    /// </summary>
    public abstract class BaseViewOptions
    {
        private bool isPdfView;
        private bool isHtmlView;
        private bool isJpgView;
        private bool isPngView;
        private bool renderToSinglePage;
        private bool renderComments;
        private bool removeComments;
        private bool renderNotes;
        private bool renderHiddenPages;
        private string defaultFontName;
        private OutlookOptions outlookOptions;
        private TextOptions textOptions;
        private VisioRenderingOptions visioRenderingOptions;

        protected BaseViewOptions()
        {
        }

        public bool RenderComments
        {
            get { return this.renderComments; }
            set { this.renderComments = value; }
        }

        public bool RemoveComments
        {
            get { return this.removeComments; }
            set { this.removeComments = value; }
        }

        public bool RenderNotes
        {
            get { return this.renderNotes; }
            set { this.renderNotes = value; }
        }

        public bool RenderHiddenPages
        {
            get { return this.renderHiddenPages; }
            set { this.renderHiddenPages = value; }
        }

        public string DefaultFontName
        {
            get { return this.defaultFontName; }
            set { this.defaultFontName = value; }
        }

        public OutlookOptions OutlookOptions
        {
            get { return this.outlookOptions; }
            set { this.outlookOptions = value; }
        }

        public TextOptions TextOptions
        {
            get { return this.textOptions; }
            set { this.textOptions = value; }
        }

        public VisioRenderingOptions VisioRenderingOptions
        {
            get { return this.visioRenderingOptions; }
            set { this.visioRenderingOptions = value; }
        }

        internal bool IsPdfView() { return this.isPdfView; }

        internal void IsPdfView(bool value) { this.isPdfView = value; }

        internal bool IsHtmlView() { return this.isHtmlView; }

        internal void IsHtmlView(bool value) { this.isHtmlView = value; }

        internal bool IsJpgView() { return this.isJpgView; }

        internal void IsJpgView(bool value) { this.isJpgView = value; }

        internal bool IsPngView() { return this.isPngView; }

        internal void IsPngView(bool value) { this.isPngView = value; }

        internal void setIsHtml(bool value) { IsHtmlView(value); }

        internal void setIsForJpg(bool value) { IsJpgView(value); }

        internal void setIsForPng(bool value) { IsPngView(value); }

        internal bool GetRenderToSinglePage() { return this.renderToSinglePage; }

        internal void SetRenderToSinglePage(bool value) { this.renderToSinglePage = value; }

        internal void setRenderSinglePage(bool value) { SetRenderToSinglePage(value); }
    }
}
