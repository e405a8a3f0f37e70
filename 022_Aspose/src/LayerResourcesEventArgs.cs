using System;
using Aspose.PSD.FileFormats.Psd.Layers;

/// <summary>Represents event data that carries loaded layer resources.</summary>
internal sealed class LayerResourcesEventArgs : EventArgs
{
    #region Fields

    private LayerResource[] _resources;

    #endregion

    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="LayerResourcesEventArgs" /> class.</summary>
    /// <param name="resources">The loaded resources.</param>
    public LayerResourcesEventArgs(LayerResource[] resources)
    {
        this.InitResourceLoadedEventArgs(resources);
    }

    #endregion

    #region Methods

    /// <summary>Gets the loaded resources.</summary>
    /// <returns>The <see cref="LayerResource" /> array.</returns>
    public LayerResource[] GetResources()
    {
        return this._resources;
    }

    private void InitResourceLoadedEventArgs(LayerResource[] resources)
    {
        this._resources = resources;
    }

    #endregion
}
