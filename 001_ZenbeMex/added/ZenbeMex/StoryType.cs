namespace ZenbeMex
{
    // Public enumeration the library files use; members from their uses.
    public enum StoryType
    {
        None,
        Comments,
        EndnoteContinuationNotice,
        EndnoteContinuationSeparator,
        EndnoteSeparator,
        Endnotes,
        EvenPagesFooter,
        EvenPagesHeader,
        FirstPageFooter,
        FirstPageHeader,
        FootnoteContinuationNotice,
        FootnoteContinuationSeparator,
        FootnoteSeparator,
        Footnotes,
        MainText,
        PrimaryFooter,
        PrimaryHeader,
        Textbox
    }
}
