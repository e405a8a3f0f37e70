/*
 * Takes its content block from an attribute dictionary. The entry under the plain name wins, then
 * the entry under a fixed prefix plus the name; when neither is present, contentBlock is left as
 * it was.
 */
using System.Collections;

internal sealed class NamedImageLoader : SerializableBlock
{
    private readonly string name;

    public NamedImageLoader(string name)
    {
        this.name = name;
    }

    internal override void WriteAttributes(IDictionary attributes)
    {
        if (attributes.Contains(this.name))
        {
            this.contentBlock = (PositionedLabel)attributes[this.name];
            return;
        }
        if (attributes.Contains(StringTable.GetString(1522945851) + this.name))
        {
            this.contentBlock = (PositionedLabel)attributes[StringTable.GetString(1522945851) + this.name];
        }
    }
}
