/// <summary>
/// Maps an integer code to 0, 1 or 2, with the mapping chosen by the constructor's value. Zero
/// selects a path that always yields 0; any other value selects the table below.
/// </summary>
internal sealed class ModeSelector
{
    private int value;

    public ModeSelector(int value)
    {
        this.value = value;
    }

    public int Select(int value)
    {
        if (this.value == 0)
        {
            return this.ConvertParseBlendModeFromPhotoshop(value);
        }
        else
        {
            return this.ConvertParseBlendModeFromImaging(value);
        }
    }

    private int ConvertParseBlendModeFromPhotoshop(int value)
    {
        return 0;
    }

    private int ConvertParseBlendModeFromImaging(int value)
    {
        // Example: 0 gives 0, 1 or 2 give 1, and anything else, negatives included, gives 2.
        switch (value)
        {
            case 0:
                return 0;

            case 1:
            case 2:
                return 1;

            default:
                return 2;
        }
    }
}
