/*
 * Writes field-result text into a document. When the document's field options enable bidi text on
 * update, the text is split into runs whose right-to-left flag follows each segment's direction;
 * otherwise it is written unchanged. Text is parsed into FieldCode fragments, and each fragment's
 * segments become runs whose attributes come from an IPageSource factory. Those runs go to an
 * IRunSink: a DocumentBuilder-backed writer, a list collector or a pair collector. The shared
 * Instance is handed to FieldCode as its IRecordWriter callback, which gives numbers the direction
 * of the text before them. Values with bidi markup are split at line breaks when the option is
 * off, and each paragraph takes its direction from its break character.
 */
using System;
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Fields;

internal sealed partial class BidiFieldWriter : IRecordWriter
{
    private BidiFieldWriter()
    {
    }

    /// <summary>
    /// Single shared instance, the only one the private constructor allows; it is passed to
    /// FieldCode as the IRecordWriter whose Write adjusts number directions during parsing.
    /// </summary>
    private static readonly BidiFieldWriter Instance = new BidiFieldWriter();

    /// <summary>
    /// Writes a text that is a result of a field update.
    /// </summary>
    /// <param name="field">The field that is being updated.</param>
    /// <param name="builder">The <see cref="DocumentBuilder"/> instance to write the text with.</param>
    /// <param name="text">The text to write.</param>
    internal static void WriteFieldText(Field field, DocumentBuilder builder, string text)
    {
        // The flag is false because, with a field given, WriteBidiFieldResultText takes the index
        // finder from the field and does not use the flag.
        WriteFieldResultText(field, builder, text, false);
    }

    internal static void WriteText(DocumentBuilder builder, string text, bool isUseBackwardCompatibleFlag)
    {
        // Without a field, the flag is the only input that chooses the index finder FormatFactory
        // creates.
        WriteFieldResultText(null, builder, text, isUseBackwardCompatibleFlag);
    }

    internal static void WriteFieldValue(Field field, DocumentBuilder builder, FieldFormat evalResult)
    {
        // Plain text is written when the value has no bidi markup or when bidi text is supported
        // on update, since parsing then assigns directions; only marked-up values with the option
        // off go paragraph by paragraph.
        if (!evalResult.HasBidiMarkup() || builder.Document.FieldOptions.IsBidiTextSupportedOnUpdate)
        {
            WriteFieldResultText(field, builder, evalResult.GetValue().GetText(), false);
            return;
        }

        WriteParagraphs(builder, evalResult.GetValue());
    }

    /// <summary>
    /// Writes a text that is a result of a field update.
    /// </summary>
    /// <param name="field">The field that is being updated.</param>
    /// <param name="builder">The <see cref="DocumentBuilder"/> instance to write the text with.</param>
    /// <param name="text">The text to write.</param>
    private static void WriteFieldResultText(Field field, DocumentBuilder builder, string text, bool isBidi)
    {
        // With the option off, field and isBidi are ignored and the text goes in as a single
        // write.
        if (!builder.Document.FieldOptions.IsBidiTextSupportedOnUpdate)
        {
            builder.Write(text);
            return;
        }

        WriteBidiFieldResultText(field, builder, text, isBidi);
    }

    private static void WriteBidiFieldResultText(Field field, DocumentBuilder builder, string text, bool isBidi)
    {
        IIndexFinder indexFinder = field != null ? field.GetIndexFinder() : FormatFactory.CreateIndexFinder(isBidi);
        IList<FieldCode> fragments = FieldCode.Parse(text, indexFinder, Instance);

        // The writer serves as both the run sink and the attribute factory, so runs go straight
        // into the builder.
        BuilderRunWriter dispatcher = CreateDispatcher(builder);

        foreach (FieldCode fragment in fragments)
        {
            WriteFragment(fragment, builder.Document, dispatcher, dispatcher);

            // A fragment that ends with a line break is followed by a new paragraph, so the next
            // fragment starts there.
            if (StringHelper.IsValid(fragment.GetLineBreak()))
            {
                builder.InsertParagraph();
            }
        }
    }

    internal static IList<Run> CreateRuns(string text, Document doc, IPageSource fieldResultAttrFactory, bool isBidi)
    {
        // Both run-creating entry points share ParseBidiStringAndWriteFragments and differ only in
        // the collector; this one returns the runs as a list.
        RunListCollector builder = CreateRunsListExperemental();

        ParseBidiStringAndWriteFragments(text, doc, builder, fieldResultAttrFactory, isBidi);

        return builder.GetRuns();
    }

    internal static NodeRange CreateRunCollection(string text, Document doc, IPageSource fieldResultAttrFactory, bool isBidi)
    {
        // Same parsing as CreateRuns, but the collector returns a NodeRange.
        RunPairCollector builder = CreateRunsBuilderExperemental();

        ParseBidiStringAndWriteFragments(text, doc, builder, fieldResultAttrFactory, isBidi);

        return builder.GetRange();
    }

