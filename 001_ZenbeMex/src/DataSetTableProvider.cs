/*
 * Looks up the tables of a DataSet by name and wraps each one found in a new DataTableSource on
 * every call.
 */
using System.Data;


internal sealed class DataSetTableProvider : ITableProvider
{
    private readonly DataSet dataSet;

    internal DataSetTableProvider(DataSet dataSet)
    {
        this.dataSet = dataSet;
    }

    public ITableSource GetTable(string name)
    {
        DataTable dataTable = dataSet.Tables[name];
        // DataSet.Tables returns null for an unknown name, so a missing table gives null instead
        // of throwing.
        if (dataTable == null)
        {
            return null;
        }

        return new DataTableSource(dataTable);
    }
}
