/*
 * Base for font programs. Create picks the subclass from the cell kind and throws
 * NotSupportedException for any other kind. Subclasses parse a source into a layer, and Length
 * returns the offset field unless overridden.
 */
using System;

internal abstract class FontProgram {
    protected long offset;
    public static FontProgram Create(CellKind kind) {
        if (kind == CellKind.Type1) {
            return new dh();
        }
        if (kind == CellKind.TrueType || kind == CellKind.OTF) {
            return new ExportBase();
        }
        if (kind == CellKind.CFF) {
            return new LayerDataReader();
        }
        throw new NotSupportedException();
    }
    public abstract LayerBase Parse(ImageSource source);
    public virtual long Length() {
        return offset;
    }
}
