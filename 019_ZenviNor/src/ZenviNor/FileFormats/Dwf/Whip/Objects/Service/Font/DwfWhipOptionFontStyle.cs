/*
 * Reads a font style option into three independent booleans for bold, italic and underline. Binary
 * tokens carry one byte whose low three bits ApplyFlags tests, setting each boolean to true or
 * false. Extended ASCII tokens carry text that ParseStyle matches against three resource-looked-up
 * names, and each name turns on one style only.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionFontStyle : DwfWhipObject
{
    private bool isBold;

    private bool isItalic;

    private bool isUnderlined;

    /// <summary>
    /// The bit masks are 1, 2 and 4. A byte of 5 therefore means bold and underline, but not
    /// italic.
    /// </summary>
    private static readonly byte BoldFlag = 1;

    private static readonly byte ItalicFlag = 2;

    private static readonly byte UnderlineFlag = 4;

    public bool IsBold
    {
        get
        {
            return isBold;
        }
    }

    private void SetBold(bool value)
    {
        isBold = value;
    }

    public bool IsItalic
    {
        get
        {
            return isItalic;
        }
    }

    private void SetItalic(bool value)
    {
        isItalic = value;
    }

    public bool IsUnderlined
    {
        get
        {
            return isUnderlined;
        }
    }

    private void SetUnderlined(bool value)
    {
        isUnderlined = value;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        base.ReadFrom(reader, dataReader);
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            byte flags = dataReader.ReadBytes(1)[0];
            ApplyFlags(flags);
        }
        else
        {
            string text = dataReader.ReadString(80, false);
            ParseStyle(text);
            reader.WriteTo(dataReader);
        }

        IsMaterialized = true;
    }

    /// <summary>
    /// Checks the names in order and returns at the first match, so one text turns on at most one
    /// style and never turns off the others.
    /// </summary>
    private void ParseStyle(string text)
    {
        if (text == ResourceStrings2.GetString(-923398808))
        {
            SetBold(true);
            return;
        }

        if (text == ResourceStrings2.GetString(-923398787))
        {
            SetItalic(true);
            return;
        }

        if (text == ResourceStrings2.GetString(-923362942))
        {
            SetUnderlined(true);
            return;
        }

        // Text that matches no name is accepted only if it is empty or a decimal integer from 0 to
        // 255. Anything else, including out-of-range numbers, is rethrown as the same
        // resource-message exception.
        try
        {
            if (text != string.Empty)
            {
                int number = System.Convert.ToInt32(text);
                if (number < 0 || number > 255)
                {
                    throw new System.Exception(ResourceStrings2.GetString(-923367626));
                }
            }
        }
        catch
        {
            throw new System.Exception(ResourceStrings2.GetString(-923367626));
        }
    }

    /// <summary>
    /// Every call overwrites all three booleans. For example, flags 6 gives bold false, italic true
    /// and underline true. Bits above the third are ignored.
    /// </summary>
    private void ApplyFlags(byte flags)
    {
        if ((flags & BoldFlag) != 0)
        {
            SetBold(true);
        }
        else
        {
            SetBold(false);
        }

        if ((flags & ItalicFlag) != 0)
        {
            SetItalic(true);
        }
        else
        {
            SetItalic(false);
        }

        if ((flags & UnderlineFlag) != 0)
        {
            SetUnderlined(true);
            return;
        }

        SetUnderlined(false);
    }
}
