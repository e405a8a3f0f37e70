namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Encapsulates XMP Basic Job Ticket schema properties.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpBasicJobTicketPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpBasicJobTicketPackage"/> class, with the "xmpBJ" prefix and the <see cref="XmpNamespaces.BasicJob"/> namespace.
        /// </summary>
        public XmpBasicJobTicketPackage()
            : base("xmpBJ", XmpNamespaces.BasicJob)
        {
        }

        
        /// <summary>
        /// Sets the jobs.
        /// </summary>
        /// <value>The jobs.</value>
        public XmpJob[] Jobs
        {
            // Write-only. The jobs are stored as an unordered XMP array.
            set
            {
                // This property name must match the one checked in CreateComplexType, or the items
                // will not be read back as XmpJob.
                this.Set("xmpBJ:JobRef", XmpArray.From(value, (XmpArrayType.Unordered)));
            }
        }

        internal override XmpComplexType CreateComplexType(string name)
        {
            // Items under "xmpBJ:JobRef" are built as XmpJob; all other names fall back to the
            // base.
            if (name == @"xmpBJ:JobRef")
            {
                return new XmpJob();
            }
            return base.CreateComplexType(name);
        }
    }
}
