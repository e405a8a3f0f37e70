/*
 * Holds static text keys and widths, and routes each document to an acceptor chosen by its runtime
 * type. BufferRouter creates each acceptor and the validator lazily, once per router instance. The
 * enabled flag is per thread. It can be set directly, or it is latched by IsEnabled after a
 * successful check.
 */
using System;

[Tag]
internal sealed class DisplayDefaults
{
    public static readonly string TextKeyD = StringDecoder.DecodeString(312607308);
    public static readonly string TextKeyE = StringDecoder.DecodeString(312607342);
    public static readonly string TextKeyF = StringDecoder.DecodeString(312607342);
    public static readonly int WidthA = 26;
    public static readonly int WidthB = 11;
}

internal sealed class BufferRouter
{
    /// <summary>
    /// ThreadStatic gives every thread its own flag, starting false, so Enable or Disable on one
    /// thread does not affect any other thread.
    /// </summary>
    [ThreadStatic]
    private static bool enabled;
    private DefaultEntryList entryList;
    private DefaultLabels labels;
    private KnownTagSet tagSet;
    private TextLengthValidator validator;

    public void Enable()
    {
        BufferRouter.enabled = true;
    }

    /// <summary>
    /// Created on first request and then reused for the life of this router.
    /// </summary>
    private DefaultEntryList GetEntryList()
    {
        if (this.entryList == null)
        {
            this.entryList = new DefaultEntryList();
        }
        return entryList;
    }

    private DefaultLabels GetLabels()
    {
        if (this.labels == null)
        {
            this.labels = new DefaultLabels();
        }
        return labels;
    }

    private KnownTagSet GetTagSet()
    {
        if (this.tagSet == null)
        {
            this.tagSet = new KnownTagSet();
        }
        return tagSet;
    }

    public bool IsEnabled()
    {
        if (BufferRouter.enabled)
        {
            return true;
        }

        // This check runs only while the flag is false; after it succeeds, the flag stays true on
        // this thread until Disable is called.
        bool result = AssemblyLoader.LoadIndex() == ResourceTable.Present || Settings.GetStatus() == LicenseState2.Licensed;

        if (result)
        {
            BufferRouter.enabled = true;

            return true;
        }

        return false;
    }

    public void Disable()
    {
        BufferRouter.enabled = false;
    }

    /// <summary>
    /// The document's runtime type picks the acceptor, and any type other than the three checked
    /// throws ArgumentException.
    /// </summary>
    public IAcceptor SelectBuffer(DocumentBase document)
    {
        if (document is FontFile5)
        {
            return this.GetEntryList();
        }

        if (document is ImageChunk)
        {
            return this.GetTagSet();
        }

        if (document is CffFont)
        {
            return this.GetLabels();
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312648446));
    }

    public TextValidatorBase GetBridge()
    {
        if (this.validator == null)
        {
            // The validator is built once, bound to this router, and returned on every later call.
            this.validator = new TextLengthValidator(this);
        }
        return validator;
    }
}
