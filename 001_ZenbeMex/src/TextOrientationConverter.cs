/*
 * Converts text orientation values between the JCx enum and ZenbeMex.TextOrientation in both
 * directions using switch statements. Any value without a case throws ArgumentOutOfRangeException
 * instead of falling back to a default.
 */
using System;

internal static class TextOrientationConverter
{
    internal static ZenbeMex.TextOrientation ConvertXamlTextOrientationToTextOrientation(JCx orientation)
    {
        switch (orientation)
        {
            case JCx.Horizontal:
                return ZenbeMex.TextOrientation.Horizontal;
            case JCx.HorizontalRotatedFarEast:
                return ZenbeMex.TextOrientation.HorizontalRotatedFarEast;
            // Both LrBt and RlTb map to Upward, so this direction is many-to-one.
            case JCx.LrBt:
                return ZenbeMex.TextOrientation.Upward;
            case JCx.VNonV:
                return ZenbeMex.TextOrientation.VerticalFarEast;
            case JCx.Vertical:
                return ZenbeMex.TextOrientation.Downward;
            case JCx.VerticalRotatedFarEast:
                return ZenbeMex.TextOrientation.VerticalRotatedFarEast;
            // RlTb becomes Upward, which converts back to LrBt, so an RlTb value does not survive
            // a round trip.
            case JCx.RlTb:
                return ZenbeMex.TextOrientation.Upward;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746176623));
        }
    }

    internal static JCx ConvertTextOrientationToXamlTextOrientation(ZenbeMex.TextOrientation orientation)
    {
        switch (orientation)
        {
            case ZenbeMex.TextOrientation.Downward:
                return JCx.Vertical;
            case ZenbeMex.TextOrientation.Horizontal:
                return JCx.Horizontal;
            case ZenbeMex.TextOrientation.HorizontalRotatedFarEast:
                return JCx.HorizontalRotatedFarEast;
            // Upward always converts to LrBt, and no case in this method returns RlTb.
            case ZenbeMex.TextOrientation.Upward:
                return JCx.LrBt;
            case ZenbeMex.TextOrientation.VerticalFarEast:
                return JCx.VNonV;
            case ZenbeMex.TextOrientation.VerticalRotatedFarEast:
                return JCx.VerticalRotatedFarEast;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746176636));
        }
    }
}
