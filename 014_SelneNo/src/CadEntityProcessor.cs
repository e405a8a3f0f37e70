/*
 * Reads a thumbnail section from a run of entity values. Process starts with the value given to
 * the constructor, acts on each value's attribute, and then takes the next value from the
 * container's GetHeader. It stops at Cad000 and keeps that stopping value for GetResult, which
 * holds its default until Process gets that far.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

internal sealed class CadEntityProcessor : CadEntityVisitor
{
    private CadEntityValue currentValue;
    private IPageContainer container;
    private CadEntityValue result;

    public CadEntityProcessor(IPageContainer container, CadEntityValue value)
    {
        this.container = container;
        this.currentValue = value;
    }

    public CadEntityValue GetResult()
    {
        return result;
    }

    public override void Process(CadThumbnailSection section)
    {
        bool reading = true;
        while (reading)
        {
            // Attributes other than these three are passed over. A Cad310 value with a null raw
            // value is skipped; any other Cad310 value is merged with the current thumbnail bytes
            // through CombineData.
            switch (currentValue.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad090:
                    section.GetEntries().AddValue(currentValue);
                    break;
                case CadEntityAttribute.Cad310:
                    if (currentValue.GetRawValue() != null)
                    {
                        section.GetThumbnailData().SetData(CombineData(section.GetThumbnailData().GetData(), currentValue));
                    }

                    break;
                case CadEntityAttribute.Cad000:
                    reading = false;
                    break;
            }

            if (reading)
            {
                currentValue = container.GetHeader();
            }
            else
            {
                result = currentValue;
            }
        }
    }
}
