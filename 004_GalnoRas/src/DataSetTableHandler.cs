/*
 * Lets a dynamic invoker reach a DataSet's tables by name: Invoke6 resolves the named table, and
 * InvokeMember yields that table's Rows as a collection binding.
 */
using System;
using System. Data;

internal sealed class DataSetTableHandler : DynamicInvokerBase, ITypeConverter
{
    internal static readonly DataSetTableHandler Instance = new();

    internal override InvocationBase Invoke6(object dataSet, string tableName)
    {
        var table = ((DataSet)dataSet).Tables[tableName];
        // Returns null when the DataSet has no table of that name, so no binding is created.
        return (table != null) ? new InvocationBase(this, table, BindingKind.Collection, table, typeof(DataRowCollection)) : null;
    }

    internal override object InvokeMember(InvocationBase invocation, object target, object argument)
    {
        return ((DataTable)target).Rows;
    }

    public override bool __n712786caee8c7f2fa8c7c5fe(Type t)
    {
        return typeof(DataSet).IsAssignableFrom(t);
    }

    /// <summary>
    /// Both conversions return the object unchanged.
    /// </summary>
    object ITypeConverter.Convert(object obj)
    {
        return obj;
    }

    object ITypeConverter.ConvertBack(object obj)
    {
        return obj;
    }
}
