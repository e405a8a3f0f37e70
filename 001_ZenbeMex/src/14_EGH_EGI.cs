/*
 * Reads a document's core properties into BuiltInDocumentProperties, and also declares two small
 * types. The reader walks the child elements of the core properties part once, compares each local
 * name with known element names and assigns the matching property. Keywords may be assembled from
 * several child values. ForwardingStream passes writes through to an IByteBuffer2, while TreeNode3
 * declares only private fields and a callback delegate type.
 */
using System;
using System.Diagnostics;
using System.Text;
using ZenbeMex.Properties;

#region BuiltInPropertiesReader

internal static class BuiltInPropertiesReader
{
    internal static string defaultSubject = StringTable.GetString(1247568220);

    internal static void ReadProperties(DocumentParser3 container)
    {
        // When OpenPartReader returns null, nothing is read and the properties keep their current
        // values.
        DocxLoader reader = container.OpenPartReader(container.GetPackage().GetCorePropertiesPart());

        if (reader == null)
            return;

        BuiltInDocumentProperties props = container.GetDocument().BuiltInDocumentProperties;

        // Unrecognized elements are skipped so the reader moves past them. Date elements go
        // through FormatHelper.ParseDate, and the revision number goes through ReadInt.
        while (reader.ReadChild(StringTable.GetString(1247568077)))
        {
            string name = reader.LocalName();

            if (name == StringTable.GetString(1247169852))
            {
                props.Category = reader.ReadString();
            }
            else if (name == StringTable.GetString(1246936179))
            {
                props.ContentStatus = reader.ReadString();
            }
            else if (name == StringTable.GetString(1247107173))
            {
                props.ContentType = reader.ReadString();
            }
            else if (name == StringTable.GetString(1247107346))
            {
                props.CreatedTime = FormatHelper.ParseDate(reader.ReadString());
            }
            else if (name == StringTable.GetString(1246936208))
            {
                props.Author = reader.ReadString();
            }
            else if (name == StringTable.GetString(1246936194))
            {
                ReadKeywords(props, reader);
            }
            else if (name == StringTable.GetString(1247568131))
            {
                props.LastPrinted = FormatHelper.ParseDate(reader.ReadString());
            }
            else if (name == StringTable.GetString(1247568113))
            {
                props.LastSavedBy = reader.ReadString();
            }
            else if (name == StringTable.GetString(1247107340))
            {
                props.LastSavedTime = FormatHelper.ParseDate(reader.ReadString());
            }
            else if (name == StringTable.GetString(1247179057))
            {
                props.Comments = reader.ReadText(false);
            }
            else if (name == StringTable.GetString(1246936230))
            {
                string subject = reader.ReadString();
                // One particular subject value is replaced by defaultSubject; any other value is
                // stored as read.
                props.Subject = subject == StringTable.GetString(1247568100) ? defaultSubject : subject;
            }
            else if (name == StringTable.GetString(1247037779))
            {
                props.Title = reader.ReadText(false);
            }
            else if (name == StringTable.GetString(1247568161))
            {
                props.RevisionNumber = reader.ReadInt();
            }
            else if (name == StringTable.GetString(1247568146))
            {
                // These two elements have no dedicated property, so they are stored through the
                // properties indexer under fixed names.
                props[StringTable.GetString(1247608371)].Value = reader.ReadString();
            }
            else if (name == StringTable.GetString(1247208421))
            {
                props[StringTable.GetString(1247608393)].Value = reader.ReadString();
            }
            else
            {
                reader.Skip();
            }
        }
    }

    /// <summary>
    /// Reads keyword children in mixed mode. Each matching child element's string is appended
    /// followed by a separator, and any other content overwrites Keywords with its inner text. If
    /// child elements were collected, they are placed before existing Keywords text, separator
    /// included; otherwise the last two characters are trimmed from the joined text.
    /// </summary>
    private static void ReadKeywords(BuiltInDocumentProperties BuiltInDocProps, DocxLoader xmlReader)
    {
        System.Text.StringBuilder composited = new System.Text.StringBuilder();
        while (xmlReader.ReadChild(StringTable.GetString(1246936194), ChildReadMode.Mixed))
        {
            if (xmlReader.LocalName() == StringTable.GetString(1247080929))
            {
                xmlReader.GetSettings().Advance();
                composited.Append(xmlReader.ReadString());
                composited.Append(StringTable.GetString(1247083913));
            }
            else
            {
                BuiltInDocProps.Keywords = xmlReader.ReadInnerText();
            }
        }

        if (composited.Length > 0)
        {
            BuiltInDocProps.Keywords = BuiltInDocProps.Keywords.Length > 0 ?
                composited.ToString() + BuiltInDocProps.Keywords :
                composited.ToString(0, composited.Length - 2);
        }
    }
}

#endregion

internal sealed class TreeNode3
{
    private int m_iIndex;

    private TreeNode3 m_next;

    private NodeCallback m_delTestCallback;

    private IntPtr _ptr;

    public TreeNode3()
    {
    }

    private delegate int NodeCallback(TreeNode3 p1);
}

internal sealed class ForwardingStream : BinaryStreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IByteBuffer2 target;

    public ForwardingStream(IByteBuffer2 stream)
    {
        target = stream;
    }

    public IByteBuffer2 GetTarget()
    {
        return target;
    }

    public override void Write(byte[] value, int index, int count)
    {
        // Arguments are checked by ValidateRange before anything is forwarded, and zero-length
        // writes never reach the target.
        StreamUtilities.ValidateRange(value, index, count);

        if (count > 0)
        {
            target.Write(value, index, count);
        }
    }

    public override void WriteByte(byte value)
    {
        // A single byte is sent as a one-element array through the same target Write call, without
        // the range check.
        target.Write(new byte[] { value }, 0, 1);
    }
}
