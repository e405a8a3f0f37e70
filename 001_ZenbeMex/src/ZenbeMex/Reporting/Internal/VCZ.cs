/*
 * Reads an sdtPr element into a properties object chosen by the tag name that reader.O returns.
 * CreateProperties picks the object's type, then attributes and child elements are read into that
 * one object through the reader from context.YK(). The finished object goes to context.TK().m
 * together with context.o() and the caller's flag. Tags without supported properties produce a
 * DataLoss warning and stop the read, and an unknown tag throws. Attributes and children the code
 * does not map raise MajorFormattingLoss warnings or go to context.Y3 and reader.TUbiFb.
 */
using System;
namespace ZenbeMex.Reporting.Internal
{
    internal static class VCZ
    {
        /// <summary>
        /// Reads the sdtPr element and its contents.
        /// </summary>
        internal static void d(ZenbeMex.Reporting.Internal.OCZ context, bool flag)
        {
            ZenbeMex.Reporting.Internal.bCZ reader = context.YK();
            string elementName = reader.s();
            ZenbeMex.Reporting.Internal.DCk properties = VCZ.CreateProperties(context, reader.O("sdtPr", elementName));
            // A null object comes only from the "picture" and "docPartObj" tags, after their
            // warning has been logged. In that case nothing is read and nothing is passed to
            // TK().m.
            if (properties == null)
            {
                return;
            }

            ZenbeMex.Reporting.Internal.VCZ.ReadAttributes(context, elementName, properties);
            ZenbeMex.Reporting.Internal.VCZ.ReadElements(context, elementName, properties);
            // The object is handed on only after both the attribute pass and the element pass have
            // filled it.
            context.TK().m(properties, context.o(), flag);
        }

        /// <summary>
        /// Reads SDT properties.
        /// </summary>
        private static void ReadElements(ZenbeMex.Reporting.Internal.OCZ context, string parentName, ZenbeMex.Reporting.Internal.DCk properties)
        {
            ZenbeMex.Reporting.Internal.bCZ reader = context.YK();
            // The loop goes on while reader.t(parentName) returns true. Each child is routed by
            // its name, and most cases act only when properties has the type that child needs,
            // doing nothing otherwise.
            while (reader.t(parentName))
            {
                switch (reader.s())
                {
                    case "tabStop":
                        xCZ.d(context, properties as hCY);
                        break;
                    case "placeholder":
                        ZenbeMex.Reporting.Internal.CCY placeholder = properties as ZenbeMex.Reporting.Internal.CCY;
                        if (placeholder != null)
                        {
                            nCZ.d(context, placeholder);
                        }
                        break;
                    case "showingPlcHdr":
                        ZenbeMex.Reporting.Internal.TCZ showingPlaceholder = properties as ZenbeMex.Reporting.Internal.TCZ;
                        if (showingPlaceholder != null)
                        {
                            YCZ.d(context, showingPlaceholder);
                        }
                        break;
                    case "temporary":
                        ZenbeMex.Reporting.Internal.iCZ temporary = properties as ZenbeMex.Reporting.Internal.iCZ;
                        if (temporary != null)
                        {
                            sCZ.d(context, temporary);
                        }
                        break;
                    case "termStart":
                        ZenbeMex.Reporting.Internal.yCZ termStart = properties as ZenbeMex.Reporting.Internal.yCZ;
                        if (termStart != null)
                        {
                            sCZ.N(context, termStart);
                        }
                        break;
                    case "text":
                        ZenbeMex.Reporting.Internal.LCZ text = properties as ZenbeMex.Reporting.Internal.LCZ;
                        if (text != null)
                        {
                            sCZ.B(context, text);
                        }
                        break;
                    case "picture":
                        ZenbeMex.Reporting.Internal.jCZ equation = properties as ZenbeMex.Reporting.Internal.jCZ;
                        if (equation != null)
                        {
                            sCZ.m(context, equation);
                        }
                        break;
                    case "group":
                        // A "group" child is read one way for a WCY object and another way for a
                        // CCY object. For any other type it is ignored.
                        if (properties is ZenbeMex.Reporting.Internal.WCY group)
                        {
                            ZenbeMex.Reporting.Internal.AC7.d(context, group);
                        }
                        else if (properties is ZenbeMex.Reporting.Internal.CCY groupPlaceholder)
                        {
                            ZenbeMex.Reporting.Internal.nCZ.v(context, groupPlaceholder);
                        }
                        break;
                    case "comboBox":
                        ZenbeMex.Reporting.Internal.oCY comboBox = properties as ZenbeMex.Reporting.Internal.oCY;
                        if (comboBox != null)
                        {
                            ZenbeMex.Reporting.Internal.DCY.d(context, comboBox);
                        }
                        break;
                    case "rPr":
                        ZenbeMex.Reporting.Internal.NCZ runProperties = properties as ZenbeMex.Reporting.Internal.NCZ;
                        if (runProperties != null)
                        {
                            // The Id value passes through lCk.K, while lock is stored as read.
                            // Both use a null default when the attribute is absent.
                            runProperties.t(lCk.K(context.YK().O("Id", (string)null)));
                            runProperties.B(context.YK().O("lock", (string)null));
                        }

                        // This warning is raised for every rPr child, whether or not properties is
                        // an NCZ.
                        context.g3(ZenbeMex.WarningType.MajorFormattingLoss, false, "SDT truncated", "Element information was lost because it will cause a corruption in Word.");
                        break;
                    case "docPartObj":
                    case "bibliography":
                        // Here e3 gets true, while the unsupported-attribute path below passes
                        // false.
                        context.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, parentName);
                        break;
                    default:
                        reader.TUbiFb();
                        break;
                }
            }
        }

