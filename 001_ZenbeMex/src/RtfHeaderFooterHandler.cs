/*
 * Turns an RTF header or footer keyword into a HeaderFooter and adds it to
 * state.m().HeadersFooters. It looks up a dCZ destination, applies settings from that destination,
 * and sets the even-page and first-page flags from the keyword's suffix. It then reports "dn"
 * properties and reads the remaining tokens into the new HeaderFooter. ReportUnsupportedProperties
 * runs before ReadContent, and both draw tokens from the same reader.YK() tokenizer. Finally it
 * removes any earlier first-page entry of the same type and adds the new one.
 */
using System;
using ZenbeMex;

/// <summary>
/// Creates a header or footer.
/// </summary>
internal static class RtfHeaderFooterHandler
{
    /// <summary>
    /// Handles "header", "headerl", "headerr", "footer", "footerl", 'footerr', 
    /// "headerf" and "footerf" RTF keywords.
    /// </summary>
    internal static void HandleHeaderFooter(OCZ reader, qC7 state, string keyword)
    {
        // If the indexed lookup gives no dCZ, the keyword is ignored and nothing is created.
        dCZ destination = reader.TK()[state.t(), null, reader.o(), true] as dCZ;
        if (destination == null)
            return;

        // Even-page keywords ("headerl", "footerl") are skipped entirely when state.n() is
        // non-empty.
        if (!string.IsNullOrEmpty(state.n()) && IsEvenPage(keyword))
            return;

        HeaderFooter headerFooter = new HeaderFooter(reader.eK(), GetHeaderFooterType(state, keyword));

        // Header keywords take settings from destination.K() and footer keywords from
        // destination.I(). A null source leaves settings null, so the settings step is skipped.
        iC7 source = IsHeader(keyword) ? destination.K() : destination.I();
        FCb settings = source?.B();

        // For example, "footerl" sets reader.eK().O3().E to true before any content is read.
        if (IsEvenPage(keyword))
            reader.eK().O3().E = true;

        if (settings != null)
            settings.j(state.m().m());

        if (IsFirstPage(keyword))
            state.m().PageSetup.DifferentFirstPageHeaderFooter = true;

        ReportUnsupportedProperties(reader, keyword);

        ReadContent(reader, state, keyword, headerFooter);

        // Don't allow this header/footer to get it's contents from the previous one.
        headerFooter.IsLinkedToPrevious = false;
        // This runs before Add, while the collection holds only earlier entries.
        RemoveExistingFirstPageHeaderFooter(headerFooter, state);
        state.m().HeadersFooters.Add(headerFooter);
    }

    /// <summary>
    /// Remove an existing headerf or footerf of the same type.
    /// </summary>
    private static void RemoveExistingFirstPageHeaderFooter(HeaderFooter headerFooter, qC7 state)
    {
        // Only a HeaderFirst or FooterFirst type replaces an earlier one, and only when state.n()
        // is non-empty. A plain "header" also gets HeaderFirst in that case, so it replaces a
        // previous "headerf".
        if (!IsFirstPageType(headerFooter.HeaderFooterType))
            return;

        if (string.IsNullOrEmpty(state.n()))
            return;

        HeaderFooter existing = state.m().HeadersFooters[headerFooter.HeaderFooterType];
        if (existing == null)
            return;

        existing.Remove();
    }

