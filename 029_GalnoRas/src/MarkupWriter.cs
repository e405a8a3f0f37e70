/*
 * Turns a tree of layout nodes into markup text on a TextWriter, and formats single name-value
 * attribute strings. WriteNode dispatches on the node's runtime type. Text-like nodes go through
 * WriteText and GetNodeText. Other nodes get a preparation step and an opening tag whose name is
 * cased by ApplyCase. That tag is then followed by inline text, a short terminator, or recursively
 * written children and a closing tag. The tag helpers all funnel into WriteTagFlagged. RenderTag
 * and RenderTagFlagged capture its output in a string instead of writing to a caller's writer.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
internal static class MarkupWriter
{static string ApplyCase(string a, LetterCase x)
                    {
                        // LowerCase returns the text exactly as given. Any value outside the three
                        // handled cases throws InvalidEnumArgumentException carrying the numeric
                        // enum value.
                        switch (x)
                        {
                            case LetterCase.LowerCase:
                                return a;
                            case LetterCase.UpperCase:
                                return a.ToUpperInvariant();
                            case LetterCase.FirstLetterUpperCase:
                                return TextFlow.ToFirstUpper(a);
                            default:
                                throw new InvalidEnumArgumentException(StringTable.Lookup(678655589), (int)x, x.GetType());
                        }
                    }
                    
                    static string GetNodeText(NamedValueBase a)
                    {
                        string c;
                        if (a is TextItem)
                        {
                            TextItem x = (TextItem)a;
                            // A null text becomes an empty string, so the writer never receives
                            // null.
                            c = x.GetText2() == null ? string.Empty : x.GetText2();
                        }
                        else if (a is NamedValue)
                        {
                            NamedValue y = (NamedValue)a;
                            // The value is placed between two fixed table strings through a format
                            // pattern, and a null value is replaced by an empty string first.
                            c = string.Format(StringTable.Lookup(678621904), StringTable.Lookup(678562106), y.Value() == null ? string.Empty : y.Value(), StringTable.Lookup(678562103));
                        }
                        else
                        {
                            // Any other NamedValueBase subtype is rejected with its full type name
                            // in the message.
                            throw new InvalidOperationException(StringTable.Lookup(678655561) + a.GetType().FullName + StringTable.Lookup(678655362));
                        }
                        return c;
                    }
                    
                    internal static void WriteText(NamedValueBase a, bool x, TextWriter y)
                    {
                        if (a == null)
                        {
                            throw new ArgumentNullException(StringTable.Lookup(678655484));
                        }
                        string n = GetNodeText(a);
                        // Without the flag the text is written bare, with no indent and no line
                        // break. WriteNode always takes this path.
                        if (!x)
                        {
                            y.Write(n);
                            return;
                        }
                        // The indent is one tab per level below the first, so a node at depth 3
                        // gets two tabs before its text and a line break after it.
                        byte k = (byte)(a.GetDepth() - 1);
                        string m = new string('\t', k);
                        y.Write(m);
                        y.Write(n);
                        y.WriteLine();
                    }
                    
                    /// <summary>
                    /// Renders the HTML representation of the specified node to specified <see cref="TextWriter"/>.
                    /// </summary>
                    /// <param name="a">The node to render.</param>
                    /// <param name="x">The render options.</param>
                    /// <param name="y">The <see cref="TextWriter" /> to write data.</param>
                    /// <param name="as">The output styles.</param>
                    /// <exception cref="InvalidOperationException">An unexpected node type is rendered.</exception>
                    internal static void WriteNode(LayoutNode a, RenderOptions x, TextWriter y, RuleCollection @as)
                    {
                        // A missing rule collection is replaced by the shared empty one, so the
                        // preparation calls below never receive null.
                        if (@as == null)
                        {
                            @as = RuleCollection.Empty;
                        }
                        Node2 by;
                        ImageSourceNode @do;
                        string @if;
                        string @in;
                        NamedValueBase on;
                        // Text-like nodes are handled before the Node2 cast, and every other node
                        // must be a Node2.
                        if ((on = a as NamedValueBase) != null)
                        {
                            WriteText(on,false, y);
                            return;
                        }
                        by = (Node2)a;
                        MediaElement media;
                        IResettable resettable;
                        // Each node kind gets its own preparation before its tag is written. Image
                        // sources render with the left border setting, media elements take
                        // attributes with the right border setting, and resettable nodes are
                        // reset.
                        if ((@do = by as ImageSourceNode) != null)
                        {
                            // An image source whose content is already in the Pdf2 format is
                            // emitted as its raw text content in place of any tag, and nothing
                            // else is written for that node.
                            if (@do.Source() != null && @do.Source().Format() == DocumentFormat.Pdf2())
                            {
                                y.Write(((TextDocumentSource)@do.Source()).GetContent());
                                return;
                            }
                            @do.Render(x.GetLeftBorder(), @as);
                        }
                        else if ((media = by as MediaElement) != null)
                        {
                            media.ApplyAttributes(x.GetRightBorder(), @as);
                        }
                        else if ((resettable = by as IResettable) != null)
                        {
                            resettable.Reset2();
                        }
                        // The cased name is kept in @if so the closing tag written later matches
                        // the opening tag's casing.
                        string l = ApplyCase(by.TagName(), x.GetResolution());
                        @if = l;
                        y.Write('<');
                        y.Write(l);
                        // A single space separates the tag name from the attributes, and it is
                        // written only when there are attributes.
                        if (by.Attributes().HasItems())
                        {
                            y.Write(' ');
                            by.Attributes().WriteTo(x.GetLayout(), y);
                        }
                        // ComponentText is tested before AttributedNodeBase, so a node matching
                        // both takes this branch. It gets its text plus a full closing tag, and
                        // empty or null text leaves the element empty.
                        ComponentText text = by as ComponentText;
                        if (text != null)
                        {
                            y.Write('>');
                            @in = text.GetText();
                            if (!TextFlow.IsNullOrEmpty(@in))
                            {
                                y.Write(@in);
                            }
                            y.Write(StringTable.Lookup(678652563));
                            y.Write(@if);
                            y.Write('>');
                            return;
                        }
                        else if (by is AttributedNodeBase)
                        {
                            // Attributed nodes end with a single fixed terminator string and never
                            // get children or a separate closing tag.
                            y.Write(StringTable.Lookup(678655433));
                            return;
                        }
                        ElementNode2 element;
                        if ((element = by as ElementNode2) != null)
                        {
                            y.Write('>');
                            // Children are written depth-first by recursion with the same options,
                            // writer and rules. A null child sequence yields an element with no
                            // content.
                            if (element.ChildCount() != null)
                            {
                                foreach (LayoutNode k in element.ChildCount())
                                {
                                    WriteNode(k, x, y, @as);
                                }
                            }
                            y.Write(StringTable.Lookup(678652563));
                            y.Write(@if);
                            y.Write('>');
                            return;
                        }
                        else
                        {
                            // A Node2 that is none of the handled kinds reaches this point and
                            // fails with its type name in the message.
                            throw new InvalidOperationException(string.Format(StringTable.Lookup(678655431), by.GetType().FullName));
                        }
                    }
                    
                    /// <summary>
                    /// Returns the inline attribute of a tag.
                    /// </summary>
                    /// <param name="a">The name of the attribute.</param>
                    /// <param name="x">The value of the attribute.</param>
                    /// <param name="y">The output styles.</param>
                    internal static string RenderTag(string a, string x, LayoutState y)
                    {
                        // Output is collected in a StringBuilder through a StringWriter. The
                        // builder's text is read after the writer has been disposed in the finally
                        // block.
                        StringBuilder @as = new StringBuilder();
                        StringWriter by = new StringWriter(@as);
                        try
                        {
                            // The flag is fixed to false here, so the extra suffix is never
                            // written.
                            WriteTagFlagged(a, x,false, y, by);
                        }
                        finally
                        {
                            by.Dispose();
                        }
                        return @as.ToString();
                    }
                    
                    /// <summary>
                    /// Returns the inline attribute of a tag.
                    /// </summary>
                    /// <param name="a">The name of the attribute.</param>
                    /// <param name="x">The value of the attribute.</param>
                    /// <param name="as">The output styles.</param>
                    internal static string RenderTagFlagged(string a, string x, bool y, LayoutState @as)
                    {
                        // Same capture pattern as RenderTag, but the caller's flag is passed
                        // through.
                        StringBuilder by = new StringBuilder();
                        StringWriter @do = new StringWriter(by);
                        try
                        {
                            WriteTagFlagged(a, x, y, @as, @do);
                        }
                        finally
                        {
                            @do.Dispose();
                        }
                        return by.ToString();
                    }
                    
                    /// <summary>
                    /// Writes the inline attribute of a tag.
                    /// </summary>
                    /// <param name="a">The name of the attribute.</param>
                    /// <param name="x">The value of the attribute.</param>
                    /// <param name="as">The writer.</param>
                    /// <param name="y">The output styles.</param>
                    internal static void WriteTag(string a, string x, LayoutState y, TextWriter @as)
                    {
                        // Shorthand for WriteTagFlagged with the flag turned off.
                        WriteTagFlagged(a, x, false, y, @as);
                    }
                    
                    /// <summary>
                    /// Writes the inline attribute of a tag.
                    /// </summary>
                    /// <param name="a">The name of the attribute.</param>
                    /// <param name="x">The value of the attribute.</param>
                    /// <param name="as">The output styles.</param>
                    /// <param name="by">The writer.</param>
                    internal static void WriteTagFlagged(string a, string x, bool y, LayoutState @as, TextWriter by)
                    {
                        // A null or empty attribute name throws ArgumentException. The value is
                        // not checked and is written as given.
                        if (TextFlow.IsNullOrEmpty(a))
                        {
                            throw new ArgumentException(StringTable.Lookup(678655339), StringTable.Lookup(678655162));
                        }
                        // When GetIsCompact is true, each attribute gets a leading tab and a
                        // trailing line break, so it sits on its own line. Otherwise attributes
                        // run together on one line.
                        if (@as.GetIsCompact())
                        {
                            by.Write('\t');
                        }
                        by.Write(a);
                        by.Write(StringTable.Lookup(678474366));
                        by.Write(x);
                        // When the flag is set, a space and a fixed table string go after the
                        // value and before the terminator.
                        if (y)
                        {
                            by.Write(' ');
                            by.Write(StringTable.Lookup(678562665));
                        }
                        by.Write(StringTable.Lookup(678561324));
                        if (@as.GetIsCompact())
                        {
                            by.WriteLine();
                        }
                    }
                }
