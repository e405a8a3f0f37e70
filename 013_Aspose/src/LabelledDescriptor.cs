/// <summary>
/// Represents a descriptor identified by a label that can be enabled or disabled.
/// </summary>
sealed class LabelledDescriptor: DescriptorBase 
{
    private readonly string mLabel;
    private readonly bool mEnabled;

    /// <summary>
    /// Descriptors created from a label alone start enabled.
    /// </summary>
    public LabelledDescriptor(string label) : this(label, true) 
    {
    }

    public LabelledDescriptor(string label, bool enabled) 
    {
        mLabel = label;
        mEnabled = enabled;
    }

    /// <summary>
    /// Gets the label of the descriptor.
    /// </summary>
    public string Label 
    {
        get 
        {
            return mLabel;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the descriptor is enabled or not.
    /// </summary>
    public override bool IsEnabled 
    {
        get 
        {
            return mEnabled;
        }
    }

    /// <summary>
    /// Creates a <see cref="DescriptionResult"/> for the current descriptor.
    /// </summary>
    /// <returns>The created description result.</returns>
    public override DescriptionResult CreateResult() 
    {
        // Both fields are readonly and set only in the constructor, so every call passes the
        // factory the same label and flag.
        return DescriptorFactory.Create(mLabel, mEnabled);
    }
}
