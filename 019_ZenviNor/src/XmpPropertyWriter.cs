/*
 * Writes named metadata values into the inherited property bag. Most setters store a single string
 * under a fixed key from ResourceStrings2 via SetRaw. Two setters store string arrays as bag-kind
 * nested elements through SetNested. The generic SetText intercepts two keys: one is routed to
 * SetXshValue and the other is refused, so the format can only be set through SetFormat.
 */
using System;

internal sealed class XmpPropertyWriter : PropertyBag2
{
    #region  Public Members 

    public override void SetText(string name, string value)
    {
        if (string.IsNullOrEmpty(name))
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923409853), ResourceStrings2.GetString(-923409848));

        // The lower-cased name is what gets compared with the two special keys.
        string key = name.ToLower();
        // This key is the same one SetOrientation writes to, so it goes to SetXshValue instead of
        // base.SetText.
        if (key == ResourceStrings2.GetString(-923409859))
        {
            SetXshValue(name, value);
            return;
        }
        // Same key SetFormat uses; text writes to it throw rather than store a string.
        if (key == ResourceStrings2.GetString(-923409899))
        {
            throw new ZenviNor.CadExceptions.XmpException(ResourceStrings2.GetString(-923409429));
        }
        base.SetText(name, value);
    }

    public void SetTextField1(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409442), new NameHolder(value));
    }

    public void SetTextField2(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409474), new NameHolder(value));
    }

    public void SetCode(string value)
    {
        // Null or empty is accepted and stored; any value longer than 3 characters, such as
        // "abcd", throws before anything is stored.
        if (!string.IsNullOrEmpty(value)
            && value.Length > 3)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923409520), ResourceStrings2.GetString(-923409563));
        }
        SetRaw(ResourceStrings2.GetString(-923409589), new NameHolder(value));
    }
    
    public void SetTextField3(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409630), new NameHolder(value));
    }
    

    public void SetFormat(FormatKind format)
    {
        // The enum is cast to byte first, so only its low 8 bits reach the stored RecordId.
        int type = (byte)format;
        SetRaw(ResourceStrings2.GetString(-923409899), new RecordId(type));
    }

    public void SetTextField4(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409603), new NameHolder(value));
    }

    public void SetTextField5(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409643), new NameHolder(value));
    }

    public void SetDate(System.DateTime value)
    {
        SetRaw(ResourceStrings2.GetString(-923409170), new FlexibleDateTime(value));
    }

    public void SetList1(string[] value)
    {
        // Arrays are wrapped as a Bag-kind element and stored with SetNested rather than SetRaw.
        var keyword = new MarkupElement(XmpArrayKind.Bag, value);
        SetNested(ResourceStrings2.GetString(-923409214), keyword);
    }

    public void SetTextField6(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409248), new NameHolder(value));
    }

    public void SetTextField7(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409273), new NameHolder(value));
    }

    public void SetTextField8(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409249), new NameHolder(value));
    }

    public void SetTextField9(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409292), new NameHolder(value));
    }

    public void SetTextField10(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409321), new NameHolder(value));
    }

    public void SetTextField11(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923409376), new NameHolder(value));
    }

    public void SetList2(string[] value)
    {
        var keyword = new MarkupElement(XmpArrayKind.Bag, value);
        SetNested(ResourceStrings2.GetString(-923409350), keyword);
    }

    public void SetTextField12(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923408925), new NameHolder(value));
    }

    /// <summary>
    /// Sets the orientation value, which must lie between 1 and 8.
    /// </summary>
    /// <param name="orientation">The orientation value.</param>
    public void SetOrientation(int orientation)
    {
        // Bounds are inclusive: 1 and 8 are stored, while 0 or 9 throws with a message formatted
        // from those limits.
        if ((orientation < 1) || (orientation > 8))
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923408947),
                                                         string.Format(ResourceStrings2.GetString(-923408942), 1, 8));
        
        SetRaw(ResourceStrings2.GetString(-923409859), new RecordId(orientation));
    }
    #endregion

}
