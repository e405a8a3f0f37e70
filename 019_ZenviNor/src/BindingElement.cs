internal sealed class BindingElement : StreamSegment
{
    private StreamSourceBase binding;

    public StreamSourceBase GetBinding()
    {
        // Loads the segment on first access, so callers always get a bound source.
        Load();
        return binding;
    }

    internal override void OnSave(BinaryStreamReader3 visitor)
    {
        base.OnSave(visitor);
    }

    internal override void OnLoad(BinaryStreamReader3 visitor)
    {
        base.OnLoad(visitor);
        // The position is set to the segment length before reading the bound object, and the same
        // length is applied to the object afterwards.
        visitor.SetPosition(GetLength());
        binding = (StreamSourceBase)GetReader().GetSource().ReadObject();
        binding.SetPosition(GetLength());
    }
}
