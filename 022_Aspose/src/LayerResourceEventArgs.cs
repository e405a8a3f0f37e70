/*
 * Carries the state of one layer resource load. The id and the enabled flag are fixed at
 * construction through private setters. The loaded resource and the target layer settings start
 * null and can be set later through public setters.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Layers;

/// <summary>
/// Carries a layer resource and its target while it is loaded.
/// </summary>
internal sealed class LayerResourceEventArgs : EventArgs
{
    private bool isEnabled;
    private int resourceId;
    private LayerResource resource;
    private LayerEffectsSettings targetLayer;

    public LayerResourceEventArgs(int resourceId, bool isEnabled)
    {
        this.SetResourceId(resourceId);
        this.SetIsEnabled(isEnabled);
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    private void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    public int GetResourceId()
    {
        return this.resourceId;
    }

    private void SetResourceId(int value)
    {
        this.resourceId = value;
    }

    public LayerResource GetResource()
    {
        return this.resource;
    }

    /// <summary>
    /// Replaces any resource set earlier; null is accepted.
    /// </summary>
    public void SetResource(LayerResource value)
    {
        this.resource = value;
    }

    public LayerEffectsSettings GetTargetLayer()
    {
        return this.targetLayer;
    }

    public void SetTargetLayer(LayerEffectsSettings value)
    {
        this.targetLayer = value;
    }
}
