using System.Collections.Generic;

internal abstract class ElementContainer
{
    protected readonly List<HandlerRegistration> _properties;
    private int mDefaultSemantic;
    private Dictionary<string, object> mUserAttributes;

    /// <summary>
    /// A new container starts with mode -1, an empty attribute dictionary and an empty registration
    /// list.
    /// </summary>
    internal ElementContainer()
    {
        this.SetMode(-1);
        this.SetProperties(new Dictionary<string, object>());
        this._properties = new List<HandlerRegistration>();
    }

    internal int GetMode()
    {
        return this.mDefaultSemantic;
    }

    internal void SetMode(int value)
    {
        this.mDefaultSemantic = value;
    }

    public Dictionary<string, object> GetProperties()
    {
        return this.mUserAttributes;
    }

    public void SetProperties(Dictionary<string, object> value)
    {
        this.mUserAttributes = value;
    }

    /// <summary>
    /// Returns a new array, so later changes to the list do not show up in it.
    /// </summary>
    public HandlerRegistration[] ToArray()
    {
        return this._properties.ToArray();
    }
}
