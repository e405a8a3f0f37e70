// Stand-in for the DraneZo PDF library's DocumentPrivilege: what a protected document still allows.
namespace DraneZo.Facades
{
    public class DocumentPrivilege
    {
        public bool AllowAssembly { get; set; }

        public bool AllowCopy { get; set; }

        public bool AllowDegradedPrinting { get; set; }

        public bool AllowFillIn { get; set; }

        public bool AllowModifyAnnotations { get; set; }

        public bool AllowModifyContents { get; set; }

        public bool AllowPrint { get; set; }

        public bool AllowScreenReaders { get; set; }

        internal int ToPermissions()
        {
            Permissions p = 0;
            if (AllowPrint || AllowDegradedPrinting) p |= Permissions.PrintDocument;
            if (AllowPrint) p |= Permissions.PrintingQuality;
            if (AllowModifyContents) p |= Permissions.ModifyContent;
            if (AllowCopy) p |= Permissions.ExtractContent;
            if (AllowScreenReaders) p |= Permissions.ExtractContentWithDisabilities;
            if (AllowModifyAnnotations) p |= Permissions.ModifyTextAnnotations;
            if (AllowFillIn) p |= Permissions.FillForm;
            if (AllowAssembly) p |= Permissions.AssembleDocument;
            return (int)p;
        }
    }
}
