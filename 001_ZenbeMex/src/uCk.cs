/*
 * Walks a stream of named elements from the reader that eUN exposes through eUNiFm, turning each
 * recognised element into a kUS math object and filling its settings from nested property
 * elements. Control enters at d or v; ReadMathObjectContent dispatches on each child's local name
 * to a dedicated reader, and those readers recurse back through ReadMathObject and ReadArgument
 * for nested content. Each object reader fetches a HUE from eUNiFn, passes it with the new object
 * to eUNiFv before reading children, and calls eUNiFc once its loop ends, so these calls stay
 * paired across the recursion. Property readers hand that same HUE to eUNiFB when they meet the
 * shared element YFP.O(-746341011), and any name no branch matches goes to reader.TUbiFb().
 * Character values longer than one char are re-decoded by trying a list of Windows code pages, and
 * the page that works may be stored on the CUC.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

using ZenbeMex;
using ZenbeMex.Math;

/// <summary>
/// Has only static members and no fields, so all state lives in the eUN passed to each call and in
/// the objects the readers create.
/// </summary>
internal static class uCk {
    /// <summary>
    /// Creates a fresh cUF and passes it to eUNiFd before reading anything, then reads children
    /// until the YFP.O(-746340981) element ends; the closing eUNiFc pairs with that eUNiFd.
    /// </summary>
    internal static void d(eUN context) {
        cUF paragraph = new cUF();
        context.eUNiFd(paragraph);
        string start = YFP.O(-746340981);
        KUb reader = context.eUNiFm();
        reader.K();
        while (reader.t(start)) {
            string localName = reader.s();
            // This child goes through v, which wraps its content in a new vUF via ReadMathObject
            // instead of putting it straight into the paragraph.
            if (localName == YFP.O(-746340985)) {
                uCk.v(context);
                // The continue keeps a handled child from also reaching reader.TUbiFb() below.
                continue;
            }
            if (localName == YFP.O(-746531751)) {
                // Paragraph properties are written directly onto the cUF created above; no eUNiFv
                // call is made for them.
                ReadParagraphProperties(reader, paragraph);
                continue;
            }

            reader.TUbiFb();
        }

        context.eUNiFc();
    }

    internal static void v(eUN context) {
        ReadMathObject(context, new vUF(), YFP.O(-746340985));
    }

    /// <summary>
    /// Only the YFP.O(-746396719) child is applied: its reader.U() text is converted by nUb.N3 and
    /// passed to paragraph.v; every other child goes to reader.TUbiFb().
    /// </summary>
    private static void ReadParagraphProperties(KUb reader, cUF paragraph) {
        while (reader.t(YFP.O(-746531751))) {
            if (reader.s() == YFP.O(-746396719)) {
                paragraph.v(nUb.N3(reader.U()));
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Every argument slot in this file is read here, as a RUS tagged MathObjectType.Argument and
    /// read until the YFP.O(-745837202) element ends. ReadArgumentProperties acts on this RUS when
    /// its content holds the argument-properties element.
    /// </summary>
    private static void ReadArgument(eUN context) {
        ReadMathObject(context, new RUS(MathObjectType.Argument), YFP.O(-745837202));
    }

    /// <summary>
    /// Always passes pushObject true, so the object gets its own eUNiFv/eUNiFc pair around its
    /// content.
    /// </summary>
    private static void ReadMathObject(eUN context, kUS mathObject, string endElement) {
        ReadMathObjectContent(context, mathObject, endElement, true);
    }

    /// <summary>
    /// Core dispatcher shared by arguments, numerators, limits and the other RUS parts. The HUE
    /// from eUNiFn is fetched even when pushObject is false, because the YFP.O(-746341011) branch
    /// below passes it to eUNiFB in either case. With pushObject false the content is added to the
    /// caller's already pushed mathObject and the final eUNiFc is skipped, keeping push and pop
    /// counts equal.
    /// </summary>
    private static void ReadMathObjectContent(eUN context, kUS mathObject, string endElement, bool pushObject) {
        HUE value = context.eUNiFn();
        if (pushObject) {
            context.eUNiFv(mathObject, value);
        }

        KUb reader = context.eUNiFm();
        // Branches are tested in order and the first match wins, so a child reaching the final
        // else matched none of the names.
        while (reader.t(endElement)) {
            string localName = reader.s();
            if (localName == YFP.O(-746531765)) {
                // The eight object kinds handled by ReadObjectWithProperties (accent, bar, border
                // box, box, delimiter, equation array, group character and phantom, going by the
                // casts in ReadObjectProperties) differ only in the object created and the closing
                // element name.
                ReadObjectWithProperties(context, new SUS(), YFP.O(-746531765));
            } else if (localName == YFP.O(-745835850)) {
                ReadObjectWithProperties(context, new EUS(), YFP.O(-745835850));
            } else if (localName == YFP.O(-746531779)) {
                ReadObjectWithProperties(context, new qUS(), YFP.O(-746531779));
            } else if (localName == YFP.O(-746351131)) {
                ReadObjectWithProperties(context, new DUS(), YFP.O(-746351131));
            } else if (localName == "d") {
                ReadObjectWithProperties(context, new hUS(), YFP.O(-745837210));
            } else if (localName == YFP.O(-746531795)) {
                ReadObjectWithProperties(context, new PUS(), YFP.O(-746531795));
            } else if (localName == "f") {
                ReadFraction(context);
            } else if (localName == YFP.O(-746344180)) {
                ReadFunction(context);
            } else if (localName == YFP.O(-746531363)) {
                ReadObjectWithProperties(context, new oUS(), YFP.O(-746531363));
            } else if (localName == YFP.O(-746531380)) {
                // JUS and uUF share ReadLimit; only the object and closing name differ.
                ReadLimit(context, new JUS(), YFP.O(-746531380));
            } else if (localName == YFP.O(-746531407)) {
                ReadLimit(context, new uUF(), YFP.O(-746531407));
            } else if (localName == "m") {
                ReadMatrix(context);
            } else if (localName == YFP.O(-746531831)) {
                ReadNary(context);
            } else if (localName == YFP.O(-746340981) || localName == YFP.O(-746340985)) {
                ReadMathObjectContent(context, mathObject, localName, false);
            } else if (localName == YFP.O(-746531823)) {
                ReadObjectWithProperties(context, new tUF(), YFP.O(-746531823));
            } else if (localName == YFP.O(-745882040)) {
                ReadRadical(context);
            } else if (localName == YFP.O(-746531332)) {
                // Four script kinds share ReadScript; the object's kUSiFt() value decides there
                // which sub- and superscript parts are accepted.
                ReadScript(context, new nUF(), YFP.O(-746531332));
            } else if (localName == YFP.O(-746531353)) {
                ReadScript(context, new mUF(), YFP.O(-746531353));
            } else if (localName == YFP.O(-746531418)) {
                ReadScript(context, new bUF(), YFP.O(-746531418));
            } else if (localName == YFP.O(-746531350)) {
                ReadScript(context, new OUF(), YFP.O(-746531350));
            } else if (localName == YFP.O(-746531835)) {
                // Acts on the mathObject this call is filling, which only changes anything when
                // that object is a RUS.
                ReadArgumentProperties(context, mathObject);
            } else if (localName == YFP.O(-746341011)) {
                // eUNiFB receives the HUE fetched at the top of this call.
                context.eUNiFB(value);
            } else {
                // Fallback for any other child: eUNiFt runs first, then the last child of
                // eUNiFb().Z3() is checked. Only when it is a Run does its Text reach
                // DetectEncoding, which may store an encoding on the CUC from eUNiFb() but leaves
                // the Run itself as it is.
                context.eUNiFt();
                Run lastRun = context.eUNiFb().Z3().LastChild as Run;
                if (lastRun != null) {
                    DetectEncoding(lastRun.Text, context.eUNiFb());
                }
            }
        }

        // Pops only what this call pushed; an in-place read with pushObject false must not pop its
        // caller's object.
        if (pushObject) {
            context.eUNiFc();
        }
    }

    /// <summary>
    /// Every child not named YFP.O(-745837202) goes to ReadObjectProperties, which picks a property
    /// reader from both the object's kUSiFt() type and the child's name.
    /// </summary>
    private static void ReadObjectWithProperties(eUN context, kUS mathObject, string endElement) {
        HUE value = context.eUNiFn();
        context.eUNiFv(mathObject, value);
        KUb reader = context.eUNiFm();
        while (reader.t(endElement)) {
            if (reader.s() == YFP.O(-745837202)) {
                ReadArgument(context);
            } else {
                ReadObjectProperties(context, mathObject, value);
            }
        }

        context.eUNiFc();
    }

    /// <summary>
    /// Each branch needs both the object type and the property element name to match, so a property
    /// block that does not fit the object, for example the bar property name inside an Accent
    /// object, falls through to reader.TUbiFb().
    /// </summary>
    private static void ReadObjectProperties(eUN context, kUS mathObject, HUE value) {
        KUb reader = context.eUNiFm();
        if (mathObject.kUSiFt() == MathObjectType.Accent && reader.s() == YFP.O(-746531436)) {
            ReadAccentProperties(context, (SUS)mathObject, value);
        } else if (mathObject.kUSiFt() == MathObjectType.Bar && reader.s() == YFP.O(-746531432)) {
            ReadBarProperties(context, (EUS)mathObject, value);
        } else if (mathObject.kUSiFt() == MathObjectType.BorderBox && reader.s() == YFP.O(-746531444)) {
            ReadBorderBoxProperties(context, (qUS)mathObject, value);
        } else if (mathObject.kUSiFt() == MathObjectType.Box && reader.s() == YFP.O(-746531458)) {
            ReadBoxProperties(context, (DUS)mathObject, value);
        } else if (mathObject.kUSiFt() == MathObjectType.Delimiter && reader.s() == YFP.O(-746531486)) {
            ReadDelimiterProperties(context, (hUS)mathObject, value);
        } else if (mathObject.kUSiFt() == MathObjectType.Array && reader.s() == YFP.O(-746531500)) {
            ReadEquationArrayProperties(context, (PUS)mathObject, value);
        } else if (mathObject.kUSiFt() == MathObjectType.GroupCharacter && reader.s() == YFP.O(-746531494)) {
            ReadGroupCharacterProperties(context, (oUS)mathObject, value);
        } else if (mathObject.kUSiFt() == MathObjectType.Phantom && reader.s() == YFP.O(-746531509)) {
            ReadPhantomProperties(context, (tUF)mathObject, value);
        } else {
            reader.TUbiFb();
        }
    }

    /// <summary>
    /// The numerator and denominator are each read through ReadMathObject as a RUS tagged Numerator
    /// or Denominator, and the property block gets this fraction's HUE.
    /// </summary>
    private static void ReadFraction(eUN context) {
        CUS fraction = new CUS();
        HUE value = context.eUNiFn();
        context.eUNiFv(fraction, value);
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-745837226))) {
            string localName = reader.s();
            if (localName == YFP.O(-746531527)) {
                ReadFractionProperties(context, fraction, value);
            } else if (localName == YFP.O(-746531549)) {
                ReadMathObject(context, new RUS(MathObjectType.Denominator), YFP.O(-746531549));
            } else if (localName == YFP.O(-746397948)) {
                ReadMathObject(context, new RUS(MathObjectType.Numerator), YFP.O(-746397948));
            } else {
                reader.TUbiFb();
            }
        }

        context.eUNiFc();
    }

    private static void ReadFractionProperties(eUN context, CUS fraction, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531527))) {
            string localName = reader.s();
            if (localName == YFP.O(-745881819)) {
                fraction.v(nUb.A3(reader.U()));
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// The control block is read by ReadControlProperties with its own closing name, the name part
    /// becomes a RUS tagged FunctionName, and the body is read as an Argument.
    /// </summary>
    private static void ReadFunction(eUN context) {
        WUS function = new WUS();
        HUE value = context.eUNiFn();
        context.eUNiFv(function, value);
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746344180))) {
            string localName = reader.s();
            if (localName == YFP.O(-746531563)) {
                ReadControlProperties(context, value, YFP.O(-746531563));
            } else if (localName == YFP.O(-746531558)) {
                ReadMathObject(context, new RUS(MathObjectType.FunctionName), YFP.O(-746531558));
            } else if (localName == YFP.O(-745837202)) {
                ReadArgument(context);
            } else {
                reader.TUbiFb();
            }
        }

        context.eUNiFc();
    }

    /// <summary>
    /// Used for both JUS and uUF: the limit expression becomes a RUS tagged Limit and the body an
    /// Argument. The two property names are both read by ReadControlProperties, which only acts on
    /// the shared YFP.O(-746341011) child.
    /// </summary>
    private static void ReadLimit(eUN context, kUS mathObject, string endElement) {
        HUE value = context.eUNiFn();
        context.eUNiFv(mathObject, value);
        KUb reader = context.eUNiFm();
        while (reader.t(endElement)) {
            string localName = reader.s();
            if (localName == YFP.O(-746340391)) {
                ReadMathObject(context, new RUS(MathObjectType.Limit), YFP.O(-746340391));
            } else if (localName == YFP.O(-745837202)) {
                ReadArgument(context);
            } else if (localName == YFP.O(-746531570)) {
                ReadControlProperties(context, value, YFP.O(-746531570));
            } else if (localName == YFP.O(-746530051)) {
                ReadControlProperties(context, value, YFP.O(-746530051));
            } else {
                reader.TUbiFb();
            }
        }

        context.eUNiFc();
    }

    /// <summary>
    /// Rows and properties may come in any order; both work on the xUS returned by matrix.V(),
    /// which ReadMatrixRow and ReadMatrixColumns pass to columns.n.
    /// </summary>
    private static void ReadMatrix(eUN context) {
        GUS matrix = new GUS();
        HUE value = context.eUNiFn();
        context.eUNiFv(matrix, value);
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-745837250))) {
            string localName = reader.s();
            if (localName == YFP.O(-745880380)) {
                ReadMatrixRow(context, matrix.V());
            } else if (localName == YFP.O(-746530068)) {
                ReadMatrixProperties(context, matrix, value);
            } else {
                reader.TUbiFb();
            }
        }

        context.eUNiFc();
    }

    /// <summary>
    /// Each row is wrapped in a fresh ZUS given to eUNiFd and closed by eUNiFc. num counts every
    /// child element, arguments or not, since the increment runs before the name test. When num
    /// exceeds columns.O(), columns.n gets a new lUS and the difference; e.g. columns.O() of 2 and
    /// a row with 5 children gives columns.n(new lUS(), 3). A row with no more children than that
    /// makes no call.
    /// </summary>
    private static void ReadMatrixRow(eUN context, xUS columns) {
        context.eUNiFd(new ZUS());
        KUb reader = context.eUNiFm();
        int num = 0;
        while (reader.t(YFP.O(-745880380))) {
            num++;
            if (reader.s() == YFP.O(-745837202)) {
                ReadArgument(context);
            } else {
                reader.TUbiFb();
            }
        }

        if (num > columns.O()) {
            columns.n(new lUS(), num - columns.O());
        }

        context.eUNiFc();
    }

    /// <summary>
    /// Justification uses the default from context.eUNiFb().FK(), the two spacing-rule names are
    /// mapped by ReadSpacingRule, and the remaining settings are stored straight from reader.X() or
    /// reader.I().
    /// </summary>
    private static void ReadMatrixProperties(eUN context, GUS matrix, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746530068))) {
            string localName = reader.s();
            if (localName == YFP.O(-746530090)) {
                matrix.t(ReadJustification(reader, context.eUNiFb().FK()));
            } else if (localName == YFP.O(-746530085)) {
                matrix.m(reader.X());
            } else if (localName == YFP.O(-746530141)) {
                matrix.N(ReadSpacingRule(reader));
            } else if (localName == YFP.O(-746530099)) {
                matrix.O(reader.X());
            } else if (localName == YFP.O(-746530121)) {
                // Column definitions go into the same xUS that ReadMatrixRow compares row lengths
                // against.
                ReadMatrixColumns(context, matrix.V());
            } else if (localName == YFP.O(-746530159)) {
                matrix.K(reader.I());
            } else if (localName == YFP.O(-746530119)) {
                matrix.u(reader.X());
            } else if (localName == YFP.O(-746530169)) {
                matrix.Y(ReadSpacingRule(reader));
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Only column children are handled; each one is read by ReadMatrixColumn.
    /// </summary>
    private static void ReadMatrixColumns(eUN context, xUS columns) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746530121))) {
            if (reader.s() == YFP.O(-746530187)) {
                ReadMatrixColumn(context, columns);
            } else {
                reader.TUbiFb();
            }
        }
    }

    private static void ReadMatrixColumn(eUN context, xUS columns) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746530187))) {
            string localName = reader.s();
            if (localName == YFP.O(-746530178)) {
                ReadMatrixColumnProperties(context, columns);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// The count starts at 1; a count child replaces it with a value clamped to 1..255 by
    /// ClampColumnCount, and the other handled child's text goes through JCb.L into column.t. The
    /// single lUS is passed with the count to columns.n once the block ends, even when no child was
    /// present, so an empty block still calls columns.n(column, 1).
    /// </summary>
    private static void ReadMatrixColumnProperties(eUN context, xUS columns) {
        int num = 1;
        lUS column = new lUS();
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746530178))) {
            string localName = reader.s();
            if (localName == YFP.O(-745851397)) {
                num = ClampColumnCount(reader);
            } else if (localName == YFP.O(-746530207)) {
                column.t(JCb.L(reader.U()));
            } else {
                reader.TUbiFb();
            }
        }

        columns.n(column, num);
    }

    /// <summary>
    /// The operand is read as an Argument; the lower and upper parts become RUS objects tagged
    /// SubscriptPart and SuperscriptPart, and properties get this object's HUE.
    /// </summary>
    private static void ReadNary(eUN context) {
        dUF nary = new dUF();
        HUE value = context.eUNiFn();
        context.eUNiFv(nary, value);
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531831))) {
            string localName = reader.s();
            if (localName == YFP.O(-745837202)) {
                ReadArgument(context);
            } else if (localName == YFP.O(-746530220)) {
                ReadNaryProperties(context, nary, value);
            } else if (localName == YFP.O(-746382115)) {
                ReadMathObject(context, new RUS(MathObjectType.SubscriptPart), YFP.O(-746382115));
            } else if (localName == YFP.O(-746487602)) {
                ReadMathObject(context, new RUS(MathObjectType.SuperscriptPart), YFP.O(-746487602));
            } else {
                reader.TUbiFb();
            }
        }

        context.eUNiFc();
    }

    private static void ReadNaryProperties(eUN context, dUF nary, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746530220))) {
            string localName = reader.s();
            if (localName == YFP.O(-746530215)) {
                // ReadCharacter keeps only the first char of the element's text, re-decoding
                // longer text first.
                nary.v(ReadCharacter(context));
            } else if (localName == YFP.O(-746341837)) {
                nary.B(reader.I());
            } else if (localName == YFP.O(-746530237)) {
                nary.u(nUb.L3(reader.U()));
            } else if (localName == YFP.O(-746530256)) {
                nary.b(reader.I());
            } else if (localName == YFP.O(-746530266)) {
                nary.m(reader.I());
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// The radicand is read as an Argument and the degree as a RUS tagged Degree.
    /// </summary>
    private static void ReadRadical(eUN context) {
        BUF radical = new BUF();
        HUE value = context.eUNiFn();
        context.eUNiFv(radical, value);
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-745882040))) {
            string localName = reader.s();
            if (localName == YFP.O(-745837202)) {
                ReadArgument(context);
            } else if (localName == YFP.O(-745882042)) {
                ReadMathObject(context, new RUS(MathObjectType.Degree), YFP.O(-745882042));
            } else if (localName == YFP.O(-746530284)) {
                ReadRadicalProperties(context, radical, value);
            } else {
                reader.TUbiFb();
            }
        }

        context.eUNiFc();
    }

    private static void ReadRadicalProperties(eUN context, BUF radical, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746530284))) {
            string localName = reader.s();
            if (localName == YFP.O(-746530280)) {
                radical.v(reader.I());
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Shared by nUF, mUF, bUF and OUF. A superscript part goes unread to TUbiFb when the object's
    /// type is Subscript, and a subscript part when it is Superscript; other types accept both. The
    /// sub-superscript property block is only read for SubSuperscript objects; the other three
    /// property names just forward the shared child to eUNiFB.
    /// </summary>
    private static void ReadScript(eUN context, kUS mathObject, string endElement) {
        HUE value = context.eUNiFn();
        context.eUNiFv(mathObject, value);
        KUb reader = context.eUNiFm();
        while (reader.t(endElement)) {
            string localName = reader.s();
            if (localName == YFP.O(-745837202)) {
                ReadArgument(context);
            } else if (localName == YFP.O(-746487602)) {
                if (mathObject.kUSiFt() == MathObjectType.Subscript) {
                    reader.TUbiFb();
                } else {
                    ReadMathObject(context, new RUS(MathObjectType.SuperscriptPart), YFP.O(-746487602));
                }
            } else if (localName == YFP.O(-746382115)) {
                if (mathObject.kUSiFt() == MathObjectType.Superscript) {
                    reader.TUbiFb();
                } else {
                    ReadMathObject(context, new RUS(MathObjectType.SubscriptPart), YFP.O(-746382115));
                }
            } else if (localName == YFP.O(-746530290)) {
                ReadControlProperties(context, value, YFP.O(-746530290));
            } else if (localName == YFP.O(-746529805)) {
                ReadControlProperties(context, value, YFP.O(-746529805));
            } else if (localName == YFP.O(-746529835)) {
                if (mathObject.kUSiFt() == MathObjectType.SubSuperscript) {
                    ReadSubSuperscriptProperties(context, (bUF)mathObject, value);
                } else {
                    reader.TUbiFb();
                }
            } else if (localName == YFP.O(-746529824)) {
                ReadControlProperties(context, value, YFP.O(-746529824));
            } else {
                reader.TUbiFb();
            }
        }

        context.eUNiFc();
    }

    private static void ReadSubSuperscriptProperties(eUN context, bUF subSuperscript, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746529835))) {
            string localName = reader.s();
            if (localName == YFP.O(-746529851)) {
                subSuperscript.v(reader.I());
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// The last YFP.O(-746529846) value read wins. Zero stands for no value, so an explicit 0 sets
    /// nothing. A non-zero value is applied through t only when the target is a RUS; e.g. inside an
    /// Argument RUS a value of 2 calls t(2), while inside the vUF that v creates nothing happens.
    /// </summary>
    private static void ReadArgumentProperties(eUN context, kUS mathObject) {
        int val = 0;
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531835))) {
            if (reader.s() == YFP.O(-746529846)) {
                val = reader.X();
            } else {
                reader.TUbiFb();
            }
        }

        if (val != 0 && mathObject is RUS) {
            ((RUS)mathObject).t(val);
        }
    }

    /// <summary>
    /// Only the YFP.O(-746341011) child is handled, by passing the enclosing object's HUE to
    /// eUNiFB; all other children go to reader.TUbiFb().
    /// </summary>
    private static void ReadControlProperties(eUN context, HUE value, string endElement) {
        KUb reader = context.eUNiFm();
        while (reader.t(endElement)) {
            if (reader.s() == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Passes isAccent true to ReadCharacter, which lets RecodeText replace an encoding already
    /// stored on the CUC when the recoded text starts with a char that SUS.d accepts.
    /// </summary>
    private static void ReadAccentProperties(eUN context, SUS accent, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531436))) {
            string localName = reader.s();
            if (localName == YFP.O(-746530215)) {
                accent.n(ReadCharacter(context, true));
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// The position text is converted by nUb.V3 through ReadPosition.
    /// </summary>
    private static void ReadBarProperties(eUN context, EUS bar, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531432))) {
            string localName = reader.s();
            if (localName == YFP.O(-745970154)) {
                bar.v(ReadPosition(reader));
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Each of the eight names maps to its own setter, fed from reader.I().
    /// </summary>
    private static void ReadBorderBoxProperties(eUN context, qUS borderBox, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531444))) {
            string localName = reader.s();
            if (localName == YFP.O(-746529858)) {
                borderBox.v(reader.I());
            } else if (localName == YFP.O(-746529930)) {
                borderBox.t(reader.I());
            } else if (localName == YFP.O(-746529947)) {
                borderBox.n(reader.I());
            } else if (localName == YFP.O(-746529876)) {
                borderBox.c(reader.I());
            } else if (localName == YFP.O(-746529963)) {
                borderBox.B(reader.I());
            } else if (localName == YFP.O(-746529902)) {
                borderBox.b(reader.I());
            } else if (localName == YFP.O(-746529978)) {
                borderBox.O(reader.I());
            } else if (localName == YFP.O(-746529920)) {
                borderBox.m(reader.I());
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    private static void ReadBoxProperties(eUN context, DUS box, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531458))) {
            string localName = reader.s();
            if (localName == YFP.O(-746397524)) {
                box.n(reader.I());
            } else if (localName == YFP.O(-746397510)) {
                box.u(w(reader));
            } else if (localName == YFP.O(-746529993)) {
                box.B(reader.I());
            } else if (localName == YFP.O(-746529990)) {
                box.b(reader.I());
            } else if (localName == YFP.O(-746530008)) {
                box.m(reader.I());
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Three of the settings are single chars from ReadCharacter, each falling back to '\0' when
    /// the text is empty.
    /// </summary>
    private static void ReadDelimiterProperties(eUN context, hUS delimiter, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531486))) {
            string localName = reader.s();
            if (localName == YFP.O(-746530020)) {
                delimiter.t(ReadCharacter(context));
            } else if (localName == YFP.O(-746530047)) {
                delimiter.n(ReadCharacter(context));
            } else if (localName == YFP.O(-746341837)) {
                delimiter.m(reader.I());
            } else if (localName == YFP.O(-746530570)) {
                delimiter.B(ReadCharacter(context));
            } else if (localName == YFP.O(-746530565)) {
                delimiter.u(nUb.X3(reader.U()));
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Uses the same names as the matrix properties for justification, the reader.X() setting and
    /// the spacing rule, so both objects read these settings the same way.
    /// </summary>
    private static void ReadEquationArrayProperties(eUN context, PUS equationArray, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531500))) {
            string localName = reader.s();
            if (localName == YFP.O(-746530090)) {
                equationArray.v(ReadJustification(reader, context.eUNiFb().FK()));
            } else if (localName == YFP.O(-746530579)) {
                equationArray.n(reader.I());
            } else if (localName == YFP.O(-746530605)) {
                equationArray.B(reader.I());
            } else if (localName == YFP.O(-746530119)) {
                equationArray.u(reader.X());
            } else if (localName == YFP.O(-746530169)) {
                equationArray.m(ReadSpacingRule(reader));
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    private static void ReadGroupCharacterProperties(eUN context, oUS groupCharacter, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531494))) {
            string localName = reader.s();
            if (localName == YFP.O(-746530215)) {
                groupCharacter.v(ReadCharacter(context));
            } else if (localName == YFP.O(-745970154)) {
                groupCharacter.t(ReadPosition(reader));
            } else if (localName == YFP.O(-746530623)) {
                groupCharacter.B(nUb.y3(reader.U()));
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Five separate settings, each taken from reader.I().
    /// </summary>
    private static void ReadPhantomProperties(eUN context, tUF phantom, HUE value) {
        KUb reader = context.eUNiFm();
        while (reader.t(YFP.O(-746531509))) {
            string localName = reader.s();
            if (localName == YFP.O(-745954603)) {
                phantom.B(reader.I());
            } else if (localName == YFP.O(-746530634)) {
                phantom.b(reader.I());
            } else if (localName == YFP.O(-746530629)) {
                phantom.m(reader.I());
            } else if (localName == YFP.O(-746530647)) {
                phantom.O(reader.I());
            } else if (localName == YFP.O(-746530664)) {
                phantom.u(reader.I());
            } else if (localName == YFP.O(-746341011)) {
                context.eUNiFB(value);
            } else {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Reads a named value through reader.O with a null default; when MN.t accepts the text, bu.q
    /// converts it, otherwise the stored value is 0. ReadBoxProperties uses it, and it is internal
    /// so other code can call it.
    /// </summary>
    internal static zUS w(KUb reader) {
        zUS alignment = new zUS();
        string text = reader.O(YFP.O(-746530674), null);
        alignment.t(MN.t(text) ? bu.q(text) : 0);
        return alignment;
    }

    /// <summary>
    /// Examples: 0 or any negative value gives 1, 300 gives 255, and 12 stays 12.
    /// </summary>
    private static int ClampColumnCount(KUb reader) {
        int num = reader.X();
        if (num >= 1) {
            return num > 255 ? 255 : num;
        }
        return 1;
    }

    private static gUF ReadPosition(KUb reader) {
        return nUb.V3(reader.U());
    }

    /// <summary>
    /// Negative values give Single, 0 to 4 are cast straight to NUF, and anything above 4 gives
    /// Multiple; e.g. 3 gives (NUF)3, 9 gives Multiple and -2 gives Single.
    /// </summary>
    private static NUF ReadSpacingRule(KUb reader) {
        int num = reader.X();
        if (num >= 0) {
            return (num > 4) ? NUF.Multiple : (NUF)num;
        }
        return NUF.Single;
    }

    /// <summary>
    /// Passes the caller's default through to nUb.j3; both callers take it from
    /// context.eUNiFb().FK().
    /// </summary>
    private static iUS ReadJustification(KUb reader, rUb defaultValue) {
        return nUb.j3(reader.U(), defaultValue);
    }

    private static char ReadCharacter(eUN context) {
        return ReadCharacter(context, false);
    }

    /// <summary>
    /// Text of one char or empty skips recoding. Longer text goes through RecodeText first, which
    /// may change the string and store an encoding on the CUC. Only the first char of the result is
    /// kept, and empty text gives '\0'. E.g. a two-char value whose bytes in one code page form one
    /// UTF-8 char gives that char.
    /// </summary>
    private static char ReadCharacter(eUN context, bool isAccent) {
        string text = context.eUNiFm().U();
        if (text.Length > 1) {
            text = RecodeText(text, isAccent, context.eUNiFb());
        }

        return (text.Length > 0) ? text[0] : '\0';
    }

    /// <summary>
    /// Only the side effect matters: the recoded string is discarded, and text shorter than 2 chars
    /// leaves the CUC untouched, matching ReadCharacter's Length &gt; 1 test.
    /// </summary>
    private static void DetectEncoding(string text, CUC document) {
        if (text.Length >= 2) {
            RecodeText(text, false, document);
        }
    }

    /// <summary>
    /// Starts from ten fixed code pages, moves UTF-8's code page and then the CUC's current pK()
    /// code page to the front, so a stored encoding is tried first; e.g. a stored 1251 gives 1251,
    /// 1252, 1250, 1253 and so on. The first page giving a non-empty result wins. If no page works,
    /// v comes back unchanged and nothing is stored.
    /// </summary>
    private static string RecodeText(string v, bool isAccent, CUC t) {
        List<int> list = new List<int>();
        list.AddRange(new int[10] { 1252, 1250, 1251, 1253, 1254, 1255, 1256, 1257, 1258, 874 });
        MoveToFront(list, Encoding.UTF8.CodePage);
        if (t.pK() != null) {
            MoveToFront(list, t.pK().CodePage);
        }

        foreach (int item in list) {
            string text = TryRecode(v, item);
            if (!string.IsNullOrEmpty(text)) {
                // An encoding is stored when none is set yet, or, for accent text, when the result
                // starts with an accent char, so accent text may replace an encoding set earlier.
                if (t.pK() == null || (isAccent && IsAccentCharacter(text))) {
                    t.yK(Encoding.GetEncoding(item));
                }

                return text;
            }
        }

        return v;
    }

    /// <summary>
    /// V moves to index 0 only when found past the front; an index of -1 (absent) or 0 leaves the
    /// list as it is, so no value is ever added. E.g. {1252, 1250, 1251} with V 1251 becomes {1251,
    /// 1252, 1250}.
    /// </summary>
    private static void MoveToFront(List<int> v, int V) {
        int num = v.IndexOf(V);
        if (num > 0) {
            v.RemoveAt(num);
            v.Insert(0, V);
        }
    }

    /// <summary>
    /// Encodes v with the given code page and decodes the bytes as code page 65001 (UTF-8), giving
    /// both encodings the same two fallback objects; the result is kept only when neither object's
    /// v() returns true afterwards. Any exception, such as GetEncoding failing for the page, gives
    /// null, so RecodeText goes on to the next page.
    /// </summary>
    private static string TryRecode(string v, int codePage) {
        string result;
        try {
            WCW decoderFallback = new WCW();
            ZCW encoderFallback = new ZCW();
            byte[] bytes = Encoding.GetEncoding(codePage, encoderFallback, decoderFallback).GetBytes(v);
            string @string = Encoding.GetEncoding(65001, encoderFallback, decoderFallback).GetString(bytes);
            result = ((!decoderFallback.v() && !encoderFallback.v()) ? @string : null);
        } catch {
            result = null;
        }

        return result;
    }

    /// <summary>
    /// The null check comes first; RecodeText only passes non-empty results, so v[0] exists there.
    /// </summary>
    private static bool IsAccentCharacter(string v) {
        return v != null && SUS.d(v[0]);
    }
}
