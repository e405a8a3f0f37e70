/*
 * Picks a colour transform by profile tag kind. Monochrome gives a GrayProfileConverter and
 * MatrixTrc gives a MatrixTrcTransform. Both LUT kinds give a TransformNode, and only these use
 * the input and output decoders. Every other kind throws NotSupportedException, with the kind in
 * the message.
 */
using System;

internal sealed class ColorTransformFactory
{
    public static ColorTransformBase CreateTransform(ProfileTagKind kind, DecoderBase input, DecoderBase output)
    {
        switch (kind)
        {
            case ProfileTagKind.Monochrome:
                return new GrayProfileConverter();
            case ProfileTagKind.MatrixTrc:
                return new MatrixTrcTransform();
            case ProfileTagKind.N3DLut:
            case ProfileTagKind.N4DLut:
                return new TransformNode(input, output);
            case ProfileTagKind.NdLut:
            case ProfileTagKind.NamedColor:
            case ProfileTagKind.Mpe:
            default:
                throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923704229), (object)kind));
        }
    }
}
