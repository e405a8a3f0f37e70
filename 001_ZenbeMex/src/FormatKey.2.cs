/*
 * An immutable key made of font and character format attributes, with value equality over all nine
 * fields so that equal formats can be looked up by hash.
 */
using System;

internal sealed class FormatKey
{
    internal readonly bool isSymbol;

    internal readonly ScriptKind charset;

    internal readonly bool isItalic;

    internal readonly bool isHidden;

    internal readonly string fontName;

    internal readonly string altName;

    internal readonly bool isUnderline;

    internal readonly bool isStrike;

    internal readonly int sizeId;

    /// <summary>
    /// isSymbol is true only when fontId is 12803. The id itself is not stored, so two keys whose
    /// ids both differ from it can still compare equal.
    /// </summary>
    internal FormatKey(int fontId, ScriptKind charset, string fontName, string altName, bool isItalic, bool isHidden, bool isUnderline, bool isStrike, int sizeId)
    {
        this.isSymbol = fontId == 12803;
        this.charset = charset;
        this.fontName = fontName;
        this.altName = altName;
        this.isItalic = isItalic;
        this.isHidden = isHidden;
        this.isUnderline = isUnderline;
        this.isStrike = isStrike;
        this.sizeId = sizeId;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (!(obj is FormatKey))
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        FormatKey other = (FormatKey)obj;
        // Font names are compared with ordinal, case-sensitive string equality, and two null names
        // count as equal.
        return this.isSymbol == other.isSymbol && this.charset == other.charset && this.isItalic == other.isItalic && ((other.fontName == null) ? (this.fontName == null) : other.fontName.Equals(this.fontName)) && ((other.altName == null) ? (this.altName == null) : other.altName.Equals(this.altName)) && this.isUnderline == other.isUnderline && this.isStrike == other.isStrike && this.sizeId == other.sizeId && this.isHidden == other.isHidden;
    }

    public override int GetHashCode()
    {
        // Each step multiplies the running hash by 397 and XORs in the next field, over the same
        // fields Equals compares. For example, isSymbol true and charset 2 give 1*397 ^ 2 = 399
        // after the first step.
        return (((((((this.isSymbol.GetHashCode() * 397 ^ (int)this.charset) * 397 ^ this.isItalic.GetHashCode()) * 397 ^ ((this.fontName != null) ? this.fontName.GetHashCode() : 0)) * 397 ^ ((this.altName != null) ? this.altName.GetHashCode() : 0)) * 397 ^ this.isUnderline.GetHashCode()) * 397 ^ this.isStrike.GetHashCode()) * 397 ^ this.sizeId.GetHashCode()) * 397 ^ this.isHidden.GetHashCode();
    }
}