    private static void WriteParagraphs(DocumentBuilder builder, FieldValue2 value)
    {
        // CRLF, then lone LF, become CR, so one IndexOf for a CR finds every break. Example:
        // "ab\r\ncd" becomes "ab\rcd"; "ab" is written, a break follows, start moves to 3, no CR
        // remains, and "cd" is written as the rest.
        FieldValue2 text = value.Replace(ControlChar.CrLf, ControlChar.Cr).Replace(ControlChar.Lf, ControlChar.Cr);
        int start = 0;
        // The <= lets a text that ends in a break take one more pass, which finds no rest and
        // stops.
        while (start <= text.GetLength())
        {
            int index = text.IndexOf("\r", start);
            if (index != -1)
            {
                int length = index - start;
                // Back-to-back breaks give zero length, so only the break itself is written.
                if (length > 0)
                {
                    WriteSegments(builder, text.Substring(start, length));
                }

                switch (builder.GetBreakMode())
                {
                    case BreakMode.NewParagraph:
                        // The paragraph returned by InsertParagraph gets the direction the current
                        // paragraph had, and the paragraph captured before the insert takes the
                        // RTL flag of the break character.
                        Paragraph paragraph = builder.CurrentParagraph;
                        builder.InsertParagraph().SetBidi(paragraph.GetBidi());
                        paragraph.SetBidi(text.GetInfoAt(index).IsRtl());
                        break;
                    case BreakMode.BreakCharacter:
                        // The break is written as a character, with its RTL flag passed on as the
                        // flag that chooses the index finder.
                        WriteText(builder, ControlChar.ParagraphBreak, text.GetInfoAt(index).IsRtl());
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                start = index + 1;
            }
            else
            {
                int rest = text.GetLength() - start;
                if (rest <= 0)
                {
                    break;
                }

                WriteSegments(builder, text.Substring(start, rest));
                return;
            }
        }
    }

    private static void WriteSegments(DocumentBuilder builder, FieldValue2 value)
    {
        foreach (NamedTarget segment in value.GetSegments())
        {
            // Each segment's name is the text, and its target is the flag passed to WriteText.
            WriteText(builder, segment.GetName(), segment.GetTarget());
        }
    }

    private static void ParseBidiStringAndWriteFragments(string text, Document doc, IRunSink builder, IPageSource fieldResultAttrFactory, bool isBidi)
    {
        // Text with line breaks is rejected before any run is added; the exception message refers
        // to TOC entries.
        if (FieldCode.HasLineBreaks(text))
        {
            throw new ArgumentException("LineBreaks are not allowed in TOC entries", StringTable2.Lookup(-2076810410));
        }

        if (!doc.FieldOptions.IsBidiTextSupportedOnUpdate)
        {
            // With bidi off, the whole text becomes one run with the factory's attributes
            // unchanged.
            builder.AddRun(new Run(doc, text, fieldResultAttrFactory.Create()));
            return;
        }

        // The whole text is one fragment, and isBidi becomes its direction: 1 for true, 0 for
        // false.
        FieldCode fragment = new FieldCode(text, Convert.ToInt32(isBidi), Instance);
        WriteFragment(fragment, doc, builder, fieldResultAttrFactory);
    }

    private static void WriteFragment(FieldCode fragment, Document doc, IRunSink builder, IPageSource fieldResultAttrFactory)
    {
        foreach (FieldRun2 segment in fragment.GetSegments())
        {
            // Segments whose text fails StringHelper.IsValid produce no run.
            if (StringHelper.IsValid(segment.GetText()))
            {
                // Attributes are requested from the factory for each run; RTL segments get the
                // bidi attribute set to true, and other segments have attribute 265 removed.
                FontProperties attrs = fieldResultAttrFactory.Create();
                if (segment.IsRtl())
                {
                    attrs.SetBidi(BoolValueWrapper.True);
                }
                else
                {
                    attrs.RemoveAttr(265);
                }

                Run run = new Run(doc, segment.GetText(), attrs);
                builder.AddRun(run);
            }
        }
    }

    void IRecordWriter.Write(FieldCode parent, BidiChar[] words)
    {
        // Numbers take the direction of the nearest non-number character before them, starting
        // from the parent's direction. Example: with an RTL parent, "12" at the start gets the RTL
        // value, and "34" after an LTR word gets the LTR value.
        int lastIsRtl = parent.GetDirection();
        foreach (BidiChar wordInfo in words)
        {
            BidiClass td = wordInfo.GetMetaChar();
            if (td == BidiClass.EuropeanNumber || td == BidiClass.ArabicNumber)
            {
                wordInfo.SetMetaChar(lastIsRtl);
            }
            else
            {
                lastIsRtl = wordInfo.GetIsRtl();
            }
        }
    }

    private static RunListCollector CreateRunsListExperemental()
    {
        return new RunListCollector();
    }

    private static RunPairCollector CreateRunsBuilderExperemental()
    {
        return new RunPairCollector();
    }

    private static BuilderRunWriter CreateDispatcher(DocumentBuilder builder)
    {
        return new BuilderRunWriter(builder);
    }

    private sealed partial class RunListCollector : IRunSink
    {
        private readonly List<Run> fieldRuns = new List<Run>();

        public RunListCollector() { }
    }

    private sealed partial class RunPairCollector : IRunSink
    {
        private Run singleRun;
        private Run secondRun;

        public RunPairCollector() { }
    }

    private sealed partial class BuilderRunWriter : IRunSink, IPageSource
    {
        private readonly DocumentBuilder builder;

        internal BuilderRunWriter(DocumentBuilder builder)
        {
            this.builder = builder;
        }
    }

    /// <summary>
    /// Receives runs from WriteFragment and from the bidi-off shortcut; the three nested classes
    /// above implement it.
    /// </summary>
    private interface IRunSink
    {
        void AddRun(Run run);
    }
}
