/*
 * Specialises LoggerBase for Image values, only passing the given ILogger to the base constructor.
 */
using GalnoRas.Viewer.Logging;

using System.Drawing;

internal sealed class ImageLogger :LoggerBase<Image>{
public ImageLogger(ILogger logger):base(logger){
}
}
