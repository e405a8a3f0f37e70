/*
 * Builds a text document from a property set once, at construction, into a memory buffer. The
 * constructor writes fixed lines, two lines carrying the formatted date, an escaped line for each
 * non-empty text property, and two lines derived from the formatter kind returned by
 * FormatterRegistry.afgw(). Process later emits the buffer through an ITableWriter, preceded by
 * its length and framed by marker strings. Process only reads the buffer, so it can run repeatedly
 * after construction.
 */
using System;
using System.IO;

internal sealed class MimeTextPart : IdentifiedItem
{
    private hy properties;

    private MemoryStream content;

    public MimeTextPart(ElementContext2 context, hy properties)
        : base(context)
    {
        this.properties = properties;
        // Created before the date check, so content is never null even when nothing is written to
        // it.
        this.content = new MemoryStream();
        // When the date is DateTime.MinValue, no content is built. Process then writes an empty
        // stream.
        if (this.properties.lsy() == DateTime.MinValue)
        {
            return;
        }
        // StreamWriter's default UTF-8 encoding turns the text into bytes, so the length written
        // in Process counts encoded bytes rather than characters.
        StreamWriter writer = new StreamWriter(this.content);
        writer.WriteLine(StringPool.Lookup(-187827964));
        writer.WriteLine(StringPool.Lookup(-187827797));
        writer.WriteLine(StringPool.Lookup(-187828107));
        writer.WriteLine(StringPool.Lookup(-187828163));
        writer.WriteLine(StringPool.Lookup(-187828029) + StringConverter.FormatDateTime(this.properties.lsy()) + StringPool.Lookup(-187828008));
        writer.WriteLine(StringPool.Lookup(-187828048) + StringConverter.FormatDateTime(this.properties.lsy()) + StringPool.Lookup(-187828087));
        // Each optional property adds its line only when it is neither null nor empty, and its
        // value passes through EscapeText first.
        if (!string.IsNullOrEmpty(this.properties.ltb()))
        {
            writer.WriteLine(StringPool.Lookup(-187827359) + EscapeText(this.properties.ltb()) + StringPool.Lookup(-187827335));
        }
        writer.WriteLine(StringPool.Lookup(-187827376));
        writer.WriteLine(StringPool.Lookup(-187827413));
        writer.WriteLine(StringPool.Lookup(-187827206));
        if (!string.IsNullOrEmpty(this.properties.lsu()))
        {
            writer.WriteLine(StringPool.Lookup(-187827287) + EscapeText(this.properties.lsu()) + StringPool.Lookup(-187827610));
        }
        if (!string.IsNullOrEmpty(this.properties.lsv()))
        {
            writer.WriteLine(StringPool.Lookup(-187827635) + EscapeText(this.properties.lsv()) + StringPool.Lookup(-187827671));
        }
        if (!string.IsNullOrEmpty(this.properties.lsw()))
        {
            writer.WriteLine(StringPool.Lookup(-187827690) + EscapeText(this.properties.lsw()) + StringPool.Lookup(-187827499));
        }
        writer.WriteLine(StringPool.Lookup(-187827376));
        writer.WriteLine(StringPool.Lookup(-187827522));
        if (!string.IsNullOrEmpty(this.properties.lta()))
        {
            writer.WriteLine(StringPool.Lookup(-187826868) + EscapeText(this.properties.lta()) + StringPool.Lookup(-187826853));
        }
        if (!string.IsNullOrEmpty(this.properties.lsx()))
        {
            writer.WriteLine(StringPool.Lookup(-187826895) + EscapeText(this.properties.lsx()) + StringPool.Lookup(-187826932));
        }
        writer.WriteLine(StringPool.Lookup(-187827376));
        writer.WriteLine(StringPool.Lookup(-187826918));
        // GetKindNumber throws ArgumentException for a kind that matches none of its three tests,
        // which aborts the constructor.
        writer.WriteLine(StringPool.Lookup(-187826762) + GetKindNumber(FormatterRegistry.afgw()) + StringPool.Lookup(-187826814));
        writer.WriteLine(StringPool.Lookup(-187826791) + GetKindName(FormatterRegistry.afgw()) + StringPool.Lookup(-187827086));
        writer.WriteLine(StringPool.Lookup(-187827376));
        writer.WriteLine(StringPool.Lookup(-187827114));
        writer.WriteLine(StringPool.Lookup(-187827167));
        writer.WriteLine(StringPool.Lookup(-187827150));
        writer.Flush();
        // Closing the writer also closes content; MemoryStream.ToArray still works on a closed
        // stream, and Process depends on that.
        writer.Close();
    }

    private static int GetKindNumber(hbi kind)
    {
        // The tests run in order, so a kind that passes several of them gets the lowest number.
        if (kind.bixz())
        {
            return 1;
        }
        if (kind.biya())
        {
            return 2;
        }
        if (kind.biyb())
        {
            return 3;
        }
        throw new ArgumentException(StringPool.Lookup(-187827180) + kind.bixt());
    }

    private static string GetKindName(hbi kind)
    {
        if (kind.biyd())
        {
            return StringPool.Lookup(-187826952);
        }
        if (kind.biye())
        {
            return StringPool.Lookup(-187832308);
        }
        // Any kind failing both tests gets the last name, so unlike GetKindNumber this method
        // never throws.
        return StringPool.Lookup(-187874514);
    }

    /// <summary>
    /// Replaces every occurrence of one fixed string with another; Replace returns a new string and
    /// leaves the input unchanged.
    /// </summary>
    private static string EscapeText(string text) => text.Replace(StringPool.Lookup(-187752016), StringPool.Lookup(-187698233));

    public override void Process(ITableWriter writer)
    {
        writer.bxzt(this);
        writer.boew();
        writer.boet(StringPool.Lookup(-187854816), StringPool.Lookup(-187854060));
        writer.boet(StringPool.Lookup(-187854789), StringPool.Lookup(-187827008));
        byte[] bytes = this.content.ToArray();
        // The length is taken from the same byte array that is written below, so the two always
        // agree.
        writer.boet(StringPool.Lookup(-187853703), bytes.Length);
        writer.boex();
        writer.boet(StringPool.Lookup(-187853745));
        writer.boeu(bytes, 0, bytes.Length);
        writer.boet(StringPool.Lookup(-187853732));
        writer.bxzu();
    }
}
