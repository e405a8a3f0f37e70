namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents output page rendering result.
    /// </summary>
    /// <remarks>
    /// In case of outputing to PDF documents the rendering is performed using <see cref="T:SelneNo.RasterImage" />. If rendering of the page cannot be completed properly,
    /// the message can be truncated or the partial information can be skipped. The <see cref="RenderResult" /> object is used to provide information about such situations to the end user.
    /// </remarks>
    public class RenderResult
    {

        /// <summary>
        /// Starts at the enum's default value until a renderer sets it.
        /// </summary>
        private RenderErrorCode renderErrorCode;
        /// <summary>
        /// Null until a renderer sets it, so read it only together with RenderCode.
        /// </summary>
        private string message;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderResult"/> class.
        /// </summary>
        public RenderResult()
        { 
        }

        /// <summary>
        /// Gets or sets the warning message.
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        /// <summary>
        /// Gets or sets the rendering error code.
        /// </summary>
        public RenderErrorCode RenderCode
        {
            get
            {
                return this.renderErrorCode;
            }
            set
            {
                this.renderErrorCode = value;
            }
        }
    }
}
