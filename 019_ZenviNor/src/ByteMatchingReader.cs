using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Reader that tries token scanners at the current position; every failed match restores the
/// position so another scanner can be tried.
/// </summary>
internal sealed class ByteMatchingReader : SeekableStreamBase
{
    private readonly ByteCodeValue codeValue;

    internal ByteMatchingReader(System.IO.Stream stream) : base(stream)
    {
        this.codeValue = new ByteCodeValue();
    }

    internal ByteMatchingReader(SeekableStreamBase reader) : base(reader)
    {
        this.codeValue = new ByteCodeValue();
    }

    internal bool TryMatchByte(SegmentScanner scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        // A delimiter may stand for a longer token, in which case the position skips its full
        // weight from the start.
        if (!scanner.IsDelimiter(firstCharacter))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Advanced S scanner to read remaining tokens
        var tokenLength = scanner.GetWeight(firstCharacter);

        // If token length is more than 1 character
        if (tokenLength != 1)
        {
            // Update Position
            this.GetStreamContainer().Position = position + tokenLength;
        }

        // Toke creation
        token = scanner.CreateResult(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }

    internal bool TryMatchNumber(NumberScanner scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;
        // Every byte read, including the terminating non-number byte, is kept and passed to the
        // token.
        List<byte> remainingCharacters = new List<byte>();

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();
        remainingCharacters.Add(firstCharacter);

        var builder = new StringBuilder();

        bool continueReading = true;
        while (continueReading)
        {
            // Check the next character
            if (scanner.IsNumberByte(firstCharacter))
            {
                // Append it and continue
                builder.Append(System.Convert.ToChar(firstCharacter));
                if (!this.GetFlag())
                {
                    firstCharacter = (byte)this.GetStreamContainer().ReadByte();
                    remainingCharacters.Add(firstCharacter);
                }
                else
                {
                    continueReading = false;
                }
            }
            else
            {
                continueReading = false;

                // Go back to one
                this.GetStreamContainer().Position = this.GetStreamContainer().Position - 1;
            }
        }

        // If the builder length is more than 0
        if (builder.Length > 0)
        {
            // Try parse the double value
            if (!double.TryParse(builder.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out var value))
            {
                // Reset to the original position
                this.GetStreamContainer().Position = position;

                // Return false
                return false;
            }

            // Token creation
            token = scanner.CreateNumber(position, remainingCharacters.ToArray(), value);

            // Number recognized
            return true;
        }

        // Reset to the original position
        this.GetStreamContainer().Position = position;

        // Return false
        return false;
    }

    /// <summary>
    /// Consumes a run of separator bytes; succeeds only if at least one was found.
    /// </summary>
    internal bool TryMatchWord(SeparatorScanner scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        byte current;
        List<byte> word = new List<byte>();

        // Read the current
        current = (byte)this.GetStreamContainer().ReadByte();
        word.Add(current);

        bool any = false;

        // Start reading
        bool continueReading = true;
        while (continueReading)
        {
            // Check the next word character if there is one
            if (scanner.IsSeparator(current))
            {
                any = true;
                if (!this.GetFlag())
                {
                    current = (byte)this.GetStreamContainer().ReadByte();
                    word.Add(current);
                }
                else
                {
                    continueReading = false;
                }
            }
            else
            {
                continueReading = false;

                // Go back to one
                this.GetStreamContainer().Position = this.GetStreamContainer().Position - 1;
            }
        }

        // If there is nothing of value just return the old position and a null token
        if (!any)
        {
            this.GetStreamContainer().Position = position;

            return false;
        }

        // Token creation
        token = scanner.CreateToken(position, word.ToArray());

        // Token recognized
        return true;
    }

    internal bool TryMatchSymbol(ByteClassifierResolver scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        if (!scanner.IsPlainByte(firstCharacter))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Token creation
        token = scanner.CreateEntry(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }

    internal bool TryMatchKeyword(EscapeByteFilter scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        if (!scanner.IsAllowed(firstCharacter))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Token creation
        token = scanner.CreateFilter(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }

    /// <summary>
    /// Reads a two-byte command name; fewer than two bytes, an unknown name or an Unknown type all
    /// restore the position.
    /// </summary>
    internal bool TryMatchPair(TagNameLookup scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }


        // Get the position
        long position = this.GetStreamContainer().Position;
        byte[] tokenData = new byte[2];

        // Read the token header
        if (this.GetStreamContainer().Read(tokenData, 0, 2) != 2)
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Return false
            return false;
        }

        if (!scanner.ContainsName(tokenData))
        {
            // Reset position
            this.GetStreamContainer().Position = position;

            // Return false
            return false;
        }

        var tokenType = scanner.FindTagKey(tokenData);

        // Check the type of the token
        if (tokenType == OperationCode.Unknown)
        {
            // Return to the start
            this.GetStreamContainer().Position = position;

            return false;
        }

        // Handle the string
        if (tokenType == OperationCode.Dt)
        {
            // Read the string terminator
            int stringTerminator = this.GetStreamContainer().ReadByte();

            if (stringTerminator != -1)
            {
                // Check if the terminator is a separator
                if (stringTerminator == (byte)';')
                {
                    // Consider the string empty
                    this.codeValue.SetValue(null);

                    // Do not consume the separator
                    this.GetStreamContainer().Position = this.GetStreamContainer().Position - 1;
                }
                else
                {
                    // Terminator
                    this.codeValue.SetValue((byte)stringTerminator);
                }
            }
        }

        // Token creation
        token = scanner.CreateRecord(position, tokenData, tokenType);

        // The recognized token
        return true;
    }

    internal bool TryMatchPrefixed(PltControlCodeFilter scanner, out DataChunk3 token)
    {
        // Without a stored terminator the default byte value is passed.
        return this.TryMatchPrefixed(scanner, this.codeValue.GetValue().GetValueOrDefault(), out token);
    }

    internal bool TryMatchPrefixedGroup(ContentMatcher scanner, out DataChunk3 token)
    {
        return this.TryMatchPrefixedGroup(scanner, this.codeValue.GetValue().GetValueOrDefault(), out token);
    }

    internal bool TryMatchRange(QuoteChecker scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        if (!scanner.IsQuote(firstCharacter))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Token creation
        token = scanner.CreateReader(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }

    internal bool TryMatchEscape(StringParser scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        if (!scanner.IsStringByte(firstCharacter))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Token creation
        token = scanner.CreateString(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }

    /// <summary>
    /// Always succeeds when a byte is available and never consumes it, peeking only.
    /// </summary>
    internal bool TryMatchTag(ResourceVisitor scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        // Token creation
        token = scanner.CreateEntry(position, new [] { firstCharacter });

        // Reset reader position
        this.GetStreamContainer().Position = position;

        // Token recognized
        return true;
    }

    internal bool TryMatchCode(BinaryObjectFactory scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        if (!scanner.IsSignatureByte(firstCharacter))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Token creation
        token = scanner.CreateObject(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }

    internal bool TryMatchMark(TagReader scanner, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        if (!scanner.IsDelimiter(firstCharacter))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Token creation
        token = scanner.CreateChunk(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }

    private bool TryMatchPrefixed(PltControlCodeFilter scanner, byte terminator, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        if (!scanner.IsDifferentCode(firstCharacter, terminator))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Token creation
        token = scanner.CreateRecord(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }

    private bool TryMatchPrefixedGroup(ContentMatcher scanner, byte terminator, out DataChunk3 token)
    {
        // Clear the out
        token = null;

        // If scanner is null
        if (scanner == null)
        {
            // Return false
            return false;
        }

        // If the current character is EOF
        if (this.GetFlag())
        {
            // Return false
            return false;
        }

        // Get the position
        long position = this.GetStreamContainer().Position;

        // Read the firstCharacter
        byte firstCharacter = (byte)this.GetStreamContainer().ReadByte();

        if (!scanner.Matches(firstCharacter, terminator))
        {
            // Reset reader position
            this.GetStreamContainer().Position = position;

            // Unrecognized token
            return false;
        }

        // Token creation
        token = scanner.CreateValue(position, new [] { firstCharacter });

        // Token recognized
        return true;
    }
}
