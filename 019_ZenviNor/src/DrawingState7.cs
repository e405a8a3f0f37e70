/// <summary>
/// Holds per-drawing settings: layer, title, caption, note, a transform and a ConfigNode2 geometry.
/// It also holds a default width and height in static fields, shared by every instance. Clone
/// copies each value into a new instance and gives it its own clone of the geometry.
/// </summary>
internal sealed class DrawingState7
{
    #region fields
    /// <summary>
    /// Public field; Clone requires it to be set, since it calls Clone on it without a null check.
    /// </summary>
    public ConfigNode2 Geometry;
    #endregion

	#region Properties
    private int layer;

    public int GetLayer()
    {
        return layer;
    }

    public void SetLayer(int value)
    {
        this.layer = value;
    }
    #endregion

	/// <summary>
	/// Static, so SetDefaultWidth changes the value for every instance; no instance member here
	/// reads it.
	/// </summary>
	private static float defaultWidth = 500f;

    private static float defaultHeight = 500f;

    public DrawingState7()
    {
        // Sets the layer explicitly to 0, which is also the int default.
        SetLayer(0);
    }

    public static float GetDefaultWidth()
    {
        return defaultWidth;
    }

    public static void SetDefaultWidth(float textSize)
    {
        defaultWidth = textSize;
    }

    public static float GetDefaultHeight()
    {
        return defaultHeight;
    }

    public static void SetDefaultHeight(float arrowSize)
    {
        defaultHeight = arrowSize;
    }

    #region Private and internal fields
    private string title = string.Empty;

    private string caption = string.Empty;

    public string Note = string.Empty;

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetCaption()
    {
        return caption;
    }

    public void SetCaption(string value)
    {
        caption = value;
    }

    public string GetNote()
    {
        return Note;
    }

    public void SetNote(string value)
    {
        Note = value;
    }

    private Transform2 transform;

    public Transform2 GetTransform()
    {
        return transform;
    }

    public void SetTransform(Transform2 value)
    {
        transform = value;
    }
    #endregion

    /// <summary>
    /// Strings can be shared because they are immutable, and the transform is passed through the
    /// getter and setter as is. Geometry gets its own clone, cast back to ConfigNode2.
    /// </summary>
    public DrawingState7 Clone()
    {
        DrawingState7 clone = new DrawingState7();
        clone.SetCaption(GetCaption());
        clone.SetNote(GetNote());
        clone.SetTitle(GetTitle());
        clone.SetLayer(GetLayer());
        clone.SetTransform(GetTransform());
        clone.Geometry = (ConfigNode2)this.Geometry.Clone();
        return clone;
    }
}
