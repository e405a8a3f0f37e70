/*
 * Chooses the next output step after a first character by reading one more byte. If that byte is a
 * letter, the two characters form a token. An uppercased lookup in the style writer's table wins
 * first. Otherwise three fixed names pick dedicated steps, and any other pair goes to a
 * ControlCodeParser with the raw bytes. If the byte is not a letter, the first character is looked
 * up alone. A hit steps the stream back one byte; a miss asks the image writer and sets either a
 * failure or a character step. Every path sets exactly one output.
 */
using System;
using System.IO;
using System.Text;

internal sealed class TwoCharTokenReader : CodecBase3
{
    private int firstChar;

    internal TwoCharTokenReader(RenderJob job, int firstChar)
        : base(job)
    {
        this.firstChar = firstChar;
    }

    /// <summary>
    /// This reader never reports success from TryRead; all work happens in Serialize.
    /// </summary>
    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        // At end of stream ReadByte returns -1. Cast to char that becomes U+FFFF, which is not a
        // letter, so the single-character path is taken.
        int next = stream.ReadByte();
        if (char.IsLetter((char)next))
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append((char)firstChar);
            stringBuilder.Append((char)next);
            IBinaryRecord record = GetHandle().styleWriter.__n0539ac9a4ca062eeb3b8587c().__nb85db2448c29c38df1ac247a(stringBuilder.ToString().ToUpper());
            if (record != null)
            {
                GetHandle().SetOutput(new StreamElementWriter(GetHandle(), record));
                return;
            }
            // This comparison and the next use the uppercased token, so they ignore case.
            if (stringBuilder.ToString().ToUpper().Equals(ResourceStrings2.GetString(-922789125), StringComparison.InvariantCulture))
            {
                GetHandle().SetOutput(new TextAccumulatorStep(GetHandle(), stringBuilder.ToString()));
            }
            else if (stringBuilder.ToString().ToUpper().Equals(ResourceStrings2.GetString(-922789182), StringComparison.InvariantCulture))
            {
                GetHandle().SetOutput(new PrefixedCommand(GetHandle(), stringBuilder.ToString()));
            }
            else if (stringBuilder.ToString().Equals(ResourceStrings2.GetString(-922789175), StringComparison.InvariantCulture))
            {
                GetHandle().SetOutput(new KeywordToken2(GetHandle(), stringBuilder.ToString()));
            }
            else
            {
                // The raw bytes are passed instead of the string, so any pair not matched above
                // keeps its original case.
                GetHandle().SetOutput(new ControlCodeParser(GetHandle(), new byte[2]
                {
                    (byte)firstChar,
                    (byte)next
                }));
            }
            return;
        }
        StringBuilder stringBuilder2 = new StringBuilder();
        stringBuilder2.Append((char)firstChar);
        IBinaryRecord record2 = GetHandle().styleWriter.__n0539ac9a4ca062eeb3b8587c().__nb85db2448c29c38df1ac247a(stringBuilder2.ToString().ToUpper());
        if (record2 != null)
        {
            GetHandle().SetOutput(new StreamElementWriter(GetHandle(), record2));
            // The second byte is not part of the matched token, so the stream steps back one byte
            // and the next step reads it again.
            stream.Seek(-1L, SeekOrigin.Current);
            return;
        }
        // A false result from the image writer ends with a FailureResponse.
        if (!GetHandle().imageWriter.__na22313419cc6a53c08a763c9(firstChar, stream))
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }
        // The byte read after the first character, which may be -1 at end of stream, is passed to
        // the character step.
        GetHandle().SetOutput(new CharacterCommand(GetHandle(), next));
    }
}
