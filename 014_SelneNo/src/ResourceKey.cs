/*
 * Key whose name has one table string replaced by another and whose index is halved when even (6
 * becomes 3) and kept when odd (7 stays 7).
 */
using System.Text;

internal sealed class ResourceKey
{
    private string name;
    private int index;

    public ResourceKey(string rawName, int rawIndex)
    {
        this.SetName(rawName.Replace(StringTable.GetString(1522931345), StringTable.GetString(1522884086)));
        this.SetIndex((rawIndex & 1) == 0 ? rawIndex / 2 : rawIndex);
    }

    public string GetName() => this.name;

    public void SetName(string value) => this.name = value;

    public int GetIndex() => this.index;

    public void SetIndex(int value) => this.index = value;
}
