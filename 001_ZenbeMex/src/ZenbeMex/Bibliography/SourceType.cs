namespace ZenbeMex.Bibliography
{
    /// <summary>
    /// Specifies the source type.
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// Source type that specifies an article published in a periodical.
        /// </summary>
        ArticleInAPeriodical = 0,

        /// <summary>
        /// Source type that specifies a book.
        /// </summary>
        Book = 1,

        /// <summary>
        /// Source type that specifies a book section.
        /// </summary>
        BookSection = 2,

        /// <summary>
        /// Source type that specifies an article published in a journal.
        /// </summary>
        JournalArticle = 3,
    
        /// <summary>
        /// Source type that specifies a conference proceedings.
        /// </summary>
        ConferenceProceedings = 4,

        /// <summary>
        /// Source type that specifies a report.
        /// </summary>
        Report = 5,

        /// <summary>
        /// Source type that specifies a sound recording.
        /// </summary>
        SoundRecording = 6,

        /// <summary>
        /// Source type that specifies a performance.
        /// </summary>
        Performance = 7,

        /// <summary>
        /// Source type that specifies an object art.
        /// </summary>
        Art = 8,

        /// <summary>
        /// Source type that specifies a document from internet site.
        /// </summary>
        DocumentFromInternetSite = 9,

        /// <summary>
        /// Source type that specifies an internet site.
        /// </summary>
        InternetSite = 10,

        /// <summary>
        /// Source type that specifies a film.
        /// </summary>
        Film = 11,

        /// <summary>
        /// Source type that specifies an interview.
        /// </summary>
        Interview = 12,

        /// <summary>
        /// Source type that specifies a patent.
        /// </summary>
        Patent = 13,

        /// <summary>
        /// Source type that specifies an electronic source.
        /// </summary>
        Electronic = 14,

        /// <summary>
        /// Source type that specifies a reference to a legal case.
        /// </summary>
        Case = 15,

        /// <summary>
        /// Source type that specifies a miscellaneous type.
        /// </summary>
        Misc = 16,
    }
}
