using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using GalnoRas.Redaction.Configuration;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Options;
using GalnoRas.Redaction.Redactions;

namespace GalnoRas.Redaction.Integration
{
    /// <summary>
    ///     Provides API for working with specified document format.
    /// </summary>
    [ComVisible(false)]
    public abstract class DocumentFormatInstance
    {
        /// <summary>
        ///     Indicates whether the current file system allows GalnoRas to create temporary
        ///     files and write data there. It refers to allowance in file system not in security legal terms.
        ///     The value is set by the derived classes.
        /// </summary>
        private bool accessGranted = true;

        /// <summary>
        /// Set by Load from the stream length. It stays zero until Load has run.
        /// </summary>
        private long inputLength;

        private string documentName;

        /// <summary>
        ///     Gets or sets redactor settings
        /// </summary>
        private RedactorSettings redactorSettings { set; get; }

        /// <summary>
        ///     Gets or sets the Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        ///     Gets the document size
        /// </summary>
        /// <returns>The length of the loaded input stream</returns>
        internal long GetInputLength()
        {
            return inputLength;
        }

        /// <summary>
        ///     Gets the document name
        /// </summary>
        /// <returns>The document name</returns>
        internal string GetDocumentName()
        {
            return documentName;
        }

        /// <summary>
        ///     Sets the document name
        /// </summary>
        /// <param name="name">The document name</param>
        internal void SetDocumentName(string name)
        {
            documentName = name;
        }

        /// <summary>
        ///     Gets a value indicating whether the format supports a binary check.
        /// </summary>
        /// <returns><see langword="true" /> if the binary check is supported, otherwise <see langword="false" /></returns>
        internal virtual bool SupportsBinaryCheck()
        {
            return false;
        }

        /// <summary>
        ///     Gets a value indicating whether current file system is allowed for GalnoRas.Redaction to process the file.
        /// </summary>
        /// <returns><see langword="true" /> if the file system is allowed, otherwise <see langword="false" /></returns>
        internal bool IsAccessGranted()
        {
            return accessGranted;
        }

        /// <summary>
        ///     Performs file format loading.
        /// </summary>
        /// <param name="input"> A <see cref="Stream" /> holding the document to load. </param>
        public virtual void Load(Stream input)
        {
            // The length is read before the trial check, so it is recorded even when the check
            // throws. A stream that cannot seek throws NotSupportedException here.
            inputLength = input.Length;
            // Every load consumes from the secondary trial limiter under the Internal scope. When
            // the limiter refuses, loading stops with TrialLimitationsException.
            if (!TrialLimiter.GetSecondary().TryConsume(LicenseLevel2.Internal))
            {
                throw new TrialLimitationsException("Trial mode allows only 1 document to open");
            }
        }

        /// <summary>
        ///     Represents the document saver. Exposes an interface to save the document using specified format.
        /// </summary>
        /// <param name="output">The output.</param>
        public abstract void Save(Stream output);

        /// <summary>
        ///     Sets a value indicating whether current file system is allowed for GalnoRas.Redaction to process the file.
        /// </summary>
        /// <param name="isGranted">If set to <see langword="true" /> then the file system is allowed, otherwise <see langword="false" />.</param>
        /// <seealso cref="accessGranted" />
        protected void SetAccessGranted(bool isGranted)
        {
            accessGranted = isGranted;
        }

        /// <summary>
        /// Checks if the redaction is accepted by the <see cref="IRedactionCallback"/> defined by user
        /// </summary>
        /// <param name="description">Redaction description</param>
        /// <returns><see langword="true"/> if redaction is accepted, otherwise <see langword="false"/></returns>
        public bool IsRedactionAccepted(RedactionDescription description)
        {
            // With no settings, or no callback in them, every redaction is accepted.
            if (redactorSettings != null && redactorSettings.RedactionCallback != null)
            {
                return redactorSettings.RedactionCallback.AcceptRedaction(description);
            }

            return true;
        }

        /// <summary>
        /// Initializes the current working instance
        /// </summary>
        /// <param name="config">Configuration</param>
        /// <param name="settings">Redactor settings</param>
        public virtual void Initialize(DocumentFormatConfiguration config, RedactorSettings settings)
        {
            redactorSettings = settings;
        }

        /// <summary>
        /// Performs a binary check.
        /// This is applicable only for TIFF and PDF, use <see langword="false" /> otherwise
        /// </summary>
        /// <param name="input">Input stream to check</param>
        /// <returns><see langword="true" /> to open the document and perform the redaction, <see langword="false" /> to skip the redaction process</returns>
        public virtual bool PerformBinaryCheck(Stream input)
        {
            return false;
        }

