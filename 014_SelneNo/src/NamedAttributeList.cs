[Tag]
internal sealed class NamedAttributeList : DxfObject
{
    private string name;

    public NamedAttributeList()
    {
        AttributeValues = new System.Collections.Generic.List<CadAttribute>();
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public System.Collections.Generic.List<CadAttribute> AttributeValues { get; set; }

    /// <summary>
    /// Only a record with code 2 starts a list; it supplies the name, and the records after it are
    /// collected until code 0 or another code 2.
    /// </summary>
    internal CadAttribute ReadAttributes(IPaintSource br, CadAttribute thisRec, string arrayFileName)
    {
        CadAttribute retRec = thisRec;
        if (retRec.Code == 2)
        {
            Name = retRec.Value;
            retRec = br.GetFirstColor();
            while ((retRec.Code != 0) && (retRec.Code != 2))
            {
                // Code 102 groups go to bgjm, which returns the next record, so they never enter
                // AttributeValues.
                if (retRec.Code == 102)
                {
                    retRec = ApplicationCodesContainer.bgjm(br, retRec, arrayFileName);
                }
                else
                {
                    AttributeValues.Add(retRec);
                    retRec = br.GetFirstColor();
                }
            }
        }

        // Returns the record that ended the list so the caller continues from it; a record with
        // any other code comes back unchanged.
        return retRec;
    }
}
