/// <summary>
/// Holds a mutable set of conversion settings: integer Width and Height, two ComponentSpec arrays
/// and an IsEnabled flag. IsEnabled starts true, and the other fields start at zero or null.
/// Setters store values as given with no checks. Arrays are kept by reference, so later edits a
/// caller makes to an assigned array show through.
/// </summary>
internal sealed class ConversionSettings2
{
    private int width;
    private int height;
    private ComponentSpec[] primaryItems;
    private ComponentSpec[] secondaryItems;

    private bool isEnabled = true;

    public ConversionSettings2()
    {
    }

    public int Width
    {
        get
        {
            return width;
        }

        set
        {
            width = value;
        }
    }

    public int Height
    {
        get
        {
            return height;
        }

        set
        {
            height = value;
        }
    }

    public ComponentSpec[] PrimaryItems
    {
        get
        {
            return primaryItems;
        }

        set
        {
            primaryItems = value;
        }
    }

    public ComponentSpec[] SecondaryItems
    {
        get
        {
            return secondaryItems;
        }

        set
        {
            secondaryItems = value;
        }
    }

    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }

        set
        {
            isEnabled = value;
        }
    }
}
