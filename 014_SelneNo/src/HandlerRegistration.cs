/*
 * Holds a result source, a callback that takes an object, an item type and a tag array. All four
 * are set once in the constructor through private setters and exposed through getters. A null tag
 * list becomes an empty array, so GetTags never returns null.
 */
using System;

internal sealed class HandlerRegistration
{
    private ResultProvider<object> source;
    private Action<object> callback;
    private string[] tags;
    private Type itemType;

    public HandlerRegistration(ResultProvider<object> source, Action<object> callback, Type itemType, params string[] tags)
    {
        SetSource(source);
        SetCallback(callback);
        SetItemType(itemType);
        // params lets callers pass no tags; an explicit null is replaced here.
        SetTags(tags != null ? tags : new string[0]);
    }

    public ResultProvider<object> GetSource()
    {
        return this.source;
    }

    private void SetSource(ResultProvider<object> value)
    {
        this.source = value;
    }

    public Action<object> GetCallback()
    {
        return this.callback;
    }

    private void SetCallback(Action<object> value)
    {
        this.callback = value;
    }

    public string[] GetTags()
    {
        return this.tags;
    }

    private void SetTags(string[] value)
    {
        this.tags = value;
    }

    public Type GetItemType()
    {
        return this.itemType;
    }

    private void SetItemType(Type value)
    {
        this.itemType = value;
    }
}
