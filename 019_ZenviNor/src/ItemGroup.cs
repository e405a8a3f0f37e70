/*
 * Holds the settings for one group of Vector3D2 items: the item array and enabled flag come from
 * the constructor, while context, handler, scale and options are set afterwards.
 */
using System.Runtime.CompilerServices;

internal sealed class ItemGroup
{
    /// <summary>
    /// Has no setter, so it keeps the value given to the constructor.
    /// </summary>
    private bool enabled;
    private Vector3D2[] items;
    private TextShape context;
    /// <summary>
    /// Stays 0 until SetScale is called; the other unset fields likewise keep their defaults.
    /// </summary>
    private float scale;
    private ArgbColor3 options;
    private IInstanceFactory handler;
    public ItemGroup(Vector3D2[] items, bool enabled)
    {
        this.items = items;
        this.enabled = enabled;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public Vector3D2[] GetItems()
    {
        return items;
    }

    public void SetItems(Vector3D2[] items)
    {
        this.items = items;
    }

    public TextShape GetContext()
    {
        return context;
    }

    public void SetContext(TextShape context)
    {
        this.context = context;
    }

    public IInstanceFactory GetHandler()
    {
        return handler;
    }

    public void SetHandler(IInstanceFactory handler)
    {
        this.handler = handler;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float scale)
    {
        this.scale = scale;
    }

    public ArgbColor3 GetOptions()
    {
        return options;
    }

    public void SetOptions(ArgbColor3 options)
    {
        this.options = options;
    }
}
