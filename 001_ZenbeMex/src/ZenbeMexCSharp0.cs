/*
 * Wraps a native rendering session and carries two smaller helpers for loading strings and writing
 * CSS. SessionHandle writes a style and level into global native parameters and opens a handle,
 * retrying with an advanced style until the open works or no further style is left. It then reads
 * the parameters back into the style it actually got. ResourceStringTable parses a binary table of
 * keyed strings into per-story lists, and PageRangeSelector turns a page list such as "1-3, 5"
 * into ranges. CssStylesheetWriter emits collected CSS lines once through a caller's stream and
 * then as a style element, or as a link to an external sheet.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml.Schema;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Properties;
using ZenbeMex.Replacing;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using ZenbeMex.Validation;
#pragma warning disable CS1591
#pragma warning disable CS0067
#pragma warning disable CS0169
#pragma warning disable CS0169
#pragma warning disable CS0414
#pragma warning disable CS3021

/// <summary>
/// Owns one native handle and the result of opening it; the native parameters are process-wide, so
/// every change to them goes through NativeApi.SyncRoot.
/// </summary>
sealed class SessionHandle : BenchmarkSuiteBase
{
    #region Fields

    /// <summary>
    /// Handle the session was opened on; the private constructor sets it and Disconnect closes it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IHandleHolder2 holder;

    /// <summary>
    /// Value returned by the native Open; Attach binds it and ReleaseResources releases it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ApiResult result;

    #endregion
    #region Constructors

    private SessionHandle(IHandleHolder2 source)
    {
        // A NativeHandleNode is used as it is, so no extra handle is duplicated.
        if (source is NativeHandleNode)
        {
            this.SetHolder(source);
            return;
        }

        // Any other holder gets its native handle duplicated into a new node, so this session has
        // its own handle.
        this.SetHolder(new NativeHandleNode(NativeApi.DuplicateHandle(source.GetHandle()), null));
    }

    /// <summary>
    /// Opens the session under the native lock and fills Style with the values the native side
    /// reports, not the ones that were asked for; throws ConversionException if every attempt
    /// fails.
    /// </summary>
    public SessionHandle(CellStyle style, IHandleHolder2 source, IRenderContext context, int level, int subLevel, LoadFlags2 flags) : this(source)
    {
        // The lock covers both setting the parameters and Open, so another thread cannot change
        // the global parameters between the two calls.
        object syncRoot = NativeApi.SyncRoot;
        Monitor.Enter(syncRoot);

        try
        {
            bool retry = false;

            do
            {
                // Parameters are applied again on every pass, because TryAdvance may have replaced
                // the style.
                ApplyParameters(style, context, level, subLevel, flags);
                this.SetResult(new ApiResult(NativeApi.Functions.Open(this.GetHolder().GetHandle())));

                // The loop repeats only while Open fails and TryAdvance can still change the
                // style, so it stops on the first success or when there are no more styles to try.
                retry = GetResult() == ApiResult.Failed && InfoAdvancer.TryAdvance(ref style);
            } while (retry);

            if (GetResult() == ApiResult.Failed)
            {
                string message = NativeApi.GetLastErrorMessage();
                Logger.Debug(StringTable.GetString(1246022764), message);
                throw new ConversionException(message);
            }

            // The flags argument is overwritten here with the flags read back, and the later debug
            // line logs those.
            Style = ReadStyle(GetResult(), out flags);
        }
        finally
        {
            Monitor.Exit(syncRoot);
        }

        // Stamp is taken after the lock is released; IsReady compares the clock against it.
        Stamp = Clock.Now.Invoke();

        Logger.Debug(StringTable.GetString(1246022716), Stamp);
        Logger.Debug(StringTable.GetString(1246022659), Style);
        Logger.Debug(StringTable.GetString(1246020591), flags);
    }

    #endregion
    #region Methods

    IHandleHolder2 GetHolder()
    {
        return holder;
    }

    void SetHolder(IHandleHolder2 value)
    {
        holder = value;
    }

    ApiResult GetResult()
    {
        return result;
    }

    void SetResult(ApiResult value)
    {
        result = value;
    }

    /// <summary>
    /// Reads back all parameters after an Open and builds a CellStyle from them; flags starts at
    /// zero and only gains the bits found set.
    /// </summary>
    static CellStyle ReadStyle(ApiResult apiResult, out LoadFlags2 flags)
    {
        flags = 0;

        NativeApi.Functions.GetParameter(ParamId.BackgroundRed, out int backgroundRed);
        NativeApi.Functions.GetParameter(ParamId.BackgroundGreen, out int backgroundGreen);
        NativeApi.Functions.GetParameter(ParamId.BackgroundBlue, out int backgroundBlue);
        NativeApi.Functions.GetParameter(ParamId.BackgroundAlpha, out int backgroundAlpha);
        NativeApi.Functions.GetParameter(ParamId.WidthMode, out int width);

        // WidthMode is stored as 0 or 1, and this maps it back to width 1 or 2; ApplyParameters
        // writes 1 for any width above 1, so a requested width of 3 comes back as 2.
        width++;

        NativeApi.Functions.GetParameter(ParamId.ForegroundRed, out int foregroundRed);
        NativeApi.Functions.GetParameter(ParamId.ForegroundGreen, out int foregroundGreen);
        NativeApi.Functions.GetParameter(ParamId.ForegroundBlue, out int foregroundBlue);
        NativeApi.Functions.GetParameter(ParamId.ForegroundAlpha, out int foregroundAlpha);
        NativeApi.Functions.GetParameter(ParamId.Column, out int column);
        NativeApi.Functions.GetParameter(ParamId.Row, out int row);
        NativeApi.Functions.GetParameter(ParamId.Spacing, out int spacing);
        NativeApi.Functions.GetParameter(ParamId.Bold, out int bold);
        NativeApi.Functions.GetParameter(ParamId.Level, out int level);
        NativeApi.Functions.GetParameter(ParamId.SubLevel, out int subLevel);
        NativeApi.Functions.GetParameter(ParamId.CompatibilityMode, out int compatibility);
        NativeApi.Functions.GetParameter(ParamId.ExtendedMode, out int extended);
        NativeApi.Functions.GetParameter(ParamId.Flags, out int flagBits);

        // Extended is reported only when ExtendedMode is nonzero and bit value 4 of the Flags
        // parameter is set as well.
        if (extended != 0 && (flagBits & 4) != 0)
        {
            flags = flags | LoadFlags2.Extended;
        }

        if ((compatibility & 1) != 0)
        {
            flags = flags | LoadFlags2.Compatible;
        }

        if ((flagBits & 1) != 0)
        {
            flags = flags | LoadFlags2.Legacy;
        }

        Color2 foreground = new Color2(foregroundRed, foregroundGreen, foregroundBlue, foregroundAlpha);
        int columnValue = column;
        int rowValue = row;
        int spacingValue = spacing;
        Color2 background = new Color2(backgroundRed, backgroundGreen, backgroundBlue, backgroundAlpha);
        int widthValue = width;
        bool isBold = bold != 0;

        return new CellStyle(foreground, columnValue, rowValue, spacingValue, background, widthValue, isBold);
    }

    /// <summary>
    /// Puts every parameter back to a baseline before each attempt; ApplyParameters only writes
    /// values that are set, so without this a value left by an earlier attempt would carry into the
    /// next Open. Level goes to 1 and everything else to 0.
    /// </summary>
    static void ResetParameters()
    {
        NativeApi.Functions.SetParameter(ParamId.BackgroundAlpha, 0);
        NativeApi.Functions.SetParameter(ParamId.BackgroundRed, 0);
        NativeApi.Functions.SetParameter(ParamId.BackgroundGreen, 0);
        NativeApi.Functions.SetParameter(ParamId.BackgroundBlue, 0);
        NativeApi.Functions.SetParameter(ParamId.WidthMode, 0);
        NativeApi.Functions.SetParameter(ParamId.ForegroundAlpha, 0);
        NativeApi.Functions.SetParameter(ParamId.ForegroundRed, 0);
        NativeApi.Functions.SetParameter(ParamId.ForegroundGreen, 0);
        NativeApi.Functions.SetParameter(ParamId.ForegroundBlue, 0);
        NativeApi.Functions.SetParameter(ParamId.Column, 0);
        NativeApi.Functions.SetParameter(ParamId.SpacingEnabled, 0);
        NativeApi.Functions.SetParameter(ParamId.Spacing, 0);
        NativeApi.Functions.SetParameter(ParamId.Row, 0);
        NativeApi.Functions.SetParameter(ParamId.Bold, 0);
        NativeApi.Functions.SetParameter(ParamId.Level, 1);
        NativeApi.Functions.SetParameter(ParamId.SubLevel, 0);
        NativeApi.Functions.SetParameter(ParamId.CompatibilityMode, 0);
        NativeApi.Functions.SetParameter(ParamId.ExtendedMode, 0);
        NativeApi.Functions.SetParameter(ParamId.Flags, 0);
        NativeApi.Functions.SetParameter(ParamId.Enabled, 0);
    }

    /// <summary>
    /// Translates a style, level and flags into native parameters; the Flags parameter is built
    /// from saveFlags and written once at the end.
    /// </summary>
    static void ApplyParameters(CellStyle style, IRenderContext context, int level, int subLevel, LoadFlags2 flags)
    {
        SaveFlags saveFlags = 0;

        ResetParameters();

        // Each style part is written only when positive or set, so zero or unset parts keep their
        // reset values.
        if (style.GetBackground().ToArgb() > 0)
        {
            NativeApi.Functions.SetParameter(ParamId.BackgroundAlpha, style.GetBackground().GetAlpha());
            NativeApi.Functions.SetParameter(ParamId.BackgroundRed, style.GetBackground().GetRed());
            NativeApi.Functions.SetParameter(ParamId.BackgroundGreen, style.GetBackground().GetGreen());
            NativeApi.Functions.SetParameter(ParamId.BackgroundBlue, style.GetBackground().GetBlue());
        }

        if (style.GetWidth() > 0)
        {
            // Width 1 writes 0, which is the same as the reset value, and any width above 1 writes
            // 1.
            NativeApi.Functions.SetParameter(ParamId.WidthMode, style.GetWidth() > 1 ? 1 : 0);
        }

        if (style.GetForeground() > (Color2)0)
        {
            NativeApi.Functions.SetParameter(ParamId.ForegroundAlpha, style.GetForeground().GetAlpha());
            NativeApi.Functions.SetParameter(ParamId.ForegroundRed, style.GetForeground().GetRed());
            NativeApi.Functions.SetParameter(ParamId.ForegroundGreen, style.GetForeground().GetGreen());
            NativeApi.Functions.SetParameter(ParamId.ForegroundBlue, style.GetForeground().GetBlue());
        }

        if (style.GetColumn() > 0)
        {
            NativeApi.Functions.SetParameter(ParamId.Column, style.GetColumn());
        }

        if (style.GetSpacing() > 0)
        {
            NativeApi.Functions.SetParameter(ParamId.SpacingEnabled, 1);
            NativeApi.Functions.SetParameter(ParamId.Spacing, style.GetSpacing());
        }

        if (style.GetRow() > 0)
        {
            NativeApi.Functions.SetParameter(ParamId.Row, style.GetRow());
        }

        if (style.IsBold())
        {
            NativeApi.Functions.SetParameter(ParamId.Bold, 1);
        }

        // A level of zero or less leaves the reset values, Level 1 and SubLevel 0.
        if (level > 0)
        {
            // On BSD, level 3 or higher without the Extended flag adds the Legacy save flag. At
            // level 3 it also raises SubLevel to at least 2, so level 3 with subLevel 0 is sent as
            // 3 and 2, while level 4 keeps its subLevel.
            if (PlatformInfo.IsBsd() && level >= 3 &&
                (flags & LoadFlags2.Extended) == 0)
            {
                saveFlags |= SaveFlags.Legacy;

                if (level == 3 && subLevel < 2)
                {
                    subLevel = 2;
                }
            }

            NativeApi.Functions.SetParameter(ParamId.Level, level);
            NativeApi.Functions.SetParameter(ParamId.SubLevel, subLevel);
        }

        if ((flags & LoadFlags2.Compatible) != 0)
        {
            NativeApi.Functions.SetParameter(ParamId.CompatibilityMode, IntValue.One);
        }

        if ((flags & LoadFlags2.Extended) != 0)
        {
            saveFlags |= SaveFlags.Extended;
            NativeApi.Functions.SetParameter(ParamId.ExtendedMode, 1);
        }

        if ((flags & LoadFlags2.Legacy) != 0)
        {
            saveFlags |= SaveFlags.Legacy;
        }

        // Compatible sets CompatibilityMode directly and does not add to saveFlags, while Extended
        // and Legacy do, so Flags is written only when one of those two applies.
        if (saveFlags != 0)
        {
            NativeApi.Functions.SetParameter(ParamId.Flags, saveFlags);
        }

        // A null context leaves Enabled at 0 without a report; a context that is not open is
        // reported and also leaves Enabled at 0.
        if (context != null)
        {
            if (context.IsOpen())
            {
                NativeApi.Functions.SetParameter(ParamId.Enabled, 1);
                return;
            }

            ErrorReporter.Report(StringTable.GetString(1246020547));
        }
    }

    /// <summary>
    /// Wraps the value the native side reports as current into a new ApiResult.
    /// </summary>
    public static ApiResult CreateResult()
    {
        return new ApiResult(NativeApi.Functions.GetCurrent());
    }

    public override void Disconnect()
    {
        NativeApi.Functions.Close(this.GetHolder().GetHandle());
    }

    /// <summary>
    /// A null target binds zero for both handle and value; a negative status is only logged and is
    /// not thrown to the caller.
    /// </summary>
    public override void Attach(IHandleHolder2 target)
    {
        int status = 0;

        if (target != null)
        {
            status = NativeApi.Functions.Bind(target.GetHandle(), GetResult().GetValue());
        }
        else
        {
            status = NativeApi.Functions.Bind(IntPtr.Zero, IntPtr.Zero);
        }

        if (status < 0)
        {
            Logger.Debug(StringTable.GetString(1246020463), NativeApi.GetLastErrorMessage());
        }
    }

    public override IntPtr Query(IntPtr value)
    {
        return NativeApi.Functions.Query(value);
    }

    public override bool IsReady()
    {
        return Clock.Now.Invoke() == GetStamp();
    }

    public override int GetCount()
    {
        return NativeApi.Functions.GetCount();
    }

    /// <summary>
    /// As in Attach, a negative native status is logged and the call returns normally.
    /// </summary>
    public override void SetMode(int mode)
    {
        if (NativeApi.Functions.SetMode(mode) < 0)
        {
            Logger.Debug(StringTable.GetString(1246020423), NativeApi.GetLastErrorMessage());
        }
    }

    /// <summary>
    /// Runs its body only once because of the disposed flag. Only the disposing path releases the
    /// native result, under the same lock used for opening; the finalizer path only logs, and both
    /// paths mark the object disposed.
    /// </summary>
    protected override void ReleaseResources(bool disposing)
    {
        if (!IsDisposed())
        {
            if (disposing)
            {
                Logger.Debug(StringTable.GetString(1246020371), GetType(), Stamp);
                object syncRoot = NativeApi.SyncRoot;
                Monitor.Enter(syncRoot);

                try
                {
                    NativeApi.Functions.Release(GetResult().GetValue());
                }
                finally
                {
                    Monitor.Exit(syncRoot);
                }
            }
            else
            {
                Logger.Debug(StringTable.GetString(1246020337), Stamp);
            }

            SetDisposed(true);
        }
    }

    #endregion
}

/// <summary>
/// Format profile whose only behaviour is to report FormatKind.Default.
/// </summary>
sealed class DefaultProfile : BaseFormat
{
    #region Constructors

    public DefaultProfile()
    {
    }

    #endregion
    #region Properties

    internal override FormatKind GetKind()
    {
        return FormatKind.Default;
    }

    #endregion
}

abstract class OptionsBase2
{
    #region Constructors

    protected OptionsBase2()
    {
    }

    #endregion
}

/// <summary>
/// Holds strings from a binary table as one keyed list per story, indexed by StoryKind.
/// </summary>
sealed class ResourceStringTable
{
    #region Fields

    /// <summary>
    /// Sized by the static StoryCount, which is set before any instance exists, so its later place
    /// in the source does not matter.
    /// </summary>
    readonly object[] stories = new object[StoryCount];

    #endregion
    #region Constructors

    /// <summary>
    /// Each entry holds four values and two strings. Only the first string of level-0 entries is
    /// kept, filed under the entry's key in the current story.
    /// </summary>
    internal ResourceStringTable(byte[] data)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(data));

        // The loop reads six fields per entry, so the leading integer is divided by 6 to get the
        // entry count; 18 gives 3 entries.
        int count = reader.ReadInt32() / 6;
        int previousKey = int.MinValue;
        int storyIndex = 0;

        for (int i = 0; i < count; i++)
        {
            // The first and fourth values are read only to move the reader forward.
            ReadEntryValue(reader);

            int key = ReadEntryValue(reader);

            int level = ReadEntryValue(reader);

            ReadEntryValue(reader);

            string text = ReadString(reader);

            ReadString(reader);

            if (level == 0)
            {
                // Keys rise within one story, so a key that is not larger than the previous one
                // starts the next story. For example, keys 1, 5, 9, 2 put 1, 5 and 9 in story 0
                // and 2 in story 1. Because previousKey starts at int.MinValue, the first entry
                // stays in story 0 unless its key is int.MinValue.
                if (key <= previousKey)
                {
                    storyIndex++;
                }

                // Lists are made only when a story gets its first entry, so a story with no
                // level-0 entries stays null.
                var list = (NodeList2<string>)stories[storyIndex];

                if (list == null)
                {
                    list = new NodeList2<string>();
                    stories[storyIndex] = list;
                }

                list.Set(key, text);

                previousKey = key;
            }
        }
    }

    private static readonly int StoryCount = EnumHelper2.CheckEnumCount(StoryKind.Comment.GetType(), 7);

    #endregion
    #region Methods

    /// <summary>
    /// Returns null when the story has no list; otherwise the result comes from the list's indexer
    /// for that key.
    /// </summary>
    internal string Lookup(StoryKind kind, int key)
    {
        var list = (NodeList2<string>)stories[(int)kind];

        if (list != null)
        {
            return list[key];
        }

        return null;
    }

    /// <summary>
    /// Skips two 16-bit fields and returns the 32-bit value after them.
    /// </summary>
    static int ReadEntryValue(BinaryReader reader)
    {
        reader.ReadInt16();

        reader.ReadInt16();

        return reader.ReadInt32();
    }

    /// <summary>
    /// Reads a length-prefixed UTF-16 string; charCount counts 2-byte units, and the last unit read
    /// is dropped from the result.
    /// </summary>
    static string ReadString(BinaryReader reader)
    {
        reader.ReadInt16();

        reader.ReadInt16();

        int charCount = reader.ReadInt32();

        byte[] bytes = reader.ReadBytes(charCount * 2);

        // Keeps the reader on a 4-byte boundary: charCount 3 reads 6 bytes, and skipping 2 more
        // makes 8.
        if (charCount % 2 != 0)
        {
            reader.BaseStream.Position += 2;
        }

        return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length - 2);
    }

    #endregion
}

/// <summary>
/// Enumerates page numbers from a list of ranges, either for a given document or parsed from text.
/// </summary>
sealed class PageRangeSelector : ItemCollectionBase
{
    #region Fields

    readonly SourceDocument2 document;
    readonly PageRange[] ranges;

    #endregion
    #region Constructors

    internal PageRangeSelector(SourceDocument2 document, params PageRange[] ranges)
    {
        this.document = document;
        // The array is copied, so later changes to the caller's array do not reach this selector.
        this.ranges = CopyRanges(ranges);
    }

    /// <summary>
    /// Parses comma-separated items, each a single page or "first-last"; "1-3, 5" gives ranges 1–3
    /// and 5–5. Text after a second dash is ignored, and an empty item or a missing number makes
    /// int.Parse throw FormatException.
    /// </summary>
    internal PageRangeSelector(string pages)
    {
        var list = new List<PageRange>();

        foreach (string i in pages.Split(new char[] { ',' }))
        {
            string[] parts = i.Split(new char[] { '-' });

            int firstPage = int.Parse(parts[0].Trim());

            //If no last page is specified then the specified page range includes
            //only that page whose number is specified by the first page
            int lastPage = parts.Length > 1 ? int.Parse(parts[1].Trim()) : firstPage;

            PageRange range = new PageRange(firstPage, lastPage);

            list.Add(range);
        }

        ranges = new PageRange[list.Count];
        list.CopyTo(ranges);
    }

    static PageRange[] CopyRanges(PageRange[] source)
    {
        PageRange[] copy = new PageRange[source.Length];

        for (int i = 0; i < source.Length; i++)
        {
            copy[i] = source[i];
        }

        return copy;
    }

    #endregion
    #region Methods

    /// <summary>
    /// Hands the document, ranges and start index to PageNumberEnumerator, which does the actual
    /// enumeration.
    /// </summary>
    public override IntEnumeratorBase EnumerateItems(int index)
    {
        return new PageNumberEnumerator(this.document, ranges, index);
    }

    #endregion
}

/// <summary>
/// Writes the CSS lines collected for an HTML save, as chosen by HtmlSaveOptions and the CSS saving
/// callback.
/// </summary>
sealed class CssStylesheetWriter
{
    #region Fields

    readonly string encodingName;
    readonly HtmlSaveOptions saveOptions;
    readonly Document document;
    readonly bool isUnsupportedFormat;
    readonly WarningReporterBase warningReporter;
    readonly LabelledItem externalStylesheet;
    /// <summary>
    /// Created on the first Save that has lines and reused afterwards, so the callback runs at most
    /// once per writer.
    /// </summary>
    CssSavingArgs cssSavingArgs;

    #endregion
    #region Constructors

    internal CssStylesheetWriter(string encodingName, HtmlSaveOptions saveOptions, Document document, bool isUnsupportedFormat, IOutputStream outputStream, WarningReporterBase warningReporter, NameSequencer nameSequencer)
    {
        this.encodingName = encodingName;

        // An external sheet goes to the given output stream when there is one; otherwise it goes
        // to a writer built from the encoding and options.
        if (saveOptions.CssStyleSheetType == CssStyleSheetType.External)
        {
            if (outputStream != null)
            {
                this.externalStylesheet = new ExternalCssWriter(outputStream, nameSequencer);
            }
            else
            {
                this.externalStylesheet = new CssStyleSheetWriter(encodingName, saveOptions);
            }
        }

        this.saveOptions = saveOptions;
        this.document = document;
        this.isUnsupportedFormat = isUnsupportedFormat;
        this.warningReporter = warningReporter;
    }

    #endregion
    #region Methods

    internal void Save(CssWriter cssWriter, HtmlWriter htmlWriter)
    {
        string[] lines = cssWriter.GetLines();

        // No lines means nothing is written and the callback is not run.
        if (lines.Length == 0)
        {
            return;
        }

        if (this.cssSavingArgs == null)
        {
            this.cssSavingArgs = new CssSavingArgs(this.document);

            if (this.saveOptions.CssSavingCallback != null)
            {
                this.saveOptions.CssSavingCallback.CssSaving(this.cssSavingArgs);
            }

            // A stream from the callback receives the full CSS once, one rule per line, and the
            // part stream is closed right after.
            if (this.cssSavingArgs.IsStreamProvided())
            {
                PartStream partStream = this.cssSavingArgs.GetPartStream();
                Stream stream = partStream.Open();
                string css = BuildCss(lines, forceNewLines: true, isExternal: false);
                var writer = new StreamWriter(stream);
                writer.Write(css);
                writer.Flush();

                partStream.Close();
            }
        }

        // IsExportNeeded is checked on every call, after the one-time callback, so the callback's
        // choice applies to all later saves.
        if (!this.cssSavingArgs.IsExportNeeded)
        {
            // Users do not want us to handle CSS
            return;
        }

        // For an unsupported format the CSS is dropped, with a data-loss warning when a reporter
        // was given.
        if (this.isUnsupportedFormat)
        {
            if (this.warningReporter != null)
            {
                this.warningReporter.Warn(WarningType.DataLoss, StringTable.GetString(1247799159));
            }

            return;
        }

        // Inline and Embedded both produce a style element, External produces a link element, and
        // any other value throws.
        switch (this.saveOptions.CssStyleSheetType)
        {
            case CssStyleSheetType.Inline:
            case CssStyleSheetType.Embedded:
                WriteStyleElement(lines, htmlWriter);
                break;

            case CssStyleSheetType.External:
                WriteLinkElement(lines, htmlWriter, this.cssSavingArgs.IsStreamProvided());
                break;

            default:
                throw new InvalidOperationException(StringTable.GetString(1247799057));
        }
    }

    /// <summary>
    /// Writes the CSS joined into a single style element, in a child context of the current writer.
    /// </summary>
    void WriteStyleElement(string[] lines, HtmlWriter htmlWriter)
    {
        var writer = new HtmlWriter(htmlWriter.GetContext().CreateChild().ForElement(StringTable.GetString(1247148166)));
        writer.WriteStartElement(StringTable.GetString(1247103895));
        writer.WriteAttribute(StringTable.GetString(1247136171), StringTable.GetString(1247103875));

        string css = BuildCss(lines, forceNewLines: false, isExternal: false);
        writer.WriteText(css, true);

        writer.WriteEndElement(StringTable.GetString(1247103895));
    }

    /// <summary>
    /// Writes a self-closing link to the external sheet, which must already have a label or this
    /// throws.
    /// </summary>
    void WriteLinkElement(string[] lines, HtmlWriter htmlWriter, bool isStreamProvided)
    {
        if (!StringHelper.HasChars(this.externalStylesheet.Label))
        {
            throw new InvalidOperationException(StringTable.GetString(1247799038));
        }

        var writer = new HtmlWriter(htmlWriter.GetContext().CreateChild().ForElement(StringTable.GetString(1247148166)));

        writer.WriteStartElement(StringTable.GetString(1247103720), AttrKind.SelfClosing);
        string url = this.externalStylesheet.Label;

        // For MHTML with CID URLs turned on, a URL that is not already a CID URL gets a
        // string-table prefix added.
        if (this.saveOptions.SaveFormat == SaveFormat.Mhtml && this.saveOptions.ExportCidUrlsForMhtmlResources && !UrlHelper.IsCidUrl(url))
        {
            url = StringTable.GetString(1247179498) + url;
        }

        writer.WriteAttribute(StringTable.GetString(1247103682), url);
        writer.WriteAttribute(StringTable.GetString(1247136171), StringTable.GetString(1247103875));
        writer.WriteAttribute(StringTable.GetString(1247103717), StringTable.GetString(1247103699));
        writer.WriteEndElement(StringTable.GetString(1247103720));

        //Write down CSS rules into the CSS file if it is the first time we visit this stylesheet
        if (!isStreamProvided && !this.externalStylesheet.IsLabelSet())
        {
            // The sheet's CSS is built only on the first visit and when no callback stream took
            // it, so later pages reuse the stored text.
            string css = BuildCss(lines, forceNewLines: true, isExternal: true);
            this.externalStylesheet.SetLabel(css);
        }
    }

    /// <summary>
    /// Joins the lines with a newline-like separator when newlines are forced or the output is
    /// pretty, and with nothing otherwise. For external sheets the header is already in the
    /// builder, so a separator also goes before the first line: lines a and b give header,
    /// separator, a, separator, b.
    /// </summary>
    string BuildCss(string[] lines, bool forceNewLines, bool isExternal)
    {
        var sb = new StringBuilder();

        if (isExternal)
        {
            AppendHeader(sb);
        }

        string separator = forceNewLines || this.saveOptions.PrettyFormat ?
            StringTable.GetString(1247103840) : string.Empty;

        foreach (string i in lines)
        {
            if (sb.Length > 0)
            {
                sb.Append(separator);
            }

            sb.Append(i);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Builds a framed comment header with a charset line and, when requested, a generator line; an
    /// empty encoding name falls back to a string-table default.
    /// </summary>
    void AppendHeader(StringBuilder builder)
    {
        string str = this.encodingName;

        if (!StringHelper.HasChars(str))
        {
            str = StringTable.GetString(1247798859);
        }

        string charsetLine = string.Format(StringTable.GetString(1247798826), str);

        string generatorLine = string.Empty;

        if (this.saveOptions.ExportGeneratorName)
        {
            generatorLine = string.Format(
                StringTable.GetString(1247208602), StringTable.GetString(1247641068));
        }

        // Both lines are padded to the longer one and the frame is 4 wider. A 20-character charset
        // line and a 30-character generator line give 34 asterisks, with 10 spaces after the
        // charset line.
        int maxLength = Math.Max(charsetLine.Length, generatorLine.Length);
        int frameWidth = maxLength + 4;

        builder.Append('/');
        builder.Append('*', frameWidth);
        builder.AppendFormat(StringTable.GetString(1247798813), charsetLine);
        builder.Append(' ', maxLength - charsetLine.Length);

        if (generatorLine != string.Empty)
        {
            builder.AppendFormat(StringTable.GetString(1247798797), generatorLine);
            builder.Append(' ', maxLength - generatorLine.Length);
        }

        builder.Append(StringTable.GetString(1247798771));
        builder.Append('*', frameWidth);
        builder.Append(StringTable.GetString(1247798766));
    }

    #endregion
}
