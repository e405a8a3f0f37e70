/*
 * Keeps a filter mask's enabled and mask flags together with its list of image filters, bound to
 * the PageFrameRecord given at construction; the flags have private setters, so only this class
 * changes them.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class FilterMaskSettings
{
    private readonly PageFrameRecord pageFrame;
    private bool isEnabled;
    private bool isValidAtPosition;
    private bool isMaskEnabled;
    private bool isMaskLinked;
    private bool isMaskExtendWithWhite;
    private List<ImageFilter> filters;

    internal FilterMaskSettings(PageFrameRecord pageFrame)
    {
        this.pageFrame = pageFrame;
        // Starts with an empty list and enabled, before bkzn runs.
        SetFilterList(new List<ImageFilter>());
        IsEnabled = true;
        bkzn();
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
        private set { isEnabled = value; }
    }

    public bool IsValidAtPosition
    {
        get { return isValidAtPosition; }
        private set { isValidAtPosition = value; }
    }

    public bool IsMaskEnabled
    {
        get { return isMaskEnabled; }
        private set { isMaskEnabled = value; }
    }

    public bool IsMaskLinked
    {
        get { return isMaskLinked; }
        private set { isMaskLinked = value; }
    }

    public bool IsMaskExtendWithWhite
    {
        get { return isMaskExtendWithWhite; }
        private set { isMaskExtendWithWhite = value; }
    }

    /// <summary>
    /// Both accessors copy, so changes to the returned array or to a passed-in array never reach
    /// the held list; GetFilterList returns the live list instead.
    /// </summary>
    public ImageFilter[] Filters
    {
        get { return GetFilterList().ToArray(); }
        set { SetFilterList(new List<ImageFilter>(value)); }
    }

    internal List<ImageFilter> GetFilterList()
    {
        return filters;
    }

    private void SetFilterList(List<ImageFilter> value)
    {
        filters = value;
    }
}
