/// <summary>
/// Holds one DescriptorBase value through a getter and setter pair.
/// </summary>
internal interface IHolder
{
    void SetValue(DescriptorBase value);

    DescriptorBase GetValue();
}
