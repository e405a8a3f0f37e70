/*
 * Describes a selection made in one of several modes: all, a list of non-negative ids, a list of
 * names, or ids gathered from IdProvider objects. It can also carry an optional IntRect and
 * settings for a filter, render options, labels and an enabled flag. Each constructor stores its
 * data first and sets the mode last, because SetMode rejects the Ids, Providers and Names modes
 * when their list is null or empty. Getters and setters pass the arrays by reference, so later
 * changes by the caller show through.
 */
using System;
using System.Collections.Generic;

internal sealed class SelectionSpec
{
    private bool enabled;
    private int[] ids;
    private string[] names;
    private UIntPair filter;
    private RenderOptions[] items;
    private string[] labels;
    /// <summary>
    /// These defaults apply when a constructor does not set them: an empty IntRect and the All
    /// mode.
    /// </summary>
    private IntRect options = IntRect.GetEmpty();
    private ColorKind2 mode = ColorKind2.All;

    public SelectionSpec()
    {
        SetMode(ColorKind2.All);
    }

    public SelectionSpec(int[] actionIndexes)
    {
        SetIds(actionIndexes);
        SetMode(ColorKind2.Ids);
    }

    public SelectionSpec(int[] actionIndexes, IntRect options)
    {
        SetIds(actionIndexes);
        SetOptions(options);
        SetMode(ColorKind2.Ids);
    }

    public SelectionSpec(string[] actionNames)
    {
        SetNames(actionNames);
        SetMode(ColorKind2.Names);
    }

    public SelectionSpec(string[] actionNames, IntRect options)
    {
        SetNames(actionNames);
        SetOptions(options);
        SetMode(ColorKind2.Names);
    }

    public SelectionSpec(IdProvider[] actions)
    {
        SetIdsFromProviders(actions);
        SetMode(ColorKind2.Providers);
    }

    public SelectionSpec(IdProvider[] actions, IntRect options)
    {
        SetIdsFromProviders(actions);
        SetOptions(options);
        SetMode(ColorKind2.Providers);
    }

    /// <summary>
    /// A single provider selects Ids mode, not Providers, although its ids are gathered the same
    /// way.
    /// </summary>
    public SelectionSpec(IdProvider action)
    {
        SetIdsFromProviders(new IdProvider[] { action });
        SetMode(ColorKind2.Ids);
    }

    public SelectionSpec(IdProvider action, IntRect options)
    {
        SetIdsFromProviders(new IdProvider[] { action });
        SetOptions(options);
        SetMode(ColorKind2.Ids);
    }

    public SelectionSpec(int actionIndex)
    {
        SetIds(new int[] { actionIndex });
        SetMode(ColorKind2.Ids);
    }

    public SelectionSpec(int actionIndex, IntRect options)
    {
        SetIds(new int[] { actionIndex });
        SetOptions(options);
        SetMode(ColorKind2.Ids);
    }

    public int[] GetIds()
    {
        return ids;
    }

    public void SetIds(int[] value)
    {
        // Validation runs before the assignment, so a rejected array leaves the previous ids in
        // place. A null array throws while it is being enumerated.
        ValidateIds(value);
        ids = value;
    }

    public string[] GetNames()
    {
        return names;
    }

    public void SetNames(string[] value)
    {
        names = value;
    }

    public UIntPair GetFilter()
    {
        return filter;
    }

    public void SetFilter(UIntPair value)
    {
        filter = value;
    }

    public RenderOptions[] GetItems()
    {
        return items;
    }

    public void SetItems(RenderOptions[] value)
    {
        items = value;
    }

    public IntRect GetOptions()
    {
        return options;
    }

    public void SetOptions(IntRect value)
    {
        options = value;
    }

    public ColorKind2 GetMode()
    {
        return mode;
    }

    public void SetMode(ColorKind2 value)
    {
        // OnModeChanging is called before validation, so it runs even for a mode that ValidateMode
        // then rejects.
        OnModeChanging(value);
        ValidateMode(value);
        mode = value;
    }

    public string[] GetLabels()
    {
        return labels;
    }

    public void SetLabels(string[] value)
    {
        labels = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    // Collects the ids of every provider and removes duplicates, keeping first-occurrence order.
    public void SetIdsFromProviders(IdProvider[] actions)
    {
        // For providers returning {3, 1} and {1, 5}, the ids become {3, 1, 5}. The result then
        // goes through SetIds, so any negative id throws.
        List<int> all = new List<int>();
        foreach (IdProvider action in actions)
        {
            all.AddRange(action.d());
        }

        SetIds(SequenceExtensions.ToArray(SequenceExtensions.Distinct(all, EqualityComparer<int>.Default)));
    }

    protected void OnModeChanging(ColorKind2 value)
    {
    }

    private void ValidateMode(ColorKind2 value)
    {
        // All, and any other value, passes unchecked. An empty but non-null ids array passes
        // ValidateIds yet fails here.
        switch (value)
        {
            case ColorKind2.Providers:
            case ColorKind2.Ids:
                if (ids == null || ids.Length == 0)
                {
                    throw new ArgumentException(ResourceCache.Lookup(596814412));
                }

                break;
            case ColorKind2.Names:
                if (names == null || names.Length == 0)
                {
                    throw new ArgumentException(ResourceCache.Lookup(596815350));
                }

                break;
        }
    }

    private void ValidateIds(int[] indexes)
    {
        foreach (int index in indexes)
        {
            if (index < 0)
            {
                throw new ArgumentException(ResourceCache.Lookup(596815162));
            }
        }
    }
}
