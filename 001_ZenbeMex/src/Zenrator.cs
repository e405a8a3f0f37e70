/*
 * Looks up a DataTable by name in the wrapped DataSet and wraps it in a Dsa. An unknown table name
 * returns null instead of throwing.
 */
using System.Data;

internal sealed class Zenrator : wsa
{
    private readonly DataSet dataSet;

    internal Zenrator(System.Data.DataSet dataSet)
    {
        this.dataSet = dataSet;
    }

    public ssa wsa1RIa(string tableName)
    {
        DataTable table = this.dataSet.Tables[tableName];
        if (table == null)
        {
            return null;
        }
        return new Dsa(table);
    }
}
