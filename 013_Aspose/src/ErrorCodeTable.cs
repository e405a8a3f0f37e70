/*
 * Maps 16-bit codes to text labels and back, using tables built once in the static constructor.
 * The forward dictionary is filled from a literal list. The reverse dictionary is then built by
 * walking the forward one, so both always hold the same pairs. Callers reach the single shared
 * instance through GetInstance and should test a code with ContainsCode before indexing.
 * GetCodesByMessage hands out the shared reverse dictionary itself, so any change a caller makes
 * is seen by all users.
 */
using System.Collections.Generic;
using eQ = System.UInt16;

internal sealed class ErrorCodeTable
{
    #region Private Data Fields

    private static ErrorCodeTable instance;
    private static Dictionary<eQ, string> messagesByCode;
    private static Dictionary<string, eQ> codesByMessage;

    #endregion

    static ErrorCodeTable()
    {
        instance = new ErrorCodeTable();

        messagesByCode =
            new Dictionary<eQ, string>
            {
                {0x0000, "Unknown ImageTag"},
                {0x0001, "TIFF_TAG_DOCUMENT_NAME"},
                {0x0002, "TIFF_TAG_IMAGE_DESCRIPTION"},
                {0x0003, "Scanner Manufacturer"},
                {0x0004, "Scanner Model"},
                {0x0005, "Compression"},
                {0x0006, "Orientation"},
                {0x0007, "Software"},
                {0x0008, "Artist"},
                {0x0009, "TIFF_TAG_DATE_TIME"},
                {0x000a, "HostComputer"},
                {0x000b, "TIFF_TAG_INK_SETS"},
                {0x000c, "Copyright"},
                {0x000d, "XPosition"},
                {0x000e, "YPosition"},
                {0x0010, "TIFF_TAG_NUMBER_OF_INKS"},
                {0x0011, "PageName"},
                {0x0012, "PageNumber"},
                {0x0013, "Transfer Function"}
            };

        codesByMessage = new Dictionary<string, eQ>();
        foreach (var code in messagesByCode.Keys)
        {
            // Add throws if two codes share a label, so every label in the literal list must be
            // unique or the type initializer fails.
            codesByMessage.Add(messagesByCode[code], code);
        }
    }

    #region ImageConstants

    public bool ContainsCode(eQ iD)
    {
        return messagesByCode.ContainsKey(iD);
    }

    public string this[eQ iD]
    {
        get
        {
            // Throws KeyNotFoundException for any code not in the list, for example 0x000f, which
            // is skipped between 0x000e and 0x0010.
            return messagesByCode[iD];
        }
    }

    public Dictionary<string, eQ> GetCodesByMessage()
    {
        return codesByMessage;
    }

    public static ErrorCodeTable GetInstance()
    {
        return instance;
    }

    #endregion
}
