/*
 * Pairs a 16-bit type code with a value, and writes or reads the pair as a big-endian type code
 * followed by the value's own encoding. Type 1, which holds a ThemeBundle, is the only code
 * accepted; any other code throws ArgumentException on construction and ErrorCodeException on read
 * or write.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;

internal sealed class TaggedValue3
{
    private short typeCode;
    private object value;

    public TaggedValue3(short type, object token)
    {
        // validate itself throws for any type other than 1, so this exception is reached only when
        // the type is 1 and token is not a ThemeBundle, including null.
        if (!validate(type, token))
        {
            throw new ArgumentException(StringTable.cgza(1246221848), StringTable.cgza(1246221668));
        }

        this.typeCode = type;
        this.value = token;
    }

    public short GetTypeCode()
    {
        return this.typeCode;
    }

    public object GetValue()
    {
        return this.value;
    }

    public ThemeBundle GetWordValue()
    {
        if (!validate(1, this.value))
        {
            throw new InvalidOperationException(StringTable.cgza(1246221649));
        }

        return (ThemeBundle)(this.value);
    }

    public void Write(System.IO.Stream stream)
    {
        // The type code is written before the value so that Read can choose the decoder from it.
        BigEndianWriter.eoqw(typeCode, stream);
        switch (typeCode)
        {
            case 1:
                {
                    ThemeBundle operand = (ThemeBundle)(this.value);
                    operand.WriteTo(stream);
                    return;
                }

            default:
                {
                    throw new ErrorCodeException((short)80);
                }
        }
    }

    public static TaggedValue3 Read(System.IO.Stream stream)
    {
        // An unknown code stops reading with ErrorCodeException(50) after only the type code has
        // been consumed.
        short type = BigEndianWriter.eoqw(stream);
        object token;

        switch (type)
        {
            case 1:
                token = ThemeBundle.ReadFrom(stream);
                break;
            default:
                throw new ErrorCodeException((short)50);
        }

        return new TaggedValue3(type, token);
    }

    private static bool validate(short type, object token)
    {
        switch (type)
        {
            case 1:
                return token is ThemeBundle;
            default:
                throw new ArgumentException(StringTable.cgza(1246221719), StringTable.cgza(1246221613));
        }
    }
}
