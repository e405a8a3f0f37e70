/*
 * Holds the state shared by every kind of signature: its type, page, identity, flags and
 * timestamps. It keeps two sets of bounds, the current ones and the ones it was first given, plus
 * settings, search options and ordering values. Bounds arrive through ApplyBounds, which fills
 * both sets at once, or through LoadFromMetaInfo, which fills only the original set.
 * HasMovedFromOriginal then compares the two sets using one tolerance that all instances share.
 * CopyProperties carries state into copies, and MatchesName checks a name against a stored key
 * either directly or through its hash.
 */
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Options;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Base signature object.
    /// </summary>
    [ComVisible(false)]
    public abstract class BaseSignature : ICloneable
    {
        #region private fields
        private SignatureType signatureType;
        private int? pageNumber;
        private string signatureId;
        private bool isSignature = true;
        private bool deleted;
        /// <summary>
        /// Both timestamps start as the UTC time at construction, so a copy made through
        /// CopyProperties gets fresh times; only LoadFromMetaInfo or the setters replace them.
        /// </summary>
        private DateTime createdOn = DateTime.UtcNow;
        private DateTime modifiedOn = DateTime.UtcNow;

        private int left;
        private int top;
        private int width;
        private int height;
        /// <summary>
        /// Set to true by ApplyBounds or copied by CopyProperties; LoadFromMetaInfo fills the
        /// original bounds without touching this flag.
        /// </summary>
        private bool hasOriginalBounds;
        /// <summary>
        /// The original bounds are the reference that HasMovedFromOriginal measures the current
        /// Left, Top, Width and Height against.
        /// </summary>
        private int originalLeft;
        private int originalTop;
        private int originalWidth;
        private int originalHeight;
        private SignatureSettings settings;
        private SearchOptions searchOptions;
        private int actionId;
        private int sequence;
        private int priority;
        private double scaleFactor;
        private string nameKey;
        private DocumentType documentType;
        #endregion

        /// <summary>
        /// Each concrete signature supplies its own metadata object; the base only fills shared
        /// fields through ExportPlacement and ExportSize.
        /// </summary>
        internal abstract SignatureMetaInfo CreateMetaInfo();

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSignature"/> class.
        /// </summary>
        /// <param name="type">Type of signature.</param>
        internal BaseSignature(SignatureType type)
        {
            SetType(type);
        }

        /// <summary>
        /// CopyProperties copies the source's type first, and SetType then replaces it, so the type
        /// passed here wins. Because CopyProperties is virtual, an override runs here before the
        /// derived constructor body.
        /// </summary>
        internal BaseSignature(SignatureType type, BaseSignature signature)
        {
            CopyProperties(signature, this);
            SetType(type);
        }

        /// <summary>
        /// Static, so changing it through SetCoordinateTolerance changes movement checks for every
        /// instance at once.
        /// </summary>
        private static int coordinateTolerance = 5;

        /// <summary>
        /// Get signature type.
        /// </summary>
        public SignatureType SignatureType
        {
            get { return signatureType; }
        }

        private void SetType(SignatureType type)
        {
            signatureType = type;
        }

        /// <summary>
        /// Get page number for signature.
        /// </summary>
        public int? PageNumber
        {
            get { return pageNumber; }
        }

        internal void SetPageNumber(int? pageNumberValue)
        {
            pageNumber = pageNumberValue;
        }

        /// <summary>
        /// Get signature ID.
        /// </summary>
        public string SignatureId
        {
            get { return signatureId; }
        }

        internal void SetSignatureId(string signatureIdValue)
        {
            signatureId = signatureIdValue;
        }

        /// <summary>
        /// Get whether signature is signature is regular signature, if false - signature is digital signature.
        /// </summary>
        public bool IsSignature
        {
            get { return isSignature; }
            set { isSignature = value; }
        }

        /// <summary>
        /// Get whether signature is deleted.
        /// </summary>
        public bool Deleted
        {
            get { return deleted; }
        }

        internal void SetDeleted(bool deletedValue)
        {
            deleted = deletedValue;
        }

        /// <summary>
        /// Get date created.
        /// </summary>
        public DateTime CreatedOn
        {
            get { return createdOn; }
            set { createdOn = value; }
        }

        /// <summary>
        /// Get date modified.
        /// </summary>
        public DateTime ModifiedOn
        {
            get { return modifiedOn; }
            set { modifiedOn = value; }
        }

        /// <summary>
        /// Get top for signature on page.
        /// </summary>
        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        /// <summary>
        /// Get left for signature on page.
        /// </summary>
        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        /// <summary>
        /// Get width for signature on page.
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Get height for signature on page.
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Compares type, page, id, flags and both sets of bounds. Timestamps, settings, search
            // options, action id, sequence, priority, scale factor, name key and document type do
            // not affect equality.
            if (obj == null)
                return false;

            var other = obj as BaseSignature;

            return other != null && SignatureType == other.SignatureType
                   && PageNumber == other.PageNumber && SignatureId == other.SignatureId
                   && IsSignature == other.IsSignature && Deleted == other.deleted
                   && Left.Equals(other.Left) && Top.Equals(other.Top) && Width.Equals(other.Width) && Height.Equals(other.Height)
                   && GetOriginalLeft().Equals(other.GetOriginalLeft()) && GetOriginalTop().Equals(other.GetOriginalTop()) && GetOriginalWidth().Equals(other.GetOriginalWidth()) && GetOriginalHeight().Equals(other.GetOriginalHeight());
        }

        /// <summary>
        /// Serves as the default hash function. 
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses only fields that Equals also compares, so equal objects get equal codes.
            // Example: type 2, page 3, id "ab", IsSignature true gives 2000000 + 3000 + 98 ('b') +
            // 1 = 2003099. A null page counts as 0.
            var typeCode = 1000000 * (int)SignatureType;
            var pageNumberCode = 1000 * (PageNumber ?? 0);
            var signatureIdCode = string.IsNullOrEmpty(SignatureId) ? 0 : SignatureId[SignatureId.Length - 1];
            var isSignatureCode = IsSignature ? 1 : 0;
            return typeCode + pageNumberCode + signatureIdCode + isSignatureCode;
        }

        #region ICloneable Implementation

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public virtual object Clone()
        {
            // The base returns null, so a real copy comes only from an override.
            return null;
        }

        /// <summary>
        /// Copies identity, flags, both sets of bounds, the original-bounds flag and the settings
        /// reference. It does not copy timestamps, search options, action id, sequence, priority,
        /// scale factor or name key, which keep the target's values.
        /// </summary>
        internal virtual void CopyProperties(BaseSignature signature, BaseSignature newSignature)
        {
            newSignature.SetType(signature.SignatureType);
            newSignature.SetDocumentType(signature.GetDocumentType());
            newSignature.SetPageNumber(signature.PageNumber);
            newSignature.SetSignatureId(signature.SignatureId);
            newSignature.IsSignature = signature.IsSignature;
            newSignature.SetDeleted(signature.Deleted);
            newSignature.Left = signature.Left;
            newSignature.Top = signature.Top;
            newSignature.Width = signature.Width;
            newSignature.Height = signature.Height;
            newSignature.SetOriginalLeft(signature.GetOriginalLeft());
            newSignature.SetOriginalTop(signature.GetOriginalTop());
            newSignature.SetOriginalWidth(signature.GetOriginalWidth());
            newSignature.SetOriginalHeight(signature.GetOriginalHeight());
            newSignature.SetHasOriginalBounds(signature.HasOriginalBounds());
            newSignature.SetSettings(signature.GetSettings());
        }

        #endregion

        internal bool HasOriginalBounds()
        {
            return hasOriginalBounds;
        }

        internal void SetHasOriginalBounds(bool value)
        {
            hasOriginalBounds = value;
        }

        internal int GetOriginalTop()
        {
            return originalTop;
        }

        internal void SetOriginalTop(int top)
        {
            originalTop = top;
        }

        internal int GetOriginalLeft()
        {
            return originalLeft;
        }

        internal void SetOriginalLeft(int left)
        {
            originalLeft = left;
        }

        internal int GetOriginalWidth()
        {
            return originalWidth;
        }

        internal void SetOriginalWidth(int width)
        {
            originalWidth = width;
        }

        internal int GetOriginalHeight()
        {
            return originalHeight;
        }

        internal void SetOriginalHeight(int height)
        {
            originalHeight = height;
        }

        internal void ApplyBounds(RectangleF rect)
        {
            // The casts truncate toward zero, so a left edge of 10.7 becomes 10 and -0.5 becomes
            // 0.
            ApplyBounds((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);
        }

        internal void ApplyBounds(Rectangle rect)
        {
            ApplyBounds(rect.Left, rect.Top, rect.Width, rect.Height);
        }

        /// <summary>
        /// Writes each value to both the original and the current bound and sets the flag. Right
        /// after this call, HasMovedFromOriginal returns false until a current bound is changed.
        /// </summary>
        internal void ApplyBounds(int left, int top, int width, int height)
        {
            int value;
            SetHasOriginalBounds(true);

            SetOriginalLeft(value = left);
            Left = value;
            SetOriginalTop(value = top);
            Top = value;
            SetOriginalWidth(value = width);
            Width = value;
            SetOriginalHeight(value = height);
            Height = value;
        }

        internal SignatureSettings GetSettings()
        {
            return settings;
        }

        internal void SetSettings(SignatureSettings value)
        {
            settings = value;
        }

        internal SearchOptions GetSearchOptions()
        {
            return searchOptions;
        }

        internal void SetSearchOptions(SearchOptions value)
        {
            searchOptions = value;
        }

        /// <summary>
        /// Always true in the base; a derived class can override it.
        /// </summary>
        internal virtual bool IsSupported()
        {
            return true;
        }

        /// <summary>
        /// Pending means there is no id yet, or there is an id but IsSignature is false; only an id
        /// combined with IsSignature true counts as not pending.
        /// </summary>
        internal bool IsPendingSignature()
        {
            if (!string.IsNullOrEmpty(SignatureId))
            {
                return !IsSignature;
            }

            return true;
        }

        /// <summary>
        /// Consults SkipExternal only for a pending signature that has search options; every other
        /// case returns false.
        /// </summary>
        internal bool ShouldSkipExternal()
        {
            if (IsPendingSignature() && GetSearchOptions() != null)
            {
                return GetSearchOptions().SkipExternal;
            }

            return false;
        }

        /// <summary>
        /// Empty in the base; a derived class can override it.
        /// </summary>
        internal virtual void OnInitialized()
        {
        }

        internal static int GetCoordinateTolerance()
        {
            return coordinateTolerance;
        }
        internal static void SetCoordinateTolerance(int value)
        {
            coordinateTolerance = value;
        }
        /// <summary>
        /// The comparison is strict, so with the default tolerance of 5, 10 against 15 is within
        /// tolerance and 10 against 16 is beyond it.
        /// </summary>
        internal static bool IsBeyondTolerance(int x, int y)
        {
            return Math.Abs(x - y) > GetCoordinateTolerance();
        }

        /// <summary>
        /// Any single edge or size differing by more than the tolerance counts as moved. Example:
        /// original width 100 and current width 106 returns true even if position is unchanged.
        /// </summary>
        internal bool HasMovedFromOriginal()
        {
            if (IsBeyondTolerance(Left, GetOriginalLeft()) ||
                IsBeyondTolerance(Top, GetOriginalTop()) ||
                IsBeyondTolerance(Width, GetOriginalWidth()) ||
                IsBeyondTolerance(Height, GetOriginalHeight()))
                return true;

            return false;
        }

        /// <summary>
        /// In the base, change means only movement or resizing; a derived class can override it.
        /// </summary>
        internal virtual bool HasChanged()
        {
            return HasMovedFromOriginal();
        }

        /// <summary>
        /// Exports the current position, not the original, into the metadata.
        /// </summary>
        internal void ExportPlacement(SignatureMetaInfo info)
        {
            info.Top = Top;
            info.Left = Left;
        }
        /// <summary>
        /// Exports the current size, not the original, into the metadata.
        /// </summary>
        internal void ExportSize(SignatureMetaInfo info)
        {
            info.Width = Width;
            info.Height = Height;
        }

        /// <summary>
        /// Fills only the original bounds. Current bounds and the original-bounds flag stay as they
        /// were, so on a fresh object (current all 0) with an original width of 100,
        /// HasMovedFromOriginal returns true until the current bounds are set.
        /// </summary>
        internal virtual void LoadFromMetaInfo(SignatureMetaInfo info)
        {
            SetActionId(info.ActionId);
            SetPageNumber(info.PageNumber);
            SetOriginalLeft(info.Left);
            SetOriginalTop(info.Top);
            SetOriginalWidth(info.Width);
            SetOriginalHeight(info.Height);
            IsSignature = info.IsSignature;
            SetDeleted(info.Deleted);
            CreatedOn = info.CreatedOn;
            ModifiedOn = info.ModifiedOn;
        }

        internal int GetActionId()
        {
            return actionId;
        }
        internal void SetActionId(int value)
        {
            actionId = value;
        }
        internal int GetSequence()
        {
            return sequence;
        }
        internal void SetSequence(int value)
        {
            sequence = value;
        }
        internal int GetPriority()
        {
            return priority;
        }
        internal void SetPriority(int value)
        {
            priority = value;
        }

        internal double GetScaleFactor()
        {
            return scaleFactor;
        }
        internal void SetScaleFactor(double value)
        {
            scaleFactor = value;
        }

        /// <summary>
        /// Built from the current bounds; GetOriginalBounds gives the loaded or applied ones.
        /// </summary>
        internal Rectangle GetBounds()
        {
            return new Rectangle(Left, Top, Width, Height);
        }
        internal Rectangle GetOriginalBounds()
        {
            return new Rectangle(GetOriginalLeft(), GetOriginalTop(), GetOriginalWidth(), GetOriginalHeight());
        }
        internal string GetNameKey()
        {
            return nameKey;
        }
        internal void SetNameKey(string value)
        {
            nameKey = value;
        }

        /// <summary>
        /// A null or empty value, or an empty stored key, never matches. Otherwise the value
        /// matches if the key equals it exactly or equals the decimal text of ComputeHash(value); a
        /// zero hash skips the second check.
        /// </summary>
        internal bool MatchesName(string value)
        {
            bool equals = false;
            if (!string.IsNullOrEmpty(value))
            {
                if (!string.IsNullOrEmpty(GetNameKey()))
                {
                    equals = GetNameKey() == value;

                    if (!equals)
                    {
                        var tagHash = ComputeHash(value);
                        if (tagHash != 0)
                        {
                            equals = GetNameKey() == tagHash.ToString();
                        }
                    }
                }
            }
            return equals;
        }
        /// <summary>
        /// Returns 0 when there is no id, by the rule in ComputeHash.
        /// </summary>
        internal int GetSignatureIdHash()
        {
            return ComputeHash(SignatureId);
        }

        /// <summary>
        /// Null or empty input gives 0, which MatchesName treats as "no hash". Any other input
        /// gives the absolute value of string.GetHashCode, so the key that MatchesName compares
        /// never has a minus sign.
        /// </summary>
        internal int ComputeHash(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            return Math.Abs(value.GetHashCode());
        }

        internal DocumentType GetDocumentType()
        {
            return documentType;
        }
        internal void SetDocumentType(DocumentType value)
        {
            documentType = value;
        }
    }
}
