/*
 * Reads three optional Base64 fields from a token stream into byte arrays, and each getter returns
 * its array as is. A field that never appears stays null, and a repeated field keeps its last
 * value.
 */
using System;

internal sealed class Base64KeyBlobReader : rqn
{
    private readonly byte[] primaryBlob;
    private readonly byte[] secondaryBlob;
    private readonly byte[] tertiaryBlob;

    internal Base64KeyBlobReader(TokenReader3 reader)
    {
        while (reader.aavb())
        {
            // The base class gets the first claim on each token; only tokens it declines are
            // matched by name here.
            if (this.dtsw(reader))
            {
                continue;
            }

            string curClass = reader.aavj();
            if (curClass == StringTable.cgza(1247317412))
            {
                primaryBlob = System.Convert.FromBase64String(reader.aavm());
            }
            else if (curClass == StringTable.cgza(1247317371))
            {
                secondaryBlob = System.Convert.FromBase64String(reader.aavm());
            }
            else if (curClass == StringTable.cgza(1247317338))
            {
                tertiaryBlob = System.Convert.FromBase64String(reader.aavm());
            }
            else
            {
                // Any name other than the three is fatal, so one unexpected field makes the whole
                // read fail.
                throw new InvalidOperationException(StringTable.cgza(1247317314) + reader.aavj());
            }
        }
    }

    internal byte[] GetPrimaryBlob()
    {
        return primaryBlob;
    }

    internal byte[] GetSecondaryBlob()
    {
        return secondaryBlob;
    }

    internal byte[] GetTertiaryBlob()
    {
        return tertiaryBlob;
    }
}
