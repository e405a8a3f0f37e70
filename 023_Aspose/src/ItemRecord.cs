/*
 * Holds a label, a size and a settings collection. The collection is created empty by the
 * constructor, so Settings is not null until something else is assigned through its setter.
 */
using System.Drawing;


internal sealed class ItemRecord
{
    #region Fields
    private ItemCollection7 settings;
    private long size;
    private string label;
    #endregion

    #region Constructors
    public ItemRecord()
    {
        this.settings = new ItemCollection7();
    }
    #endregion

    #region Properties
    public ItemCollection7 Settings
    {
        get { return this.settings; }
        set { this.settings = value; }
    }

    public long Size
    {
        get { return this.size; }
        set { this.size = value; }
    }

    public string Label
    {
        get { return this.label; }
        set { this.label = value; }
    }
    #endregion
}
