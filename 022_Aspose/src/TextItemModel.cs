/*
 * Holds three values, a string, a SettingsRecord and an int, behind plain get and set methods. The
 * constructor registers each value in the inherited bindings list as a BindingDescriptor that
 * pairs an object-typed getter and setter with the value's type and two decoded names. The private
 * wrappers box the value on the way out and cast it on the way in. A setter given the wrong type
 * therefore throws InvalidCastException, and the count setter given null throws
 * NullReferenceException.
 */
using System;

/// <summary>
/// Stores a text, an item and a count and registers their bindings.
/// </summary>
internal sealed class TextItemModel : SettingsBase
{
    #region Data
    private string nodeValue;
    private SettingsRecord subNode;
    private int intValue;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="TextItemModel"/> class.
    /// </summary>
    public TextItemModel()
    {
        // Bindings are added in the order text, item, count, so anything that reads the list by
        // position sees them in that order.
        bindings.Add(new BindingDescriptor(
            new Provider<object>(GetTextValue),
            new Action<object>(SetTextValue),
            typeof(string),
            new string[] { StringTable.DecodeString(2109505418), StringTable.DecodeString(2109500516) }));

        bindings.Add(new BindingDescriptor(
            new Provider<object>(GetItemValue),
            new Action<object>(SetItemValue),
            typeof(SettingsRecord),
            new string[] { StringTable.DecodeString(2109654903), StringTable.DecodeString(2109652018) }));

        bindings.Add(new BindingDescriptor(
            new Provider<object>(GetCountValue),
            new Action<object>(SetCountValue),
            typeof(int),
            new string[] { StringTable.DecodeString(2109503703), StringTable.DecodeString(2109652026) }));
    }
    #endregion

    #region Accessors
    public string GetText()
    {
        return this.nodeValue;
    }

    public void SetText(string value)
    {
        this.nodeValue = value;
    }

    public SettingsRecord GetItem()
    {
        return this.subNode;
    }

    public void SetItem(SettingsRecord value)
    {
        this.subNode = value;
    }

    public int GetCount()
    {
        return this.intValue;
    }

    public void SetCount(int value)
    {
        this.intValue = value;
    }
    #endregion

    #region Private methods
    private object GetTextValue()
    {
        return GetText();
    }

    private void SetTextValue(object o)
    {
        SetText((string)o);
    }

    private object GetItemValue()
    {
        return GetItem();
    }

    private void SetItemValue(object o)
    {
        SetItem((SettingsRecord)o);
    }

    private object GetCountValue()
    {
        return GetCount();
    }

    /// <summary>
    /// Unboxes directly to int, so a boxed long or short throws even when its value would fit.
    /// </summary>
    private void SetCountValue(object o)
    {
        SetCount((int)o);
    }
    #endregion
}
