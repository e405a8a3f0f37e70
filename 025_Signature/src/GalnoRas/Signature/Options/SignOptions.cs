using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Base class for signing document
    /// </summary>
    public abstract class SignOptions
    {
        #region Fields

        private int mDocumentPageNumber;
        private SignatureAppearance mAppearance;
        private List<SignatureExtension> mExtensions;
        private PagesSetup mPagesSetup;
        private Rectangle? _signRectangle;
        private SignatureConfig _config;
        /// <summary>
        /// Internal so that GetRenderData overrides can fill it lazily.
        /// </summary>
        internal LineStyle renderData = null;
        private bool mNeedsRefresh;

        #endregion

        #region Constructor

        /// <summary>
        /// Create instance of SignOptions
        /// </summary>
        protected SignOptions()
        {
            // Page numbers start at 1, so the default targets the first page.
            this.DocumentPageNumber = 1;
            this.Appearance = null;
            this.PagesSetup = new PagesSetup();
            // Derived constructors run after this line, so setting RotationAngle in one leaves the
            // flag set to true.
            this.SetNeedsRefresh(false);
            this.mExtensions = new List<SignatureExtension>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get or set document page number to sign (begin with 1)
        /// </summary>
        public virtual int DocumentPageNumber
        {
            get { return this.mDocumentPageNumber; }
            set { this.mDocumentPageNumber = value; }
        }
        /// <summary>
        /// Get or set appearance of signature
        /// </summary>
        public SignatureAppearance Appearance
        {
            get { return this.mAppearance; }
            set { this.mAppearance = value; }
        }
        /// <summary>
        /// Get list of extensions
        /// </summary>
        public List<SignatureExtension> Extensions
        {
            get { return this.mExtensions; }
        }
        /// <summary>
        /// Get or set page setup. This setup used to get page indices if signature apperance
        /// is not defined.
        /// </summary>
        public PagesSetup PagesSetup
        {
            get { return this.mPagesSetup; }
            set { this.mPagesSetup = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null means no crop area has been set.
        /// </summary>
        internal Rectangle? GetCropArea()
        {
            return _signRectangle;
        }

        internal void SetCropArea(Rectangle? value)
        {
            // Nullable comparison: two nulls, or two equal rectangles, count as unchanged.
            // Assigning the same value does not clear resources.
            if (_signRectangle != value)
            {
                _signRectangle = value;
                this.ClearResources();
            }
        }
        /// <summary>
        /// Get signature configuration
        /// </summary>
        internal SignatureConfig GetSignatureConfig()
        {
            return _config;
        }
        /// <summary>
        /// Set signature configuration
        /// </summary>
        internal void SetSignatureConfig(SignatureConfig value)
        {
            _config = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing by default. Overrides drop cached streams and state so they are rebuilt on
        /// next use.
        /// </summary>
        internal virtual void ClearResources()
        {

        }

        internal void ThrowError(string message, params string[] strings)
        {
            SignatureErrors.ThrowFormatted(message, strings);
        }

        /// <summary>
        /// Validate the signature
        /// </summary>
        internal virtual void ValidateOptions()
        {

        }

        /// <summary>
        /// Get pages  to sign
        /// </summary>
        /// <param name="imagesCount">Count of images</param>
        internal virtual List<int> GetPageNumbers(int imagesCount)
        {
            // The base returns null. GetPageQueue treats that as no pages, but callers that read
            // Count directly must not get this base result.
            return null;
        }

        /// <summary>
        /// Get the queue of single signatures
        /// </summary>
        /// <param name="imagesCount">Count of images</param>
        internal Queue<int> GetPageQueue(int imagesCount)
        {
            // The queue is always non-null: a null or empty page list gives an empty queue.
            Queue<int> result = new Queue<int>();
            List<int> pageList = this.GetPageNumbers(imagesCount);
            if (pageList != null && pageList.Count > 0)
            {
                result = new Queue<int>(pageList);
            }

            return result;
        }

        internal virtual LineStyle GetRenderData()
        {
            if (this.renderData == null) { this.renderData = new LineStyle(); }
            return this.renderData;
        }
        /// <summary>
        /// Returns points per millimeter
        /// </summary>
        /// <returns></returns>
        internal double PointsPerMillimeter()
        {
            // This is 72 points per inch divided by 25.4 mm per inch. For example, 10 mm is about
            // 28.35 points.
            return 2.8346457481384277;
        }

        /// <summary>
        /// Check whether object is null
        /// </summary>
        internal bool IsNullValue<T>(T obj)
        {
            Type type = typeof(T);

            // True only for a reference type or Nullable<T> holding null. A plain value type is
            // never null.
            return (!type.IsValueType || (Nullable.GetUnderlyingType(type)) != null) && obj == null;
        }
        /// <summary>
        /// Get value
        /// </summary>
        internal T PickValue<T>(T actual, T current, T def)
        {
            T actualValue = actual;
            // Current wins only when it is non-null and differs from def; otherwise actual is
            // kept. For example, PickValue(5, 0, 0) gives 5, and PickValue(5, 7, 0) gives 7.
            if (!this.IsNullValue<T>(current) && (!object.Equals(current, def)))
            {
                actualValue = current;
            }

            return actualValue;
        }

        internal T SelectByFlag<T>(bool full, T fullWidthPage, T fullHeightPage)
        {
            // True selects the third argument (fullHeightPage), and false selects the second.
            return full ? fullHeightPage : fullWidthPage;
        }
        /// <summary>
        /// Get whether signature needs refresh
        /// </summary>
        internal bool NeedsRefresh()
        {
            return this.mNeedsRefresh;
        }
        /// <summary>
        /// Set whether signature needs refresh
        /// </summary>
        internal void SetNeedsRefresh(bool value)
        {
            // The RotationAngle setters set this to true; the constructor starts it at false.
            this.mNeedsRefresh = value;
        }

        #endregion
    }
}
