/*
 * Delegate that creates a layer resource for a given runtime type.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Layers;

internal delegate LayerResource ResourceFactory(Type resourceType);
