/*
 * A dictionary variant that never holds a root default element and turns an attribute stream into
 * a separate in-memory copy whose position matches the source.
 */
using System;
using System.IO;

internal sealed class SoftAttributeDictionary : SoftDictionary
{
    internal SoftAttributeDictionary(DictionaryKey keyProvider) : base(keyProvider, null)
    {
    }
    
    internal override bool ContainsRootDefaultElement
    {
        get
        {
            return false;
        }
    }
    
    internal override DictionaryKey RootDefaultElement
    {
        get
        {
            throw new InvalidOperationException("The dictionary does not contain root element");
        }
    }
    
    internal override Stream AttributeToStream(Stream xmlAttribute)
    {
        MemoryStream copyAttribute = new MemoryStream();
        
        // The source position is saved before rewinding for a full copy, then set on the copy. For
        // example, a source at position 12 yields a copy of the whole stream positioned at 12,
        // while CopyTo leaves the source at its end.
        long xmlAttributePosition = xmlAttribute.Position;
        xmlAttribute.Seek(0L, SeekOrigin.Begin);
        xmlAttribute.CopyTo(copyAttribute);
        
        copyAttribute.Position = xmlAttributePosition;
        return copyAttribute;
    }
}
