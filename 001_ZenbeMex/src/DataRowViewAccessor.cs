/*
 * A singleton row adapter for DataRowView items that reads values through each view's underlying
 * DataRow. As a type resolver it accepts pjg or any DataView type, reports pjg as the resolved
 * type and DataRowView as the created type.
 */
using System;
using System.Data;
#nullable disable

internal sealed partial class DataRowViewAccessor : RowAdapter, ITypeResolver
{
    internal static readonly DataRowViewAccessor Instance = new DataRowViewAccessor();

    private DataRowViewAccessor() : base(typeof (DataRowView))
    {
    }

    protected override DataRow GetDataRow(object d)
    {
        return ((DataRowView) d).Row;
    }

    public override bool CanMap(Type d)
    {
        return typeof (DataRowView).IsAssignableFrom(d);
    }

    bool ITypeResolver.CanCreate(Type d)
    {
        // Any DataView subclass also matches here, through IsAssignableFrom.
        return typeof (DataRowViewAccessor.pjg) == d || typeof (DataView).IsAssignableFrom(d);
    }

    Type ITypeResolver.GetResolvedType()
    {
        return typeof (DataRowViewAccessor.pjg);
    }

    Type ITypeResolver.GetCreatedType()
    {
        return typeof (DataRowView);
    }
}
