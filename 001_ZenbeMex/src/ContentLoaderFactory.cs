/*
 * Wraps a count and an optional content value into a ContentInfoReader; a ContentValue's bytes
 * become a ByteSequence paired with KeyRegistry2.DerivedKeyOne.
 */
using System;
using ZenbeMex;

internal sealed class ContentLoaderFactory
{
    public ContentLoaderFactory()
    {
    }

    public ContentInfoReader CreateSource(int count, object value)
    {
        ContentValue content;
        ByteSource2 source;
        CompoundPair pair;
        // A null value yields an info with no pair; a value that is neither null nor a
        // ContentValue reaches the exception at the end.
        if (value == null)
        {
            return new ContentInfoReader(new ContentInfo(new WrappedCount(count), null));
        }
        content = value as ContentValue;
        if (content != null)
        {
            // Any exception from GetBytes or the ByteSequence constructor is rethrown as
            // ContentParseException, with the original as inner exception.
            try
            {
                source = new ByteSequence(content.GetBytes());
            }
            catch (Exception ex)
            {
                throw new ContentParseException(StringTable2.Lookup(-2077777305), ex);
            }
            pair = new CompoundPair(KeyRegistry2.DerivedKeyOne, source);
            return new ContentInfoReader(new ContentInfo(new WrappedCount(count), pair));
        }
        throw new ContentParseException(StringTable2.Lookup(-2077777268));
    }
}
