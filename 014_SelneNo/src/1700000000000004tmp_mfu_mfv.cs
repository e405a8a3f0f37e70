/*
 * Holds window state (title, visibility, owner kind and display settings), and keeps an
 * array-typed list that grows to the requested capacity. GrowableBuffer reuses its current array
 * while that array is at least as long as the capacity. Otherwise it allocates a longer array of
 * the same element type and copies the old elements to its start.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class WindowState
{
    private string title;
    private bool visible;
    private OptionKind owner;
    private DisplaySettings host;

    public WindowState()
    {
        this.host = DisplaySettings.Create();
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    public bool IsVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool value)
    {
        this.visible = value;
    }

    public OptionKind GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(OptionKind value)
    {
        this.owner = value;
    }

    public DisplaySettings GetHost()
    {
        return this.host;
    }

    internal static WindowState CreateDefault()
    {
        WindowState state = new WindowState();
        state.SetOwner(OptionKind.Default);
        // This replaces the settings object the constructor already created with a second fresh
        // one.
        state.host = DisplaySettings.Create();
        return state;
    }
}

internal sealed class GrowableBuffer<TList> where TList : class, IList
{
    private TList items;
    private long capacity;

    /// <summary>
    /// With the default capacity of 0, the first EnsureItems call allocates an empty array.
    /// </summary>
    public GrowableBuffer(int capacity = 0)
    {
        this.SetCapacity(capacity);
    }

    public TList EnsureItems()
    {
        // A larger array is kept when the capacity is lowered; only growth triggers reallocation.
        if (this.items != null && this.items.Count >= this.GetCapacity())
        {
            return this.items;
        }

        TList result = this.Allocate(this.GetCapacity());
        this.items = result;
        return result;
    }

    public long GetCapacity()
    {
        return this.capacity;
    }

    public void SetCapacity(long value)
    {
        this.capacity = value;
    }

    private TList Allocate(long size)
    {
        if (this.items != null && this.items.Count >= size)
        {
            return this.items;
        }

        Type type = typeof(TList);
        // Only array types are supported; a list type such as List<T> throws
        // NotSupportedException.
        if (!type.IsArray)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312927369) + type);
        }

        // With an existing int[3] and a capacity of 5, this gives an int[5] holding the old three
        // values followed by two zeros.
        Array array = Array.CreateInstance(type.GetElementType(), new long[] { size });
        (this.items as Array)?.CopyTo(array, 0);
        TList result;
        this.items = result = (TList)Convert.ChangeType(array, typeof(TList));
        return result;
    }
}
