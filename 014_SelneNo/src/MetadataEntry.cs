/// <summary>
/// An ElementContainer entry holding a label, a byte payload, a category, a description and an
/// integer priority, each with a plain getter and setter. Each field also has a private
/// object-typed getter and setter pair that forwards to the typed accessors, casting the value on
/// the way in.
/// </summary>
internal sealed class MetadataEntry : ElementContainer
{
    private string m_label;
    private byte[] m_payload;
    private string m_category;
    private string m_description;
    private int m_priority;

    public string GetLabel()
    {
        return m_label;
    }

    public void SetLabel(string value)
    {
        m_label = value;
    }

    public byte[] GetPayload()
    {
        return m_payload;
    }

    public void SetPayload(byte[] value)
    {
        m_payload = value;
    }

    public string GetCategory()
    {
        return m_category;
    }

    public void SetCategory(string value)
    {
        m_category = value;
    }

    public string GetDescription()
    {
        return m_description;
    }

    public void SetDescription(string value)
    {
        m_description = value;
    }

    public int GetPriority()
    {
        return m_priority;
    }

    public void SetPriority(int value)
    {
        m_priority = value;
    }

    private object GetLabelValue()
    {
        return GetLabel();
    }

    /// <summary>
    /// The cast throws InvalidCastException for a non-string value; null passes through and clears
    /// the label.
    /// </summary>
    private void SetLabelValue(object value)
    {
        SetLabel((string)value);
    }

    private object GetPayloadValue()
    {
        return GetPayload();
    }

    private void SetPayloadValue(object value)
    {
        // A non-byte[] value throws InvalidCastException; the array reference is stored as given.
        SetPayload((byte[])value);
    }

    private object GetCategoryValue()
    {
        return GetCategory();
    }

    private void SetCategoryValue(object value)
    {
        SetCategory((string)value);
    }

    private object GetDescriptionValue()
    {
        return GetDescription();
    }

    private void SetDescriptionValue(object value)
    {
        SetDescription((string)value);
    }

    /// <summary>
    /// Boxes the priority into a new object on each call.
    /// </summary>
    private object GetPriorityValue()
    {
        return GetPriority();
    }

    /// <summary>
    /// Unboxing to int throws NullReferenceException for null and InvalidCastException for any
    /// other boxed type, such as a long.
    /// </summary>
    private void SetPriorityValue(object value)
    {
        SetPriority((int)value);
    }
}
