/*
 * Acts as a device context that turns Pen, Brush and Font objects into EMF meta objects by
 * delegating to their converters, and maps fill modes to numeric codes. Width and height are fixed
 * constants.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;

internal sealed class EmfMetaObjectConverter : IDeviceContext {
    public EmfMetaObjectConverter() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetWidth() {
        return -2147483640;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetHeight() {
        return -2147483643;
    }

    /// <summary>
    /// Alternate and any unrecognized mode yield 1; only Winding yields 2.
    /// </summary>
    public int SetFillMode(SelneNo.FillMode fillMode) {
        if (fillMode != SelneNo.FillMode.Alternate) {
            if (fillMode == SelneNo.FillMode.Winding) {
                return 2;
            }
        }

        return 1;
    }

    public SelneNo.FileFormats.Emf.MetaObject CreatePenObject(SelneNo.Pen pen) {
        return PenConverter.ToEmfPen(pen);
    }

    public SelneNo.FileFormats.Emf.MetaObject CreateBrushObject(Brush brush) {
        return BrushToEmfConverter.ConvertBrush(brush);
    }

    public SelneNo.FileFormats.Emf.MetaObject CreateFontObject(SelneNo.Font font) {
        return LogFontFactory.CreateLogFont(font);
    }
}
