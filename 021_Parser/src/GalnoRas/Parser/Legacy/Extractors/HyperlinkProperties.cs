namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Represents hyperlink properties.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class HyperlinkProperties : StructuredElementProperties
    {
        #region Fields

        /// <summary>
        /// Gets or sets hyperlink.
        /// </summary>
        private String link;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkProperties"/> class. 
        /// </summary>
        /// <param name="link">The hyperlink.</param>
        public HyperlinkProperties(String link) : base(StructuredElementType.Hyperlink)
        {
            // A null link is stored as an empty string, so Link never returns null.
            this.SetLink(link ?? string.Empty);
        }
        #endregion

        #region Public Properties

            /// <summary>
            /// Gets hyperlink.
            /// </summary>
            public String Link => link;

            /// <summary>
            /// Sets hyperlink.
            /// </summary>
            /// <param name="value">The hyperlink.</param>        
            private void SetLink(String value)
            {
                link = value;
            }

            #endregion
        }
    }
