/*
 * Recognises PostScript DSC comment lines in a stream and sends each recognised directive to a
 * handler. TryWriteSection reads the first four bytes after the caller's marker byte. The outcome
 * can be a recognised prefix, a rewind, or reading the rest of the line. ReadDirective takes a key
 * from that line, looks up a handler type registered by Register through CreateHandler, and runs
 * it. A TemplateValue handler returns replacement text, which HandleDirective then either stores
 * as the current comment or uses to switch the job's host and parse the rest of the stream as
 * element data.
 */
using System;
using System.IO;
using System.Text;

internal sealed class PostScriptDscParser : PluginLoaderBase
{
    private string currentComment;

    public PostScriptDscParser()
    {
        Initialize();
    }

    public PostScriptDscParser(FileExportJob exportJob)
        : base(exportJob)
    {
        Initialize();
    }

    internal string GetCurrentComment()
    {
        return currentComment;
    }

    internal void SetCurrentComment(string str)
    {
        currentComment = str;
    }

    private void Initialize()
    {
    }

    /// <summary>
    /// Only a marker value of 64 is accepted; anything else throws before the stream is touched.
    /// </summary>
    public override bool TryWriteSection(int i, Stream stream)
    {
        bool result;
        int count;
        SetCurrentComment(string.Empty);
        if (i != 64)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922793358));
        }
        int read = i;
        StringBuilder stringBuilder = new StringBuilder();
        long position = stream.Position;
        try
        {
            for (count = 0; count < 4 && read != -1; count++)
            {
                read = stream.ReadByte();
                stringBuilder.Append((char)read);
            }
            // A matching prefix that ends in a control character counts as handled, and the stream
            // is not rewound.
            if (char.IsControl(stringBuilder[stringBuilder.Length - 1]) && stringBuilder.ToString().StartsWith(ResourceStrings2.GetString(-922793383)))
            {
                result = true;
            }
            else if (!stringBuilder.ToString().Equals(ResourceStrings2.GetString(-922793425)))
            {
                // An unknown four-byte prefix is pushed back, so the caller can read those bytes
                // again.
                stream.Seek(position, SeekOrigin.Begin);
                result = false;
            }
            else
            {
                while (true)
                {
                    int read2 = stream.ReadByte();
                    read = read2;
                    if (read2 == 10 || read == 13 || read == -1)
                    {
                        break;
                    }
                    stringBuilder.Append((char)read);
                }
                // A CR followed by LF consumes both bytes. A CR followed by any other byte steps
                // back one, so that byte starts the next read.
                if (read == 13 && (read = stream.ReadByte()) != 10 && read != -1)
                {
                    stream.Seek(-1, SeekOrigin.Current);
                }
                // A line shorter than five characters is rejected, but the stream stays past the
                // line.
                if (stringBuilder.Length < 5)
                {
                    result = false;
                }
                else
                {
                    string text = ReadDirective(stringBuilder.ToString(), stream);
                    if (text != null)
                    {
                        HandleDirective(text, stream);
                        result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
        }
        catch (IOException ex)
        {
            Fail(ex);
            return true;
        }
        catch (UnauthorizedAccessException ex2)
        {
            Fail(ex2);
            return true;
        }
        return result;
    }

    private string ReadDirective(string str, Stream stream)
    {
        // The key comes after the first space. For "abcd Key value" the text is "Key value" and
        // the first token is "Key"; text without a second space gives null.
        string text = str.Substring(str.IndexOf(' ') + 1).Trim();
        if (text.IndexOf(' ') == -1)
        {
            return null;
        }
        string text2 = text.Substring(0, text.IndexOf(' '));
        if (ResourceStrings2.GetString(-923459463).Equals(text2) || ResourceStrings2.GetString(-923459343).Equals(text2))
        {
            // For these two keywords the key is everything before the first '=', trimmed, and not
            // only the first token.
            text = text.Substring(0, text.IndexOf('=')).Trim();
        }
        else
        {
            text = text2;
        }
        IBinaryRecord record = CreateHandler(text);
        if (record != null)
        {
            // Execute receives the whole line and the stream, so the handler can read further
            // bytes.
            Execute(record, str, stream);
            if (record is TemplateValue)
            {
                return ((TemplateValue)record).GetReplacementText();
            }
        }
        return null;
    }

    internal override void Register()
    {
        // Each key maps a directive name to the handler type that CreateHandler builds for it.
        handlerTypes.Add(ResourceStrings2.GetString(-922803400), typeof(IntegerTag));
        handlerTypes.Add(ResourceStrings2.GetString(-922803242), typeof(TemplateValue));
        handlerTypes.Add(ResourceStrings2.GetString(-922803295), typeof(ScaleModifier));
        handlerTypes.Add(ResourceStrings2.GetString(-922803298), typeof(ScaleDirective));
        handlerTypes.Add(ResourceStrings2.GetString(-922803379), typeof(ModeSetting));
    }

    private bool HandleDirective(string str, Stream stream)
    {
        // This directive only records itself as the current comment, which TryWriteSection clears
        // at the start of every call.
        if (ResourceStrings2.GetString(-923455998).Equals(str))
        {
            SetCurrentComment(ResourceStrings2.GetString(-923455998));
        }
        else if (ResourceStrings2.GetString(-922793420).Equals(str))
        {
            // A DocumentEditor host is replaced with a MapEditor; any other host gets a PageView.
            // For that case the handler must be a ReaderBase, or the cast throws.
            job.GetHandler().SetHost((job.GetHandler().GetHost() is DocumentEditor) ? ((IRecordBuffer)new MapEditor(job.GetHandler())) : new PageView((ReaderBase)job.GetHandler()));
            ElementReader elementReader = new ElementReader(job);
            // The header must be read before the BinaryReader is made, so parsing starts right
            // after it.
            elementReader.ReadHeader(stream);
            BinaryReader binaryReader = ElementReader.CreateReader(stream);
            elementReader.ParseStream(binaryReader);
        }
        return true;
    }
}
