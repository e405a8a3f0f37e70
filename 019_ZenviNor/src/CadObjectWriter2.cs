using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>A base abstract serializer for CAD objects.</summary>
internal abstract class CadObjectWriter2 : ICadObjectRenderer
{
    /// <summary>A function which determines if the subrender list should be processed.
    /// Suitable only for CadObjectBase inherited types.</summary>
    /// <returns>true, if the subrender list should be processed, otherwise false.</returns>
    protected virtual bool __nb1ae1846dacd5d7899216d07()
    {
        return false;
    }

    /// <summary>A function which determines the description of the type. Suitable only for CadObjectBase inherited types.</summary>
    /// <returns>The description of the type.</returns>
    protected virtual string __nccee5204db7a81a8c7f43a5f()
    {
        return null;
    }

    /// <summary>A function which determines if the sub-render should be processed.</summary>
    /// <returns>true, if the sub-render should be processed, otherwise false.</returns>
    protected virtual bool __n843d2eace44fdcaa0d7f3fba()
    {
        return true;
    }

    /// <summary>Serializes all base data.</summary>
    /// <param name="block">The object.</param>
    /// <param name="blockIndex">The CAD file holder.</param>
    public void Render(CadBaseObject block, CadFileWriter blockIndex)
    {
        blockIndex.WriteAttribute(0, block.TypeName.ToString());
        blockIndex.WriteAttribute(CadEntityAttribute.Cad005, block.ObjectHandle);
        // The empty string is passed as the second argument to WriteApplicationCodes.
        blockIndex.WriteApplicationCodes(block.ApplicationCodesContainer, string.Empty);
        blockIndex.WriteOptionalAttribute(CadEntityAttribute.Cad330, block.SoftOwner);
        WriteSubclassData(block, blockIndex);
        // By default xdata is written; subclasses can turn it off.
        if (__n843d2eace44fdcaa0d7f3fba())
        {
            WriteXdataContainer(block, blockIndex);
        }

        // By default children are not written; when a subclass turns this on, each child is
        // written through the table section writer and must be a CadBaseObject.
        if (__nb1ae1846dacd5d7899216d07())
        {
            foreach (CadObjectBase childObject in block.ChildObjects)
            {
                blockIndex.tableSectionWriter.ekam((CadBaseObject)childObject, blockIndex);
            }
        }
    }

    /// <summary>Serializes all internal data.</summary>
    /// <param name="item">The object.</param>
    /// <param name="itemIndex">The CAD file holder.</param>
    protected virtual void WriteSubclassData(CadBaseObject item, CadFileWriter itemIndex)
    {
        // The subclass marker is written only when a subclass supplies a non-empty description.
        if (!string.IsNullOrEmpty(__nccee5204db7a81a8c7f43a5f()))
        {
            itemIndex.WriteAttribute(100, __nccee5204db7a81a8c7f43a5f());
        }
    }

    private void WriteXdataContainer(CadBaseObject data, CadFileWriter stuff)
    {
        stuff.WriteXdata(data.XdataContainer);
    }
}
