/*
 * Copies a background fill description onto an Aspose.Slides fill format. The container's fill
 * type picks the branch. The container's cached content then supplies either a background image
 * list (gradient and picture) or a color (solid). Gradient branches turn percentage stop positions
 * into fractions and map radial positions to preset gradient directions. Fill types other than
 * gradient, none, picture and solid leave the target unchanged.
 */
using Aspose.Slides;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Resources.Images;

internal static class FillApplier
{
    internal static void ApplyFill(IFillFormat powerPointFormat, FillFormatContainer background)
    {
        LinearGradient linearGrad;
        RadialGradientImage radialGrad;
        BackgroundPosition position;
        BackgroundImageValue imageValue;
        IImageResource imageResource;
        // Read once up front; each branch reads it differently, as a BackgroundImageValue or
        // through GetColor.
        ResourceHolder2 content = background.cachedContent.value;
        FillType fillType = background.GetFillType();
        switch (fillType)
        {
            case FillType.Gradient:
                powerPointFormat.FillType = fillType;
                GradientShape gradientShape = background.GetGradientShape();
                // Direct cast, so gradient content that is not a BackgroundImageValue throws
                // InvalidCastException.
                var gradientStops = (BackgroundImageValue)content.GetValue();
                switch (gradientShape)
                {
                    case GradientShape.Linear:
                        // Only the first image is used; if it is not a LinearGradient, nothing
                        // beyond the fill type is set.
                        linearGrad = gradientStops.GetImages()[0] as LinearGradient;
                        if (linearGrad != null)
                        {
                            powerPointFormat.GradientFormat.GradientShape = gradientShape;
                            powerPointFormat.RotateWithShape = NullableBool.True;
                            // Shifts the CSS angle by 270 degrees with no wrap-around; for
                            // example, a 90 degree gradient is written as 360.
                            powerPointFormat.GradientFormat.LinearGradientAngle = (float)(linearGrad.GetAngle().GetDegrees() + 270);
                            for (var i = 0; i < linearGrad.GetCount(); i++)
                            {
                                var item = linearGrad[i];
                                // Stop positions are percentages scaled to the 0 to 1 range; a
                                // stop at 25 is added at 0.25.
                                powerPointFormat.GradientFormat.GradientStops.Add(item.GetPosition().FloatValue / 100, item.GetColor().ToSystemColor());
                            }
                        }

                        break;
                    case GradientShape.Rectangle:
                    // Rectangle, radial and path shapes all read the first image as a
                    // RadialGradientImage.
                    case GradientShape.Radial:
                    case GradientShape.Path:
                        radialGrad = gradientStops.GetImages()[0] as RadialGradientImage;
                        if (radialGrad != null)
                        {
                            powerPointFormat.GradientFormat.GradientShape = gradientShape;
                            powerPointFormat.RotateWithShape = NullableBool.True;
                            for (var i = 0; i < radialGrad.GetCount(); i++)
                            {
                                var item = radialGrad[i];
                                powerPointFormat.GradientFormat.GradientStops.Add(item.GetPosition().FloatValue / 100, item.GetColor().ToSystemColor());
                            }
                            position = radialGrad.GetPosition();
                            // The checks run in order and a later match overwrites an earlier one:
                            // 50/50 gives FromCenter, 0/100, 100/0 and 100/100 give FromCorner2 to
                            // FromCorner4, and other positions leave the direction untouched
                            // unless IsDefault holds.
                            if (position.GetX().IntegerValue == 50 && position.GetY().IntegerValue == 50)
                                powerPointFormat.GradientFormat.GradientDirection = GradientDirection.FromCenter;
                            if (position.GetX().IntegerValue == 0 && position.GetY().IntegerValue == 100)
                                powerPointFormat.GradientFormat.GradientDirection = GradientDirection.FromCorner2;
                            if (position.GetX().IntegerValue == 100 && position.GetY().IntegerValue == 0)
                                powerPointFormat.GradientFormat.GradientDirection = GradientDirection.FromCorner3;
                            if (position.GetX().IntegerValue == 100 && position.GetY().IntegerValue == 100)
                                powerPointFormat.GradientFormat.GradientDirection = GradientDirection.FromCorner4;
                            // Runs last, so a default position yields FromCorner1 even if an
                            // earlier check also matched.
                            if (position.IsDefault())
                                powerPointFormat.GradientFormat.GradientDirection = GradientDirection.FromCorner1;
                        }

                        break;
                }
                break;
            case FillType.NoFill:
                powerPointFormat.FillType = fillType;
                break;
            case FillType.Picture:
                powerPointFormat.FillType = fillType;
                // Stretch mode is set before any image is found, so it remains even when no image
                // resource is present.
                powerPointFormat.PictureFillFormat.PictureFillMode = PictureFillMode.Stretch;
                imageValue = content.GetValue() as BackgroundImageValue;
                if (imageValue != null)
                {
                    imageResource = null;
                    // Takes the first image that is an IImageResource and skips gradients and
                    // other image kinds; if none is found, the fill stays a picture with no image
                    // assigned.
                    foreach (IImage image in imageValue.GetImages())
                    {
                        imageResource = image as IImageResource;
                        if (imageResource != null)
                        {
                            break;
                        }
                    }
                    if (imageResource != null)
                    {
                        // Adds the raw bytes to the container's presentation image collection,
                        // then points this fill at the returned image.
                        IPPImage ppImage = background.GetPresentation().Images.AddImage(imageResource.ByteContent);
                        powerPointFormat.PictureFillFormat.Picture.Image = ppImage;
                    }
                }

                break;
            case FillType.Solid:
                powerPointFormat.FillType = fillType;
                ArgbColor color = content.GetColor();
                // Only red, green and blue are copied; the color's alpha is not applied.
                powerPointFormat.SolidFillColor.R = color.Red3;
                powerPointFormat.SolidFillColor.B = color.Blue3;
                powerPointFormat.SolidFillColor.G = color.Green3;
                break;
        }
    }
}
