namespace GalnoRas.Editor.HtmlCss.Resources.Images.Vector
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using SelneNo.FileFormats.Svg;
    using GalnoRas.Editor.HtmlCss.Css.DataTypes;
    using GalnoRas.Editor.HtmlCss.Exceptions;

    /// <summary>
    /// Class represents SVG vector image
    /// </summary>
    [ComVisible(false)]
    public sealed class SvgImage : VectorImageResourceBase
    {
        /// <summary>
        /// Determines whether specified SVG content is valid for this <see cref="SvgImage"/> resource
        /// </summary>
        /// <param name="content">SVG static text content</param>
        /// <returns><c>True</c> if specified image content is valid for this image resource, otherwise false</returns>
        public static bool IsValid(string content)
        {
            // Valid means an svg start tag followed later by a closing tag, compared
            // case-insensitively. Null or blank content gives false rather than throwing.
            StartTag2 tag = GetSvgTag(content);
            if (tag == null)
            {
                return false;
            }

            // The search starts at the end of the start tag, so a closing tag that appears earlier
            // in the text does not count.
            return (content.IndexOf("</svg>", tag.GetSpan().GetEndOffset(), StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Null or blank content returns null, so callers only have to test for a missing tag.
        /// </summary>
        private static StartTag2 GetSvgTag(string content)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(content))
            {
                return null;
            }

            return TagParsing.FindTag(content, 0, "svg");
        }

        /// <summary>
        /// Determines valid dimensions of specified SVG tag
        /// </summary>
        /// <param name="svgTag">XML &lt;svg&gt; tag to analyze</param>
        /// <exception cref="ArgumentNullException"><paramref name="svgTag"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException">Provided <paramref name="svgTag"/> is not of &lt;svg&gt; type, but of different type</exception>
        /// <returns><see cref="Dimensions"/> on success or <see cref="Dimensions.Empty"/> if something wrong</returns>
        private static Dimensions GetDimensionsFromSvgTag(StartTag2 svgTag)
        {
            if (svgTag == null)
            {
                throw new ArgumentNullException("svgTag");
            }

            if (!svgTag.GetName().Equals("svg", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(string.Format("This should be a SVG tag, but not a '{0}'", svgTag.GetName()), "svgTag");
            }

            NamedItemCollection2 attributes = svgTag.GetAttributes();
            if ((attributes == null) || !attributes.HasItems())
            {
                return Dimensions.Empty;
            }

            // viewBox takes precedence. Width and height are used only when viewBox is missing or
            // cannot be parsed.
            var viewBox = attributes.GetValue("viewBox");
            Dimensions dims = ParseViewBox(viewBox);
            if (!dims.IsEmpty)
            {
                return dims;
            }

            string w = attributes.GetValue("width");
            string h = attributes.GetValue("height");
            // Both attributes are needed. One alone gives Dimensions.Empty.
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(w) || TextDirectionAlt.IsNullEmptyOrWhiteSpaces(h))
            {
                return Dimensions.Empty;
            }

            ushort width;
            ushort height;
            // Plain integers from 0 to 65535 parse here, with surrounding whitespace allowed. The
            // invariant culture keeps the locale out. Values like "100px" or "12.5" fall through
            // to CSS length parsing.
            if (!ushort.TryParse(w, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out width))
            {
                // Try to parse as a CSS length
                Length l;
                if (Length.TryParse(w, out l))
                {
                    // Casting FloatValue truncates toward zero, so 12.7 becomes 12.
                    width = l.IsInteger
                        ? (ushort)l.IntegerValue
                        : (ushort)l.FloatValue;
                }
                else
                {
                    // One unreadable dimension discards both.
                    return Dimensions.Empty;
                }
            }

            if (!ushort.TryParse(h, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out height))
            {
                // Try to parse as a CSS length
                Length l;
                if (Length.TryParse(h, out l))
                {
                    height = l.IsInteger
                        ? (ushort)l.IntegerValue
                        : (ushort)l.FloatValue;
                }
                else
                {
                    return Dimensions.Empty;
                }
            }

            return new Dimensions(width, height);
        }

        private static Dimensions ParseViewBox(string viewBoxValue)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(viewBoxValue))
            {
                return Dimensions.Empty;
            }

            // Only single spaces separate values. "0,0,100,50" is one item, so the result is
            // Empty. "0 0  100 50" yields an extra empty item.
            string[] vals = viewBoxValue.Trim().Split(new[] { ' ' });
            // min-x, min-y, width and height need at least four items.
            if (vals.Length < 4)
            {
                return Dimensions.Empty;
            }

            // The last two items are taken rather than items 2 and 3, so an empty item from a
            // doubled space still leaves width and height at the end. "0 0 800 600" gives 800 x
            // 600.
            string w = vals[vals.Length - 2];
            string h = vals[vals.Length - 1];

            ushort width;
            // Negative or fractional sizes such as "10.5" fail here, so the caller falls back to
            // the width and height attributes.
            if (!ushort.TryParse(w, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out width))
            {
                return Dimensions.Empty;
            }

            ushort height;
            if (!ushort.TryParse(h, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out height))
            {
                return Dimensions.Empty;
            }

            return new Dimensions(width, height);
        }

        /// <summary>
        /// Gets the type of the vector image. Typically, represents vector image's file format.
        /// </summary>
        public override ImageType Type => SvgImage.type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SelneNo.FileFormats.Svg.SvgImage svgImage;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ImageType type = ImageType.Svg;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StreamWriter streamWriter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StreamReader streamReader;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string origLoadedXmlContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgImage"/> class from provided
        /// XML-formatted string content
        /// </summary>
        /// <param name="name">Name of the image</param>
        /// <param name="content">SVG image content as XML characters</param>
        /// <exception cref="ArgumentException">Error in input parameters (empty string etc.)</exception>
        public SvgImage(string name, string content)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(name))
            {
                throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Name of the SVG image"), "name");
            }

            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(content))
            {
                throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Textual XML-compliant content of the SVG image"), "content");
            }

            var svgTag = GetSvgTag(content);
            if (svgTag == null)
            {
                throw new InvalidImageFormatException("Image is not SVG");
            }

            // The result may be Dimensions.Empty. The aspect ratio is derived from whatever was
            // found.
            this._linearDimensions = GetDimensionsFromSvgTag(svgTag);
            this._aspectRatio = this._linearDimensions.AspectRatio;
            this._name = Path.GetFileNameWithoutExtension(name);
            // This text is what Save writes and what ByteContent turns back into bytes.
            this.origLoadedXmlContent = content;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgImage"/> class from provided
        /// <see cref="Stream"/> with XML-document content
        /// </summary>
        /// <param name="name">Name of the image</param>
        /// <param name="binaryContent">Stream with binary content of the image</param>
        /// <exception cref="ArgumentException">Error in input parameters (empty string etc.)</exception>
        public SvgImage(string name, Stream binaryContent)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(name))
            {
                throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Name of the SVG image"), "name");
            }

            StreamValidator.Validate(binaryContent, true);
            this._streamOrigPosition = binaryContent.Position;
            // StreamReader detects a byte-order mark and otherwise reads UTF-8. Disposing it
            // closes the caller's stream, so it is kept and only disposed in Dispose.
            this.streamReader = new StreamReader(binaryContent);
            this.origLoadedXmlContent = this.streamReader.ReadToEnd();
            // The caller's stream is rewound but not kept as byte content. ByteContent later
            // rebuilds bytes from the text.
            binaryContent.Position = this._streamOrigPosition;

            var svgTag = GetSvgTag(this.origLoadedXmlContent);
            if (svgTag == null)
            {
                throw new InvalidImageFormatException("Image is not SVG");
            }

            this._linearDimensions = GetDimensionsFromSvgTag(svgTag);
            this._aspectRatio = this._linearDimensions.AspectRatio;
            this._name = Path.GetFileNameWithoutExtension(name);
        }

        /// <summary>
        /// Gets a <see cref="Stream"/> which points to internal byte content of the image.
        /// </summary>
        /// <remarks>Position to the start of actual data in stream is already set by the implementation.
        /// Client is able to start reading from the stream using <see cref="Stream.Read"/> method immediately.</remarks>
        public override Stream ByteContent
        {
            get
            {
                if (this._isDisposed)
                {
                    throw new ObjectDisposedException("SvgImage");
                }

                if (this._binaryContent == null)
                {
                    // Built lazily from the text. StreamWriter writes UTF-8 without a byte-order
                    // mark, so these bytes may differ from the stream first given.
                    this._binaryContent = new MemoryStream();
                    // The writer is kept because disposing it would also close this MemoryStream.
                    this.streamWriter = new StreamWriter(this._binaryContent);
                    this.streamWriter.Write(this.origLoadedXmlContent);
                    this.streamWriter.Flush();
                    this._streamOrigPosition = 0L;
                    this._binaryContent.Position = this._streamOrigPosition;
                }
                else
                {
                    // Rewound on every get so each reader starts at the first byte.
                    this._binaryContent.Position = this._streamOrigPosition;
                }

                return this._binaryContent;
            }
        }

        /// <summary>
        /// Gets a <see cref="String"/> with text content of the image where it is possible.
        /// The most of image formats are binary so the property does not make any sense (e.g. TIFF, PNG, JPEG etc.)
        /// but vector image formats are based on XML or similar plain-text formats.
        /// </summary>
        public override string TextContent
        {
            get
            {
                if (this._isDisposed)
                {
                    throw new ObjectDisposedException("SvgImage");
                }

                if (this._textContent == null)
                {
                    // Base64 of the UTF-8 bytes, not the XML itself. XmlContent returns the XML.
                    this._textContent = DataUriHelper.EncodeToBase64(this.ByteContent, true);
                }

                return this._textContent;
            }
        }

        /// <summary>
        /// Gets textual content of the vector image before any changes was applied (if applicable). Used to test purposes only.
        /// </summary>
        public string XmlContent
        {
            get
            {
                if (this._isDisposed)
                {
                    throw new ObjectDisposedException("SvgImage");
                }

                return this.origLoadedXmlContent;
            }
        }

        /// <summary>
        /// Saves this image into external file in its native format.
        /// </summary>
        /// <param name="fullPathToFile">Valid full path to file in the file system</param>
        /// <exception cref="ArgumentException">File-path is incorrect</exception>
        public override void Save(string fullPathToFile)
        {
            // The path is checked before the disposed state, so an invalid path gives
            // ArgumentException even on a disposed instance.
            if (!PathValidator2.IsValidFilePath(fullPathToFile))
            {
                throw new ArgumentException("File path is invalid", "fullPathToFile");
            }

            if (this._isDisposed)
            {
                throw new ObjectDisposedException("SvgImage");
            }

            // Writes the originally loaded text as UTF-8 without a byte-order mark, replacing any
            // existing file.
            File.WriteAllText(fullPathToFile, this.origLoadedXmlContent);
        }

        /// <summary>
        /// Frees all the streams and buffers that this object holds as internal data
        /// </summary>
        public override void Dispose()
        {
            // Repeated calls return here, so the Disposed event fires only once.
            if (this._isDisposed)
            {
                return;
            }

            // Disposing the writer also closes the MemoryStream it wraps. The later Dispose on
            // that stream has no further effect.
            if (this.streamWriter != null)
            {
                this.streamWriter.Dispose();
                this.streamWriter = null;
            }

            // Disposing the reader closes the stream passed to the stream constructor.
            if (this.streamReader != null)
            {
                this.streamReader.Dispose();
                this.streamReader = null;
            }

            if (this._binaryContent != null)
            {
                this._binaryContent.Dispose();
                this._binaryContent = null;
            }

            this._textContent = null;
            // The flag is set before the event, so handlers already see the instance as disposed.
            this._isDisposed = true;
            this.FireDisposedEvent();
        }
    }
}
