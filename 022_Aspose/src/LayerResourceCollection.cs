using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Defines a collection of layer resources
/// </summary>
internal sealed class LayerResourceCollection : ICloneable
{
	private PsdHeader2 header;

    /// <summary>
    /// Gets or sets the resources.
    /// </summary>
    /// <value>
    /// The resources.
    /// </value>
    public LayerResource[] Resources { get; set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="LayerResourceCollection" /> class.
	/// </summary>
	/// <param name="header">The header.</param>
	internal LayerResourceCollection(PsdHeader2 header)
	{
		// The header is kept for computing header sizes and for saving; SetDocument can replace it
		// later.
		this.header = header;
		// Starts empty rather than null, although other members still guard against a null array.
		this.Resources = new LayerResource[0];
	}

	/// <summary>
	/// Computes the length of data.
	/// </summary>
	/// <returns>The length of data.</returns>
	public int ComputeTotalLength()
	{
		int length = 0;
		if (this.Resources != null)
		{
			foreach (LayerResource resource in this.Resources)
			{
				// The header size depends on the file version.
				length += resource.Length + resource.GetHeaderSize(this.header.Version());
				// Pads to 4 bytes. For example, a length of 10 adds 2 bytes, giving 12; a length
				// of 12 adds nothing. This must stay in step with SaveResources.
				if (resource.Length % 4 != 0)
					length += 4 - resource.Length % 4;
			}
		}
		return length;
	}

    #region ICloneable Members

    /// <summary>
    /// Returns a new object that is a copy of the current instance
    /// </summary>
    /// <returns><see cref="LayerResourceCollection"/> Object</returns>
    public object Clone()
	{
		// Shallow copy: the clone shares the same Resources array and header.
		return this.MemberwiseClone();
	}

	#endregion
	
	#region LayerResources


	/// <summary>
	/// Gets the layer resource.
	/// </summary>
	/// <param name="id">The key.</param>
	/// <returns></returns>
	internal LayerResource FindByKey(int id)
	{
        // Returns the first resource with a matching key, or null when none matches or the array
        // is null.
        if (this.Resources != null)
		    foreach (LayerResource layerResource in this.Resources)
			    if (layerResource.Key == id)
				    return layerResource;

        return null;
	}
	
    /// <summary>
    /// Gets the layer resource by it's type.
    /// </summary>
    /// <param name="t">The type of layer resource to return.</param>
    /// <returns></returns>
    internal LayerResource FindByType(Type t)
    {
        // Matches the exact runtime type only, so subclasses are not found; null entries are
        // skipped.
        if (this.Resources != null)
            foreach (LayerResource layerResource in this.Resources)
                if (layerResource != null && layerResource.GetType() == t)
                    return layerResource;

        return null;
    }

    /// <summary>
    /// Gets the layer resource: <see cref="LclrResource"/>.
    /// </summary>
    /// <returns></returns>
    internal LclrResource GetLclrResource()
    {
        return (LclrResource)FindByType(typeof(LclrResource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="ShmdResource"/>.
    /// </summary>
    /// <returns></returns>
    internal ShmdResource GetShmdResource()
    {
        return (ShmdResource)FindByType(typeof(ShmdResource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="IopaResource"/>.
    /// </summary>
    /// <returns></returns>
    internal IopaResource GetIopaResource()
    {
        return (IopaResource)FindByType(typeof(IopaResource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="LuniResource"/>.
    /// </summary>
    /// <returns></returns>
    internal LuniResource GetLuniResource()
    {
        return (LuniResource)FindByType(typeof(LuniResource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="FxrpResource"/>.
    /// </summary>
    /// <returns></returns>
    internal FxrpResource GetFxrpResource()
    {
        return (FxrpResource)FindByType(typeof(FxrpResource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="Lfx2Resource"/>.
    /// </summary>
    internal Lfx2Resource GetLfx2Resource()
    {
        return (Lfx2Resource)FindByType(typeof(Lfx2Resource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="ImfxResource"/>.
    /// </summary>
    internal ImfxResource GetImfxResource()
    {
        return (ImfxResource)FindByType(typeof(ImfxResource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="IfxsResource"/>.
    /// </summary>
    internal IfxsResource GetIfxsResource()
    {
        return (IfxsResource)FindByType(typeof(IfxsResource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="Lfx2Resource"/>, <see cref="ImfxResource"/> or <see cref="IfxsResource"/>.
    /// </summary>
    /// <returns></returns>
    internal BaseFxResource GetBaseFxResource()
    {
        // Lookup order is Lfx2, then Imfx, then Ifxs; the first one present wins.
        BaseFxResource r1 = this.GetLfx2Resource();

        if (r1 == null)
            r1 = this.GetImfxResource();
        if (r1 == null)
            r1 = this.GetIfxsResource();
        return r1;
    }

    /// <summary>
    /// Gets the layer resource: <see cref="ClblResource"/>.
    /// </summary>
    internal ClblResource GetClblResource()
    {
        return (ClblResource)FindByType(typeof(ClblResource));
    }

    /// <summary>
    /// Gets the layer resource: <see cref="BaseLayerSectionResource"/>.
    /// </summary>
    internal BaseLayerSectionResource GetBaseLayerSectionResource()
    {
        // Assignable lookup, so a resource whose runtime type derives from this base is
        // returned.
        return (BaseLayerSectionResource)FindAssignableResource(typeof(BaseLayerSectionResource));
    }
    #endregion
    #region Methods

    /// <summary>
    /// Sets the header used when saving resources.
    /// </summary>
    /// <param name="header">The header.</param>
    internal void SetDocument(PsdHeader2 header)
    {
        this.header = header;
    }

    /// <summary>
    /// Saves the specified psd stream container.
    /// </summary>
    /// <param name="psdStreamContainer">The psd stream container.</param>
	internal void SaveResources(StreamContainer psdStreamContainer)
	{
		// Every resource write happens inside one export scope.
		using (ExportScopeFactory.Create())
		{
            if (this.Resources == null)
                return;

			foreach (LayerResource layerResource in this.Resources)
			{
				// Padding is computed from the length before Save and matches the padding counted
				// in ComputeTotalLength.
				int alignmentByteCount = layerResource.Length % 4;
				layerResource.Save(psdStreamContainer, this.header.Version());
				if (alignmentByteCount != 0)
				{
					// Zero bytes align the next resource to a 4-byte boundary.
					psdStreamContainer.Write(new byte[4 - alignmentByteCount]);
				}
			}
		}
	}

    /// <summary>
    /// Adds a <see cref="LayerResource"/> item to the current collection of resources
    /// </summary>
    /// <param name="resource">Resource instance</param>
    internal void AddResource(LayerResource resource)
    {
        // Builds a new array rather than mutating the old one, so a shallow clone keeps its own
        // view.
        List<LayerResource> newResources = this.Resources != null ? new List<LayerResource>(this.Resources) : new List<LayerResource>();
        newResources.Add(resource);
        this.Resources = newResources.ToArray();
    }

    /// <summary>
    /// Inserts a <see cref="LayerResource"/> item into the current collection of resources at specified index
    /// </summary>
    /// <param name="index"></param>
    /// <param name="resource">Resource instance</param>
    internal void InsertResource(int index, LayerResource resource)
    {
        List<LayerResource> newResources = this.Resources != null ? new List<LayerResource>(this.Resources) : new List<LayerResource>();
        // List.Insert throws when the index is outside 0..Count.
        newResources.Insert(index, resource);
        this.Resources = newResources.ToArray();
    }

    /// <summary>
    /// Removes the specified resource.
    /// </summary>
    /// <param name="resource">The resource.</param>
    internal void RemoveResource(LayerResource resource)
    {
        // Removes only the first matching entry; if nothing matches, the array is rebuilt
        // unchanged.
        List<LayerResource> newResources = new List<LayerResource>(this.Resources);
        newResources.Remove(resource);
        this.Resources = newResources.ToArray();
    }

    /// <summary>
    /// Moves the <see cref="FxrpResource"/> offset from <paramref name="b"/> to <paramref name="a"/>.
    /// </summary>
    /// <param name="a">The A.</param>
    /// <param name="b">The B.</param>
    internal void MoveFxrpOffset(Point a, Point b)
    {
        FxrpResource f = this.GetFxrpResource();

        // Moves the offset only when the current offset equals b after truncating X and Y to int.
        if (f != null && ((int)f.X == b.X && (int)f.Y == b.Y))
        {
            f.X = a.X;
            f.Y = a.Y;
        }
    }

	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <param name="t">The t.</param>
	/// <returns></returns>
	internal LayerResource FindAssignableResource(System.Type t)
	{
		// Types that are not LayerResource types give null. Otherwise it returns the first
		// instance of t, including subclasses.
		if (typeof(LayerResource).IsAssignableFrom(t))
		{
			LayerResource[] itemArray = this.Resources; if (itemArray != null)
			{
				for (int i = 0; i < itemArray.Length; i++)
				{
					LayerResource item = itemArray[i];
					if (t.IsInstanceOfType(item))
					{
						return item;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Gets the hash code.
	/// </summary>
	/// <returns></returns>
	/// <exception cref="PsdImageException"></exception>
	internal int ComputeStateHash()
	{
		// Hash is order-independent: resources are visited in sorted key order.
		List<LayerResource> resources = new List<LayerResource>(this.Resources);

        // Sort by resource number
        int count = resources.Count;
        List<int> keys = new List<int>();
        for (int i = 0; i < count; i++) keys.Add(this.Resources[i].Key);
        keys.Sort();
        LayerResource[] resourceArray = new LayerResource[count];

        int hash = 132103;
		for (int i = 0; i < count; i++)
		{
            // With duplicate keys, FindInList returns the same first resource each time, so the
            // other resources with that key are not hashed.
            resourceArray[i] = FindInList(resources, keys[i]);
			// Unchecked int arithmetic, so overflow wraps.
			hash = hash * 8233 + resourceArray[i].GetHashCode();
		}
        return hash;
	}

    /// <summary>
    /// Gets the by key.
    /// </summary>
    /// <param name="lst">The LST.</param>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    /// <exception cref="PsdImageException"></exception>
    internal static LayerResource FindInList(List<LayerResource> lst, int key)
    {
        foreach (LayerResource res in lst)
            if (res.Key == key)
                return res;

        // Throws rather than returning null, so every key passed in must be present.
        throw new PsdImageException("Expected resource missed." + key.ToString());
    }

	/// <summary>
	/// Updates the layer effects.
	/// </summary>
	/// <param name="effectsSettings">The effects settings.</param>
	internal void UpdateEffectResources(LayerEffectsSettings effectsSettings)
	{
		// Swaps the effect resource kind to match the settings, then writes the effects into it.
		BaseFxResource baseFxResource = this.GetBaseFxResource();
		bool hasEffects = effectsSettings.GetEffects().Count > 0;
		bool changeResource = this.ChangeResource(baseFxResource, effectsSettings.HasDuplicateEffects(), effectsSettings.IsFlagged());
		if (changeResource)
		{
			// The old resource is dropped before a new kind is created.
			this.RemoveResource(baseFxResource);
			baseFxResource = null;
		}
		// With no effects, nothing is added; an existing compatible resource is kept as it is.
		if (hasEffects)
		{
			if (baseFxResource == null)
			{
				baseFxResource = this.CreateEffectResource(effectsSettings);
				this.AddResource(baseFxResource);
			}
			baseFxResource.SetEffects(effectsSettings);
			// Raw data is rebuilt after the effects are set, so the saved bytes follow the new
			// settings.
			baseFxResource.UpdateRawData();
		}
	}

	/// <summary>
	/// Determines whether the resource has to be replaced.
	/// </summary>
	/// <param name="resource">The resource.</param>
	/// <param name="hasDuplicateEffects">if set to <c>true</c> [has duplicate effects].</param>
	/// <param name="isFlagged">if set to <c>true</c> [is flagged].</param>
	/// <returns></returns>
	private bool ChangeResource(BaseFxResource resource, bool hasDuplicateEffects, bool isFlagged)
	{
		// Returns true when the existing resource kind differs from the kind that
		// CreateEffectResource would pick for these flags.
		if (resource == null)
		{
			return false;
		}
		bool change;
		if (isFlagged)
		{
			change = (hasDuplicateEffects && (resource is IfxsResource || resource is Lfx2Resource))
				|| (!hasDuplicateEffects && (resource is ImfxResource || resource is Lfx2Resource));
		}
		else
		{
			change = (hasDuplicateEffects && (resource is IfxsResource || resource is Lfx2Resource))
				|| (!hasDuplicateEffects && (resource is IfxsResource || resource is ImfxResource));
		}
		return change;
	}

	/// <summary>
	/// Creates the effect resource.
	/// </summary>
	/// <param name="effectsSettings">The effects settings.</param>
	/// <returns></returns>
	private BaseFxResource CreateEffectResource(LayerEffectsSettings effectsSettings)
	{
		// Duplicate effects give Imfx. Otherwise, flagged settings give Ifxs and unflagged ones
		// give Lfx2.
		BaseFxResource resource;
		if (effectsSettings.HasDuplicateEffects())
		{
            resource = ImfxResource.CreateImfx();
		}
		else
		{
            resource = effectsSettings.IsFlagged() ? IfxsResource.CreateIfxs() : Lfx2Resource.NewLfx2Resource();
        }
		return resource;

	}

    #endregion
}
