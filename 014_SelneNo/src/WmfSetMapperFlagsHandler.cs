using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// WmfSetMapperFlagsHandler class.
/// </summary>
internal sealed class WmfSetMapperFlagsHandler : WmfRecordHandler
{
    /// <summary>
    /// Applies the mapper flags.
    /// </summary>
    /// <param name="obj">The WMF object.</param>
    /// <param name="sizeIsInBytes">if set to <c>true</c> [size is in bytes].</param>
    /// <param name="rasterizer">The rasterizer.</param>
    public override void Apply(WmfObject obj, bool sizeIsInBytes, IPositionable rasterizer)
    {
        // Only WmfSetMapperFlags is accepted; other objects throw. The flags go into the text
        // state, so they affect text drawn after this record.
        if (!(obj is WmfSetMapperFlags setLayout))
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312921183) + obj.GetType().Name);
        }            

        // Set Mapper for Text
        rasterizer.GetContext().GetTextState().MapperFlags = setLayout.MapperValues;
    }
}
