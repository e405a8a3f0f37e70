/*
 * Holds the shared state for adding a signature: which pages to sign, where the shape goes, what
 * it looks like, and which extensions attach to it. Callers pick pages through GetPageNumbers or
 * GetPageQueue. They hand over settings through ApplySettings. Signatures are added one by one
 * with AddSignature and later turned into numbered meta info. Several objects are made only when
 * first asked for: the shape placement, the layout, the signature list, the spreadsheet position
 * and the signed stream. Dispose drops the cached placement and closes the cached signed stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Signature.Options.Appearances;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents base sign options.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class SignOptions
    {
        #region Private Fields

        /// <summary>
        /// Starts at 1, matching the constructor, so a fresh instance targets the first page unless
        /// AllPages or PagesSetup change the selection.
        /// </summary>
        private int pageNumber = 1;

        private bool allPages = false;

        private SignatureAppearance appearance = null;

        private List<SignatureExtension> extensions = null;

        private PagesSetup pagesSetup = null;

        private SignatureType signatureType;

        private int zOrder = 0;

        private bool enabled;

        private bool preview = false;
        private PreviewSignatureOptions.PreviewFormats previewFormat;

        private ShapePlacement shapePlacement = null;

        private SignatureSettings signatureSettings = null;

        /// <summary>
        /// Left null until GetLayout first asks for it; internal so that code in the same assembly
        /// can also read it or replace it.
        /// </summary>
        internal LineStyle2 layout;

        private bool initialized;

        /// <summary>
        /// The cache behind GetSignedStream; this instance disposes it in Dispose.
        /// </summary>
        private Stream signedStream;

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Gives each subclass its own signature object; AddSignature calls it first and uses its
        /// result unless it returns null.
        /// </summary>
        internal abstract BaseSignature CreateSignature();

        #endregion

        #region Internal Methods
        /// <summary>
        /// Starts every option set on page 1 with no appearance, an empty PagesSetup and an empty
        /// extension list. The empty list matters: GetRow, SetRow, GetColumn and SetColumn add to
        /// Extensions without a null check.
        /// </summary>
        internal SignOptions(SignatureType signatureType)
        {
            this.PageNumber = 1;
            this.Appearance = null;
            this.PagesSetup = new PagesSetup();
            this.SetInitialized(false);
            this.setExtensions(new List<SignatureExtension>());
            this.SetSignatureType(signatureType);
            this.ZOrder = 0;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets number of page, where signature should be added
        /// </summary>
        public virtual int PageNumber
        {
            get { return this.pageNumber; }
            set { this.pageNumber = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether signature should be added to all pages
        /// </summary>
        /// <value> add signature to all pages, false - else.</value>
        public virtual bool AllPages
        {
            get { return this.allPages; }
            set { this.allPages = value; }
        }

        /// <summary>
        /// Gets or sets signature appearance customizing options
        /// </summary>
        public SignatureAppearance Appearance
        {
            get { return this.appearance; }
            set { this.appearance = value; }
        }

        private void setExtensions(List<SignatureExtension> value) => this.extensions = value;

        /// <summary>
        ///  Gets signature extensions
        /// </summary>
        public List<SignatureExtension> Extensions => this.extensions;

        /// <summary>
        /// Gets or sets pagesSetup
        /// </summary>
        public virtual PagesSetup PagesSetup
        {
            get { return this.pagesSetup; }
            set { this.pagesSetup = value; }
        }

        /// <summary>
        /// Gets type of sign signature
        /// </summary>
        public SignatureType SignatureType
        {
            get { return this.signatureType; }
        }

        /// <summary>
        ///   Set type of sign signature
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetSignatureType(SignatureType value) => this.signatureType = value;

        /// <summary>
        /// Gets or sets type of document to sign
        /// </summary>
        public DocumentType DocumentType { get; set; }

        /// <summary>
        ///  Gets or sets the z order.
        /// </summary>
        /// <value>
        /// The z order.
        /// </value>
        public int ZOrder
        {
            get { return this.zOrder; }
            set { this.zOrder = value; }
        }

        internal bool IsEnabled()
        {
            return this.enabled;
        }

        internal void SetEnabled(bool value) => this.enabled = value;

        internal bool IsPreview()
        {
            return this.preview;
        }

        internal void SetPreview(bool value) => this.preview = value;

        internal PreviewSignatureOptions.PreviewFormats GetPreviewFormat()
        {
            return this.previewFormat;
        }

        internal void SetPreviewFormat(PreviewSignatureOptions.PreviewFormats value) => this.previewFormat = value;

        private ShapePlacement getShapePlacement()
        {
            return this.shapePlacement;
        }

        private void setShapePlacement(ShapePlacement value) => this.shapePlacement = value;

        /// <summary>
        ///  Gets shape placement, creating it when missing
        /// </summary>
        /// <returns></returns>
        internal ShapePlacement GetOrCreateRenderer()
        {
            // Creates the placement only when first needed and passes this instance to it; later
            // calls return the same object until Dispose clears it.
            if ((this.getShapePlacement() == null))
            {
                this.setShapePlacement(new ShapePlacement(this));
            }

            return this.getShapePlacement();
        }
        
        /// <summary>
        ///  Gets signature settings
        /// </summary>
        internal SignatureSettings GetSignatureSettings()
        {
            return this.signatureSettings;
        }

        /// <summary>
        ///  Sets signature settings
        /// </summary>
        internal void SetSignatureSettings(SignatureSettings value) => this.signatureSettings = value;

        #endregion

        #region Public Methods
        internal virtual void Dispose()
        {
            // Clearing the placement makes the next GetOrCreateRenderer call build a fresh one
            // from the current options.
            this.setShapePlacement(null);
            if (this.signedStream != null)
            {
                // The stream is disposed and its field set to null, so a later GetSignedStream
                // asks the factory again instead of handing back a closed stream.
                this.signedStream.Dispose();
                this.signedStream = null;
            }

            if (this.Extensions != null)
            {
                foreach (SignatureExtension extension in this.Extensions)
                {
                    extension.Initialize();
                }
            }
        }

        /// <summary>
        /// Passes the text and its arguments with the signature settings.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="args">The arguments.</param>
        internal void FormatText(string text, params string[] args)
        {
            // Uses whatever settings were last stored by ApplySettings or SetSignatureSettings;
            // before either call, this is null.
            SignatureSettings settings = this.GetSignatureSettings();
            ErrorReporter2.Format(settings, text, args);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Resets options
        /// </summary>
        internal virtual void OnReset()
        {
        }

        internal virtual List<int> GetPageNumbers(int totalPageCount)
        {
            // Picks pages from AllPages, PagesSetup, PageNumber and the document's page count;
            // subclasses can override this to change the selection.
            return PageSelectionHelper.SelectPages(this.AllPages, this.PagesSetup, this.PageNumber, totalPageCount);
        }

        internal Queue<int> GetPageQueue(int totalPageCount)
        {
            Queue<int> pages = new Queue<int>();
            var pageNumbers = this.GetPageNumbers(totalPageCount);
            // A null or empty selection gives an empty queue rather than null, so callers can
            // always test Count before they dequeue.
            if (pageNumbers != null && pageNumbers.Count > 0)
            {
                pages = new Queue<int>(pageNumbers);
            }

            return pages;
        }

        internal virtual LineStyle2 GetLayout()
        {
            // Built on first use and then reused, so changes made to the returned layout persist
            // across calls.
            if (this.layout == null)
            {
                this.layout = new LineStyle2();
            }

            return this.layout;
        }

        // Points per millimeter
        internal double GetPointsPerMillimeter()
        {
            // Converts millimetres to points; for example, 10 mm times this factor is about 28.35
            // points.
            return 2.8346457481384277;
        }

        /// <summary>
        /// Checks if specified reference is null.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        /// <param name="reference">The reference.</param>
        /// <returns>true if the specified reference is null, false - otherwise</returns>
        internal bool IsNullOrDefault<T>(T reference)
        {
            var type = typeof(T);
            // Returns true only for a null reference or an empty Nullable. A plain value type such
            // as int always gives false, even when it holds 0.
            return (!type.IsValueType || Nullable.GetUnderlyingType(type) != null) && reference == null;
        }

        /// <summary>
        /// Gets not null or not default value
        /// </summary>
        /// <typeparam name="T">Type of values</typeparam>
        /// <param name="value">Primal value. May be null or default.</param>
        /// <param name="value2">Value2 that used if it is not null and differs from value3</param>
        /// <param name="value3">Value that value2 is compared with</param>
        /// <returns>Value2 if it is not null and differs from value3, otherwise value.</returns>
        internal T SelectValue<T>(T value, T value2, T value3)
        {
            T value1 = value;
            // Because of IsNullOrDefault, a plain value type counts as set even when it holds 0.
            // For example, SelectValue(5, 7, 0) gives 7, while SelectValue(5, 0, 0) gives 5 only
            // because value2 equals value3.
            if (this.IsNullOrDefault(value2) == false)
            {
                // value3 works as a sentinel: a value2 equal to it, as judged by object.Equals, is
                // ignored and the primal value is kept.
                if (!object.Equals(value2, value3))
                {
                    value1 = value2;
                }
            }

            return value1;
        }

        /// <summary>
        /// Gets a value if map to condition or other
        /// </summary>
        /// <typeparam name="T">Type of values</typeparam>
        /// <param name="valueCondition">Condition for wich can return true or false</param>
        /// <param name="falseValue">Value for valueCondition false</param>
        /// <param name="trueValue">Value for valueCondition true</param>
        /// <returns>Return the value depend of condition</returns>
        internal T SelectByCondition<T>(bool valueCondition, T falseValue, T trueValue)
        {
            if ((valueCondition == true))
            {
                return trueValue;
            }
            else
            {
                return falseValue;
            }
        }

        internal bool IsInitialized()
        {
            return this.initialized;
        }

        internal void SetInitialized(bool value) => this.initialized = value;

        internal virtual void ApplySettings(SignatureSettings settings)
        {
            this.SetSignatureSettings(settings);
        }

        internal int GetRotation()
        {
            int rotation = 0;
            // Rotation is read only when the concrete options type implements IRotation; any other
            // type reports 0 degrees.
            var rotationAngle = this as IRotation;
            if ((rotationAngle != null))
            {
                rotation = rotationAngle.RotationAngle;
            }

            return rotation;
        }

        internal virtual Border GetBorder()
        {
            return null;
        }

        internal SpreadsheetPosition GetSpreadsheetPosition()
        {
            SpreadsheetPosition spreadSheetpoint = null;
            if ((this.Extensions != null))
            {
                if ((this.Extensions.Count > 0))
                {
                    // Returns the first SpreadsheetPosition among the extensions, so any later
                    // ones are never read or written here.
                    foreach (var extension in this.Extensions)
                    {
                        var spreadsheetPosition = extension as SpreadsheetPosition;
                        if ((spreadsheetPosition != null))
                        {
                            spreadSheetpoint = spreadsheetPosition;
                            break;
                        }
                    }
                }
            }

            return spreadSheetpoint;
        }

        internal int GetRow()
        {
            // This getter can change state: when no position exists yet, it adds one at row 0,
            // column 0 to Extensions, so later calls find and reuse it.
            var spreadsheetPosition = this.GetSpreadsheetPosition();
            if ((spreadsheetPosition == null))
            {
                spreadsheetPosition = new SpreadsheetPosition(0, 0);
                this.Extensions.Add(spreadsheetPosition);
            }

            return spreadsheetPosition.Row;
        }

        internal void SetRow(int value)
        {
            var spreadSheetpoint = this.GetSpreadsheetPosition();
            if ((spreadSheetpoint == null))
            {
                // The new position already holds the row; the assignment below sets it again, so
                // both paths end with Row equal to value.
                spreadSheetpoint = new SpreadsheetPosition(value, 0);
                this.Extensions.Add(spreadSheetpoint);
            }

            spreadSheetpoint.Row = value;
        }

        internal int GetColumn()
        {
            // Like GetRow, this adds a position at row 0, column 0 when none exists yet, so
            // reading the column can grow Extensions.
            var spreadsheetPosition = this.GetSpreadsheetPosition();
            if ((spreadsheetPosition == null))
            {
                spreadsheetPosition = new SpreadsheetPosition(0, 0);
                this.Extensions.Add(spreadsheetPosition);
            }

            return spreadsheetPosition.Column;
        }

        internal void SetColumn(int value)
        {
            var spreadsheetPosition = this.GetSpreadsheetPosition();
            if ((spreadsheetPosition == null))
            {
                // The row stays 0 when the position is created here; a row set earlier through
                // SetRow is kept because that position is found and reused.
                spreadsheetPosition = new SpreadsheetPosition(0, value);
                this.Extensions.Add(spreadsheetPosition);
            }

            spreadsheetPosition.Column = value;
        }
        #region BaseSignature Collection

        /// <summary>
        /// Null until the first AddSignature call; it collects every signature this options object
        /// produces, and GetMetaInfo reads it.
        /// </summary>
        private List<BaseSignature> baseSignatures = null;

        internal List<BaseSignature> GetSignatures()
        {
            return this.baseSignatures;
        }

        internal void SetSignatures(List<BaseSignature> value) => this.baseSignatures = value;

        /// <summary>
        /// Tries the subclass's CreateSignature first and falls back to args[0] only when it is a
        /// BaseSignature. If neither gives a signature, nothing is added and null is returned.
        /// </summary>
        internal virtual BaseSignature AddSignature(object[] args)
        {
            // Creates the list lazily so GetSignatures stays null until an add is attempted.
            if (this.GetSignatures() == null)
            {
                this.SetSignatures(new List<BaseSignature>());
            }

            BaseSignature baseSignature = this.CreateSignature();
            if (baseSignature == null)
            {
                if ((args != null) && (args.Length > 0))
                {
                    var argBaseSign = args[0] as BaseSignature;
                    if ((argBaseSign != null))
                    {
                        baseSignature = argBaseSign;
                    }
                }
            }

            if (baseSignature != null)
            {
                this.GetSignatures().Add(baseSignature);
            }

            return baseSignature;
        }
        internal virtual List<SignatureMetaInfo> GetMetaInfo(SignedDocumentProcessor docInfo)
        {
            // Stays null when there are no signatures, so callers must tell "no list" apart from
            // an empty one.
            List<SignatureMetaInfo> baseSignaturesMetaInfo = null;
            if (this.GetSignatures() != null)
            {
                if ((this.GetSignatures().Count > 0))
                {
                    baseSignaturesMetaInfo = new List<SignatureMetaInfo>();
                    foreach (var baseSignature in this.GetSignatures())
                    {
                        var metaInfo = baseSignature.CreateMetaInfo();
                        if ((metaInfo != null))
                        {
                            // Numbers start at 1 and count only signatures that produced meta
                            // info; for example, three signatures where the second yields null are
                            // numbered 1 and 2.
                            metaInfo.Number = baseSignaturesMetaInfo.Count + 1;
                            baseSignaturesMetaInfo.Add(metaInfo);
                        }
                    }
                }
            }

            return baseSignaturesMetaInfo;
        }
        #endregion

        /// <summary>
        /// Gets the signed stream.
        /// </summary>
        /// <returns></returns>
        internal virtual Stream GetSignedStream()
        {
            // Reuses the cached stream while it is readable; a missing or no-longer-readable
            // stream triggers a new request to the factory.
            Stream recoveredFile = this.signedStream;
            if ((recoveredFile == null || recoveredFile.CanRead == false))
            {
                // The base factory is null, so unless a subclass overrides CreateStreamFactory the
                // cached value is returned as is, and that value may be null or unreadable.
                var streamFactory = this.CreateStreamFactory();
                if ((streamFactory != null))
                {
                    this.signedStream = streamFactory.GetSignedStream(this);
                }
            }

            return this.signedStream;
        }

        /// <summary>
        /// Returns no factory by default; subclasses that can produce a signed stream override
        /// this.
        /// </summary>
        internal virtual TransparentSignatureRenderer CreateStreamFactory()
        {
            return null;
        }

        #endregion
    }
}
