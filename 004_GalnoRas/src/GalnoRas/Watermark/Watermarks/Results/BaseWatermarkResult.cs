/*
 * Holds the position, size, identity and timestamps of one watermark, alongside a second set of
 * "original" bounds that the current ones are compared against. SetBounds or LoadFromMetaInfo fill
 * the original bounds, callers then edit Left, Top, Width and Height, and IsChanged reports
 * whether any of the four moved by more than a shared static tolerance. Subclasses turn the state
 * into a WatermarkMetaInfo through CreateMetaInfo, while ApplyPosition and ApplySize copy only the
 * current coordinates into an existing one. A name or a string hash lets a result be matched
 * against a caller-supplied action id.
 */
using System;
using System.Drawing;
using GalnoRas.Watermark.Internal.MetaInfo;


namespace GalnoRas.Watermark.Watermarks.Results
{
    /// <summary>
    /// Watermark result information
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class BaseWatermarkResult
    {
        private WatermarkType watermarkType;
        private WatermarkAlignment watermarkImplementation;
        private WatermarkPosition watermarkPosition;
        private int? pageNumber;
        private string watermarkId;
        private int top;
        private int left;
        private int width;
        private int height;
        private bool positionFixed;
        private int originalTop;
        private int originalLeft;
        private int originalWidth;
        private int originalHeight;
        private int actionId;
        private double rotation;
        private string name;
        /// <summary>
        /// Both timestamps start as the UTC time the object is built and are later overwritten by
        /// LoadFromMetaInfo or the public setters.
        /// </summary>
        private DateTime createdOn = DateTime.UtcNow;
        private DateTime modifiedOn = DateTime.UtcNow;

        /// <summary>
        /// Static, so one value is shared by every result of every subclass; SetTolerance changes
        /// the comparison for all of them at once.
        /// </summary>
        private static int tolerance = 5;

        /// <summary>
        /// The type is fixed here, since SetWatermarkType is private and no other code in this
        /// class calls it.
        /// </summary>
        internal BaseWatermarkResult(WatermarkType watermarkType)
        {
            this.SetWatermarkType(watermarkType);
        }

        /// <summary>
        /// Watermark type
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public WatermarkType WatermarkType
        {
            get
            {
                return this.watermarkType;
            }
        }

        private void SetWatermarkType(WatermarkType value)
        {
            watermarkType = value;
        }
        
        internal void SetWatermarkImplementation(WatermarkAlignment value)
        {
            watermarkImplementation = value;
        }

        internal WatermarkAlignment GetWatermarkImplementation()
        {
            return this.watermarkImplementation;
        }

        /// <summary>
        /// Watermark position
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public WatermarkPosition WatermarkPosition
        {
            get
            {
                return this.watermarkPosition;
            }
        }
        
        internal void SetWatermarkPosition(WatermarkPosition value)
        {
            watermarkPosition = value;
        }

        /// <summary>
        /// Watermark page number
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public int? PageNumber
        {
            get
            {
                return this.pageNumber;
            }
        }
        
        internal void SetPageNumber(int? value)
        {
            pageNumber = value;
        }

        /// <summary>
        /// Watermark identificator
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public string WatermarkId
        {
            get
            {
                return this.watermarkId;
            }
        }

        internal void SetWatermarkId(string value)
        {
            watermarkId = value;
        }
        

        /// <summary>
        /// Date and time when watermark was created
        /// </summary>
        public DateTime CreatedOn
        {
            get { return createdOn; }
            set { createdOn = value; }
        }

        /// <summary>
        /// Date and time watermark was last modified
        /// </summary>
        public DateTime ModifiedOn
        {
            get { return modifiedOn; }
            set { modifiedOn = value; }
        }

        /// <summary>
        /// Gets or sets the Top coordinate of watermark on the document
        /// </summary>
        public int Top
        {
            get
            {
                return this.top;
            }
            set
            {
                top = value;
            }
        }

        /// <summary>
        /// Gets or sets the Left coordinate of watermark on the document
        /// </summary>
        public int Left
        {
            get
            {
                return this.left;
            }
            set
            {
                left = value;
            }
        }

        /// <summary>
        /// Gets or sets the Width of watermark on the document
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Gets or sets the Height of watermark on the document
        /// </summary>
        public int Height
        {
            get
            {
                return this.height;
            }
            set
            {
                height = value;
            }
        }

        internal bool IsPositionFixed()
        {
            return this.positionFixed;
        }

        internal void SetPositionFixed(bool value)
        {
            positionFixed = value;
        }

        internal int GetOriginalTop()
        {
            return this.originalTop;
        }

        internal void SetOriginalTop(int value)
        {
            originalTop = value;
        }

        internal int GetOriginalLeft()
        {
            return this.originalLeft;
        }

        internal void SetOriginalLeft(int value)
        {
            originalLeft = value;
        }

        internal int GetOriginalWidth()
        {
            return this.originalWidth;
        }

        internal void SetOriginalWidth(int value)
        {
            originalWidth = value;
        }

        internal int GetOriginalHeight()
        {
            return this.originalHeight;
        }

        internal void SetOriginalHeight(int value)
        {
            originalHeight = value;
        }

        /// <summary>
        /// Writes each value to both the current and the original field, so right afterwards
        /// IsNearBounds returns false until a coordinate is edited; it also marks the position as
        /// fixed.
        /// </summary>
        internal void SetBounds(int l, int t, int w, int h)
        {
            this.SetPositionFixed(true);
            this.SetOriginalLeft(l);
            this.Left = l;
            this.SetOriginalTop(t);
            this.Top = t;
            this.SetOriginalWidth(w);
            this.Width = w;
            this.SetOriginalHeight(h);
            this.Height = h;
        }

        /// <summary>
        /// Each subclass builds its own metadata type from the current bounds, not the original
        /// ones.
        /// </summary>
        internal abstract WatermarkMetaInfo CreateMetaInfo();

        internal virtual void OnReset()
        {
        }
        internal static int GetTolerance()
        {
            return tolerance;
        }

        internal static void SetTolerance(int value)
        {
            tolerance = value;
        }

        /// <summary>
        /// Returns true when the two values differ by more than the tolerance. With the default of
        /// 5: 100 and 105 give 5 &gt; 5, false; 100 and 106 give 6 &gt; 5, true.
        /// </summary>
        internal static bool IsWithinTolerance(int v1, int v2)
        {
            return Math.Abs(v1 - v2) > BaseWatermarkResult.GetTolerance();
        }

        /// <summary>
        /// True if any of left, top, width or height differs from its original by more than the
        /// tolerance, stopping at the first such value. Example: original (100, 50, 200, 80) and
        /// current (100, 50, 207, 80) differ in width by 7 &gt; 5, so true.
        /// </summary>
        internal bool IsNearBounds()
        {
            if (BaseWatermarkResult.IsWithinTolerance(this.Left, this.GetOriginalLeft()) ||
                BaseWatermarkResult.IsWithinTolerance(this.Top, this.GetOriginalTop()) ||
                BaseWatermarkResult.IsWithinTolerance(this.Width, this.GetOriginalWidth()) ||
                BaseWatermarkResult.IsWithinTolerance(this.Height, this.GetOriginalHeight()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Base rule for change detection; TextWatermarkResult adds a text comparison on top of it.
        /// </summary>
        internal virtual bool IsChanged()
        {
            return this.IsNearBounds();
        }

        /// <summary>
        /// Top goes to Y and Left to X; size is copied separately by ApplySize.
        /// </summary>
        internal void ApplyPosition(WatermarkMetaInfo wmi)
        {
            wmi.Y = this.Top;
            wmi.X = this.Left;
        }

        internal void ApplySize(WatermarkMetaInfo wmi)
        {
            wmi.Width = this.Width;
            wmi.Height = this.Height;
        }

        /// <summary>
        /// Copies the stored bounds into the original fields only; Left, Top, Width and Height keep
        /// whatever they held, so IsChanged then compares them against the loaded values.
        /// </summary>
        internal virtual void LoadFromMetaInfo(WatermarkMetaInfo wmi)
        {
            this.SetActionId(wmi.ActionId);
            this.SetPageNumber(wmi.PageNumber);
            this.SetOriginalLeft(wmi.X);
            this.SetOriginalTop(wmi.Y);
            this.SetOriginalWidth(wmi.Width);
            this.SetOriginalHeight(wmi.Height);

            this.CreatedOn = wmi.CreatedOn;
            this.ModifiedOn = wmi.ModifiedOn;
        }

        internal int GetActionId()
        {
            return this.actionId;
        }

        internal void SetActionId(int value)
        {
            actionId = value;
        }

        internal double GetRotation()
        {
            return this.rotation;
        }

        internal void SetRotation(double value)
        {
            rotation = value;
        }

        /// <summary>
        /// Current bounds as a rectangle with Left as X and Top as Y; GetOriginalBounds builds the
        /// same from the original values.
        /// </summary>
        internal Rectangle GetBounds()
        {
            return new Rectangle(this.Left, this.Top, this.Width, this.Height);
        }

        internal Rectangle GetOriginalBounds()
        {
            return new Rectangle(this.GetOriginalLeft(), this.GetOriginalTop(), this.GetOriginalWidth(), this.GetOriginalHeight());
        }

        internal string GetName()
        {
            return name;
        }

        internal void SetName(string value)
        {
            name = value;
        }

        /// <summary>
        /// Matches when the name equals userActionId exactly, or equals the decimal text of
        /// GetStringHash(userActionId). A null or empty userActionId or name gives false. Example:
        /// if the hash of userActionId is 12345, a name of "12345" matches.
        /// </summary>
        internal bool MatchesName(string userActionId)
        {
            bool equals = false;
            if (!string.IsNullOrEmpty(userActionId))
            {
                if (!string.IsNullOrEmpty(this.GetName()))
                {
                    equals = this.GetName() == userActionId;

                    if (!equals)
                    {
                        int hash = this.GetStringHash(userActionId);
                        if (hash != 0)
                        {
                            equals = this.GetName() == hash.ToString();
                        }
                    }
                }
            }
            return equals;
        }

        /// <summary>
        /// Same hash form MatchesName compares against, so a result named GetIdHash().ToString()
        /// matches when MatchesName is given the watermark id.
        /// </summary>
        internal int GetIdHash()
        {
            return this.GetStringHash(this.WatermarkId);
        }

        /// <summary>
        /// Returns 0 for a null or empty string, which MatchesName treats as no hash; otherwise the
        /// absolute value of the string's GetHashCode.
        /// </summary>
        internal int GetStringHash(string actionId)
        {
            if (string.IsNullOrEmpty(actionId))
            {
                return 0;
            }

            return Math.Abs(actionId.GetHashCode());
        }
    }
}
