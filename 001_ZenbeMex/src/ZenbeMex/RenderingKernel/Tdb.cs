/*
 * Turns an equation field whose code matches a fixed pattern into a placeholder Run that carries
 * the parsed fbb under attribute key 885, then rebuilds it at save time. h() inserts that Run
 * before the field's first node and passes the field on to IY.i. During a save, f() is given the
 * placeholder Run and, depending on the save format, inserts equivalent field nodes after it,
 * leaves it alone, or inserts an OfficeMath built from the upper and lower text parts. Every
 * inserted node is recorded and visited, and g() removes all recorded nodes.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

namespace ZenbeMex.RenderingKernel
{
    /// <summary>
    /// Internal.
    /// </summary>
    internal sealed class Tdb
    {
        /// <summary>
        /// Supplies the save format that f() switches on.
        /// </summary>
        private readonly mbb saveInfo;

        [mhb]
        private readonly Gdb visitor;
        /// <summary>
        /// Every node added by InsertNode, kept so g() can remove it; the list is never cleared.
        /// </summary>
        private readonly List<Node> insertedNodes = new List<Node>();

        internal Tdb(Gdb visitor, mbb saveInfo)
        {
            this.saveInfo = saveInfo;
            this.visitor = visitor;
        }

        /// <summary>
        /// j() reads groups 1, 3, 5, 6 and 7 of this pattern.
        /// </summary>
        private static readonly Regex FieldCodeRegex = new Regex(iEb.i(-612526108), RegexOptions.Compiled);

        /// <summary>
        /// A match in the group 7 text makes j() reject the field.
        /// </summary>
        private static readonly Regex ExcludedTextRegex = new Regex(iEb.i(-612526404));

        /// <summary>
        /// Formats in the middle case get no nodes, and any format not listed gets an OfficeMath
        /// after the Run.
        /// </summary>
        internal void f(Run run)
        {
            switch (this.saveInfo.F())
            {
                case SaveFormat.Doc:
                case SaveFormat.Dot:
                case SaveFormat.Rtf:
                    InsertNodes(k(run), run);
                    return;

                case SaveFormat.Text:
                case SaveFormat.Html:
                case SaveFormat.Mhtml:
                case SaveFormat.Docx:
                case SaveFormat.Docm:
                case SaveFormat.Dotx:
                case SaveFormat.Dotm:
                case SaveFormat.FlatOpc:
                case SaveFormat.FlatOpcMacroEnabled:
                case SaveFormat.FlatOpcTemplate:
                case SaveFormat.FlatOpcTemplateMacroEnabled:
                case SaveFormat.WordML:
                    break;

                default:
                    InsertNode(CreateOfficeMath(run), run);
                    break;
            }
        }

        /// <summary>
        /// Removes every node recorded by InsertNode from its parent, in insertion order.
        /// </summary>
        internal void g()
        {
            foreach (Node node in this.insertedNodes)
            {
                node.Remove();
            }
        }

        /// <summary>
        /// Does nothing unless j() accepts the field found from context; otherwise builds an empty
        /// Run with a copy of context.a's attributes and the fbb under key 885.
        /// </summary>
        internal static void h(ffa context)
        {
            fbb data = Tdb.FindEquation(context);
            if (data == null)
            {
                return;
            }

            DocumentBase document = context.a.Document;
            Run run = new Run(document, String.Empty, sY.a<jbb>(context.a.h()));
            ((qY)(run.h())).h(885, data);
            context.a.ParentNode.InsertBefore(run, context.a);
            IY.i(context.a, true, context.u(), true, default(ova));
        }

        private static fbb FindEquation(ffa context)
        {
            ZenbeMex.Fields.Field field = Kfa.a(context.a, context.p(), context.u());
            return Tdb.j(field);
        }

        /// <summary>
        /// Returns null unless the field code has exactly one match and its group 7 text passes the
        /// exclusion check.
        /// </summary>
        internal static fbb j(ZenbeMex.Fields.Field field)
        {
            GroupCollection groups;
            fbb data;
            MatchCollection matches;
            rva runs;
            string code = field.GetFieldCode();
            matches = Tdb.FieldCodeRegex.Matches(code);
            if (matches.Count != 1)
            {
                return null;
            }

            groups = matches[0].Groups;
            if (Tdb.ExcludedTextRegex.IsMatch(groups[7].Value))
            {
                return null;
            }

            data = new fbb();
            if (groups[1].Success)
            {
                data.a = (gbb)Tf.V(groups[1].Value);
            }

            if (groups[3].Success)
            {
                data.b = Tf.V(groups[3].Value);
            }

            // The group 5 value is stored doubled and k() writes data.d / 2, so 10 is kept as 20
            // and written back as 10.
            data.d = Tf.V(groups[5].Value) * 2;
            // c and e come from attributes 190 and 390 of the field start, not from the code text.
            data.c = (int)Cka.z(field.Start, 190);
            data.e = (zs)Cka.z(field.Start, 390);
            runs = field.R(default(Wea));
            // Group indexes are positions in the field code, which CollectParts maps onto the
            // field's runs so that each fragment keeps its own formatting.
            CollectParts(groups[6].Value, groups[6].Index, runs, data.n());
            CollectParts(groups[7].Value, groups[7].Index, runs, data.o());
            return data;
        }

        /// <summary>
        /// Rebuilds the field as a node array: start, code run, upper parts, a middle run, lower
        /// parts, a closing run, separator and end.
        /// </summary>
        internal static Node[] k(Run run)
        {
            fbb data = (fbb)run.h()[885];
            DocumentBase document = run.Document;
            int index = 0;
            // Six fixed nodes plus one per part: 2 upper and 3 lower parts give an 11-element
            // array.
            Node[] nodes = new Node[6 +
                                data.n().h()
                                + data.o().h()];
            jbb attributes = new jbb();
            ((qY)(attributes)).h(190, ((object)(data.c)));
            nodes[index++] = new FieldStart(document, attributes, FieldType.FieldEquation);
            string code = string.Format(iEb.i(-612526430),
                                      new System.Object[] {((int)(data.a)), run.Font.NameAscii, ((int)(data.b)), data.d / 2});
            nodes[index++] = new Run(document, code, attributes);
            foreach (hbb part in data.n())
            {
                nodes[index++] = new Run(document, part.a, part.b);
            }

            nodes[index++] = new Run(document, iEb.i(-612526353), attributes);
            foreach (hbb part in data.o())
            {
                nodes[index++] = new Run(document, part.a, part.b);
            }

            nodes[index++] = new Run(document, iEb.i(-612994010), attributes);
            nodes[index++] = new FieldSeparator(document, attributes, FieldType.FieldEquation);
            // The last slot is written without incrementing index because it is the final element
            // of the array.
            nodes[index] = new FieldEnd(document, attributes, FieldType.FieldEquation, true);
            return nodes;
        }

        /// <summary>
        /// Splits text, which begins at start in the field code, into parts that each lie within
        /// one run and carry a copy of that run's attributes.
        /// </summary>
        private static void CollectParts(string text, int start, rva runs, ibb parts)
        {
            int offset = 0;
            int remaining = text.Length;
            while (remaining > 0)
            {
                Run run = Tdb.FindRunAt(runs, start + offset);
                int runOffset = Tdb.GetRunOffset(runs, run);
                // For example, a group at 5 of length 6 over runs of 8 and 10 characters takes 3
                // characters from position 5 of the first run, then 3 from position 0 of the
                // second.
                int position = start + offset - runOffset;
                int length;
                hbb part = new hbb();
                length = System.Math.Min(run.Text.Length - position, remaining);
                part.a = run.Text.Substring(position, length);
                part.b = sY.a<jbb>(run.h());
                parts.d(part);
                offset += length;
                remaining -= length;
            }
        }

        /// <summary>
        /// Builds root (dua), then wrapper (cua), then a container with upper and lower aua slots;
        /// the container's Zta gets Eta.Bottom, nua.Exactly, g(0), the field's justification and
        /// the placeholder Run's attributes.
        /// </summary>
        private static ZenbeMex.Math.OfficeMath CreateOfficeMath(Run run)
        {
            fbb data = (fbb)run.h()[885];
            DocumentBase document = run.Document;
            ZenbeMex.Math.OfficeMath root = new ZenbeMex.Math.OfficeMath(document, new dua());
            ZenbeMex.Math.OfficeMath container;
            ZenbeMex.Math.OfficeMath wrapper = new ZenbeMex.Math.OfficeMath(document, new cua());
            Zta properties;
            properties = new Zta();
            properties.c(Eta.Bottom);
            properties.l(nua.Exactly);
            properties.g(0);
            Tdb.SetAlignment(properties, data.a);
            container = new ZenbeMex.Math.OfficeMath(document, properties, run.h());
            ZenbeMex.Math.OfficeMath upper = new ZenbeMex.Math.OfficeMath(document, new aua());
            ZenbeMex.Math.OfficeMath lower = new ZenbeMex.Math.OfficeMath(document, new aua());
            container.AppendChild(upper);
            container.AppendChild(lower);
            wrapper.AppendChild(container);
            root.AppendChild(wrapper);
            root.s(true);
            AppendPart(document, data, upper, true);
            AppendPart(document, data, lower, false);
            return root;
        }

        private static void SetAlignment(Zta properties, gbb alignment)
        {
            Lta justification = new Lta();
            justification.d(Tdb.ToHorizontalAlignment(alignment));
            properties.p().d(justification);
        }

        /// <summary>
        /// Left maps to Left, Right and RightVertical map to Right, and every other value, the
        /// distributed ones included, maps to Center.
        /// </summary>
        private static ZenbeMex.Drawing.HorizontalAlignment ToHorizontalAlignment(gbb alignment)
        {
            switch (alignment)
            {
                case gbb.Left:
                    return ZenbeMex.Drawing.HorizontalAlignment.Left;

                case gbb.Right:
                case gbb.RightVertical:
                    return ZenbeMex.Drawing.HorizontalAlignment.Right;

                default:
                    return ZenbeMex.Drawing.HorizontalAlignment.Center;
            }
        }

        /// <summary>
        /// Adds nothing when the matching part list is empty; otherwise copies its first part's
        /// attributes and sets B to data.b for the upper line or data.c for the lower one.
        /// </summary>
        private static void AppendPart(DocumentBase document, fbb data, ZenbeMex.Math.OfficeMath target, bool isUpper)
        {
            if ((isUpper && data.n().h() == 0) || (!isUpper && data.o().h() == 0))
            {
                return;
            }

            jbb attributes;
            string text;
            if (isUpper)
            {
                attributes = sY.a<jbb>(data.n()[0].b);
                attributes.B(data.b);
                text = data.n().g();
            }
            else
            {
                attributes = sY.a<jbb>(data.o()[0].b);
                attributes.B(data.c);
                text = data.o().g();
            }

            // Only the two distributed alignments go through AppendDistributed; the rest add the
            // whole text as one argument.
            if (data.a == gbb.Distributed || data.a == gbb.DistributedSpaced)
            {
                Tdb.AppendDistributed(document, data, target, isUpper, text, attributes);
            }
            else
            {
                Tdb.AppendArgument(text, document, attributes, target);
            }
        }

        /// <summary>
        /// When both lines have equal length, each character becomes its own argument; otherwise
        /// the line gets spacing from GetSpacing and stays one argument.
        /// </summary>
        private static void AppendDistributed(DocumentBase document, fbb data, ZenbeMex.Math.OfficeMath target, bool isUpper, string text, jbb attributes)
        {
            if (data.n().g().Length == data.o().g().Length)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (i > 0 & isUpper)
                    {
                        ZenbeMex.Math.OfficeMath parent = (ZenbeMex.Math.OfficeMath)target.ParentNode;
                        // For the upper line, the container's justification is applied again
                        // before each character after the first.
                        Tdb.SetAlignment((Zta)parent.C(), data.a);
                    }

                    Tdb.AppendArgument(text.Substring(i, 1), document, attributes, target);
                }
            }
            else
            {
                attributes.A(Tdb.GetSpacing(data, isUpper));
                Tdb.AppendArgument(text, document, attributes, target);
            }
        }

        /// <summary>
        /// Compares line widths as length times size and spaces only the narrower line: lower 6 x
        /// 20 = 120 and upper 4 x 20 = 80 give 40, so the upper line gets 40 / 4 * 5 = 50 for
        /// Distributed, or 40 with factor 4, and the lower line gets 0.
        /// </summary>
        private static int GetSpacing(fbb data, bool isUpper)
        {
            double lowerWidth = data.o().g().Length * data.c;
            double upperWidth = data.n().g().Length * data.b;
            double difference = lowerWidth - upperWidth;
            int factor = data.a == gbb.Distributed ? 5 : 4;
            int count = isUpper ? data.n().g().Length : data.o().g().Length;
            // The cast applies to the absolute difference, so dividing by count is integer
            // division, done before multiplying by factor.
            int spacing = (int)System.Math.Abs(difference) / count * factor;
            if ((difference > 0 & isUpper) || (difference < 0 && !isUpper))
            {
                return spacing;
            }

            return 0;
        }

        /// <summary>
        /// Each text piece sits in its own Argument object appended to target.
        /// </summary>
        private static void AppendArgument(string text, DocumentBase document, jbb attributes, ZenbeMex.Math.OfficeMath target)
        {
            Run run = new Run(document, text, attributes);
            ZenbeMex.Math.OfficeMath argument = new ZenbeMex.Math.OfficeMath(document, new Pta(ZenbeMex.Math.MathObjectType.Argument));
            target.AppendChild(argument);
            argument.AppendChild(run);
        }

        /// <summary>
        /// Walks cumulative node lengths and returns the first Run whose span passes position,
        /// skipping a non-Run node that covers it; if no Run fits, returns runs.x().h(), or null
        /// when that is not a Run.
        /// </summary>
        private static Run FindRunAt(rva runs, int position)
        {
            int offset = 0;
            foreach (Node node in runs)
            {
                if (offset + node.yqnu5w7h4u738xd5mgd378cvp6bv5ld41RIE() > position)
                {
                    if (node.NodeType == NodeType.Run)
                    {
                        return (Run)node;
                    }
                }

                offset += node.yqnu5w7h4u738xd5mgd378cvp6bv5ld41RIE();
            }

            return runs.x().h() as Run;
        }

        /// <summary>
        /// Sums the lengths of the nodes before run; returns 0 when run is not found, the same
        /// value as for the first node.
        /// </summary>
        private static int GetRunOffset(rva runs, Run run)
        {
            int offset = 0;
            foreach (Node node in runs)
            {
                if ((object)(node) == run)
                {
                    return offset;
                }

                offset += node.yqnu5w7h4u738xd5mgd378cvp6bv5ld41RIE();
            }

            return 0;
        }

        /// <summary>
        /// Each node goes in after the one inserted before it, so the array order is kept in the
        /// document.
        /// </summary>
        private void InsertNodes(Node[] nodes, Node reference)
        {
            foreach (Node node in nodes)
            {
                this.InsertNode(node, reference);
                reference = node;
            }
        }

        /// <summary>
        /// Inserts after reference, records the node for g() and lets the visitor process it at
        /// once.
        /// </summary>
        private void InsertNode(Node node, Node reference)
        {
            reference.ParentNode.InsertAfter(node, reference);
            this.insertedNodes.Add(node);
            node.Accept(this.visitor);
        }
    }
}
