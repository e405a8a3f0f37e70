/*
 * Maps DataSet and its subclasses through a single shared instance. A member name that matches one
 * of the set's tables becomes a table member whose value is that table's DataRowCollection.
 * Unknown names and members of other kinds fall back to the base class, and both lqz conversions
 * return their input unchanged.
 */
using System;
using System.Data;

internal sealed class DataSetTypeMapper : idn, lqz
{
    private DataSetTypeMapper() : base(bel.ahwo(typeof(DataSet)))
    {
    }

    internal static readonly DataSetTypeMapper Instance = new DataSetTypeMapper();

    internal override txd GetTable(object source, string name)
    {
        DataTable table = ((DataSet)source).Tables[name];
        if (table == null)
            return base.GetTable(source, name);
        return new txd(this, table, vbj.Table, table, typeof(DataRowCollection));
    }

    internal override object GetTableValue(txd member, object target, object argument)
    {
        if (member.eimy() != vbj.Table)
            return base.GetTableValue(member, target, argument);
        return ((DataTable)target).Rows;
    }

    public override bool CanHandle(Type type)
    {
        return typeof(DataSet).IsAssignableFrom(type);
    }

    object lqz.cqqx(object value)
    {
        return value;
    }

    object lqz.cqqy(object value)
    {
        return value;
    }
}
