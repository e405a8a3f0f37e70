/*
 * Converts AttachmentType values to and from string-table text, and handles exactly two values,
 * Scroll and Fixed.
 */
using Aspose.Css.Model.Type;

internal sealed class AttachmentTypeSerializer : EnumConverterBase<AttachmentType>
{
    public AttachmentTypeSerializer()
    {
    }

    public override string ToString(AttachmentType value)
    {
        switch (value)
        {
            case AttachmentType.Scroll:
                return StringTable.GetString(1522926635);
            case AttachmentType.Fixed:
                return StringTable.GetString(1522926622);
        }

        // Any other AttachmentType value, such as an undefined integer cast to the enum, ends
        // here.
        throw new global::System.ArgumentException(StringTable.GetString(1522930929));
    }

    public override bool TryParse(string value, out AttachmentType result)
    {
        // The input is lowercased with the current culture before comparing. Unmatched text throws
        // ArgumentException, so this method never returns false.
        string text = value.ToLower();
        if (text == StringTable.GetString(1522926635))
        {
            result = AttachmentType.Scroll;
            return true;
        }

        if (text == StringTable.GetString(1522926622))
        {
            result = AttachmentType.Fixed;
            return true;
        }

        throw new global::System.ArgumentException(StringTable.GetString(1522930929));
    }
}