    private static void ReadContent(OCZ reader, qC7 state, string keyword, HeaderFooter headerFooter)
    {
        // reader.Tr() is cleared so that nothing left from earlier reading carries into this
        // content.
        reader.Tr().Clear();
        bCZ tokenizer = reader.YK();
        while (tokenizer.t(keyword))
        {
            string token = tokenizer.s();
            // Tokens accepted by CCk.K go to lCZ.d. When it returns false, TUbiFb is called on
            // reader.YK() instead.
            if (CCk.K(token))
            {
                if (!lCZ.d(reader, headerFooter, state, keyword))
                    reader.YK().TUbiFb();
            }
            else
            {
                switch (token)
                {
                    case "h":
                    case "p": { 
                        BCZ.t(reader, token, headerFooter);
                        break;
                    } 
                    case "page": {
                        zC7.d(reader, headerFooter, null);
                    } break;
                    case "pard": {
                        ACZ.d(reader, headerFooter);
                        break;
                    } 
                    case "chftn": {
                        QCZ.d(reader, "chftn", headerFooter);
                        break;
                    } 
                    case "chpgn": {
                        SCZ.d(reader);
                        break;
                    } 
                    case "par": {
                        Paragraph paragraph = new Paragraph(reader.eK());
                        headerFooter.AppendChild(paragraph);
                        ECY.d(reader, paragraph);
                        break;
                    } 
                    case "sectnum": {
                        ECY.B(reader);
                        break;
                    } 
                    case "sect": {
                        ECY.b(reader);
                        break;
                    } 
                    case "nesttableprops": {
                        PCZ.d(reader);
                        break;
                    } 
                    // Tokens in the IsUnsupportedKeyword list raise a DataLoss warning tagged with
                    // the header or footer keyword. Any other unmatched token is passed to TUbiFb.
                    default:
                        {
                            if (IsUnsupportedKeyword(token))
                                reader.e3(WarningType.DataLoss, true, keyword);
                            else
                                tokenizer.TUbiFb();
                            break;
                        } 
                }
            }
        }

    }

    /// <summary>
    /// A null token counts as supported and returns false.
    /// </summary>
    private static bool IsUnsupportedKeyword(string token)
    {
        if (token == null)
            return false;

        return token == YFP.O(-746093104)
            || token == YFP.O(-746566622)
            || token == YFP.O(-746566448)
            || token == YFP.O(-746093068)
            || token == YFP.O(-746093108)
            || token == YFP.O(-746093122)
            || token == YFP.O(-746566646)
            || token == YFP.O(-746566169);
    }

    /// <summary>
    /// Tokens are read while tokenizer.I() is true. Each "dn" raises a MajorFormattingLoss warning,
    /// and every other token is ignored.
    /// </summary>
    private static void ReportUnsupportedProperties(OCZ reader, string keyword)
    {
        bCZ tokenizer = reader.YK();
        while (tokenizer.I())
        {
            if (tokenizer.s() == "dn")
            {
                reader.e3(WarningType.MajorFormattingLoss, false, keyword);
            }
        }
    }

    private static bool IsHeader(string keyword)
    {
        return keyword.StartsWith("header", StringComparison.Ordinal);
    }

    /// <summary>
    /// Only an "l" suffix counts, so "headerr" and "footerr" fall through to the primary types.
    /// </summary>
    private static bool IsEvenPage(string keyword)
    {
        return keyword.EndsWith("l", StringComparison.Ordinal);
    }

    /// <summary>
    /// True for "headerf" and "footerf".
    /// </summary>
    private static bool IsFirstPage(string keyword)
    {
        return keyword.EndsWith("f", StringComparison.Ordinal);
    }

    private static bool IsFirstPageType(HeaderFooterType type)
    {
        return (type == HeaderFooterType.FooterFirst || type == HeaderFooterType.HeaderFirst);
    }

    /// <summary>
    /// Example: "footerr" with an empty state.n() is neither even nor first-page, so it gives
    /// FooterPrimary. "header" with a non-empty state.n() gives HeaderFirst.
    /// </summary>
    private static HeaderFooterType GetHeaderFooterType(qC7 state, string keyword)
    {
        bool headerType = IsHeader(keyword);
        if (IsEvenPage(keyword))
            return headerType == false ? HeaderFooterType.FooterEven : HeaderFooterType.HeaderEven;

        // headerf and footerf
        // or if difference first page flagwas set
        if (IsFirstPage(keyword) || !string.IsNullOrEmpty(state.n()))
            return headerType == false ? HeaderFooterType.FooterFirst : HeaderFooterType.HeaderFirst;

        return headerType == false ? HeaderFooterType.FooterPrimary : HeaderFooterType.HeaderPrimary; // header and footer
    }
}
