/// <summary>
/// Reads whether an image is active into a small flag struct; an image that doesn't implement the
/// activation interface yields the default, unset flag.
/// </summary>
internal static class FlagReader
{
    internal struct FlagState
    {
        private bool isSet;

        public bool IsSet()
        {
            return isSet;
        }

        public void SetFlag(bool value)
        {
            isSet = value;
        }
    }

    public static FlagState ReadFlag(CadRasterImage2 image)
    {
        FlagState result = default(FlagState);
        if (image is IActivatable activatable)
        {
            result.SetFlag(activatable.IsActive());
        }

        return result;
    }
}
