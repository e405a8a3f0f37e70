internal sealed partial class FontRunVisitor : ZenbeMex.DocumentVisitor {
    public FontRunVisitor() {
    }

    public override ZenbeMex.VisitorAction VisitRun(ZenbeMex.Run run) {
        string text = run.Text;
        // Runs whose text StringHelper.HasText rejects are left as they are.
        if (!StringHelper.HasText(text)) {
            return ZenbeMex.VisitorAction.Continue;
        }

        string fontName =
           ClassifyCharacter(text [0 ]);
        int start =
           0;
        // Each time the classification changes at i, the segment since start, of length i - start,
        // goes to SplitRun with its classification; e.g. 'a', 'b' then char 20000 changes at i = 2
        // and passes length 2.
        for (int i = 1; i < text.Length; i++ ) {
            string charFont =
               ClassifyCharacter(text [i ]);
            if (fontName != charFont) {
                SplitRun(run, i - start, fontName);
                fontName = charFont;
                start = i;
            }
        }

        // Only the final segment's classification, or the single one for uniform text, becomes
        // this run's font name.
        run.Font.Name =
           fontName;
        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// Maps a character to a font name by numeric code point ranges tested in order; values below
    /// 4352, and any matched by no range, get the same default name.
    /// </summary>
    internal static string ClassifyCharacter(char c) {
        if (c < 4352) {
            return StringTable.GetString(1247023619 );
        }

        if (c >= 19968 && c <= 40959 || (c >= 11904 && c <= 12271 || (c >= 12544 && c <= 12591 || (c >= 12688 && c <= 12783 || c >= 65072 && c <= 65103 )))) {
            return StringTable.GetString(1247390482 );
        }

        if (c >= 12288 && c <= 12543 || (c >= 12784 && c <= 12799 || (c >= 12832 && c <= 12895 || (c >= 12928 && c <= 13055 || (c >= 13056 && c <= 13311 || c >= 64016 && c <= 64255 ))))) {
            return StringTable.GetString(1247023582 );
        }

        // This test and the next return the same name, so both groups of ranges share it.
        if (c >= 4352 && c <= 4607 || (c >= 12592 && c <= 12687 || (c >= 43360 && c <= 43391 || c >= 44032 && c <= 55295 ))) {
            return StringTable.GetString(1247390457 );
        }

        if (c >= 12800 && c <= 12831 || (c >= 12896 && c <= 12927 || (c >= 13312 && c <= 19903 || c >= 63744 && c <= 64015 ))) {
            return StringTable.GetString(1247390457 );
        }

        if (c >= 12272 && c <= 12287 ) {
            return StringTable.GetString(1247390445 );
        }

        if (c >= 40960 && c <= 42191 ) {
            return StringTable.GetString(1247390423 );
        }

        return StringTable.GetString(1247023619 );
    }
}
