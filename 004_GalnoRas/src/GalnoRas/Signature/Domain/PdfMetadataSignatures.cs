/*
 * Exposes a fixed set of ready-made PDF metadata signatures for common XMP properties, each
 * created once with an empty string value and a namespace prefix. Most sit under "xmp", Producer
 * and Keywords under "pdf", and Title, Subject, Description and Creator under "dc" with lower-case
 * names. The instances are shared, so a caller that changes one affects every later reader;
 * Clone(object) gives an independent copy carrying a real value under the same name and prefix.
 */
namespace GalnoRas.Signature.Domain
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public static class PdfMetadataSignatures
    {
        /// <summary>
        /// Each field holds an empty string value, so it marks which property to target rather than
        /// a value to write.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature author = new PdfMetadataSignature("Author", string.Empty, "xmp");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature createDate = new PdfMetadataSignature("CreateDate", string.Empty, "xmp");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature metadataDate = new PdfMetadataSignature("MetadataDate", string.Empty, "xmp");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature creatorTool = new PdfMetadataSignature("CreatorTool", string.Empty, "xmp");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature modifyDate = new PdfMetadataSignature("ModifyDate", string.Empty, "xmp");

        /// <summary>
        /// Qualifies as "pdf:Producer" through GetQualifiedName.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature producer = new PdfMetadataSignature("Producer", string.Empty, "pdf");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature entry = new PdfMetadataSignature("Entry", string.Empty, "xmp");
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature keywords = new PdfMetadataSignature("Keywords", string.Empty, "pdf");
        /// <summary>
        /// Lower-case name under "dc", so the qualified name is "dc:title".
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature title = new PdfMetadataSignature("title", string.Empty, "dc");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature subject = new PdfMetadataSignature("subject", string.Empty, "dc");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature description = new PdfMetadataSignature("description", string.Empty, "dc");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static PdfMetadataSignature creator = new PdfMetadataSignature("creator", string.Empty, "dc");

        /// <summary>
        /// Getters return the shared instance itself, not a copy.
        /// </summary>
        public static PdfMetadataSignature Author { get { return author; } private set { author = value; } }
        public static PdfMetadataSignature CreateDate { get { return createDate; } private set { createDate = value; } }
        public static PdfMetadataSignature MetadataDate { get { return metadataDate; } private set { metadataDate = value; } }
        public static PdfMetadataSignature CreatorTool { get { return creatorTool; } private set { creatorTool = value; } }
        public static PdfMetadataSignature ModifyDate { get { return modifyDate; } private set { modifyDate = value; } }
        public static PdfMetadataSignature Producer { get { return producer; } private set { producer = value; } }
        public static PdfMetadataSignature Entry { get { return entry; } private set { entry = value; } }
        public static PdfMetadataSignature Keywords { get { return keywords; } private set { keywords = value; } }
        public static PdfMetadataSignature Title { get { return title; } private set { title = value; } }
        public static PdfMetadataSignature Subject { get { return subject; } private set { subject = value; } }
        public static PdfMetadataSignature Description { get { return description; } private set { description = value; } }
        public static PdfMetadataSignature Creator { get { return creator; } private set { creator = value; } }
    }
}
