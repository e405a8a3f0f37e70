/*
 * Turns a tree of text nodes into positioned ClusterRun strings on a PathDataTarget. Process
 * applies the node's brush, transform and position, then walks its children: unnamed children are
 * text runs, and one child name marks a nested group that is handled recursively. All methods
 * share a pen position (currentX, currentY), the list of runs emitted so far, the current line's
 * alignment, and a pending marker group that StartGroup saves and FlushGroup emits. Process clears
 * this state when it finishes, so one builder can lay out several nodes in turn.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing;
using ZenbeMex.Shaping;

namespace ZenbeMex
{
    internal sealed class LineLayoutBuilder
    {
        /// <summary>
        /// textShaper may be null; in that case AddString measures text with FontRun.GetTextWidth
        /// instead of building clusters.
        /// </summary>
        internal LineLayoutBuilder(PathDataTarget context, IFontMetricsSource provider, ITextShaperFactory textShaper)
        {
            this.target = context;
            this.fontProvider = provider;
            this.textShaperFactory = textShaper;
        }

        /// <summary>
        /// Wraps the whole node between target.alux(true) and target.alux(), the same pairing
        /// ProcessGroup uses for groups that need it.
        /// </summary>
        internal void Process(TreeNode node)
        {
            target.alux(true);
            this.ApplyNodeSettings(node);
            this.ProcessChildren(node);
            target.alux();

            // The clearing is needed for reuse. A leftover outputStrings entry would stop the next
            // node's first run from counting as a new line, and NormalizeSpaces could then keep
            // that run's leading space.
            this.Reset();
            currentAlign = null;
            outputStrings.Clear();
        }

        /// <summary>
        /// Returns 12 when the attribute is absent. AddText uses the result as the font size.
        /// </summary>
        internal static double GetSpacingOrDefault(TreeNode def, PathDataTarget context)
        {
            if (def.akdr()[StringTable.cgza(1247103544)] == null)
                return 12d;

            return xak.exyz(context, def, StringTable.cgza(1247103544), 12d);
        }

        internal static FontRun MakeFontInfo(TreeNode def, double fontSize, IDocumentSource3 factory)
        {
            return factory.aksl(def.akdr().byxt(null, factory), (float)fontSize, GetFontStyle(def));
        }

        internal static bool IsBidi(TreeNode def)
        {
            return def.akdr().byxt(StringTable.cgza(1247103195), StringTable.cgza(1247079184));
        }

        /// <summary>
        /// Unnamed children are text runs. If the parent carries any per-character array,
        /// SplitByParameters splits the parent's first child once. Children with
        /// any name other than the two handled ones only produce a data-loss warning naming the
        /// parent.
        /// </summary>
        private void ProcessChildren(TreeNode node)
        {
            foreach (TreeNode child in node.akdl())
            {
                string name = child.agtx();
                if (name == "")
                {
                    // ReferenceEquals limits the split to the first child object itself. For that
                    // child the split replaces ProcessRun; later unnamed children are laid out
                    // without the per-character arrays.
                    if (HasParameterArrays(node) && object.ReferenceEquals(child, node.akdl()[0]))
                    {
                        SplitByParameters(node);
                        continue;
                    }
                    ProcessRun(child);
                }
                else if (name == StringTable.cgza(1247393331))
                {
                    continue;
                }
                else if (name == StringTable.cgza(1247207678))
                {
                    ProcessGroup(child);
                }
                else
                {
                    target.alux(WarningType.DataLoss,
                        string.Format(StringTable.cgza(1247393320), node.agtx()));
                }
            }
        }

        /// <summary>
        /// The cases are tried in order. An absent value gives 0; a length or number is resolved
        /// through xak.exyz; two identifier values derive the offset from size, descent and font
        /// metrics; a percentage scales the font size, so 50 with size 12 gives 6. AddText
        /// subtracts the result from the run's Y.
        /// </summary>
        private float GetOffset(TreeNode def, FontRun fontMetrics)
        {
            var offsetStruct = def.akdr()[StringTable.cgza(1247617882)];
            if (offsetStruct == null)
                return 0;

            if (offsetStruct.bmlr(ValueKind4.Length) || offsetStruct.bmlr(ValueKind4.Number))
                return (float)xak.exyz(target, def, StringTable.cgza(1247617882), 0d);

            if (offsetStruct.bmlt().cssi().MatchesValue(Value2.TextSymbol033))
                return -(fontMetrics.GetSize() - fontMetrics.GetDescent() / 2 -
                         fontMetrics.GetFont().ConvertUnits(fontMetrics.GetFont().GetOffset(), fontMetrics.GetFullAscent()));

            if (offsetStruct.bmlt().cssi().MatchesValue(Value2.TextSymbol034))
                return fontMetrics.GetSize() + fontMetrics.GetDescent() / 2 - fontMetrics.GetFont().ConvertUnits(fontMetrics.GetFont().GetRight(), fontMetrics.GetSize());

            if (offsetStruct.bmlr(ValueKind4.Percent))
                return (float)def.akdr().byxy(StringTable.cgza(1247617882)) / 100f * fontMetrics.GetSize();

            return 0;
        }

        /// <summary>
        /// Parses only when the string passes StringHelper.dwlf and either passes dwlp or contains
        /// the separator string. Every other case returns the shared EmptyFloats array, which
        /// callers must not modify.
        /// </summary>
        private static float[] GetFloatArray(TreeNode def, string key)
        {
            var str = def.agtp(key);
            float[] floats = null;
            if (StringHelper.dwlf(str))
            {
                if (StringHelper.dwlp(str) || str.Contains(StringTable.cgza(1247030383)))
                    floats = FloatParser.dzwu(str, false);
            }
            return floats ?? (EmptyFloats);
        }

        private static bool HasParameterArrays(TreeNode def)
        {
            return  GetFloatArray(def, StringTable.cgza(1247031777)).Length > 0 ||
                    GetFloatArray(def, StringTable.cgza(1247596191)).Length > 0 ||
                    GetFloatArray(def, StringTable.cgza(1247022065)).Length > 0 ||
                    GetFloatArray(def, StringTable.cgza(1247596182)).Length > 0;
        }

        /// <summary>
        /// Splits the first child into one child per array entry, capped at the length of the
        /// normalized text, and the last child takes all remaining text. Example: text "Hello" with
        /// arrays of lengths 3 and 2 gives "H", "e" and "llo"; children 0 and 1 get entries from
        /// both arrays, child 2 only from the longer one.
        /// </summary>
        private void SplitByParameters(TreeNode def)
        {
            var child = def.akdl()[0];
            var baseRise = GetFloatArray(def, StringTable.cgza(1247031777));
            var baseLead = GetFloatArray(def, StringTable.cgza(1247596191));
            var baseShift = GetFloatArray(def, StringTable.cgza(1247022065));
            var baseTrack = GetFloatArray(def, StringTable.cgza(1247596182));

            int maxNumElements = Math.Max(Math.Max(baseRise.Length, baseLead.Length),
                Math.Max(baseShift.Length, baseTrack.Length));

            // If the normalized text is empty, maxNumElements becomes zero and nothing is emitted
            // for the first child.
            var content = NormalizeSpaces(child.akdn());
            maxNumElements = Math.Min(maxNumElements, content.Length);

            for (int n = 0; n < maxNumElements; n++)
            {
                // Each copy is built from child through akdg(def) and takes the original child's
                // attributes before its own text and per-index values are set.
                TreeNode newChild = child.akdg(def) as TreeNode;
                newChild.akdg(child.akdr());
                newChild.akdo(n < (maxNumElements - 1) ? new string(content[n], 1) : content.Substring(maxNumElements - 1));
                if (n < baseRise.Length)
                    newChild.akdg(StringTable.cgza(1247031777), FormatHelper.FormatFloatInvariant(baseRise[n]));
                if (n < baseLead.Length)
                    newChild.akdg(StringTable.cgza(1247596191), FormatHelper.FormatFloatInvariant(baseLead[n]));
                if (n < baseShift.Length)
                    newChild.akdg(StringTable.cgza(1247022065), FormatHelper.FormatFloatInvariant(baseShift[n]));
                if (n < baseTrack.Length)
                    newChild.akdg(StringTable.cgza(1247596182), FormatHelper.FormatFloatInvariant(baseTrack[n]));

                // UpdatePosition moves the pen using the values just written, then ProcessRun lays
                // out the piece at that position.
                this.UpdatePosition(newChild);
                ProcessRun(newChild);
            }
        }

        /// <summary>
        /// Puts the pen back at the origin and drops any pending group without emitting it.
        /// </summary>
        private void Reset()
        {
            currentX = 0;
            currentY = 0;
            groupNode = null;
            lastNode = null;
        }

        /// <summary>
        /// Resolves a Brush4 from the named attribute and passes it to target.aluy().aifc; a
        /// non-identity matrix is passed to aifb.
        /// </summary>
        private void ApplyNodeSettings(TreeNode def)
        {
            string etString = def.akdr().byxw(StringTable.cgza(1247208319));
            Brush4 et = null;
            if (StringHelper.dwlf(etString))
                et = target.alux(etString);

            if (et != null)
                target.aluy().aifc(et);

            AffineMatrix pp0 = xak.exyz(target, def, (AffineMatrix)null);
            if (pp0 != null && !pp0.IsIdentity())
                target.aluy().aifb(pp0);

            // Any matrix, identity included, restarts the pen at the origin before the node's own
            // position is applied.
            if (pp0 != null)
                this.Reset();

            this.UpdatePosition(def);
        }

        /// <summary>
        /// For each axis, the first key sets an absolute value that defaults to the current pen,
        /// and the second adds an offset that defaults to 0. Example: currentX 40 with only
        /// baseLead 5 gives 45; baseRise 10 with baseLead 5 gives 15. lastNode is kept for
        /// FlushGroup.
        /// </summary>
        private void UpdatePosition(TreeNode def)
        {
            float baseRise = xak.exyz(target, def, StringTable.cgza(1247031777), currentX);
            float baseLead = xak.exza(target, def, StringTable.cgza(1247596191), 0f);
            currentX = baseRise + baseLead;

            float baseShift = xak.exyz(target, def, StringTable.cgza(1247022065), currentY);
            float baseTrack = xak.exza(target, def, StringTable.cgza(1247596182), 0f);
            currentY = baseShift + baseTrack;

            lastNode = def;
        }

        /// <summary>
        /// Alignment is read only when a line starts; continuation runs reuse currentAlign. For
        /// bidi nodes, the default value and one other value are swapped. The first run after
        /// Process always starts a line, so currentAlign is set before any continuation reads it.
        /// </summary>
        private string GetAlign(TreeNode def, bool onNewNode)
        {
            if (onNewNode)
            {
                string align = def.akdr().byxv(StringTable.cgza(1247207658));
                if (string.IsNullOrEmpty(align))
                    align = StringTable.cgza(1246911068);

                if (IsBidi(def))
                {
                    if (align == StringTable.cgza(1246911068))
                        align = StringTable.cgza(1247105901);
                    else if (align == StringTable.cgza(1247105901))
                        align = StringTable.cgza(1246911068);
                }

                currentAlign = align;
                return align;
            }

            return currentAlign;
        }

        /// <summary>
        /// Shifts every run of the current line by the shift computed for the newest run alone,
        /// walking back from the newest run to the one flagged as the line start. Repeated per run,
        /// the shifts add up: centring runs of width 20 and 30 shifts the line by 10 and then 15,
        /// 25 in total, which is half the line width of 50. currentX moves by the same amount so
        /// the next run follows on.
        /// </summary>
        private void AlignLine(ClusterRun string1, string nodeAlign)
        {
            float deltaX = GetAlignShift(nodeAlign, string1.aifm().Width);
            if (MathUtil.adyg(deltaX))
                return;

            for (int i = outputStrings.Count - 1; i >= 0; i--)
            {
                imf oStringStruct = outputStrings[i];
                oStringStruct.calg().aiet(new System.Drawing.PointF(oStringStruct.calg().aiex().X - deltaX, oStringStruct.calg().aiex().Y));
                if (outputStrings[i].calh())
                    break;
            }

            currentX -= deltaX;
        }

        /// <summary>
        /// A run equal to the marker only records a pending group, replacing any earlier one. A
        /// pending group is emitted before any run that does not start with the marker; a run that
        /// does start with it drops the pending group instead. A trailing marker is cut off the
        /// text and becomes the new pending group, at the pen position after the text.
        /// </summary>
        private void ProcessRun(TreeNode def)
        {
            string text = this.NormalizeSpaces(def.akdn());

            if (!StringHelper.dwlf(text))
                return;

            if (text == StringTable.cgza(1247032340))
            {
                StartGroup(def);
                return;
            }

            if (groupNode != null && !text.StartsWith(StringTable.cgza(1247032340), StringComparison.Ordinal))
            {
                float tmpCurrent = currentX;
                float tmpCurrent_2 = currentY;
                this.FlushGroup();

                // If this run starts a new line, the pen goes back to where it was before the
                // flush, so the flushed marker does not move the new line.
                if (this.IsNewLine(def, false))
                {
                    currentX = tmpCurrent;
                    currentY = tmpCurrent_2;
                }
            }

            groupNode = null;

            bool lastnode = text.EndsWith(StringTable.cgza(1247032340), StringComparison.Ordinal);
            if (lastnode)
                text = text.Remove(text.Length - 1);

            this.AddText(def, text, false);

            if (lastnode)
                StartGroup(def);
        }

        /// <summary>
        /// Emits the pending marker at the saved group position with onNewNode true, so it
        /// continues the current line with the cached alignment. The pen is then recomputed from
        /// lastNode's attributes.
        /// </summary>
        private void FlushGroup()
        {
            currentX = groupX;
            currentY = groupY;
            this.AddText(groupNode, StringTable.cgza(1247032340), true);
            this.UpdatePosition(lastNode);
        }

        private void StartGroup(TreeNode def)
        {
            groupNode = def;
            groupX = currentX;
            groupY = currentY;
        }

        /// <summary>
        /// A group with no children is skipped entirely, including its transform and position. The
        /// alux pairing is used only when akdj finds the flag or the brush attribute is non-empty.
        /// </summary>
        private void ProcessGroup(TreeNode def)
        {
            if (def.akdl().Count == 0)
                return;

            bool save = def.akdj(StringTable.cgza(1247339092)) || StringHelper.dwlf(def.akdr().byxw(StringTable.cgza(1247208319)));

            if (save)
                target.alux(true);

            this.ApplyNodeSettings(def);
            this.ProcessChildren(def);

            if (save)
                target.alux();
        }

        /// <summary>
        /// Returns 0 when the attribute is absent, matches TextSymbol014, or MathUtil.adyr holds
        /// for the width. AddText passes the value as the italicAngle of each ClusterRun.
        /// </summary>
        private static double GetStretch(PropertyBag2 def)
        {
            var fontSizeStruct = def[StringTable.cgza(1247102994)];
            if (fontSizeStruct == null)
                return 0;

            Value2 val = fontSizeStruct.bmlt().cssi();
            double fontSize = val.MatchesValue(Value2.TextSymbol014) ? 0 : BorderHelper2.GetLineWidth(val);

            if (MathUtil.adyr(fontSize))
                return 0;

            return fontSize;
        }

        /// <summary>
        /// Collapses each run of camk characters to one ordinary space. A leading run keeps its
        /// space only when earlier output exists and the last emitted run does not end with the
        /// marker. Example: "  a   b " gives " a b " after output ending in "x", and "a b " when
        /// nothing has been emitted yet. The result therefore depends on what has already been
        /// emitted.
        /// </summary>
        private string NormalizeSpaces(string text)
        {
            if (!CharClass.camm(text))
                return text;

            System.Text.StringBuilder result = new System.Text.StringBuilder(text.Length);

            int index = 0;
            for (; index < text.Length && CharClass.camk(text[index]); index++)
                ;
            if (index > 0 && outputStrings.Count > 0 && !outputStrings[outputStrings.Count - 1].calg().aiey().EndsWith(StringTable.cgza(1247032340), StringComparison.Ordinal))
                result.Append(' ');

            bool hasReplacedToNbsp = false;
            for (; index < text.Length; index++)
            {
                char ch = text[index];
                if (CharClass.camk(ch))
                {
                    hasReplacedToNbsp = true;
                }
                else
                {
                    if (hasReplacedToNbsp)
                    {
                        result.Append(' ');
                        hasReplacedToNbsp = false;
                    }

                    result.Append(ch);
                }
            }

            if (hasReplacedToNbsp)
                result.Append(' ');

            return result.ToString();
        }

        /// <summary>
        /// IsNewLine must run before AddString adds to outputStrings, because an empty list is what
        /// marks the first run as a line start. The text is split into bidi runs and then into font
        /// pieces; for runs whose dtzf flag is set, the pieces are reversed in order. Only the
        /// first piece can carry the line-start flag.
        /// </summary>
        private void AddText(TreeNode def, string text, bool onNewNode)
        {
            double fontSize = GetSpacingOrDefault(def, this.target);
            var metrics = MakeFontInfo(def, fontSize, this.target.alvb());
            ColorValue fontcolour = GetColor(def, StringTable.cgza(1247210091), ColorValue.azbo);
            ColorValue backgroundColor = GetColor(def, StringTable.cgza(1247209888), ColorValue.azgt);
            double stretchMatrix = GetStretch(def.akdr());
            bool newLineCreated = this.IsNewLine(def, onNewNode);
            string nodeAlign = this.GetAlign(def, newLineCreated);
            bool rtl = IsBidi(def);

            BidiRun[] directedRuns = BidiAnalyzer.edij(text, rtl);
            BidiAnalyzer.edij(directedRuns);
            bool isFirstBit = true;

            foreach (BidiRun run in directedRuns)
            {
                var bits = this.SplitByFont(run.dtze(), metrics);
                if (run.dtzf())
                    bits.Reverse();

                foreach (TextBinding sb in bits)
                {
                    ClusterRun type = this.AddString(sb.GetText(), sb.GetSource(), run.dtzf(), (float)stretchMatrix, isFirstBit & newLineCreated);
                    isFirstBit = false;

                    // Both offsets are subtracted from Y. The colours replace the placeholder azgt
                    // values that AddString set.
                    var cd = this.GetOffset(def, sb.GetSource()) + GetScriptAlignOffset(def, sb.GetSource());
                    if (!MathUtil.adyg(cd))
                        type.aiet(new System.Drawing.PointF(type.aiex().X, type.aiex().Y - cd));
                    type.aiet(fontcolour);
                    type.aieu(backgroundColor);
                    this.AlignLine(type, nodeAlign);
                }
            }
        }

        /// <summary>
        /// With a shaper, clusters are built, reversed when indian is set, and their widths summed.
        /// Without a shaper, flagged text goes through CharAppender.bnck and is measured whole. In
        /// both cases the run is placed at the pen, passed to target, added to outputStrings, and
        /// the pen advances by its width.
        /// </summary>
        private ClusterRun AddString(
            string text, FontRun fontMetrics,
            bool indian, float italicAngle,
            bool isNewline)
        {
            // Measuring length of string for shifting position of next string
            Cluster[] clusters = null;
            float length;
            if (this.textShaperFactory != null)
            {
                clusters = jos.cgyh(text, fontMetrics, indian, false, this.textShaperFactory);
                if (indian)
                    Array.Reverse(clusters);

                length = GlyphClusterCache.SumWidths(fontMetrics, clusters);
            }
            else
            {
                if (indian)
                    text = CharAppender.bnck(text);

                length = fontMetrics.GetTextWidth(text);
            }

            imf node;
            var size = new System.Drawing.SizeF(length, fontMetrics.GetLineHeight());

            var type = new ClusterRun(fontMetrics, ColorValue.azgt, ColorValue.azgt, new System.Drawing.PointF(currentX, currentY), text, size, italicAngle, indian, clusters);
            target.alux(type);
            node = new imf(type, isNewline);

            outputStrings.Add(node);
            currentX += size.Width;

            return type;
        }

        /// <summary>
        /// The first run after an empty output always starts a line, and a flushed marker never
        /// does. Otherwise, if the parent carries the baseRise key, a child with no fjrf starts a
        /// line when the parent has either of two names. If the parent does not carry it, a child
        /// starts a line when its parent has the group name, the grandparent carries the key, and
        /// IsFirstInGroup accepts the parent.
        /// </summary>
        private bool IsNewLine(TreeNode def, bool onNewNode)
        {
            if (outputStrings.Count == 0)
                return true;

            if (onNewNode)
                return false;

            TreeNode parent = def.akdm();
            if (parent.akdj(StringTable.cgza(1247031777)))
                return (parent.agtx() == StringTable.cgza(1247207678)
                        || parent.agtx() == StringTable.cgza(1247207609)) &&
                       def.fjrf == null;

            return parent.agtx() == StringTable.cgza(1247207678) &&
                   parent.akdm().akdj(StringTable.cgza(1247031777)) &&
                   this.IsFirstInGroup(parent);
        }

        /// <summary>
        /// A node counts as first when fjrf is null. It also counts as first when fjrf is a single
        /// preceding node for which akea() holds and whose normalized text is empty.
        /// </summary>
        private bool IsFirstInGroup(TreeNode def)
        {
            TreeNode previous = def.fjrf;
            if (previous == null)
                return true;

            return previous.akea() && 
                   (!StringHelper.dwlf(this.NormalizeSpaces(previous.akdn())) &&
                    previous.fjrf == null);
        }

        /// <summary>
        /// Consecutive pieces with the same font name merge into one TextBinding, and pieces
        /// flagged by ergs() get their font from GetMathFont. Example: pieces p1, p2 and p3 where
        /// only p2 gets a differently named font give three bindings; if GetMathFont falls back to
        /// f, they give one.
        /// </summary>
        private List<TextBinding> SplitByFont(string text, FontRun f)
        {
            aln stringEnum = new aln(text, f);
            List<TextBinding> bits = new List<TextBinding>();
            TextBinding lastbit = null;

            while (stringEnum.ergu())
            {
                string bit = stringEnum.ergq();
                FontRun font = stringEnum.ergs() ? this.GetMathFont(f, bit) : f;

                if (lastbit == null)
                {
                    lastbit = new TextBinding(bit, font);
                    bits.Add(lastbit);
                }
                else if (lastbit.GetSource().GetFontName() == font.GetFontName())
                {
                    lastbit.AppendText(bit);
                }
                else
                {
                    lastbit = new TextBinding(bit, font);
                    bits.Add(lastbit);
                }
            }

            return bits;
        }

        /// <summary>
        /// The cast throws InvalidCastException when fontProvider is not an IFontResolver. A null
        /// lookup keeps the base metrics; otherwise the size and style are kept and the new
        /// properties are used.
        /// </summary>
        private FontRun GetMathFont(FontRun baseFontMetrics, string text)
        {
            TextRunProperties te = ((IFontResolver)this.fontProvider).aksj(baseFontMetrics.GetFont(), CharAppender.bnck(text, 0), true);
            if (te != null)
                return new FontRun(baseFontMetrics.GetSize(), baseFontMetrics.GetStyle(), te);

            return baseFontMetrics;
        }

        /// <summary>
        /// Each recognised value maps to a formula over size, line height and descent. For the
        /// first value, size 12 and descent 3 give -(6 - 3) = -3, which AddText subtracts, raising
        /// Y by 3. Empty or unrecognised values give 0.
        /// </summary>
        private static float GetScriptAlignOffset(TreeNode def, FontRun metric)
        {
            string scrAlgn = def.akdr().byxv(StringTable.cgza(1247613197));
            if (!StringHelper.dwlf(scrAlgn))
                return 0;

            if (scrAlgn == StringTable.cgza(1247608852))
                return -(metric.GetSize()/2f - metric.GetDescent());
            if (scrAlgn == StringTable.cgza(1247739824))
                return -(metric.GetLineHeight()/2f - metric.GetDescent());
            if (scrAlgn == StringTable.cgza(1247739781))
                return -metric.GetSize() + metric.GetDescent();
            if (scrAlgn == StringTable.cgza(1247739810) || scrAlgn == StringTable.cgza(1247738616))
                return metric.GetDescent();
            if (scrAlgn == StringTable.cgza(1247739792))
                return -metric.GetSize()/2f;
            if (scrAlgn == StringTable.cgza(1247738647))
                return -(metric.GetLineHeight() - metric.GetDescent());

            return 0;
        }

        /// <summary>
        /// A value matching TextSymbol002 falls back to the default colour. Unless azhc holds, an
        /// alpha attribute in [0, 1) replaces the alpha, so 0.5 gives (int)127.5 = 127. Values of 1
        /// or more, or below 0, leave the colour unchanged.
        /// </summary>
        private static ColorValue GetColor(TreeNode def, string attrName, ColorValue defaultColor)
        {
            ColorValue color = null;
            if (def.akdr()[attrName] != null && !def.akdr()[attrName].bmlt().cssb(Value2.TextSymbol002))
                color = xak.exza(def, attrName);

            color = color ?? defaultColor;

            if (!color.azhc())
            {
                double alpha = xak.exyz(def, attrName + StringTable.cgza(1247393282));
                if (alpha >= 0.0 && alpha < 1.0)
                    color = new ColorValue((int)(((double)byte.MaxValue) * alpha), color);
            }

            return color;
        }
        
        /// <summary>
        /// Italic, bold, underline and strikeout are combined as flags, so any mix of them can be
        /// set.
        /// </summary>
        private static System.Drawing.FontStyle GetFontStyle(TreeNode def)
        {
            System.Drawing.FontStyle st = System.Drawing.FontStyle.Regular;

            if (def.akdr().byxt(StringTable.cgza(1247207573), StringTable.cgza(1247208813)))
                st |= System.Drawing.FontStyle.Italic;

            // Check font weight
            st = ApplyFontWeight(def, st);

            // Check text decorations
            PropertyValue tdt = def.akdr()[StringTable.cgza(1247612072)];
            if (tdt != null)
            {
                if (tdt.bmlt().cssc(Value2.TextSymbol015))
                    st |= System.Drawing.FontStyle.Underline;
                if (tdt.bmlt().cssc(Value2.TextSymbol017))
                    st |= System.Drawing.FontStyle.Strikeout;
            }

            return st;
        }

        /// <summary>
        /// An identifier counts as bold for two specific values. A number counts as bold from 600
        /// up, so 599 stays regular. Other value kinds leave the style unchanged.
        /// </summary>
        private static System.Drawing.FontStyle ApplyFontWeight(TreeNode def, System.Drawing.FontStyle currentValue)
        {
            PropertyValue fw = def.akdr()[StringTable.cgza(1247207591)];
            if (fw == null)
                return currentValue;

            // Check FontWeight value
            Value2 value = fw.bmlt().cssi();

            switch (value.GetKind())
            {
                case ValueKind4.Identifier:
                    if (value.MatchesValue(Value2.TextSymbol022) || value.MatchesValue(Value2.TextSymbol023))
                        currentValue |= System.Drawing.FontStyle.Bold;
                    break;
                case ValueKind4.Number:
                    if (value.GetNumber() >= 600)
                        currentValue |= System.Drawing.FontStyle.Bold;
                    break;
            }

            return currentValue;
        }

        /// <summary>
        /// One value shifts by half the width and another by the full width; any other value gives
        /// 0 and leaves the line unshifted.
        /// </summary>
        private static float GetAlignShift(string align, float width)
        {
            if (align == StringTable.cgza(1247608852))
                return width / 2;
            if (align == StringTable.cgza(1247105901))
                return width;
            return 0;
        }

        /// <summary>
        /// The pen position where the next run is placed. AddString advances X; UpdatePosition and
        /// FlushGroup set both coordinates.
        /// </summary>
        private float currentX;
        private float currentY;
        [ZenbeMex.XAttr.xzi]
        private readonly PathDataTarget target;
        private readonly IFontMetricsSource fontProvider;
        private readonly ITextShaperFactory textShaperFactory;
        /// <summary>
        /// Every run emitted since the last Process, each with its line-start flag; AlignLine and
        /// NormalizeSpaces read this list.
        /// </summary>
        private readonly List<imf> outputStrings = new List<imf>();
        private string currentAlign;
        private static readonly float[] EmptyFloats = new float[0];
        /// <summary>
        /// The node of the pending marker group, with its pen position stored in groupX and groupY.
        /// A null value means no group is pending.
        /// </summary>
        private TreeNode groupNode;
        private float groupX;
        private float groupY;
        /// <summary>
        /// The last node positioned by UpdatePosition; FlushGroup recomputes the pen from it.
        /// </summary>
        private TreeNode lastNode;
    }
}
