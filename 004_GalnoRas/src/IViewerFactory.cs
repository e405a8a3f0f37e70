/*
 * Builds a FileTypeDetection from a stream factory and a load-options factory.
 */
using System;

internal interface IViewerFactory
{
    FileTypeDetection Create(System.Func<System.IO.Stream> p0, System.Func<GalnoRas.Viewer.Options.LoadOptions> p1);
}
