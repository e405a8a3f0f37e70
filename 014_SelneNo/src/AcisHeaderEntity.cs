/*
 * Joins lines into one string value. SetText keeps the caller's list, appends the old Value to it,
 * and concatenates every entry into Value. GetChunks returns a copy of the list with a suffix
 * string appended to its last entry.
 */
using System.Collections.Generic;

[Label]
internal sealed class AcisHeaderEntity : CadValueBase
{
    // Fields
    private List<string> chunks = new List<string>();

    // Methods
    public AcisHeaderEntity()
    {
    }

    public override string GetTypeKey()
    {
        return StringTable.GetString(1522664344);
    }

    public void SetText(List<string> lines)
    {
        this.chunks = lines;
        this.chunks.Add(this.Value);
        this.Value = string.Empty;
        this.chunks.ForEach(delegate (string line)
        {
            this.Value = this.Value + line;
        });
    }

    public override List<string> GetChunks()
    {
        List<string> list = new List<string>(this.chunks);
        list[list.Count - 1] += StringTable.GetString(1522679239);
        return list;
    }
}
