/*
 * Writes a diagram layout definition as nested XML elements through the writer obtained from the
 * context. The root carries two namespace attributes and three plain attributes, then content
 * written by the Hxa and Ixa helpers, the layout node tree and finally extension data through
 * Pxa.b. WriteElement dispatches each child by its kind, and the node, choose, if, else and
 * for-each writers call it back for their own children, so the tree is written depth-first in
 * child order. Each element writer opens and closes its element under the same name and writes all
 * attributes before any child element.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex.Saving
{
    internal static class Kxa
    {
        internal static void WriteLayoutDefinition(a6 layoutDefinition, IFa context)
        {
            rYa writer = context.Ga();
            // Iva.m receives the strict flag, so these namespace values can differ when the
            // conformance is Iso29500_2008_Strict; WriteShape does the same for its relationship
            // namespace.
            bool isStrict = context.HFa1RIe() == pbb.Iso29500_2008_Strict;
            writer.vJ1RIa(iEb.i(-613356934));
            writer.i(iEb.i(-613356374), Iva.m(Hva.DrawingMLDiagram, isStrict));
            writer.i(iEb.i(-613358240), Iva.m(Hva.DrawingMLMain, isStrict));
            writer.i(iEb.i(-613409933), layoutDefinition.p());
            writer.i(iEb.i(-613413624), layoutDefinition.q());
            writer.i(iEb.i(-613414528), layoutDefinition.r());
            Hxa.c(iEb.i(-613356390), layoutDefinition.w(), context);
            Hxa.c(iEb.i(-613356406), layoutDefinition.x(), context);
            Hxa.d(layoutDefinition.u(), context);
            Ixa.b(iEb.i(-613356946), layoutDefinition.A(), context);
            Ixa.b(iEb.i(-613356973), layoutDefinition.C(), context);
            Ixa.b(iEb.i(-613356985), layoutDefinition.B(), context);
            // The root layout node comes after all list content and before the extension data,
            // which fixes its place in the output.
            WriteLayoutNode(layoutDefinition.s(), context);
            Pxa.b(iEb.i(-613357751), layoutDefinition.n01RIa(), context);
            writer.vJ1RIh();
        }

        /// <summary>
        /// Writes one layout node element with its attributes, then its child elements, then its
        /// extension data, in that order.
        /// </summary>
        private static void WriteLayoutNode(A5 node, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357143));
            writer.i(iEb.i(-612926691), node.f());
            writer.i(iEb.i(-613413521), node.g());
            // The attribute is left out when l() is zero; any other value is converted by bT.V.
            if (node.l() != 0)
                writer.i(iEb.i(-613414614), bT.V(node.l()));
            writer.i(iEb.i(-613414632), node.h());
            foreach (p5 child in node.n())
                WriteElement(child, context);
            Pxa.b(iEb.i(-613357751), node.n01RIa(), context);
            writer.vJ1RIc(iEb.i(-613357143));
        }

        private static void WriteElement(p5 element, IFa context)
        {
            // Every listed kind casts to its own type and returns; a kind with no case raises
            // ArgumentException, so a new element kind needs a case here to be saved.
            switch (element.p51RIb())
            {
                case B5.Algorithm:
                    WriteAlgorithm((q5)element, context);
                    return;
                case B5.Choose:
                    WriteChoose((r5)element, context);
                    return;
                case B5.ConstraintList:
                    WriteConstraintList((w5)element, context);
                    return;
                case B5.LayoutNode:
                    WriteLayoutNode((A5)element, context);
                    return;
                case B5.Shape:
                    WriteShape((D5)element, context);
                    return;
                case B5.ForEach:
                    WriteForEach((H5)element, context);
                    return;
                case B5.VariableList:
                    // Variable lists go to the shared Hxa.a writer under a fixed element name
                    // rather than to a method in this class.
                    Hxa.a(iEb.i(-613357156), (K5)element, context);
                    return;
                case B5.RuleList:
                    WriteRuleList((M5)element, context);
                    return;
                case B5.PresentationOf:
                    WritePresentationOf((P5)element, context);
                    return;
                default:
                    throw new ArgumentException(iEb.i(-613357169));
            }
        }

        private static void WriteAlgorithm(q5 algorithm, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357100));
            writer.i(iEb.i(-612944724), bT.X(algorithm.d()));
            writer.o(iEb.i(-613089737), algorithm.f());
            // Each parameter becomes a separate child element whose attribute array alternates a
            // name string and its value, key first and then value.
            foreach (KeyValuePair<string, string> parameter in algorithm.h())
                writer.x(iEb.i(-613357118), new object[] { iEb.i(-612944724), parameter.Key, iEb.i(-613115067), parameter.Value });
            Pxa.b(iEb.i(-613357751), algorithm.n01RIa(), context);
            writer.vJ1RIc(iEb.i(-613357100));
        }

        private static void WriteChoose(r5 choose, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357262));
            writer.i(iEb.i(-612926691), choose.d());
            // The if list is written before the else element, and WriteElse always writes its
            // element even when it holds no children.
            WriteIfList(choose.f(), context);
            WriteElse(choose.h(), context);
            writer.vJ1RIc(iEb.i(-613357262));
        }

        private static void WriteIfList(IEnumerable<W5> conditions, IFa context)
        {
            rYa writer = context.Ga();
            // No wrapper element surrounds the conditions, so an empty sequence writes nothing
            // between the choose tags.
            foreach (W5 condition in conditions)
            {
                writer.vJ1RIb(iEb.i(-613357275));
                writer.i(iEb.i(-612926691), condition.h());
                WriteIterationAttributes(condition.l(), writer);
                writer.i(iEb.i(-613353480), bT.Aa(condition.m()));
                writer.i(iEb.i(-613353483), bT.Ca(condition.q()));
                writer.i(iEb.i(-613414884), bT.Ea(condition.o()));
                writer.i(iEb.i(-613115067), condition.i());
                foreach (p5 child in condition.s())
                    WriteElement(child, context);
                Pxa.b(iEb.i(-613357751), condition.n01RIa(), context);
                writer.vJ1RIc(iEb.i(-613357275));
            }
        }

        private static void WriteElse(N5 otherwise, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357296));
            writer.i(iEb.i(-612926691), otherwise.c());
            foreach (p5 child in otherwise.e())
                WriteElement(child, context);
            Pxa.b(iEb.i(-613357751), otherwise.n01RIa(), context);
            writer.vJ1RIc(iEb.i(-613357296));
        }

        private static void WriteConstraintList(w5 constraints, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357311));
            foreach (u5 constraint in constraints.c())
            {
                writer.vJ1RIb(iEb.i(-613357195));
                // Target and reference attributes both come from v5 objects but under different
                // attribute names, so the two stay distinct on one element.
                WriteConstraintTarget(constraint.l(), writer);
                WriteConstraintReference(constraint.m(), writer);
                writer.C(iEb.i(-613414884), bT.ha(constraint.f()), iEb.i(-612898600));
                // The two numeric attributes are skipped when Fs.C matches them against 0 and 1
                // respectively, while rule lists always write their three numbers.
                if (!Fs.C(constraint.h(), 0d))
                    writer.i(iEb.i(-613115067), FormatDouble(constraint.h()));
                if (!Fs.C(constraint.i(), 1d))
                    writer.i(iEb.i(-613414889), FormatDouble(constraint.i()));
                writer.vJ1RIc(iEb.i(-613357195));
            }
            writer.vJ1RIc(iEb.i(-613357311));
        }

        private static void WriteShape(D5 shape, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357212));
            bool isStrict = context.HFa1RIe() == pbb.Iso29500_2008_Strict;
            writer.H(iEb.i(-613414731), shape.j().k());
            writer.C(iEb.i(-612944724), shape.l(), iEb.i(-612898600));
            writer.i(iEb.i(-613358899), Iva.m(Hva.Relationships, isStrict));
            writer.vJ1RIn(iEb.i(-613357228), shape.m());
            writer.o(iEb.i(-613414737), shape.r());
            writer.rGa1RIv(iEb.i(-613414753), shape.t());
            writer.rGa1RIv(iEb.i(-613414772), shape.u());
            writer.rGa1RIv(iEb.i(-613414660), shape.v());
            // The adjustment wrapper is written only for a non-null list; a non-null empty list
            // still produces an empty wrapper element.
            if (shape.z() != null)
            {
                writer.vJ1RIb(iEb.i(-613357245));
                foreach (T5 adjustment in shape.z())
                    writer.x(iEb.i(-613357390), new object[] { iEb.i(-613409250), adjustment.c(), iEb.i(-613115067), adjustment.e() });
                writer.vJ1RIc(iEb.i(-613357245));
            }
            Pxa.b(iEb.i(-613357751), shape.n01RIa(), context);
            writer.vJ1RIc(iEb.i(-613357212));
        }

        private static void WriteForEach(H5 forEach, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357408));
            writer.i(iEb.i(-612926691), forEach.e());
            writer.i(iEb.i(-613353586), forEach.f());
            // Iteration attributes come after the two plain attributes and before the child
            // elements, the same layout a condition uses.
            WriteIterationAttributes(forEach.i(), writer);
            foreach (p5 child in forEach.j())
                WriteElement(child, context);
            Pxa.b(iEb.i(-613357751), forEach.n01RIa(), context);
            writer.vJ1RIc(iEb.i(-613357408));
        }

        private static void WriteRuleList(M5 rules, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357422));
            foreach (L5 rule in rules.c())
            {
                writer.vJ1RIb(iEb.i(-613357436));
                WriteConstraintTarget(rule.e(), writer);
                // All three numbers go through FormatDouble, so infinities and NaN reach the
                // output as fixed strings.
                writer.i(iEb.i(-613115067), FormatDouble(rule.g()));
                writer.i(iEb.i(-613414889), FormatDouble(rule.h()));
                writer.i(iEb.i(-612944703), FormatDouble(rule.i()));
                writer.vJ1RIc(iEb.i(-613357436));
            }
            writer.vJ1RIc(iEb.i(-613357422));
        }

        private static string FormatDouble(double value)
        {
            // Infinities and NaN are handled before Tf.Ea, so it only ever receives finite values.
            if (double.IsPositiveInfinity(value))
                return iEb.i(-613357323);
            if (double.IsNegativeInfinity(value))
                return iEb.i(-613357329);
            if (double.IsNaN(value))
                return iEb.i(-613138924);
            return Tf.Ea(value);
        }

        private static void WritePresentationOf(P5 presentationOf, IFa context)
        {
            rYa writer = context.Ga();
            writer.vJ1RIb(iEb.i(-613357352));
            // A presentation-of element carries only iteration attributes, with no children and no
            // extension data.
            WriteIterationAttributes(presentationOf.b(), writer);
            writer.vJ1RIc(iEb.i(-613357352));
        }

        /// <summary>
        /// Shared by conditions, for-each and presentation-of elements; it writes six attributes,
        /// three of them converted with bT.N from different getters.
        /// </summary>
        private static void WriteIterationAttributes(I5 iteration, rYa writer)
        {
            writer.C(iEb.i(-613408781), bT.ba(iteration.g()), iEb.i(-612898600));
            writer.C(iEb.i(-613414706), bT.fa(iteration.i()), iEb.i(-612898439));
            writer.C(iEb.i(-613414851), bT.L(iteration.k()), iEb.i(-612978440));
            writer.C(iEb.i(-612954986), bT.N(iteration.m()), iEb.i(-612976472));
            writer.C(iEb.i(-613089700), bT.N(iteration.n()), iEb.i(-612976464));
            writer.C(iEb.i(-613084693), bT.N(iteration.o()), iEb.i(-612976472));
        }

        /// <summary>
        /// The first attribute is written with writer.i, while WriteConstraintReference writes its
        /// counterpart with writer.C and an extra string argument.
        /// </summary>
        private static void WriteConstraintTarget(v5 target, rYa writer)
        {
            writer.i(iEb.i(-612944724), bT.cb(target.f()));
            writer.C(iEb.i(-613414836), bT.ja(target.g()), iEb.i(-613089657));
            writer.i(iEb.i(-613414842), target.h());
            writer.C(iEb.i(-613414706), bT.da(target.i()), iEb.i(-612898439));
        }

        private static void WriteConstraintReference(v5 reference, rYa writer)
        {
            writer.C(iEb.i(-613414912), bT.cb(reference.f()), iEb.i(-612898600));
            writer.C(iEb.i(-613414786), bT.ja(reference.g()), iEb.i(-613089657));
            writer.i(iEb.i(-613414803), reference.h());
            writer.C(iEb.i(-613414820), bT.da(reference.i()), iEb.i(-612898439));
        }
    }
}
