/*
 * Holds a CAD table's name and maximum entry count as two parameter objects, tagged with the
 * Cad002 and Cad070 attributes, which the constructor registers with the base through
 * AddParameter; the two properties read and write those objects' Value, and CopyFrom takes them
 * over from another table.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// Base table
    /// </summary>
    public class CadBaseTable : CadBaseOwned
    {
        private CadParameters.CadShortParameter maxTableEntriesCount;
        private CadParameters.CadStringParameter tableName;
        public CadBaseTable()
        {
            tableName = new Cad.CadParameters.CadStringParameter(Cad.CadConsts.CadEntityAttribute.Cad002);
            maxTableEntriesCount = new CadParameters.CadShortParameter(Cad.CadConsts.CadEntityAttribute.Cad070);

            AddParameter(string.Empty, tableName);
            AddParameter(string.Empty, maxTableEntriesCount);
        }

        /// <summary>
        /// Gets or sets a value indicating the maximal table entries count
        /// </summary>
        public short MaxTableEntriesCount
        {
            get { return maxTableEntriesCount.Value; }
            set { maxTableEntriesCount.Value = value; }

        }
        /// <summary>
        /// Gets or sets a value indicating the table name
        /// </summary>
        public string TableName
        {
            get { return tableName.Value; }
            set { tableName.Value = value; }
        }

        internal override void CopyFrom(CadBase source)
        {
            base.CopyFrom(source);
            // The as cast yields null for a source that is not a CadBaseTable, so then only the
            // base state is copied and both fields keep their current parameters.
            CadBaseTable fromTable = source as CadBaseTable;
            if (fromTable != null)
            {
                this.maxTableEntriesCount = fromTable.maxTableEntriesCount;
                this.tableName = fromTable.tableName;
            }
        }
    }
}
