/*
 * Sets up viewport image options around a new BasisVectorSet root. It stores the root's options
 * dictionary as a named option, sets a view box of 0, 0, width, height when the bounds are not
 * empty, starts the level at 1 and subscribes OnSourceChanged to the root. SetRoot must run first,
 * because both the option and the subscription read GetRoot.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Represents image options that describe a viewport layout.
/// </summary>
[Label]
internal sealed partial class ViewportLayout : ImageOptionsBase2
{
    private int level;

    private ImageOptionsBase2 root;

    public ViewportLayout(SelneNo.Rectangle bounds)
    {
        SetRoot(new BasisVectorSet());
        SetOption(StringTable.GetString(1522751943), GetRoot().GetOptionsDictionary());
        if (!bounds.IsEmpty)
        {
            SetViewBox(new List<double> { 0d, 0d, bounds.Width, bounds.Height });
        }

        SetLevel(1);
        SubscribeToRoot();
    }

    public int GetLevel()
    {
        return level;
    }

    private void SetLevel(int value)
    {
        level = value;
    }

    public ImageOptionsBase2 GetRoot()
    {
        return root;
    }

    private void SetRoot(ImageOptionsBase2 value)
    {
        root = value;
    }

    private void SubscribeToRoot()
    {
        GetRoot().AddHandler(new EventHandler(OnSourceChanged));
    }
}