        /// <summary>
        /// Selects the pages starting at the given offset from the given origin
        /// </summary>
        /// <param name="pages">Document pages</param>
        /// <param name="seekOrigin">Seek origin</param>
        /// <param name="offset">Offset where to start searching</param>
        /// <param name="count">The page count</param>
        /// <typeparam name="T">The page type</typeparam>
        /// <returns>The list of obtained pages</returns>
        internal virtual List<T> SelectPages<T>(IEnumerable pages, PageSeekOrigin seekOrigin, int offset, int count)
        {
            // This is zero for a sequence of unknown collection type. No index then passes the
            // loop bound, so the result is empty.
            var totalPages = GetTotalPageCount<T>(pages);
            var direction = seekOrigin == PageSeekOrigin.Begin ? 1 : -1;
            // From the end, the offset counts back from the last page. With 10 pages and offset 2,
            // the first index is 7, then 6, 5 and so on.
            var i = seekOrigin == PageSeekOrigin.Begin ? offset : totalPages - 1 - offset;
            var obtainedPageIndexes = new List<int>();
            // The loop stops after count indexes or at either edge. A count of zero or less, or an
            // offset outside the page range, gives an empty list.
            while (obtainedPageIndexes.Count < count && i >= 0 && i <= totalPages - 1)
            {
                obtainedPageIndexes.Add(i);
                i += direction;
            }

            // Iterate over the pages
            i = 0;
            var result = new List<T>();
            // When T is int, the indexes themselves are returned and pages is not enumerated. From
            // the end they come in descending order.
            if (typeof(T) == typeof(int))
            {
                foreach (var j in obtainedPageIndexes)
                {
                    result.Add((T)Convert.ChangeType(j, typeof(T)));
                }
            }
            else
            { 
                // Otherwise pages keep their sequence order whatever the direction. Each item must
                // cast to T, or the foreach throws InvalidCastException.
                foreach (T p in pages)
                {
                    if (obtainedPageIndexes.Contains(i))
                    {
                        result.Add(p);
                    }

                    i++;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the expression is null or empty and applies the regular expression redaction
        /// </summary>
        /// <exception cref="ArgumentException">Regular expression is null or empty!</exception>
        /// <param name="filePath">The document path</param>
        /// <param name="expression">The regular expression</param>
        /// <param name="replacement">The replacement expression for front end</param>
        /// <param name="limiter">The trial limiter</param>
        /// <param name="type">Redaction type</param>
        /// <returns>The redaction state</returns>
        internal ConversionState RunRegexRedaction(string filePath, Regex expression, string replacement, 
            TrialLimiter limiter, RedactionType type)
        {
            // A null pattern always fails. An empty pattern is allowed only when a replacement is
            // given.
            if (expression == null ||
                (expression != null && string.IsNullOrEmpty(expression.ToString()) && string.IsNullOrEmpty(replacement)))
            {
                throw new ArgumentException("Regular expression is null or expression and replacement value are empty!");
            }

            // The license scope handed to the replacer is derived from the redaction type.
            var replacer = PortionRedactionFactory.CreateReplacer(filePath, expression, 
                replacement, limiter, ToScope(type));

            var result = new ConversionState();
            // The state is enabled only when Apply returns false. IsRedactionAccepted is passed in
            // as the acceptance check.
            result.SetEnabled(!replacer
                .Apply(IsRedactionAccepted, type));
            result.SetLabel(replacer.ToString());
            
            return result;
        }

        /// <summary>
        /// Converts redaction type to the licensing scope
        /// </summary>
        /// <param name="type">
        /// The redaction type
        /// </param>
        /// <returns>
        /// <see cref="LicenseLevel2"/>
        /// </returns>
        internal LicenseLevel2 ToScope(RedactionType type)
        {
            // Text and Page share the document text scope. Any type not listed falls back to
            // Internal.
            switch (type)
            {
                case RedactionType.Text:
                case RedactionType.Page:
                    return LicenseLevel2.DocumentText;
                case RedactionType.Annotation:
                    return LicenseLevel2.Annotation;
                case RedactionType.ImageArea:
                    return LicenseLevel2.Image;
                case RedactionType.Metadata:
                    return LicenseLevel2.Metadata;
                default:
                    return LicenseLevel2.Internal;
            }
        }

        /// <summary>
        /// Reports the metered usage for the given document size
        /// </summary>
        /// <param name="size">The document size in bytes</param>
        internal void ReportMeteredUsage(long size)
        {
            // Documents up to 20971520 bytes (20 * 1024 * 1024) count as one unit, empty ones
            // included.
            if (size <= 20971520L)
            {
                Metered.ReportMeteredUnits(1);
                return;
            }

            // Larger sizes round down. For example, 31457280 bytes gives 1 unit, 41943040 gives 2
            // and 52428800 gives 2.
            Metered.ReportMeteredUnits(Convert.ToInt64(Math.Floor(size / 20971520d)));
        }

        private int GetTotalPageCount<T>(IEnumerable pages)
        {
            // The generic collection check comes first so that ICollection<T> sources are counted
            // without the non-generic interface.
            if (pages is ICollection<T> icollectionGeneric)
            {
                return icollectionGeneric.Count;
            }

            if (pages is ICollection icollection)
            {
                return icollection.Count;
            }

            if (pages is CollectionBase collectionBase)
            {
                return collectionBase.Count;
            }

            // Lazily built sequences end here and count as zero even when they hold items, so
            // SelectPages returns nothing for them.
            return 0;
        }
    }
}
