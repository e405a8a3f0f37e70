/*
 * Accepts only WmfExtFloodFill objects. Any other object throws ArgumentException naming this
 * handler and the received type.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class FloodFillValidator2 : WmfObjectHandler {
  public FloodFillValidator2() {
  }

  public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings) {
    if (!(wmfObject is WmfExtFloodFill)) {
      throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
    }
  }
}
