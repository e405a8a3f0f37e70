using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Reads an entity followed by its trailing attribute entities.
/// </summary>
[Label]
internal sealed class EntityChainReader
{
    /// <summary>
    /// The entities read so far.
    /// </summary>
    private List<CadObjectBase> entities;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityChainReader"/> class.
    /// </summary>
    public EntityChainReader()
    {
        entities = new List<CadObjectBase>();
    }

    /// <summary>
    /// Gets the dxf entities.
    /// </summary>
    /// <returns>The dxf entities.</returns>
    public List<CadObjectBase> GetEntities()
    {
        return entities;
    }

    /// <summary>
    /// Sets the dxf entities.
    /// </summary>
    /// <param name="value">The dxf entities.</param>
    public void SetEntities(List<CadObjectBase> value)
    {
        entities = value;
    }

    /// <summary>
    /// Reads an entity and the attribute entities that follow it.
    /// </summary>
    /// <param name="value">The current value.</param>
    /// <param name="container">The source of the next values.</param>
    /// <returns>The first value that does not belong to the chain.</returns>
    internal CadEntityValue ReadEntityChain(CadEntityValue value, IPageContainer container)
    {
        // The first entity is always added, whatever its attribute is.
        CadObjectBase dxfEntity = CadAttributeFactory.aseg(value.GetEntityAttribute());
        dxfEntity.twa(value);

        entities.Add(dxfEntity);

        // Each step takes the next value from the container before checking whether the chain goes
        // on.
        value = container.GetHeader();

        // The chain goes on only while the attribute is Cad074, Cad094 or Cad075.
        while (value.GetEntityAttribute() == CadEntityAttribute.Cad074
            || value.GetEntityAttribute() == CadEntityAttribute.Cad094||value.GetEntityAttribute()== CadEntityAttribute.Cad075)
        {
            dxfEntity = CadAttributeFactory.aseg(value.GetEntityAttribute());
            dxfEntity.twa(value);

            entities.Add(dxfEntity);

            value = container.GetHeader();
        }
        
        // The value that stops the chain has already been taken from the container, so the caller
        // must process it instead of reading again.
        return value;
    }
}
