using ZenbeMex.Markup;

/// <summary>
/// Entity picker structured document tag control.
/// </summary>
internal sealed class EntityPickerControl : ControlBase
{
    public EntityPickerControl()
    {
    }

    /// <summary>
    /// Always reports the entity picker tag type.
    /// </summary>
    internal override SdtType GetSdtType()
    {
        return SdtType.EntityPicker;
    }
}
