/// <summary>
/// Reads one shape element into the shape. When t3 is true, it first stores 0 under each unset key
/// from 129 to 132. It then goes through the attributes, then the content, and finally passes the
/// parent and the shape to cK.
/// </summary>
internal static class ShapeImporter {
    internal static void Read(OCZ reader, ZenbeMex.CompositeNode parent, ZenbeMex.Drawing.Shape shape) {
        reader.mK(null);
        if (reader.t3()) {
            // The loop covers keys 129, 130, 131 and 132 inclusive. Only keys for which n returns
            // null get 0, so values already present stay.
            for (int propertyKey = 129; propertyKey <= 132; propertyKey++) {
                if (shape.Om().n(propertyKey) == null) {
                    shape.Om().m(propertyKey, 0);
                }
            }
        }
        ShapeImporter.ReadAttributes(reader, shape);
        ShapeImporter.ReadContent(reader, shape);
        reader.cK(parent, shape);
    }

    private static void ReadAttributes(OCZ reader, ZenbeMex.Drawing.Shape shape) {
        string attributeName;
        bCZ attributes = reader.YK();
        mUy properties;
        // Both values start as NaN. For an absent attribute, NaN <= 0.0 and NaN > 0.0 are both
        // false, so the EgiFM calls and the store below are skipped.
        double firstValue = double.NaN;
        double secondValue = double.NaN;
        while (attributes.I()) {
            attributeName = attributes.s();
            if (attributeName == YFP.O(-746424986)) {
                firstValue = HCk.B(attributes.r());
            } else if (attributeName == YFP.O(-746425001)) {
                secondValue = HCk.B(attributes.r());
            } else if (attributeName == YFP.O(-746424917)
                || attributeName == YFP.O(-746424956)
                || attributeName == YFP.O(-746082792)
                || attributeName == YFP.O(-746562825)
                || attributeName == YFP.O(-745882630)) {
                reader.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746555295));
            } else {
                reader.Y3(YFP.O(-746555295), attributes.s());
            }
        }
        properties = shape.Om();
        if (firstValue <= 0.0) {
            properties.EgiFM(4132);
        }
        if (secondValue <= 0.0) {
            properties.EgiFM(4131);
        }
        // With firstValue 2.5 and key 4132 still unset, 2.5 is stored under 4132 and key 190 gets
        // true.
        if (properties.n(4132) == null && firstValue > 0.0) {
            properties.m(4132, firstValue);
            properties.m(190, true);
        }
    }

    private static void ReadContent(OCZ reader, ZenbeMex.Drawing.Shape shape) {
        QCZ.d(reader, YFP.O(-746555295), shape);
    }
}
