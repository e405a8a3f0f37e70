using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Standards.Xmp.Schemes;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Exposes the XMP schemes supported by the library.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpSchemes
    {
        /// <summary>
        /// Every scheme property reads and writes this collection directly, with nothing cached.
        /// Changes made to the collection through other paths are therefore seen at once.
        /// </summary>
        private readonly XmpPackageCollection collection;

        internal XmpSchemes(XmpPackageCollection collection)
        {
            // A null collection is rejected here, so the scheme properties never need their own
            // null checks.
            Guard.ThrowIfNull(collection, "collection");

            this.collection = collection;
        }

        #region Common schemes

        /// <summary>
        /// Gets or sets the XMP CameraRaw package.
        /// </summary>
        public XmpCameraRawPackage CameraRaw
        {
            // The package stored under this namespace URI is cast to the property's type. If a
            // package of another type sits under the same URI, the cast throws
            // InvalidCastException.
            get { return (XmpCameraRawPackage)collection.Get("http://ns.adobe.com/camera-raw-settings/1.0/"); }
            set { SetPackage("http://ns.adobe.com/camera-raw-settings/1.0/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP DublinCore package.
        /// </summary>
        public XmpDublinCorePackage DublinCore
        {
            get { return (XmpDublinCorePackage)collection.Get("http://purl.org/dc/elements/1.1/"); }
            set { SetPackage("http://purl.org/dc/elements/1.1/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP PagedText package.
        /// </summary>
        public XmpPagedTextPackage PagedText
        {
            get { return (XmpPagedTextPackage)collection.Get("http://ns.adobe.com/xap/1.0/t/pg/"); }
            set { SetPackage("http://ns.adobe.com/xap/1.0/t/pg/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP Pdf package.
        /// </summary>
        public XmpPdfPackage Pdf
        {
            get { return (XmpPdfPackage)collection.Get("http://ns.adobe.com/pdf/1.3/"); }
            set { SetPackage("http://ns.adobe.com/pdf/1.3/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP Photoshop package.
        /// </summary>
        public XmpPhotoshopPackage Photoshop
        {
            get { return (XmpPhotoshopPackage)collection.Get("http://ns.adobe.com/photoshop/1.0/"); }
            set { SetPackage("http://ns.adobe.com/photoshop/1.0/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP Basic package.
        /// </summary>
        public XmpBasicPackage XmpBasic
        {
            get { return (XmpBasicPackage)collection.Get("http://ns.adobe.com/xap/1.0/"); }
            set { SetPackage("http://ns.adobe.com/xap/1.0/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP DynamicMedia package.
        /// </summary>
        public XmpDynamicMediaPackage XmpDynamicMedia
        {
            get { return (XmpDynamicMediaPackage)collection.Get("http://ns.adobe.com/xmp/1.0/DynamicMedia/"); }
            set { SetPackage("http://ns.adobe.com/xmp/1.0/DynamicMedia/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP MediaManagement package.
        /// </summary>
        public XmpMediaManagementPackage XmpMediaManagement
        {
            get { return (XmpMediaManagementPackage)collection.Get("http://ns.adobe.com/xap/1.0/mm/"); }
            set { SetPackage("http://ns.adobe.com/xap/1.0/mm/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP RightsManagement package.
        /// </summary>
        public XmpRightsManagementPackage XmpRightsManagement
        {
            get { return (XmpRightsManagementPackage)collection.Get("http://ns.adobe.com/xap/1.0/rights/"); }
            set { SetPackage("http://ns.adobe.com/xap/1.0/rights/", value); }
        }

        /// <summary>
        /// Gets or sets the XMP BasicJobTicket package.
        /// </summary>
        public XmpBasicJobTicketPackage BasicJobTicket
        {
            get { return (XmpBasicJobTicketPackage)collection.Get("http://ns.adobe.com/xap/1.0/bj/"); }
            set { SetPackage("http://ns.adobe.com/xap/1.0/bj/", value); }
        }

        /// <summary>
        /// Assigning null to a scheme property removes the package stored under its URI. Any other
        /// value is passed to Replace on its own, so packageKey only takes part in removal.
        /// </summary>
        private void SetPackage(string packageKey, XmpPackage package)
        {
            if (package == null)
            {
                collection.RemoveByUri(packageKey);
                return;
            }
            collection.Replace(package);
        }
        #endregion
    }
}
