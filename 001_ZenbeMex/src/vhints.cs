/*
 * Three independent helpers. BoundedIndexEnumerator resolves a list of indices against an item
 * count once, up front, and then yields them in order. CssExporter collects the style rules from
 * an HtmlStyleExporter and offers them to an optional callback stream. It then either embeds them
 * in an element of the output document, or writes a link element and saves the rules through an
 * external target. ConnectionRouter turns two rectangles and two anchor choices into the start and
 * end points of a connector.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class BoundedIndexEnumerator : IntEnumeratorBase, IEnumerator<int>, IDisposable, System.Collections.IEnumerator
{
    /// <summary>
    /// Every index is checked and copied into a new array before enumeration starts, so a bad index
    /// throws here and not while iterating. For example, count 5 and values {1, int.MaxValue} give
    /// {1, 4}, while a value of 5 throws.
    /// </summary>
    internal BoundedIndexEnumerator(int[] values, int count)
    {
        int lastIndex = count - 1;
        this.indices = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            int index = values[i];
            // int.MaxValue works as a marker for the last item, count - 1. With count 0 it
            // resolves to -1 without any error.
            if (index == 2147483647)
            {
                index = lastIndex;
            }
            else if (index >= count)
            {
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076674925), StringTable2.Lookup(-2076674941) + index.ToString() + StringTable2.Lookup(-2076674895) + (count - 1).ToString() + StringTable2.Lookup(-2076674866));
            }
            this.indices[i] = index;
        }
    }

    public override bool MoveNext()
    {
        // position starts at -1, so the first call moves to index 0. Current is only valid after
        // MoveNext has returned true; before that it reads index -1 and throws.
        this.position++;
        return this.position < this.indices.Length;
    }

    public override void Reset()
    {
        this.position = -1;
    }

    public override int Current
    {
        get
        {
            return this.indices[this.position];
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int[] indices;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int position = -1;
}

internal sealed class CssExporter
{
    /// <summary>
    /// cssTarget is created only for External style sheets. An item store, when one is given, takes
    /// priority over writing a file next to fileName. For Inline and Embedded types the field stays
    /// null, which is fine because only the External branch reads it.
    /// </summary>
    internal CssExporter(string fileName, HtmlSaveOptions saveOptions, Document document, bool cssExportBlocked, ItemStore2 itemStore, WarningReporter warningReporter, SequenceNameGenerator nameGenerator)
    {
        this.fileName = fileName;
        if (saveOptions.CssStyleSheetType == CssStyleSheetType.External)
        {
            if (itemStore != null)
            {
                this.cssTarget = new ItemStoreCssTarget(itemStore, nameGenerator);
            }
            else
            {
                this.cssTarget = new FileCssTarget(fileName, saveOptions);
            }
        }
        this.saveOptions = saveOptions;
        this.document = document;
        this.cssExportBlocked = cssExportBlocked;
        this.warningReporter = warningReporter;
    }

    internal void ExportStyleSheet(HtmlStyleExporter styleExporter, NodeTreeBuilder builder)
    {
        string[] array = styleExporter.GetAllRuleStrings();
        if (array.Length == 0)
        {
            return;
        }
        // The saving args are built, and the callback invoked, only on the first call that has
        // rules. Later calls reuse the same args, so the callback and the custom-stream write
        // happen once per exporter.
        if (this.cssSavingArgs == null)
        {
            this.cssSavingArgs = new CssSavingArgs(this.document);
            if (this.saveOptions.CssSavingCallback != null)
            {
                this.saveOptions.CssSavingCallback.CssSaving(this.cssSavingArgs);
            }
            if (this.cssSavingArgs.HasCustomStream())
            {
                StreamWrapper2 streamWrapper = this.cssSavingArgs.GetStreamWrapper();
                System.IO.Stream stream = streamWrapper.GetStream();
                // The custom stream gets the rules joined with a forced separator and without a
                // header comment. This is unlike the external file, which gets the header.
                string value = this.JoinRules(array, true, false);
                System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(stream);
                streamWriter.Write(value);
                streamWriter.Flush();
                streamWrapper.CloseIfOwned();
            }
        }
        // Even after a custom stream was written, the rest of the export runs only if the args
        // still ask for it.
        if (!this.cssSavingArgs.IsExportNeeded)
        {
            return;
        }
        // When export is blocked, a data-loss warning is raised (if a reporter exists) and nothing
        // is added to the document.
        if (this.cssExportBlocked)
        {
            if (this.warningReporter != null)
            {
                this.warningReporter.RaiseWarning(WarningType.DataLoss, StringTable2.Lookup(-2076258513));
            }
            return;
        }

        // Inline and Embedded both take the embedded path here. Any other style sheet type throws.
        switch (this.saveOptions.CssStyleSheetType)
        {
            case CssStyleSheetType.Inline:
            case CssStyleSheetType.Embedded:
                this.WriteEmbeddedStyleSheet(array, builder);
                return;

            case CssStyleSheetType.External:
                this.WriteExternalStyleSheetLink(array, builder, this.cssSavingArgs.HasCustomStream());
                return;

            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076258423));
        }
    }

    private void WriteEmbeddedStyleSheet(string[] rules, NodeTreeBuilder builder)
    {
        // A separate builder is opened on an element found by name in the owner document, so the
        // new element is added there and not at the caller's current position.
        NodeTreeBuilder headBuilder = new NodeTreeBuilder(builder.GetRootNode().GetOwnerDocument().FindElement(StringTable2.Lookup(-2076910653)));
        headBuilder.PushElement(StringTable2.Lookup(-2076937115));
        headBuilder.AddAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076937071));
        string text = this.JoinRules(rules, false, false);
        // The joined rules use a separator only when PrettyFormat is on.
        headBuilder.PushFlaggedElement(text, true);
        headBuilder.PopNamedElement(StringTable2.Lookup(-2076937115));
    }

    private void WriteExternalStyleSheetLink(string[] rules, NodeTreeBuilder builder, bool writtenToCustomStream)
    {
        // An External target without a usable Uri cannot be linked, so this throws before any
        // element is written.
        if (!StringHelper.IsValid(this.cssTarget.Uri))
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076258378));
        }
        NodeTreeBuilder headBuilder = new NodeTreeBuilder(builder.GetRootNode().GetOwnerDocument().FindElement(StringTable2.Lookup(-2076910653)));
        headBuilder.PushTypedElement(StringTable2.Lookup(-2076936386), NodeKind2.Empty);
        string value = this.cssTarget.Uri;
        // For MHTML output with CID URLs enabled, a string-table prefix is added in front of a Uri
        // that has no scheme yet. A Uri that already has a scheme is left unchanged.
        if (this.saveOptions.SaveFormat == SaveFormat.Mhtml && this.saveOptions.ExportCidUrlsForMhtmlResources && !UriPathHelper.HasUriScheme(value))
        {
            value = StringTable2.Lookup(-2076745891) + value;
        }
        headBuilder.AddAttribute(StringTable2.Lookup(-2076936368), value);
        headBuilder.AddAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076937071));
        headBuilder.AddAttribute(StringTable2.Lookup(-2076936405), StringTable2.Lookup(-2076936415));
        headBuilder.PopNamedElement(StringTable2.Lookup(-2076936386));
        // The rules are written to the target only if the callback did not take them and the
        // target reports it has not been written yet. The link element is still added on every
        // call.
        if (!writtenToCustomStream && !this.cssTarget.IsWritten())
        {
            string text = this.JoinRules(rules, true, true);
            this.cssTarget.Write(text);
        }
    }

    private string JoinRules(string[] rules, bool forceSeparator, bool includeHeader)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        if (includeHeader)
        {
            this.AppendHeaderComment(stringBuilder);
        }
        string value = (forceSeparator || this.saveOptions.PrettyFormat) ? StringTable2.Lookup(-2076937034) : string.Empty;
        foreach (string rule in rules)
        {
            // A separator goes before every piece except the first, and the header counts as a
            // piece. With separator s, header H and rules {a, b}, the result is "H s a s b". With
            // an empty separator and no header, it is "ab".
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(value);
            }
            stringBuilder.Append(rule);
        }
        return stringBuilder.ToString();
    }

    private void AppendHeaderComment(System.Text.StringBuilder builder)
    {
        // If fileName is not valid, a fixed string-table name is used in the header instead.
        string text = this.fileName;
        if (!StringHelper.IsValid(text))
        {
            text = StringTable2.Lookup(-2076258749);
        }
        string sourceLine = string.Format(StringTable2.Lookup(-2076258718), text);
        string generatorLine = string.Empty;
        if (this.saveOptions.ExportGeneratorName)
        {
            generatorLine = string.Format(StringTable2.Lookup(-2076719731), StringTable2.Lookup(-2076419888));
        }
        // Both header lines are padded to the longer one's length, and the border is four
        // characters wider. For lines of 10 and 14 characters, width is 14, the border is 18
        // stars, and the first line gets 4 spaces of padding. When the generator line is empty,
        // width is simply the source line length.
        int width = Math.Max(sourceLine.Length, generatorLine.Length);
        int borderLength = width + 4;
        builder.Append('/');
        builder.Append('*', borderLength);
        builder.AppendFormat(StringTable2.Lookup(-2076258667), sourceLine);
        builder.Append(' ', width - sourceLine.Length);
        if (generatorLine != string.Empty)
        {
            builder.AppendFormat(StringTable2.Lookup(-2076258683), generatorLine);
            builder.Append(' ', width - generatorLine.Length);
        }
        builder.Append(StringTable2.Lookup(-2076258645));
        builder.Append('*', borderLength);
        builder.Append(StringTable2.Lookup(-2076258650));
    }

    private readonly string fileName;

    private readonly HtmlSaveOptions saveOptions;

    private readonly Document document;

    private readonly bool cssExportBlocked;

    private readonly WarningReporter warningReporter;

    private readonly CssStyleSheetTarget cssTarget;

    private CssSavingArgs cssSavingArgs;
}

internal static class ConnectionRouter
{
    public static ConnectorRoute Route(RectangleF startBounds, RectangleF endBounds, FlagSet34 startAnchor, FlagSet34 endAnchor)
    {
        // Auto on either side overrides the other anchor, and both ends are then placed on the
        // nearest edges.
        if (startAnchor == FlagSet34.Auto || endAnchor == FlagSet34.Auto)
        {
            return ConnectionRouter.RouteAuto(startBounds, endBounds);
        }
        if (startAnchor == FlagSet34.None && endAnchor == FlagSet34.None)
        {
            return ConnectionRouter.RouteBetweenNearestEdges(startBounds, endBounds);
        }
        PointF endPoint;
        PointF startPoint;
        // When only one side is None, that end becomes the point of its rectangle closest to the
        // other end's anchor point, so the connector still leaves from the facing side.
        if (startAnchor == FlagSet34.None)
        {
            endPoint = ConnectionRouter.GetAnchorPoint(endAnchor, endBounds);
            startPoint = ConnectionRouter.ClampToRectangle(startBounds, endPoint);
        }
        else if (endAnchor == FlagSet34.None)
        {
            startPoint = ConnectionRouter.GetAnchorPoint(startAnchor, startBounds);
            endPoint = ConnectionRouter.ClampToRectangle(endBounds, startPoint);
        }
        else
        {
            startPoint = ConnectionRouter.GetAnchorPoint(startAnchor, startBounds);
            endPoint = ConnectionRouter.GetAnchorPoint(endAnchor, endBounds);
        }
        return new ConnectorRoute(startPoint, endPoint, startBounds, endBounds);
    }

    /// <summary>
    /// Each coordinate is clamped to the rectangle's range. For bounds 0..10 by 0..10, the point
    /// (15, -3) becomes (10, 0), and a point inside the rectangle is returned unchanged.
    /// </summary>
    private static PointF ClampToRectangle(RectangleF bounds, PointF point)
    {
        return new PointF(Math.Min(Math.Max(point.X, bounds.Left), bounds.Right), Math.Min(Math.Max(point.Y, bounds.Top), bounds.Bottom));
    }

    /// <summary>
    /// The X and Y axes are handled independently. Where the rectangles are apart on an axis, the
    /// facing edges are used. Where their ranges overlap or touch, both ends take the midpoint of
    /// the overlap, which gives a straight horizontal or vertical segment.
    /// </summary>
    private static ConnectorRoute RouteBetweenNearestEdges(RectangleF startBounds, RectangleF endBounds)
    {
        float startX;
        float endX;
        if (startBounds.Right < endBounds.Left)
        {
            startX = startBounds.Right;
            endX = endBounds.Left;
        }
        else if (startBounds.Left > endBounds.Right)
        {
            startX = startBounds.Left;
            endX = endBounds.Right;
        }
        else
        {
            // For example, X ranges 0..10 and 5..20 overlap on 5..10, so both ends get X = 7.5.
            // Touching ranges such as 0..10 and 10..20 give 10.
            startX = (Math.Max(startBounds.Left, endBounds.Left) + Math.Min(startBounds.Right, endBounds.Right)) / 2f;
            endX = startX;
        }
        float startY;
        float endY;
        if (startBounds.Bottom < endBounds.Top)
        {
            startY = startBounds.Bottom;
            endY = endBounds.Top;
        }
        else if (startBounds.Top > endBounds.Bottom)
        {
            startY = startBounds.Top;
            endY = endBounds.Bottom;
        }
        else
        {
            startY = (Math.Max(startBounds.Top, endBounds.Top) + Math.Min(startBounds.Bottom, endBounds.Bottom)) / 2f;
            endY = startY;
        }
        return new ConnectorRoute(new PointF(startX, startY), new PointF(endX, endY), startBounds, endBounds);
    }

    private static ConnectorRoute RouteAuto(RectangleF startBounds, RectangleF endBounds)
    {
        return ConnectionRouter.RouteBetweenNearestEdges(startBounds, endBounds);
    }

    /// <summary>
    /// Only the nine named positions are handled. None and Auto never reach here from Route, and
    /// any other value throws.
    /// </summary>
    private static PointF GetAnchorPoint(FlagSet34 anchor, RectangleF bounds)
    {
        switch (anchor)
        {
            case FlagSet34.BottomCenter:
                return new PointF(bounds.Left + bounds.Width / 2f, bounds.Bottom);
            case FlagSet34.BottomLeft:
                return new PointF(bounds.Left, bounds.Bottom);
            case FlagSet34.BottomRight:
                return new PointF(bounds.Right, bounds.Bottom);
            case FlagSet34.Center:
                return new PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
            case FlagSet34.MiddleLeft:
                return new PointF(bounds.Left, bounds.Top + bounds.Height / 2f);
            case FlagSet34.MiddleRight:
                return new PointF(bounds.Right, bounds.Top + bounds.Height / 2f);
            case FlagSet34.TopCenter:
                return new PointF(bounds.Left + bounds.Width / 2f, bounds.Top);
            case FlagSet34.TopLeft:
                return new PointF(bounds.Left, bounds.Top);
            case FlagSet34.TopRight:
                return new PointF(bounds.Right, bounds.Top);
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2076764296));
    }
}
