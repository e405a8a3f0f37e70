/*
 * Maps DataRow and its subclasses as a row adapter, available only through Instance because the
 * constructor is private. As a type resolver it accepts RowSource, RowEnumerable or any
 * DataRowCollection type, resolves them to RowEnumerable, and reports DataRow as the created type.
 */
using System;

using System.Data;
using ZenbeMex;

internal sealed partial class DataRowAdapter : RowAdapter, ITypeResolver
{
    private DataRowAdapter() : base(typeof(DataRow))
    {
    }

    internal static readonly DataRowAdapter Instance = new DataRowAdapter();

    protected override DataRow CastItem(object item)
    {
        return (DataRow)item;
    }

    public override bool CanMap(Type type)
    {
        return typeof(DataRow).IsAssignableFrom(type);
    }

    bool ITypeResolver.CanCreate(Type type)
    {
        if (typeof(RowSource) == type)
        {
            return true;
        }

        return typeof(RowEnumerable) == type || typeof(DataRowCollection).IsAssignableFrom(type);
    }

    Type ITypeResolver.GetResolvedType()
    {
        return typeof(RowEnumerable);
    }

    Type ITypeResolver.GetCreatedType()
    {
        return typeof(DataRow);
    }
}
