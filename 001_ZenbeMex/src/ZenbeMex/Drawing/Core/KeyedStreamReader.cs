/*
 * Reads a stream through the Mortal base and returns its key data as the string from
 * FileSignature.GetGuid.
 */
namespace ZenbeMex.Drawing.Core
{
    using System.IO;

    using ZenbeMex.Fonts;
    
    internal sealed class KeyedStreamReader : Mortal
    {
        internal KeyedStreamReader(Stream stream) :
            base(stream)
        {
        }

        internal string GetKey()
        {
            return FileSignature.GetGuid(GetKeyData());
        }
    }
}
