/*
 * String value object that accepts only ASCII digits and spaces when flagged as trusted, compares
 * by string content, and writes its Base64Codec bytes under tag 18.
 */
using System;

internal sealed class TextValue : NamedItem2
{
    readonly String value;

    public TextValue(String decodedTarget, bool isTrusted)
    {
        // Null is rejected before the digit check, so IsDigitsOnly never receives null here.
        if (decodedTarget == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188341423));
        }
        if (isTrusted)
        {
            if (!IsDigitsOnly(decodedTarget))
            {
                throw new ArgumentException(StringPool.Lookup(-188342150), StringPool.Lookup(-188341414));
            }
        }

        value = decodedTarget;
    }

    /// <summary>
    /// Null passes through as null and a TextValue is returned as is; any other type throws with
    /// its type name in the message.
    /// </summary>
    public static TextValue FromObject(Object obj)
    {
        if (obj == null || obj is TextValue)
            return (TextValue)obj;
        throw new ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(obj));
    }

    public static TextValue FromHandle(Source t, bool isExplicit)
    {
        var inner = t.GetInner();
        // With isExplicit set the inner object must already be a TextValue; otherwise a
        // non-TextValue inner is read as a BlobValue string and wrapped without the digit check.
        if (isExplicit || inner is TextValue)
        {
            return FromObject(inner);
        }
        return new TextValue(BlobValue.FromObject(inner).GetString(), false);
    }

    public override String GetValue()
    {
        return value;
    }

    public byte[] ToBytes()
    {
        return Base64Codec.GetBytes(value);
    }

    internal override void WriteValue(TaggedWriter afters)
    {
        afters.WriteTaggedBytes(18, ToBytes());
    }

    ///<inheritdoc/>
    protected override bool IsEqualTo(Asn1Object o)
    {
        var other = o as TextValue;
        if (other == null)
            return false;

        return value.Equals(other.value);
    }

    ///<summary>
    /// Checks whether a string contains only ASCII digits and spaces.
    ///</summary>
    ///<param name="s">the string to check</param>
    ///<return> true if the string only contains numbers and spaces, otherwise false </return>
    public static bool IsDigitsOnly(String s)
    {

        var index = 0;
        while (index < s.Length)
        {
            var c = s[index];
            // Characters above 127 are rejected first, so char.IsDigit only sees ASCII and accepts
            // just '0' to '9'; an empty string returns true.
            if (c > 127 || (c != ' ' && !char.IsDigit(c)))
            {
                return false;
            }
            index++;
        }
        return true;
    }
}
