/// <summary>
/// Extends a FileCacheKey with a PageSetup, two byte arrays and a label, and gives it value
/// equality. Both constructors pass the key part to the base. The copy constructor hands the other
/// entry's references to setters that store them as given, so the copy shares the same arrays and
/// PageSetup. Equality and hashing treat the arrays by content rather than by reference.
/// </summary>
internal class LabeledDataEntry : FileCacheKey
{
    
    private PageSetup pageSetup;
    
    private byte[] primaryData;
    
    private byte[] secondaryData;
    
    private string label;
    
    
    
    internal LabeledDataEntry(FileCacheKey key)
     : base(key)
    {
        
        // A fresh entry gets its own empty PageSetup; the arrays and the label stay null until
        // set.
        SetMetadata(new PageSetup());
        
    }
    
    internal LabeledDataEntry(LabeledDataEntry other)
     : base(other)
    {
        
        SetLabel(other.GetLabel());
        
        SetSecondaryData(other.GetSecondaryData());
        
        SetMetadata(other.GetMetadata());
        
        SetPrimaryData(other.GetPrimaryData());
        
    }
    
    public PageSetup GetMetadata()
    {
        
        return pageSetup;
        
    }
    
    public void SetMetadata(PageSetup value)
    {
        pageSetup = value;
    }
    
    internal byte[] GetPrimaryData()
    {
        
        return primaryData;
        
    }
    
    internal void SetPrimaryData(byte[] value)
    {
        primaryData = value;
    }
    
    internal byte[] GetSecondaryData()
    {
        
        return secondaryData;
        
    }
    
    internal void SetSecondaryData(byte[] value)
    {
        secondaryData = value;
    }
    
    internal string GetLabel()
    {
        
        return label;
        
    }
    
    internal void SetLabel(string value)
    {
        label = value;
    }
    
    public override string ToString()
    {
        
        // The five values go into a format string from the resource table; the arrays are
        // formatted by their ToString, which for byte[] gives the type name, not the bytes.
        string format = ResourceStrings2.GetString(-923737114);
        object[] values = new object[5];
        
        values[0] = (object)(base.ToString());
        
        values[1] = (object)(pageSetup);
        
        values[2] = (object)(primaryData);
        
        values[3] = (object)(secondaryData);
        
        values[4] = (object)(label);
        
        return string.Format(format, values);
        
    }
    
    /// <summary>
    /// Base state is checked first through IsSameAs, then PageSetup through object.Equals, which
    /// treats two nulls as equal; the arrays are compared by content and the label with ordinal
    /// string.Equals.
    /// </summary>
    protected bool IsEqualTo(LabeledDataEntry other)
    {
        
        if (!IsSameAs(other))
        {
            
            return false;
            
        }
        
        if (!object.Equals((object)(pageSetup), (object)(other.pageSetup)))
        {
            
            return false;
            
        }
        
        if (TextLayout2.ArraysEqual<byte>(primaryData, other.primaryData) && TextLayout2.ArraysEqual<byte>(secondaryData, other.secondaryData))
        {
            
            return string.Equals(label, other.label);
            
        }
        
        return false;
        
    }
    
    public override bool Equals(object obj)
    {
        
        if (obj == null)
        {
            
            return false;
            
        }
        
        if ((object)this == obj)
        {
            
            return true;
            
        }
        
        // Requiring the exact runtime type means a derived entry never equals a plain one, which
        // keeps Equals symmetric.
        if (obj.GetType() != GetType())
        {
            
            return false;
            
        }
        
        return IsEqualTo((LabeledDataEntry)(obj));
        
    }
    
    public override int GetHashCode()
    {
        
        // Each step multiplies by 397 and XORs in the next field, and null fields contribute 0.
        int hash = base.GetHashCode() * 397;
        
        int pageHash = pageSetup != null ? pageSetup.GetHashCode() : 0;
        
        // Arrays contribute a hash of their contents, as IsEqualTo compares them by content.
        return (((hash ^ pageHash) * 397 ^ ArrayHelper.GetArrayHashCode(primaryData)) * 397 ^ ArrayHelper.GetArrayHashCode(secondaryData)) * 397 ^ (label != null ? label.GetHashCode() : 0);
        
    }
    
}
