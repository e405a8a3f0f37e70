/// <summary>
/// Rewrites text by a numeric kind: 0 returns it unchanged, 1 and 2 call the text's own methods, 3
/// and 4 rewrite word-start characters in a builder copy, 5 widens printable ASCII, and any other
/// kind throws.
/// </summary>
internal static class TextCaseConverter {
    internal static CUk Convert(CUk text, r4 caseKind) {
        switch (caseKind) {
        case (r4)1:
            return text.K();
        case (r4)2:
            return text.I();
        case (r4)3:
            return TextCaseConverter.ToTitleCase(text);
        case (r4)4:
            return ToSentenceCase(text);
        case (r4)5:
            return ToFullWidth(text);
        case (r4)0:
            return text;
        default:
            throw new System.InvalidOperationException(YFP.O(-745991999));
        }
    }

    private static CUk ToTitleCase(CUk text) {
        if (text == null) {
            throw new System.ArgumentNullException(YFP.O(-746038353));
        }
        // inWord resets on each character MN.y accepts, so only the first character of each run
        // gets item.b() and the rest get item.m().
        bool inWord = false;
        oUk builder = new oUk(text);
        for (int index = 0; index < builder.guiFd(); index++) {
            hUk item = builder.n(index);
            if (MN.y(item.muiFd())) {
                inWord = false;
            } else if (!inWord) {
                builder.B(index, item.b());
                inWord = true;
            } else {
                builder.B(index, item.m());
            }
        }
        return builder.Q();
    }

    private static CUk ToSentenceCase(CUk text) {
        if (text == null) {
            throw new System.ArgumentNullException(YFP.O(-746038382));
        }
        oUk builder = new oUk(text);
        for (int index = 0; index < builder.guiFd(); index++) {
            hUk item = builder.n(index);
            if (!MN.y(item.muiFd())) {
                builder.B(index, item.b());
                // Only the first character that MN.y rejects is rewritten, and the loop stops
                // there.
                break;
            }
        }
        return builder.Q();
    }

    private static CUk ToFullWidth(CUk text) {
        if (WUk.m(text)) {
            return CUk.d;
        }
        oUk builder = new oUk();
        foreach (mu item in (System.Collections.Generic.IEnumerable<mu>)text) {
            char ch = item.muiFd();
            // Maps '!' to '~' onto U+FF01 to U+FF5E; for example, 'A' (65) gives 65280 | 33 =
            // U+FF21, and the OR equals addition because ch - 32 stays below 256.
            if (ch > ' ' && ch < 127) {
                builder.g((char)(65280 | ch - 32), (hUk)(object)item);
            } else if (ch == ' ') {
                builder.g('\u3000', (hUk)(object)item);
            } else {
                builder.O((hUk)(object)item);
            }
        }
        return builder.Q();
    }
}