        /// <summary>
        /// Creates a new properties object based on tagName.
        /// </summary>
        private static ZenbeMex.Reporting.Internal.DCk CreateProperties(ZenbeMex.Reporting.Internal.OCZ context, string tagName)
        {
            switch (tagName)
            {
                case "tabStop":
                    return new ZenbeMex.Reporting.Internal.hCY();
                case "placeholder":
                    return new ZenbeMex.Reporting.Internal.CCY();
                case "showingPlcHdr":
                    return new ZenbeMex.Reporting.Internal.TCZ();
                case "temporary":
                    return new ZenbeMex.Reporting.Internal.iCZ();
                case "termStart":
                    return new ZenbeMex.Reporting.Internal.yCZ();
                case "text":
                    return new ZenbeMex.Reporting.Internal.LCZ();
                case "equationPr":
                    return new ZenbeMex.Reporting.Internal.jCZ();
                case "group":
                    return new ZenbeMex.Reporting.Internal.WCY();
                case "comboBox":
                    return new ZenbeMex.Reporting.Internal.oCY();
                case "rPr":
                    return new ZenbeMex.Reporting.Internal.NCZ();
                case "picture":
                case "docPartObj":
                    context.N3(ZenbeMex.WarningType.DataLoss, string.Format("Properties for '{0}' element are not supported.", tagName));
                    return null;
                default:
                    throw new InvalidOperationException(string.Format("Unexpected property tagName '{0}'.", tagName));
            }
        }


        /// <summary>
        /// Reads the attributes of the SDT properties element.
        /// </summary>
        private static void ReadAttributes(ZenbeMex.Reporting.Internal.OCZ context, string parentName, ZenbeMex.Reporting.Internal.DCk properties)
        {
            ZenbeMex.Reporting.Internal.bCZ reader = context.YK();
            reader.K();
            while (reader.I())
            {
                // OCZ.L3 gets the first chance at each attribute, and when it returns true the
                // attribute is not examined further here.
                if (ZenbeMex.Reporting.Internal.OCZ.L3(reader, properties))
                {
                    continue;
                }

                string value = reader.r();
                string name = reader.s();
                switch (name)
                {
                    case "equation":
                        properties.O(value);
                        break;
                    case "ContentTypeHash":
                        // ContentTypeHash, DocPartCategoryId and data are all converted by CCk.C
                        // before being stored.
                        properties.u(ZenbeMex.Reporting.Internal.CCk.C(value));
                        break;
                    case "DocPartCategoryName":
                        // This applies only when properties is a CCY and MN.t accepts the value.
                        // What is stored is reader.a() minus one, not the value itself.
                        if (properties is ZenbeMex.Reporting.Internal.CCY placeholder && ZenbeMex.MN.t(value))
                        {
                            placeholder.F(reader.a() - 1);
                        }
                        break;
                    case "DocPartCategoryId":
                        properties.g(ZenbeMex.Reporting.Internal.CCk.C(value));
                        break;
                    case "data":
                        properties.e(ZenbeMex.Reporting.Internal.CCk.C(value));
                        break;
                    case "listItem":
                    case "nsid":
                    case "DocPartGallery":
                    case "label":
                    case "lineLength":
                    case "PageNumberingCrossReference":
                        // These recognised but unmapped attributes only raise a warning. Any other
                        // name is passed to Y3 with the parent element's name.
                        context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, parentName);
                        break;
                    default:
                        context.Y3(parentName, reader.s());
                        break;
                }
            }
        }
    }

}
