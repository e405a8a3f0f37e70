using System.Collections.Generic;

[TagAttribute]
internal sealed partial class TableState : DwgObjectBase, System.ICloneable
{
    private List<CadAttribute> symbolTableParameters;
    private bool isInitialized;

    /// <summary>
    /// The constructor registers arxq with AddEntry under a fixed name, so every new instance
    /// starts with that entry. This includes clones.
    /// </summary>
    public TableState()
    {
        isInitialized = false;
        arxs = new StringProperty(CadGroupCode.Cad100);
        arxq = new ShortProperty(CadGroupCode.Cad070);
        symbolTableParameters = new List<CadAttribute>();
        AddEntry(StringDecoder.DecodeString(312961437), arxq);
    }

    public bool IsInit
    {
        get { return isInitialized; }
    }

    public ShortProperty MaxTableEntriesCount
    {
        get { return arxq; }
        set { arxq = value; }
    }

    public List<CadAttribute> SymbolTableParameters
    {
        get { return symbolTableParameters; }
        set { symbolTableParameters = value; }
    }

    public StringProperty SubClassParameter
    {
        get { return arxs; }
        set { arxs = value; }
    }

    public void MarkInitialized()
    {
        isInitialized = true;
    }

    /// <summary>
    /// Builds a new TableState and copies the handles, count, init flag, parameters and application
    /// codes. The soft owner and the subclass value are copied only when they are set on the
    /// source.
    /// </summary>
    public object Clone()
    {
        TableState dupl = new TableState();
        dupl.ObjectHandle = ObjectHandle;
        dupl.HardOwner = HardOwner;
        if (MaxTableEntriesCount.IsSet)
        {
            dupl.MaxTableEntriesCount.cdsf(MaxTableEntriesCount.Value);
        }
        if (IsInit)
        {
            dupl.MarkInitialized();
        }

        if (GetSoftOwnerRecord().IsSet)
        {
            dupl.SoftOwner = SoftOwner;
        }

        if (SubClassParameter.IsSet)
        {
            dupl.SubClassParameter.cdsf(SubClassParameter.Value);
        }

        foreach (var parameter in SymbolTableParameters)
        {
            dupl.SymbolTableParameters.Add(parameter);
        }

        // Each code list is rebuilt as a new NamedCodeList, so adding codes to the clone's lists
        // leaves the source lists unchanged. Keys already present in the clone are kept, and the
        // copied lists are appended to them.
        foreach (var key in ApplicationCodesContainer.Codes.Keys)
        {
            if (!dupl.ApplicationCodesContainer.Codes.ContainsKey(key))
            {
                dupl.ApplicationCodesContainer.Codes.Add(key, new List<NamedCodeList>());
            }
            foreach (var valueL in ApplicationCodesContainer.Codes[key])
            {
                var value = new NamedCodeList(valueL.Name);
                foreach (var valueItem in valueL.CodesList)
                {
                    value.CodesList.Add(valueItem);
                }

                dupl.ApplicationCodesContainer.Codes[key].Add(value);
            }
        }

        return dupl;
    }
}
