using System.Collections.Generic;

[Tag]
internal sealed class DataRegistry
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DataRegistry"/> class.
    /// </summary>
    public DataRegistry()
    {
        this.DataList = new List<CadAttribute>();
    }

    /// <summary>
    /// Gets or sets the entries.
    /// </summary>
    public List<CadAttribute> DataList { get; set; }

    /// <summary>
    /// Gets the entry by specified code.
    /// </summary>
    /// <param name="id">The code.</param>
    /// <returns>The entry, or null.</returns>
    public CadAttribute FindByCode(CadGroupCode id)
    {
        // Returns the first entry whose Code equals the group code as an int. Later duplicates are
        // never reached, and an empty list gives null.
        if (this.DataList.Count > 0)
        {
            for (int i = 0; i < this.DataList.Count; i++)
            {
                if (this.DataList[i].Code == (int)id)
                {
                    return this.DataList[i];
                }
            }
        }

        return null;
    }
}
