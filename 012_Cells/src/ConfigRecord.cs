/*
 * Holds a label and value pair and writes it to a table writer as one item. The item's fields are
 * TYPE, CONTENT and a fixed byte-segment count.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;

internal sealed class ConfigRecord : IdentifiedItem
{
    private string label;
    private string value;
    public string Label()
    {
        return this.label;
    }
    public void SetLabel(string text)
    {
        this.label = text;
    }
    public string Value()
    {
        return this.value;
    }
    public void SetValue(string text)
    {
        this.value = text;
    }
    public override void Process(ITableWriter writer)
    {
        // Begin and end calls nest: the item wraps the fields, so they close in reverse order.
        writer.BeginItem(this);
        writer.BeginFields();
        writer.WriteField("TYPE", this.label);
        writer.WriteField("CONTENT", this.value);
        // The count is written as the literal "1" whatever the value holds.
        writer.WriteField("BYTE_SEGMENTS_COUNT", "1");
        writer.EndFields();
        writer.EndItem();
    }
}
