/*
 * Throws ArgumentException, naming this handler and the received type, for any object that is not
 * a WmfFloodFill; a flood-fill object passes with no effect.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class FloodFillValidator : WmfObjectHandler
{
  public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
  {
    if (!(wmfObject is WmfFloodFill))
      throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
  }
}
