/*
 * A node type derived from SdtNodeBase whose only behaviour is reporting EntityPicker as its SDT
 * type.
 */
using System.Runtime.CompilerServices;

internal sealed class EntityPickerField : SdtNodeBase
{
    public EntityPickerField()
    {
    }

    [SpecialName]
    internal override ZenbeMex.Markup.SdtType GetSdtType()
    {
        return ZenbeMex.Markup.SdtType.EntityPicker;
    }
}
