/*
 * Reads Markdown text into a list of lines plus a table of link reference definitions. Callers
 * then walk the lines with a cursor and look up references by label. Load does all of the parsing
 * and hands both collections to the private constructor, and the cursor methods only move an index
 * over that finished list.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CodeBlockDocument : IResourceLocator
{
    /// <summary>
    /// Lines in stream order, without the lines taken as link reference definitions outside fenced
    /// blocks.
    /// </summary>
    private readonly List<MarkdownLine> lines;

    /// <summary>
    /// Keyed by the upper-invariant label, so a later definition with the same label replaces the
    /// earlier one.
    /// </summary>
    private readonly Dictionary<string, LinkReference> references;

    /// <summary>
    /// -1 before the first line and Count() after the last; at both, Current returns null.
    /// </summary>
    private int position;

    private CodeBlockDocument(List<MarkdownLine> lines, Dictionary<string, LinkReference> references)
    {
        this.lines = lines;
        this.references = references;
        // Starts before the first line, so MoveNext must be called before Current returns a line.
        this.Reset();
    }

    public int Position()
    {
        return this.position;
    }

    public int Count()
    {
        return this.lines.Count;
    }

    public MarkdownLine Current()
    {
        if (0 > this.position || this.position >= this.Count())
        {
            return null;
        }
        return this.lines[this.position];
    }

    public MarkdownLine this[int lineIndex]
    {
        get
        {
            return this.lines[lineIndex];
        }
    }

    public static CodeBlockDocument Load(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        List<MarkdownLine> list = new List<MarkdownLine>();
        Dictionary<string, LinkReference> dictionary = new Dictionary<string, LinkReference>();
        StreamReader streamReader = new StreamReader(new NonClosingStream(stream, true));
        try
        {
            string text;
            do
            {
                text = streamReader.ReadLine();
                if (text != null)
                {
                    // Inner lines of a fenced block are kept as raw text through FromText and are
                    // never read as references. Without a closing fence, the block runs to the end
                    // of the stream.
                    if (text.TrimStart(Array.Empty<char>()).StartsWith("```"))
                    {
                        list.Add(MarkdownLine.Parse(text));
                        do
                        {
                            text = streamReader.ReadLine();
                            if (text != null)
                            {
                                if (text.TrimStart(Array.Empty<char>()).StartsWith("```"))
                                {
                                    list.Add(MarkdownLine.Parse(text));
                                    break;
                                }
                                list.Add(MarkdownLine.FromText(text));
                            }
                        }
                        while (text != null);
                    }
                    else
                    {
                        // A line with an empty parsed label stays a document line; any other line
                        // becomes a reference and is not added to the line list.
                        LinkReference reference = LinkReference.Parse(text);
                        if (reference.IsLabelEmpty())
                        {
                            list.Add(MarkdownLine.Parse(text));
                        }
                        else
                        {
                            dictionary[reference.GetLabel().ToUpperInvariant()] = reference;
                        }
                    }
                }
            }
            while (text != null);
        }
        finally
        {
            streamReader.Dispose();
        }
        return new CodeBlockDocument(list, dictionary);
    }

    public LinkReference Locate(string name)
    {
        // Upper-casing matches the dictionary keys, so the lookup ignores case.
        string text = (name ?? string.Empty).ToUpperInvariant();
        if (!string.IsNullOrEmpty(name) && this.references.ContainsKey(text))
        {
            return this.references[text];
        }
        return LinkReference.Empty;
    }

    public bool MoveNext()
    {
        // On the last line, or from -1 on an empty document, the cursor parks at Count() and
        // returns false, and later calls keep returning false.
        if (this.position >= this.Count() - 1)
        {
            this.position = this.Count();
            return false;
        }
        this.position++;
        return true;
    }

    public bool MovePrevious()
    {
        // From 0 this steps back to -1, before the first line.
        if (this.position >= 0)
        {
            this.position--;
            return true;
        }
        return false;
    }

    public void Reset()
    {
        this.position = -1;
    }
}
