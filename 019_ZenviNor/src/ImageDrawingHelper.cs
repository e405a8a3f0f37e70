/*
 * Draws a tolerance value onto a raster image. DrawImage first works out X and Y scale factors
 * from the optional render settings. If either factor is not 1 it resizes the image, then records
 * drawing commands: clear to the background, then render the tolerance with its scale and offset
 * multiplied by the factors. GetImageSize gives the rounded scale and offset of a tolerance as a
 * size.
 */
using System;
using ZenviNor;

internal sealed class ImageDrawingHelper
{
    public static void DrawImage(ToleranceValue tolerance, CadRasterImage2 image, RenderSettings11 options)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { tolerance, image, options });
        CommandRecorder recorder;
        float scaleX;
        float scaleY;
        Color background = Color.White;
        scaleX = 1f;
        scaleY = 1f;
        SmoothingMode smoothingMode = SmoothingMode.Default;
        TextRenderingHint textHint = TextRenderingHint.AntiAlias;
        // With null options the defaults stay in place: factors 1, white background, AntiAlias
        // text and Default smoothing.
        if (options != null)
        {
            // A positive offset is used directly as the factor and wins over the width. Otherwise
            // a positive width is divided by DpiX, so width 300 on DpiX 100 gives 3. If neither is
            // positive, the factor stays 1.
            if (options.GetOffsetX() > 0f)
            {
                scaleX = options.GetOffsetX();
            }
            else if (options.GetWidth() > 0f)
            {
                scaleX = options.GetWidth() / image.GetDpiX();
            }

            if (options.GetOffsetY() > 0f)
            {
                scaleY = options.GetOffsetY();
            }
            else if (options.GetHeight() > 0f)
            {
                scaleY = options.GetHeight() / image.GetDpiY();
            }

            background = options.GetBackground();
            textHint = options.GetTextHint();
            smoothingMode = options.GetSmoothing();
        }

        ToleranceRenderer renderer = new ToleranceRenderer();
        // The resize target is the rounded DPI times the factor, so DpiX 100 and factor 3 give
        // 300.
        if (scaleX != 1f || scaleY != 1f)
        {
            image.Resize((int)Math.Round((double)(image.GetDpiX() * scaleX)), (int)Math.Round((double)(image.GetDpiY() * scaleY)));
        }

        recorder = new CommandRecorder(image);
        recorder.BeginRecording();
        recorder.SetTextRenderingHint(textHint);
        recorder.SetSmoothingMode(smoothingMode);
        recorder.SetInterpolationMode(InterpolationMode.HighQualityBicubic);
        recorder.SetBrush(FillBrush.Half);
        // Only Clear2 and Render are inside the try, so EndRecording runs when they throw, but not
        // when the setup calls before the try fail.
        try
        {
            recorder.Clear2(background);
            renderer.Render(
                tolerance,
                GeometryConverters.ToSizeF(new FloatPoint(tolerance.GetUnit().GetX(), tolerance.GetUnit().GetY())),
                recorder,
                0f,
                0f,
                tolerance.GetScale() * scaleX,
                tolerance.GetOffset() * scaleY);
        }
        finally
        {
            recorder.EndRecording();
        }
    }

    public static Size GetImageSize(ToleranceValue tolerance)
    {
        if (tolerance == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923739894));
        }

        // The width comes from the rounded scale and the height from the rounded offset.
        return new Size(tolerance.GetRoundedScale(), tolerance.GetRoundedOffset());
    }
}
