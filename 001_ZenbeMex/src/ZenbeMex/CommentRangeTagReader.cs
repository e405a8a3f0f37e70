/*
 * Reads one markup element into a TCZ tag, handling its attributes first and its child elements
 * second, both through cursors taken from the same reader's YK. Children with one recognized name
 * are parsed by vCZ.c into a shared FCb collection. Some attributes and children produce only
 * warnings.
 */
using ZenbeMex.Markup;

namespace ZenbeMex {
    internal static class CommentRangeTagReader {
        internal static void Read(OCZ reader, TCZ tag) {
            FCb children = new FCb();
            ReadAttributes(reader, tag);
            ReadChildren(reader, children);
            // The tag gets the collection only when at least one child was parsed, so an element
            // with no parsed children leaves the tag untouched.
            if (children.EgiFI() > 0) tag.t(children);
        }

        private static void ReadAttributes(OCZ reader, TCZ tag) {
            bCZ xml = reader.YK();
            while (xml.I()) {
                string name = xml.s();
                if (name == YFP.O(-746085866)) {
                    // For this attribute, only one specific value sets the tag's B flag to false,
                    // and any other value leaves the tag unchanged.
                    if (!(xml.r() == YFP.O(-745845998))) continue;
                    tag.B(false);
                    continue;
                }
                if (name == YFP.O(-745915286)
                    || name == YFP.O(-746427869)
                    || name == YFP.O(-746553528)
                    || name == YFP.O(-746553430)
                    || name == YFP.O(-746427896)
                    || name == YFP.O(-746425263)) {
                    // These six attributes are not applied; each one only reports a
                    // formatting-loss warning.
                    reader.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746085386));
                    continue;
                }
                // Any other attribute is passed to Y3 together with its name.
                reader.Y3(YFP.O(-746085386), xml.s());
            }
        }

        private static void ReadChildren(OCZ reader, FCb children) {
            bCZ xml = reader.YK();
            while (xml.t(YFP.O(-746085419))) {
                string name = xml.s();
                if (name == YFP.O(-746563756)) {
                    vCZ.c(reader, children);
                    continue;
                }
                if (name == YFP.O(-746429481)) {
                    // These two child names are not parsed; one reports data loss and the other
                    // reports formatting loss.
                    reader.e3(ZenbeMex.WarningType.DataLoss, true, YFP.O(-746085386));
                    continue;
                }
                if (name == YFP.O(-746089774)) {
                    reader.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, YFP.O(-746085386));
                    continue;
                }
                // Children with any other name go to TUbiFb.
                xml.TUbiFb();
            }
        }
    }
}
