using System;
using System.Collections.Generic;
using GalnoRas.Signature.Exceptions;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Base options for signature verification.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class VerifyOptions
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isValid;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Nullable<Int32> pageNumber;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PagesSetup pagesSetup;
        /// <summary>
        /// Defaults to true, so every page is processed unless the caller turns this off.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool allPages = true;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ShapePosition shapePosition;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private VerifyExtensions extensions;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SignatureType signatureType;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SignatureSettings settings;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<BaseSignature> signatures;

        /// <summary>
        /// New options start not valid, with a non-null PagesSetup and an empty signatures list.
        /// That list is never replaced, because SetSignatures is private.
        /// </summary>
        internal VerifyOptions(SignatureType signatureType)
        {
            SetValid(false);
            // The public setter can still set PagesSetup to null later. HasValidPagesSetup treats
            // null as no selection.
            PagesSetup = new PagesSetup();
            SetSignatureType(signatureType);
            SetSignatures(new List<BaseSignature>());
        }

        /// <summary>
        /// Gets the validity status of the options object.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
		{
            get
            {
                return isValid;
            }
		}

        internal void SetValid(bool value)
        {
            isValid = value;
        }

        /// <summary>
        /// Gets or sets the page number to process. Pages are numbered starting at zero.
        /// </summary>
        /// <value>
        /// Value indicates if all pages will be loaded or only one by given number.
        /// </value>
        public virtual Nullable<Int32> PageNumber
		{
            get
            {
                return pageNumber;
            }
			set
			{
                pageNumber = value;
			}
		}
        ///<summary>
        ///Gets or sets the pages setup.
        ///</summary>
        ///<value>The pages setup.</value>
        public virtual PagesSetup PagesSetup
		{
            get
            {
                return pagesSetup;
            }
			set
			{
                pagesSetup = value;
			}
		}
        /// <summary>
        /// Gets or sets a value indicating whether all pages of the docuemnt should be processed.
        /// </summary>
        /// <value>
        ///   Value indicates if all pages will be loaded or only one by given number.
        /// </value>
        public bool AllPages
		{
            get
            {
                return allPages;
            }
			set
			{
                allPages = value;
			}
		}
        /// <summary>
        /// Gets or sets the position of the new topmost shape.
        /// </summary>
        /// <value>
        /// Shape position.
        /// </value>
        public ShapePosition ShapePosition
		{
            get
            {
                return shapePosition;
            }
			set
			{
                shapePosition = value;
			}
		}
        /// <summary>
        /// Specifies various options which may be required for processing files.
        /// </summary>
        /// <value>
        /// Document extensions.
        /// </value>
        public VerifyExtensions Extensions
		{
            get
            {
                return extensions;
            }
			set
			{
                extensions = value;
                // Null is allowed and leaves no link behind. An extensions object assigned to a
                // second options instance points only to the last one.
                if (extensions != null)
                {
                    extensions.SetOptions(this);
                }
			}
		}

        /// <summary>
        /// True when AllPages is set or PagesSetup selects pages. Otherwise it depends on
        /// PageNumber: AllPages false, no setup and a null PageNumber give false.
        /// </summary>
        internal bool HasPageSelection()
        {
            if (!AllPages && !HasValidPagesSetup())
            {
                return PageNumber.HasValue;
            }
            return true;
        }

        internal SignatureType GetSignatureType()
        {
            return signatureType;
        }

        private void SetSignatureType(SignatureType value)
        {
            signatureType = value;
        }

        internal SignatureSettings GetSettings()
        {
            return settings;
        }

        internal void SetSettings(SignatureSettings value)
        {
            settings = value;
        }

        internal List<BaseSignature> GetSignatures()
        {
            return signatures;
        }

        private void SetSignatures(List<BaseSignature> value)
        {
            signatures = value;
        }

        /// <summary>
        /// These hooks do nothing in the base class. Subclasses such as TextVerifyOptions override
        /// the ones they need.
        /// </summary>
        internal virtual void ImportSignature(SignatureSettings2 parser)
        {
        }

        internal virtual void Prepare()
        {
        }

        internal virtual void Reset()
        {
        }

        /// <summary>
        /// The base returns null, so callers need an override such as the one in TextVerifyOptions
        /// to get page indexes.
        /// </summary>
        internal virtual List<int> GetPageIndexes(int lastPageNumber)
        {
            return null;
        }

        internal bool HasValidPagesSetup()
        {
            if (PagesSetup != null && PagesSetup.HasPageSelection())
            {
                return true;
            }
            return false;
        }
    }
}
