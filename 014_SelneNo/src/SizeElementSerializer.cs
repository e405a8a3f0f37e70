/*
 * Writes PaperSettings nodes as width, height and tray values and rebuilds them from a
 * ConfigReader, where the tray is optional on read.
 */
using System.Drawing;

internal sealed class SizeElementSerializer : ElementWriter2
{
    protected override string GetElementName()
    {
        return StringDecoder.DecodeString(312714556);
    }

    public override bool IsApplicable(SceneNode node)
    {
        return node is PaperSettings;
    }

    protected override void WriteElement(SceneNode node, LazyPackageReader reader)
    {
        // The cast result is used directly, relying on IsApplicable having matched the node as
        // PaperSettings.
        PaperSettings settings = node as PaperSettings;

        SizeF width = settings.GetSize();
        reader.GetLazyReader().WriteValue(StringDecoder.DecodeString(312946010), width.Width);
        SizeF height = settings.GetSize();
        reader.GetLazyReader().WriteValue(StringDecoder.DecodeString(312946030), height.Height);
        reader.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808566), settings.GetTray());
    }

    protected override SceneNode CreateElement(ConfigReader reader)
    {
        float width;
        // A missing width or height yields null rather than a node with a partial size.
        if (!reader.TryGetFloat(StringDecoder.DecodeString(312946010), out width))
        {
            return null;
        }

        float height;
        if (!reader.TryGetFloat(StringDecoder.DecodeString(312946030), out height))
        {
            return null;
        }

        int tray;
        if (!reader.TryGetInt(StringDecoder.DecodeString(312808566), out tray))
        {
            // Without a tray the two-float constructor is used; with a tray, the size and tray are
            // passed together.
            return new PaperSettings(width, height);
        }

        return new PaperSettings(new SizeF(width, height), tray);
    }
}
