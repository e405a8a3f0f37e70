using System.Text.RegularExpressions;
namespace GalnoRas.Comparison.Options
{
    using System;
    using System.Drawing;
    using System.Runtime;

    using System.Runtime.InteropServices;
   
    /// <summary>
    /// Holds every option for one comparison. The constructor gives each option a default value.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class CompareOptions
    {
        int sensitivityOfComparison;
        int? sensitivityOfComparisonForTables;
        /// <summary>
        /// This value is readonly and is exposed only through GetHighlightColor. It does not follow
        /// DeletedItemStyle.FontColor, even though both start as red.
        /// </summary>
        readonly System.Drawing.Color highlightColor = Color.Red;
        PaperSize paperSize;
        bool showDeletedContent;
        bool showInsertedContent;
        bool generateSummaryPage;
        bool extendedSummaryPage;
        bool showOnlySummaryPage;
        bool detectStyleChanges;
        bool markNestedContent;
        bool calculateCoordinates;
        CalculateCoordinatesModeEnumeration calculateCoordinatesMode;
        bool headerFootersComparison;
        GalnoRas.Comparison.Options.DetalisationLevel detalisationLevel;
        bool markChangedContent;
        GalnoRas.Comparison.Options.StyleSettings insertedItemStyle;
        GalnoRas.Comparison.Options.StyleSettings deletedItemStyle;
        GalnoRas.Comparison.Options.StyleSettings changedItemStyle;
        bool markLineBreaks;
        bool compareBookmarks;
        bool compareVariableProperty;
        bool compareDocumentProperty;
        bool wordTrackChanges;
        bool showOnlyChanged;
        bool directoryCompare;
        string userMasterPath;
        GalnoRas.Comparison.Options.FolderComparisonExtension folderComparisonExtension;
        string revisionAuthorName;
        GalnoRas.Comparison.Options.PasswordSaveOption passwordSaveOption;
        GalnoRas.Comparison.Options.OriginalSize originalSize;
        GalnoRas.Comparison.Options.DiagramMasterSetting diagramMasterSetting;
        bool showRevisions;
        bool leaveGaps;
        bool wordSeparatorsEnabled;
        internal System.Text.RegularExpressions.Regex wordSplitRegex;
        internal CharRange[] charRanges;
        internal System.Text.RegularExpressions.Regex separatorRegex;
        internal SessionInfo diffHelper;
        GalnoRas.Comparison.Options.FileAuthorMetadata authorMetadata;
        public CompareOptions() 
        {
            this.ShowDeletedContent = true;
            this.ShowInsertedContent = true;
            this.GenerateSummaryPage = true;
            this.ExtendedSummaryPage = false;
            this.ShowOnlySummaryPage = false;
            this.DetectStyleChanges = false;
            this.MarkNestedContent = false;

            this.CalculateCoordinates = false;
            this.CalculateCoordinatesMode = CalculateCoordinatesModeEnumeration.Result;
            
            this.DetalisationLevel = GalnoRas.Comparison.Options.DetalisationLevel.Middle;
            this.MarkChangedContent = false;

            // Each instance gets its own StyleSettings objects, so changing a style on one
            // CompareOptions leaves every other instance untouched.
            this.InsertedItemStyle = new GalnoRas.Comparison.Options.StyleSettings();
            this.InsertedItemStyle.FontColor = System.Drawing.Color.Blue;
            this.InsertedItemStyle.IsBold = false;
            this.InsertedItemStyle.IsItalic = false;
            this.InsertedItemStyle.IsUnderline = false;
            this.InsertedItemStyle.IsStrikethrough = false;

            this.DeletedItemStyle = new StyleSettings();
            this.DeletedItemStyle.FontColor = System.Drawing.Color.Red;
            this.DeletedItemStyle.IsBold = false;
            this.DeletedItemStyle.IsItalic = false;
            this.DeletedItemStyle.IsUnderline = false;
            this.DeletedItemStyle.IsStrikethrough = false;

            this.ChangedItemStyle = new GalnoRas.Comparison.Options.StyleSettings();
            this.ChangedItemStyle.FontColor = System.Drawing.Color.Green;
            this.ChangedItemStyle.IsBold = false;
            this.ChangedItemStyle.IsItalic = false;
            this.ChangedItemStyle.IsUnderline = false;
            this.ChangedItemStyle.IsStrikethrough = false;

            this.CompareBookmarks = false;
            this.CompareVariableProperty = false;
            this.CompareDocumentProperty = false;
            this.PasswordSaveOption = GalnoRas.Comparison.Options.PasswordSaveOption.None;
            this.SetAuthorMetadata(new GalnoRas.Comparison.Options.FileAuthorMetadata());
            // Both regexes start with the default pattern. They are separate objects built from
            // the same empty input.
            this.separatorRegex = BuildSeparatorRegex(new char[0]);
            this.wordSplitRegex = BuildSeparatorRegex(new char[0]);
            // Word separators start disabled, even though both regexes have already been built.
            this.SetWordSeparatorsEnabled(false);
            this.DiagramMasterSetting = new GalnoRas.Comparison.Options.DiagramMasterSetting();
            // Stays empty until SetCharRangesFromText finds at least one character of 0x20 or
            // above.
            this.charRanges = new CharRange[0];
            this.OriginalSize = (new GalnoRas.Comparison.Options.OriginalSize() { Height = 877, Width = 620 });
            // The default of 75 falls inside the 0..100 range that the setter enforces.
            this.SensitivityOfComparison = 75;
            // Null means no table-specific sensitivity has been set.
            this.SensitivityOfComparisonForTables = null;
            this.HeaderFootersComparison = true;
            this.PaperSize = GalnoRas.Comparison.Options.PaperSize.Default;
            this.diffHelper = new SessionInfo();
            this.ShowRevisions = true;
            this.LeaveGaps = false;
            this.WordTrackChanges = false;
            // UserMasterPath and RevisionAuthorName both start as null.
            this.UserMasterPath = null;
            this.RevisionAuthorName = (string)null;
            this.DirectoryCompare = false;
            this.ShowOnlyChanged = false;
            // Directory results default to TXT. This is the only field that holds a folder
            // comparison setting other than DirectoryCompare and ShowOnlyChanged.
            this.FolderComparisonExtension = GalnoRas.Comparison.Options.FolderComparisonExtension.TXT;
            this.MarkLineBreaks = false;
        }

        /// <summary>
        /// Returns or sets Paper Size. A4, B5, Letter ...
        /// </summary>
        public PaperSize PaperSize { get { return paperSize; } set { this.paperSize = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to show deleted text in document.
        /// </summary>
        public bool ShowDeletedContent { get { return showDeletedContent; } set { this.showDeletedContent = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to show inserted text in document.
        /// </summary>
        public bool ShowInsertedContent { get { return showInsertedContent; } set { this.showInsertedContent = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to generate summary page in document.
        /// </summary>
        public bool GenerateSummaryPage { get { return generateSummaryPage; } set { this.generateSummaryPage = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to generate summary page in document with details.
        /// </summary>
        public bool ExtendedSummaryPage { get { return extendedSummaryPage; } set { this.extendedSummaryPage = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to generate document with only summary page.
        /// </summary>
        public bool ShowOnlySummaryPage { get { return showOnlySummaryPage; } set { this.showOnlySummaryPage = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to show style changes in documents.
        /// </summary>
        public bool DetectStyleChanges { get { return detectStyleChanges; } set { this.detectStyleChanges = value; } }
        /// <summary>
        /// Returns or sets  an option which determines whether to show changes in nested content, e.g. in TextBox, Table cells, etc.
        /// </summary>
        public bool MarkNestedContent { get { return markNestedContent; } set { this.markNestedContent = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to calculate coordinates of changed Elements.
        /// </summary>
        public bool CalculateCoordinates { get { return calculateCoordinates; } set { this.calculateCoordinates = value; } }
        /// <summary>
        /// Returns or sets an option how the coordinates of changes should be calculated.
        /// </summary>
        public CalculateCoordinatesModeEnumeration CalculateCoordinatesMode { get { return this.calculateCoordinatesMode; } set { this.calculateCoordinatesMode = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to compare headers and footers.
        /// </summary>
        public bool HeaderFootersComparison { get { return this.headerFootersComparison; } set { this.headerFootersComparison = value; } }
        /// <summary>
        ///<para>Returns or sets an option which determines level of detail of shape comparison.</para>
        ///</summary>
        public DetalisationLevel DetalisationLevel { get { return this.detalisationLevel; } set { this.detalisationLevel = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to change content color or not.
        /// </summary>
        public bool MarkChangedContent { get { return markChangedContent; } set { this.markChangedContent = value; } }
        /// <summary>
        /// Returns or sets style settings for inserted items (colors, italic, bold, underline and strikethrough).
        /// </summary>
        public StyleSettings InsertedItemStyle { get { return insertedItemStyle; } set { this.insertedItemStyle = value; } }
        /// <summary>
        /// Returns or sets style settings for deleted items (colors, italic, bold, underline and strikethrough).
        /// </summary>
        public StyleSettings DeletedItemStyle { get { return deletedItemStyle; } set { this.deletedItemStyle = value; } }
        /// <summary>
        /// Returns or sets style settings for changed items (colors, italic, bold, underline and strikethrough).
        /// </summary>
        public StyleSettings ChangedItemStyle { get { return changedItemStyle; } set { this.changedItemStyle = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to mark line break changes in document.
        /// </summary>
        public bool MarkLineBreaks { get { return markLineBreaks; } set { this.markLineBreaks = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to compare bookmarks in document.
        /// </summary>
        public bool CompareBookmarks { get { return compareBookmarks; } set { this.compareBookmarks = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to compare variable properties in document.
        /// </summary>
        public bool CompareVariableProperty { get { return compareVariableProperty; } set { this.compareVariableProperty = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to compare document properties in document.
        /// </summary>
        public bool CompareDocumentProperty { get { return compareDocumentProperty; } set { this.compareDocumentProperty = value; } }
        /// <summary>
        /// Returns or sets an option which identifies tracking changes.
        /// </summary>
        public bool WordTrackChanges { get { return wordTrackChanges; } set { this.wordTrackChanges = value; } }
        /// <summary>
        /// For directory comparing only! If true, only changed files will be added to comparison list.
        /// </summary>
        public bool ShowOnlyChanged { get { return showOnlyChanged; } set { this.showOnlyChanged = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether directories are compared.
        /// </summary>
        public bool DirectoryCompare { get { return directoryCompare; } set { this.directoryCompare = value; } }
        /// <summary>
        /// Path to user's style chart in XML format
        /// </summary>
        public string UserMasterPath { get { return userMasterPath; } set { this.userMasterPath = value; } }
        /// <summary>
        /// Type of result files of Directory comparing
        /// </summary>
        public FolderComparisonExtension FolderComparisonExtension { get { return folderComparisonExtension; } set { this.folderComparisonExtension = value; } }
        /// <summary>
        /// Returns or sets author of the change.
        /// </summary>
        public string RevisionAuthorName { get { return this.revisionAuthorName; } set { this.revisionAuthorName = value; } }
        /// <summary>
        /// Sensitivity value ( 0-100 ) used during files comparison.
        /// </summary>
        public int SensitivityOfComparison
        {
            get
            {
                return this.sensitivityOfComparison;
            }
            set
            {
                // Clamps the value into 0..100, so 150 is stored as 100 and -5 is stored as 0.
                if (value > 100)
                    this.sensitivityOfComparison = 100;
                else if (value < 0)
                    this.sensitivityOfComparison = 0;
                else
                    this.sensitivityOfComparison = value;
            }
        }
        /// <summary>
        /// Sensitivity value ( 0-100 ) used during files comparison of Excel table.
        /// </summary>
        public int? SensitivityOfComparisonForTables
        {
            get
            {
                return this.sensitivityOfComparisonForTables;
            }
            set
            {
                // A null value fails both comparisons and is stored as null, which the constructor
                // uses as the default. Any other value is clamped into 0..100, as
                // SensitivityOfComparison is.
                if (value > 100)
                    this.sensitivityOfComparisonForTables = 100;
                else if (value < 0)
                    this.sensitivityOfComparisonForTables = 0;
                else
                    this.sensitivityOfComparisonForTables = value;
            }
        }
        /// <summary>
        /// Sets delimiters when comparing text format documents.
        /// </summary>
        public char[] WordsSeparatorChars
        {
            // This property is write-only. It rebuilds both regexes from the same characters but
            // does not change the wordSeparatorsEnabled flag. Assigning an empty array brings back
            // the default pattern.
            set
            {
                this.separatorRegex = BuildSeparatorRegex(value);
                this.wordSplitRegex = BuildSeparatorRegex(value);
            }
        }
        /// <summary>
        /// Returns or sets an option which determines password property of the destination file.
        /// </summary>
        public PasswordSaveOption PasswordSaveOption { get { return this.passwordSaveOption; } set { this.passwordSaveOption = value; } }
        /// <summary>
        /// Gets or sets the original size of the destination file.
        /// </summary>
        public OriginalSize OriginalSize { get { return originalSize; } set { this.originalSize = value; } }
        /// <summary>
        /// Used only for shape files. Gets or sets the diagram master setting.
        /// </summary>
        public DiagramMasterSetting DiagramMasterSetting { get { return diagramMasterSetting; } set { this.diagramMasterSetting = value; } }
        /// <summary>
        /// Returns or sets whether to show revisions in document.
        /// </summary>
        public bool ShowRevisions { get { return showRevisions; } set { this.showRevisions = value; } }
        /// <summary>
        /// Returns or sets an option which determines whether to leave gaps.
        /// </summary>
        public bool LeaveGaps { get { return leaveGaps; } set { this.leaveGaps = value; } }
        internal bool GetWordSeparatorsEnabled() => this.wordSeparatorsEnabled;
        internal void SetWordSeparatorsEnabled(bool enabled) => this.wordSeparatorsEnabled = enabled;
        internal FileAuthorMetadata GetAuthorMetadata() => this.authorMetadata;
        internal void SetAuthorMetadata(GalnoRas.Comparison.Options.FileAuthorMetadata metadata) => this.authorMetadata = metadata;
        internal System.Drawing.Color GetHighlightColor() => this.highlightColor;
        /// <summary>
        /// Collects the distinct UTF-16 code units of text that are 0x20 or above, sorts them and
        /// groups them into CharRange spans. A new span starts wherever two neighbouring values
        /// differ by more than 10. For example, "caz" gives 97, 99 and 122, which become [97,99]
        /// and [122,122]. The span [97,99] also covers 98, which is not in the text. If text is
        /// null, text.Length throws.
        /// </summary>
        internal void SetCharRangesFromText(String text)
        {
            var lst_unicodeData = new System.Collections.Generic.List<int>();
            for(int i=0;i<text.Length;i++)
            {
                // Values below 0x20 are control characters and never form part of a span. The
                // Contains check keeps repeated characters from adding duplicates.
                if(text[i]>=0x20 && !lst_unicodeData.Contains(Convert.ToInt32(text[i])))
                {
                    lst_unicodeData.Add(Convert.ToInt32(text[i]));
                }
            }
            // Sorting makes neighbouring list entries adjacent in value, which the gap check below
            // depends on.
            lst_unicodeData.Sort();
            CharRange[] rdRanges = null;
            switch(lst_unicodeData.Count)
            {
            // An empty text, or one holding only control characters, returns without assigning, so
            // the previous charRanges stays in place.
            case 0:
                return;
            case 1:
                // A single value gives a span whose start and end are the same.
                rdRanges = new CharRange[]{ new CharRange(lst_unicodeData[0],lst_unicodeData[0])};
                break;
            default:
                System.Collections.Generic.List<CharRange> lst_ranges = new System.Collections.Generic.List<CharRange>();
                // startIdx holds the first code unit of the span that is still open, not a list
                // index.
                int startIdx = lst_unicodeData[0];
                for(int i=1;i<lst_unicodeData.Count;i++)
                {
                    // A gap of exactly 10 keeps both values in one span, so 100 and 110 give
                    // [100,110]. A gap of 11 splits them.
                    if (lst_unicodeData[i] - lst_unicodeData[i - 1] > 10)
                    {
                        lst_ranges.Add(new CharRange(startIdx, lst_unicodeData[i - 1]));
                        startIdx=lst_unicodeData[i];
                    }
                }
                // The loop only closes a span when it finds a gap, so the last open span is added
                // here.
                lst_ranges.Add(new CharRange(startIdx, lst_unicodeData[lst_unicodeData.Count - 1]));
                rdRanges = lst_ranges.ToArray();
                break;
            }
            this.charRanges = rdRanges;
        }
        /// <summary>
        /// An empty array gives the default pattern. The array must not be null, because
        /// separators.Length is read first.
        /// </summary>
        internal static System.Text.RegularExpressions.Regex BuildSeparatorRegex(char[] separators)
        {
            System.Collections.Generic.List<char> lst_regexEscape = new System.Collections.Generic.List<char>() {
                    '.',
                    '\\',
                    '*',
                    '+',
                    '?',
                    '^',
                    '$',
                    '(',
                    ')',
                    '[',
                    ']',
                    '{',
                    '}',
                    '|'
                 };
            // The default pattern matches any single non-word character, or a whole run of digits
            // as one match.
            var rdRegex =new System.Text.RegularExpressions.Regex(@"(\W)|(\d+)",System.Text.RegularExpressions.RegexOptions.Compiled);
            if(separators.Length>0)
            {
                string pattern = null;
                var stb= new System.Text.StringBuilder();
                foreach(char chr in separators) 
                {
                      // Regex metacharacters in the list are escaped with a backslash, so '.'
                      // matches only a dot. Each separator is its own capturing group, so { '.',
                      // ',' } builds "(\.)|(,)|". Because the groups capture, Regex.Split with
                      // this pattern keeps the separators in its result.
                      stb.Append(lst_regexEscape.Contains(chr) ? @"(\" + chr.ToString() + @")|" : @"(" + chr.ToString() + @")|");
                }
                pattern = stb.ToString();
                // Drops the trailing '|'. Left in place, it would add an empty alternative that
                // matches at every position.
                rdRegex = new System.Text.RegularExpressions.Regex(pattern.Substring(0, pattern.Length - 1), System.Text.RegularExpressions.RegexOptions.Compiled);
            }
            return rdRegex;
        }
    }
}
namespace GalnoRas.Comparison.Options
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using System.Runtime.InteropServices;
    /// <summary>
    /// Holds the master-shape settings used when diagrams are compared. It is hidden from COM
    /// clients.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class DiagramMasterSetting
    {
        bool useSourceMaster;
        string masterPath;
        public DiagramMasterSetting()
        {
            this.UseSourceMaster = true;
            // Writes the field directly rather than going through MasterPath. The MasterPath
            // setter would set UseSourceMaster to false for any non-empty path.
            this.masterPath = "..\\..\\..\\..\\..\\src\\GalnoRas.Comparison\\Diagram\\GalnoRas.Comparison.Diagram.Format\\DiagramMasters\\Basic Shapes.vssx";
        }

        /// <summary>
        ///  <para>Default: True</para>
        /// If true any masters used in source will be included to destination drawing. 
        /// </summary>
        public bool UseSourceMaster { get { return useSourceMaster; } set { this.useSourceMaster = value; } }
        /// <summary>
        /// Custom master drawing path.
        /// </summary>
        public string MasterPath { get { return ((string.IsNullOrEmpty(masterPath)) ? "..\\..\\..\\..\\..\\src\\GalnoRas.Comparison\\Diagram\\GalnoRas.Comparison.Diagram.Format\\DiagramMasters\\Basic Shapes.vssx" : masterPath); } set { if (string.IsNullOrEmpty(value)) this.masterPath = "..\\..\\..\\..\\..\\src\\GalnoRas.Comparison\\Diagram\\GalnoRas.Comparison.Diagram.Format\\DiagramMasters\\Basic Shapes.vssx"; else { this.UseSourceMaster = false; this.masterPath = value; } } }
    }
}
