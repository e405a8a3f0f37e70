/*
 * Abstract base for drawable elements: subclasses supply the names they support, their bounds, and
 * how to build a canvas from an entity and apply one back. The base keeps a settings collection
 * that is created the first time it is read. It converts edge insets into a bounds rectangle. It
 * also extends the inherited source type name with the image's runtime type name and the
 * RenderSettings2 type name.
 */
using System.Collections.Generic;
using ZenviNor;

internal abstract partial class DrawableElement : SizedElementBase
{
    private ItemCollection7 settings;

    public abstract string[] GetSupportedNames();

    public abstract void SetBounds(Rectangle bounds);

    internal abstract CanvasBase BuildElement(WhiteColoredEntity entity);

    internal abstract void ApplyElement(CanvasBase canvas);

    public virtual ItemCollection7 GetSettings()
    {
        if (settings == null)
            settings = new ItemCollection7();

        return settings;
    }

    public virtual void SetSettings(ItemCollection7 value)
    {
        settings = value;
    }

    public string[] GetInstalledFonts()
    {
        var result = new List<string>();
        foreach (string name in GetSupportedNames())
        {
            TextFont2 font = FontRegistry2.GetInstance().CreateFont(name, 10f, FontStyle3.Regular);
            if (font.GetFontName() != name && font.GetFontName() == FontRegistry2.GetInstance().GetActivePath())
                result.Add(name);
        }

        return result.ToArray();
    }

    public virtual void SetInsetBounds(int left, int right, int top, int bottom)
    {
        // Each size is GetDpiX or GetDpiY minus both insets on that axis; for example GetDpiX()
        // 100 with left 10 and right 20 gives x 10 and width 70.
        ApplyBounds(new Rectangle(left, top, GetDpiX() - left - right, GetDpiY() - top - bottom));
    }

    protected override string GetSourceTypeName(ImageBase image)
    {
        return string.Concat(
            base.GetSourceTypeName(image),
            ResourceStrings2.GetString(-923685199),
            image.GetType().Name,
            ResourceStrings2.GetString(-923333581),
            typeof(RenderSettings2).Name,
            ResourceStrings2.GetString(-923685240));
    }
}
