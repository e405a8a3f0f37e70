/*
 * Keeps a byte buffer inside a SecureString, resolves one XML entity from an embedded resource,
 * exposes a mail message's attachments and linked resources as container items, and wraps a ge
 * kind with a format name. The buffer stores each byte as a char offset by one and decodes it only
 * inside a short-lived unmanaged copy. The container builds its read-only item list once in the
 * constructor. OpenItem then finds an item's source by its position in that list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Xml;

internal sealed class EngineProbe : IByteBuffer, IDisposable
{
    private SecureString buffer = new SecureString();

    public EngineProbe()
    {
    }

    public int Length
    {
        get { return buffer.Length; }
    }

    public IByteBuffer CreateNew()
    {
        return new EngineProbe();
    }

    /// <summary>
    /// Copies the whole string to unmanaged UTF-16 memory, reads the two bytes at index * 2 and
    /// subtracts one. The finally block zero-frees that copy even when decoding throws. Indexes
    /// outside 0 to Length - 1 throw ArgumentOutOfRangeException.
    /// </summary>
    public void TryReadByte(int index, out byte value)
    {
        if (index < 0 || index >= Length) { throw new ArgumentOutOfRangeException(); }
        var ptr = IntPtr.Zero;
        char ch = '\0';
        try
        {
            ptr = Marshal.SecureStringToGlobalAllocUnicode(buffer);
            ch = (char)Marshal.ReadInt16(ptr, index * 2);
            value = DecodeChar(ch, index);
        }
        finally
        {
            VolatileHelper.VolatileCopy(ref ch);
            if (ptr != IntPtr.Zero) Marshal.ZeroFreeGlobalAllocUnicode(ptr);
        }
    }

    /// <summary>
    /// Overwrites an existing position, appends at the end, or first pads with encoded zero bytes
    /// up to index. Example: with Length 2, writing at 4 appends zeros at 2 and 3, then the value
    /// at 4.
    /// </summary>
    public void WriteByte(int index, ref byte value)
    {
        int count = buffer.Length;
        while (true)
        {
            if (count > index) { buffer.SetAt(index, EncodeByte(value, index)); break; }
            else if (count == index) { buffer.AppendChar(EncodeByte(value, count)); break; }
            else
            {
                buffer.AppendChar(EncodeByte((byte)0, count));
                count++;
            }
        }
    }

    /// <summary>
    /// Adds one, so byte 0 is stored as char 1 and 255 as char 256; DecodeChar subtracts it again.
    /// </summary>
    private static char EncodeByte(byte value, int index)
    {
        return (char)(value + 1);
    }

    private static byte DecodeChar(char value, int index)
    {
        return (byte)(value - 1);
    }

    public void Clear()
    {
        buffer.Clear();
    }

    public void Dispose()
    {
        buffer.Dispose();
        buffer = null;
    }
}

/// <summary>
/// Answers only a URI whose last path segment, lowercased, equals one resource string, returning an
/// embedded resource stream of the parser assembly. Every other URI gets null rather than the base
/// class's lookup.
/// </summary>
internal sealed class SilentXmlResolver : XmlUrlResolver
{
    public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
    {
        if (absoluteUri.Segments.Last().ToLowerInvariant() == ResourceStrings.azv(844074133))
        {
            return typeof(GalnoRas.Parser.Parser).Assembly.GetManifestResourceStream(ResourceStrings.azv(844074115));
        }
        return null;
    }
}

internal sealed class MailAttachmentContainer : IDisposable, IContainerReader
{
    private Aspose.Email.MailMessage message;
    private IList<GalnoRas.Parser.Data.ContainerItem> items;
    private Dictionary<int, Aspose.Email.AttachmentBase> attachments;
    private ByteCounter root;

    public MailAttachmentContainer(Aspose.Email.MailMessage message, ByteCounter root)
    {
        this.message = message;
        this.SetRoot(root);
        this.LoadItems();
    }

    public IEnumerable<GalnoRas.Parser.Data.ContainerItem> GetItems()
    {
        return items;
    }

    public ByteCounter GetRoot()
    {
        return root;
    }

    private void SetRoot(ByteCounter value)
    {
        root = value;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// Returns null for an item not in this container's list. Otherwise it saves the source into a
    /// new MemoryStream and rewinds it to 0, so the caller reads from the start and owns the
    /// stream.
    /// </summary>
    public Stream OpenItem(GalnoRas.Parser.Data.ContainerItem item)
    {
        int index = items.IndexOf(item);
        if (index == -1) return null;
        Stream result = new MemoryStream();
        attachments[index].Save(StreamHelpers.PassThroughStream(result));
        result.Position = 0;
        return result;
    }

    private void Dispose(bool disposing)
    {
        if (disposing) message = null;
    }

    /// <summary>
    /// Attachments come first, then linked resources, so a linked resource's key is the attachment
    /// count plus its own position. Each item gets the media type when a content type exists, plus
    /// a second entry whose value differs between the two kinds. Missing names become a new GUID,
    /// so an unnamed item is named differently on each load. Sizes are passed as 0.
    /// </summary>
    private void LoadItems()
    {
        attachments = new Dictionary<int, Aspose.Email.AttachmentBase>();
        var list = new List<GalnoRas.Parser.Data.ContainerItem>();
        foreach (Aspose.Email.Attachment attachment in message.Attachments)
        {
            var meta = new List<GalnoRas.Parser.Data.MetadataItem>();
            if (attachment.ContentType != null)
            {
                meta.Add(new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.azv(844075482), attachment.ContentType.MediaType));
            }
            meta.Add(new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.azv(844076541), ResourceStrings.azv(844076527)));
            var name = attachment.Name;
            if (string.IsNullOrEmpty(name)) name = Guid.NewGuid().ToString();
            var item = new GalnoRas.Parser.Data.ContainerItem(this, name, 0L, meta);
            list.Add(item);
            attachments[list.Count - 1] = attachment;
        }
        foreach (Aspose.Email.LinkedResource res in message.LinkedResources)
        {
            var meta = new List<GalnoRas.Parser.Data.MetadataItem>();
            if (res.ContentType != null)
            {
                meta.Add(new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.azv(844075482), res.ContentType.MediaType));
            }
            meta.Add(new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.azv(844076541), ResourceStrings.azv(844076446)));
            var name = res.ContentType != null ? res.ContentType.Name : null;
            if (string.IsNullOrEmpty(name)) name = Guid.NewGuid().ToString();
            var item = new GalnoRas.Parser.Data.ContainerItem(this, name, 0L, meta);
            list.Add(item);
            attachments[list.Count - 1] = res;
        }
        items = new ReadOnlyCollection<GalnoRas.Parser.Data.ContainerItem>(list);
    }
}

/// <summary>
/// Four shared instances cover the kinds; calling SetKind on one of them changes it for every
/// holder of that instance.
/// </summary>
internal sealed class UserInfo
{
    private ge kind;

    private UserInfo(ge kind)
    {
        SetKind(kind);
    }

    public static UserInfo Standard = new UserInfo(ge.Standard);
    public static UserInfo Embedded = new UserInfo(ge.Embedded);
    public static UserInfo Linked = new UserInfo(ge.Linked);
    public static UserInfo Inline = new UserInfo(ge.Inline);

    public ge GetKind()
    {
        return kind;
    }

    public void SetKind(ge value)
    {
        kind = value;
    }

    /// <summary>
    /// Embedded and Linked give the same string; a kind outside the four cases throws
    /// NotSupportedException.
    /// </summary>
    public string GetFormatName()
    {
        switch (GetKind())
        {
            case ge.Standard:
                return GetDefaultFormatName();
            case ge.Embedded:
                return ResourceStrings.azv(844093601);
            case ge.Linked:
                return ResourceStrings.azv(844093601);
            case ge.Inline:
                return ResourceStrings.azv(844095350);
        }
        throw new NotSupportedException(ResourceStrings.azv(844095258));
    }

    private static string GetDefaultFormatName()
    {
        return ResourceStrings.azv(844095291);
    }
}
