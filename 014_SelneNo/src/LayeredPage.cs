/*
 * Holds a page's layers in a list supplied by the caller. Json.NET serializes it in opt-in mode
 * through the private field. Equality requires the same runtime type, equal base state and
 * element-wise equal layer lists. The hash code multiplies the base hash by 397 and XORs it with
 * the layer list's hash, or with 0 when the list is null.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class LayeredPage : CmxPage, IElementContainer
{
    [JsonProperty]
    private IList<CmxLayer> layers;

    /// <summary>
    /// The caller's list reference is stored as is, so later changes to that list show through
    /// Layers.
    /// </summary>
    public LayeredPage(IList<CmxLayer> layers)
    {
        this.layers = layers;
    }

    public override IList<CmxLayer> Layers
    {
        get
        {
            return this.layers;
        }
    }

    public void SetProperty(string name, long capacity, System.Type type)
    {
    }

    protected bool IsEqualTo(LayeredPage other)
    { 
        return base.Equals(other) && ArrayUtils2.ArrayEquals<CmxLayer>(this.layers, other.layers);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (this == obj)
            return true;

        // The exact type comparison keeps a subclass from ever being equal to a LayeredPage.
        if (obj.GetType() != this.GetType())
            return false;

        return this.IsEqualTo((LayeredPage)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (base.GetHashCode() * 397) ^ (this.layers != null ? ArrayHelper.GetArrayHashCode(this.layers) : 0);
        }
    }
}
