/*
 * Handles one step of a keyword read that proceeds one byte at a time. Each instance holds the
 * letters read so far, and Serialize reads one more byte, then installs the next handler on the
 * render job with SetOutput. A letter that completes a command in the job's command table wins
 * first. An exact match of the fixed keyword comes next and reads one more byte as its character
 * argument. A partial match chains a new instance with the longer prefix, and anything else hands
 * every byte read so far to ControlCodeParser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads the next letter of a keyword and hands the stream over to the matching reader.
/// </summary>
internal sealed class KeywordToken2 : CodecBase3
{
    private string prefix;
    /// <summary>
    /// The single keyword matched here, compared case-sensitively, unlike the upper-cased table
    /// lookup.
    /// </summary>
    private readonly string keyword = ResourceStrings2.GetString(-922789199);

    internal KeywordToken2(RenderJob job, string prefix) : base(job)
    {
        this.prefix = prefix;
    }

    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        int value = stream.ReadByte();
        // At end of stream ReadByte gives -1, which casts to U+FFFF, not a letter, so the fallback
        // runs and appends the byte 255.
        if (char.IsLetter((char)value))
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(this.prefix);
            builder.Append((char)value);
            string text = builder.ToString();

            // Because the table lookup runs first, a keyword whose upper-case form is in the table
            // never reaches the keyword branches.
            IBinaryRecord record = this.GetHandle().styleWriter.GetCommandTable().Find(text.ToUpper());
            if (record != null)
            {
                this.GetHandle().SetOutput(new StreamElementWriter(this.GetHandle(), record));
                return;
            }

            if (this.keyword.Equals(text, StringComparison.InvariantCulture))
            {
                this.GetHandle().SetOutput(new CharacterCommand(this.GetHandle(), stream.ReadByte()));
                return;
            }

            if (this.keyword.StartsWith(text, StringComparison.InvariantCulture))
            {
                this.GetHandle().SetOutput(new KeywordToken2(this.GetHandle(), text));
                return;
            }
        }

        // The prefix letters plus the byte just read are replayed to ControlCodeParser, so no
        // input is dropped when matching fails.
        List<byte> bytes = new List<byte>(Encoding.ASCII.GetBytes(this.prefix));
        bytes.Add((byte)value);
        this.GetHandle().SetOutput(new ControlCodeParser(this.GetHandle(), bytes.ToArray()));
    }
}
