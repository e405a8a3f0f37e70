/*
 * Converts a plotter image item into a bitmap texture. It resolves the image, registers a
 * vertical-flip transform, encodes the image as GIF bytes, and places it at the start point.
 */
using System;
using System.IO;
using System.Linq;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.FileFormats.Cad;

internal sealed class PltImageConverter : PltPlotConverter
{
    #region Public Methods

    public override NodeBase5 ConvertPlotObject(PltPlotObject plt, int entityCount)
    {
        PltPlotImage pltImage = (PltPlotImage)plt;
        byte[] imageData;
        using (var image = pltImage.ResolveImage())
        {
            if (image == null)
            {
                // An item whose image cannot be resolved yields null instead of a texture.
                return null;
            }

            image.AddObserver(CompressionKind3.RotateNoneFlipY);

            using (var stream = new MemoryStream())
            {
                image.Write6(stream, ImageFormatId.GetGif());
                imageData = stream.ToArray();
            }
        }

        Vector3D2 startPoint = pltImage.StartPoint.GetGarmenixPoint();
        Vector3D2 endPoint = pltImage.EndPoint.GetGarmenixPoint();

        // The size is the absolute difference on each axis, so the corner order does not matter.
        // For example, start (10,50) and end (30,20) give 20 by 30.
        var imageSize = new FloatPoint((float)Math.Abs(startPoint.GetX() - endPoint.GetX()),
            (float)Math.Abs(startPoint.GetY() - endPoint.GetY()));

        return new BitmapTexture(startPoint, imageSize, imageData);
    }

    #endregion
}
