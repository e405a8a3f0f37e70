/*
 * CAD object of the SORTENTSTABLE type that holds owner and reactor handle lists and a table name.
 * It reports its object type and passes itself to a visitor's Visit method.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

#pragma warning disable 1591

internal sealed class SortEntsTableObject2 : CadBaseObject
{
    private List<string> ownerHandles;
    private List<string> reactorHandles;
    private string sortEntsTableName;

    /// <summary>
    /// The handle lists start out empty rather than null, so callers can add to them right away.
    /// </summary>
    public SortEntsTableObject2()
    {
        SetTypeName(CadObjectTypeName.SORTENTSTABLE);
        SetOwnerHandles(new List<string>());
        SetReactorHandles(new List<string>());
    }

    public List<string> GetOwnerHandles()
    {
        return ownerHandles;
    }

    /// <summary>
    /// The setters store the given list itself, so later changes to that list show through the
    /// getters.
    /// </summary>
    public void SetOwnerHandles(List<string> handles)
    {
        ownerHandles = handles;
    }

    public List<string> GetReactorHandles()
    {
        return reactorHandles;
    }

    public void SetReactorHandles(List<string> handles)
    {
        reactorHandles = handles;
    }

    /// <summary>
    /// The CadString attribute marks this value as required and carries the text AcDbSortentsTable.
    /// </summary>
    [CadString(CadEntityAttribute.Cad330, CadParameterType.MustHave, "AcDbSortentsTable")]
    public string SortEntsTableName
    {
        get
        {
            return sortEntsTableName;
        }
        set
        {
            sortEntsTableName = value;
        }
    }

    [SpecialName]
    internal override AcDbObjectType GetObjectType()
    {
        return AcDbObjectType.SORTENTSTABLE;
    }

    internal override void Accept(ICadEntityVisitor visitor)
    {
        visitor.Visit(this);
    }
}
