/*
 * Represents an array literal inside a parsed formula as a grid of element expressions and carries
 * it through the parser's stages. CheckCompatible fills the grid from one element or from a chain
 * of kind-16 nodes. Transformers can then rewrite each element in place. ParseWithContext sizes
 * the encoded form and ParseLenient writes it; both accept only numbers, errors, booleans, nested
 * kind-23 nodes, and kind-255 nodes that rebind to a boolean or error. ParseSimple turns the grid
 * into an evaluated array value, and the two Append methods print it in brace form.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class ArrayConstant : ExpressionNode4
{
    /// <summary>
    /// Set through ElementAt and cleared by Simplify. When it is non-zero, BitOps2.xxh emits it
    /// ahead of the array in both encoding passes and both Append methods.
    /// </summary>
    private int width;
    /// <summary>
    /// Row-major grid in which each inner array is one row. The column count is taken from rows[0].
    /// </summary>
    private Expression2[][] rows;

    /// <summary>
    /// The caller's arrays are kept by reference, so later in-place element rewrites are visible
    /// through them.
    /// </summary>
    public ArrayConstant(Expression2[][] rows)
    {
        this.rows = rows;
    }

    public Expression2[][] GetGroups()
    {
        return rows;
    }

    public override byte ValueKind()
    {
        return 32;
    }

    /// <summary>
    /// This checks only that a grid exists, so an empty grid still counts as valid.
    /// </summary>
    public override bool IsValid()
    {
        return rows != null;
    }

    public override CellFlags ValueType()
    {
        return CellFlags.Array;
    }

    /// <summary>
    /// Replaces any existing grid with a single row. A kind-16 node is flattened into several
    /// columns, and any other expression becomes a 1x1 grid. A null expression is reported to the
    /// parser and leaves the grid unchanged.
    /// </summary>
    public override bool CheckCompatible(Expression2 expression, FormulaParser parser)
    {
        if (expression == null)
        {
            parser.bkyk(StringPool.Lookup(-187781330));
            return false;
        }

        if (expression.ValueKind() == 16)
        {
            rows = new Expression2[][] { FlattenChain((FilterNode)expression) };
        }
        else
        {
            rows = new Expression2[][] { new Expression2[] { expression } };
        }

        return true;
    }

    /// <summary>
    /// Walks a right-nested chain of kind-16 nodes, collecting each left operand and then the first
    /// right operand that is not kind 16. For node(a, node(b, c)) the result is [a, b, c].
    /// </summary>
    internal static Expression2[] FlattenChain(FilterNode node)
    {
        ArrayList items = new ArrayList();
        while (true)
        {
            items.Add(node.GetLeft());
            Expression2 right = node.GetRight();
            if (right.ValueKind() != 16)
            {
                items.Add(right);
                break;
            }

            node = (FilterNode)right;
        }

        Expression2[] result = new Expression2[items.Count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (Expression2)items[i];
        }

        return result;
    }

    /// <summary>
    /// The node is handed to the transformer only at level 0. At any other level the node and its
    /// elements are returned untouched.
    /// </summary>
    public override Expression2 Accept(Transformer transformer)
    {
        if (transformer.Level != 0)
        {
            return this;
        }

        return transformer.Apply(this);
    }

    /// <summary>
    /// Each element is replaced by whatever its own Accept returns, so the grid is updated in
    /// place.
    /// </summary>
    public override void OnAccepted(Transformer transformer)
    {
        foreach (Expression2[] row in rows)
        {
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = row[i].Accept(transformer);
            }
        }
    }

    /// <summary>
    /// Sizing pass that writes no bytes. It advances bvbv by the size of the array token and bvbw
    /// by the header and element sizes that ParseLenient later writes. As soon as an element cannot
    /// be encoded, it reports the element and returns null.
    /// </summary>
    public override Expression2 ParseWithContext(char[] text, FormulaParser parser, ByteWriter2 writer)
    {
        if (width != 0)
        {
            BitOps2.xxh(width, writer);
        }

        if (parser.QuotedOutput)
        {
            // The token takes 8 in this mode. The header takes 3: one byte for the last column
            // index and a 16-bit last row index.
            writer.bvbv += 8;
            writer.bvbw += 3;
            foreach (Expression2[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    // A nested kind-23 node sizes itself by advancing bvbv. That growth, plus 1
                    // for the tag byte, is moved onto bvbw and bvbv is put back, so nested content
                    // counts as data rather than as part of this token.
                    if (row[i].ValueKind() == 23)
                    {
                        int start = writer.bvbv;
                        row[i] = row[i].ParseWithContext(text, parser, writer);
                        writer.bvbw += 1 + writer.bvbv - start;
                        writer.bvbv = start;
                    }
                    else
                    {
                        // Every other element is counted as 9 bytes, matching ParseLenient's tag
                        // byte plus 8 bytes per element in this mode.
                        writer.bvbw += 9;
                    }
                }
            }
        }
        else
        {
            // In this mode the token takes 15 and the header takes 8, for two 32-bit counts.
            writer.bvbv += 15;
            writer.bvbw += 8;
            foreach (Expression2[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    switch (row[i].ValueKind())
                    {
                        // These sizes match the non-quoted writes. A number is a tag plus 8 bytes
                        // (9). An error is a tag, a code and 3 skipped bytes (5). A boolean is a
                        // tag and a flag (2).
                        case 30:
                        case 31:
                            writer.bvbw += 9;
                            break;
                        case 28:
                            writer.bvbw += 5;
                            break;
                        case 29:
                            writer.bvbw += 2;
                            break;
                        // Nested growth moves to bvbw with no extra byte, because no tag byte is
                        // written before nested content in this mode.
                        case 23:
                            int start = writer.bvbv;
                            row[i] = row[i].ParseWithContext(text, parser, writer);
                            writer.bvbw += writer.bvbv - start;
                            writer.bvbv = start;
                            break;
                        // The Rebind result is stored back into the grid, so ParseLenient later
                        // sees the resolved element. Only a boolean or error is accepted. A null
                        // rebind returns null without a report here; any other result is reported.
                        case 255:
                            Expression2 rebound = row[i].Rebind(text, parser);
                            if (rebound == null)
                            {
                                return null;
                            }

                            row[i] = rebound;
                            if (rebound.ValueKind() == 29)
                            {
                                writer.bvbw += 2;
                            }
                            else if (rebound.ValueKind() == 28)
                            {
                                writer.bvbw += 5;
                            }
                            else
                            {
                                ReportUnsupported(text, parser, row[i]);
                                return null;
                            }

                            break;
                        default:
                            ReportUnsupported(text, parser, row[i]);
                            return null;
                    }
                }
            }
        }

        return this;
    }

    /// <summary>
    /// Writing pass that puts a class byte at the token position bvbv, then writes the header and
    /// each element at bvbw. The layout differs by parser.QuotedOutput and agrees with the counts
    /// made in ParseWithContext.
    /// </summary>
    public override Expression2 ParseLenient(char[] text, FormulaParser parser, ByteWriter2 writer)
    {
        if (width != 0)
        {
            BitOps2.xxh(width, writer, 0);
        }

        // A value of 255 means airm is unset. When set, only its 96 bits are kept. When unset, the
        // byte is 64 if airo is false and airn is CellFlags.Value, and 96 otherwise.
        if (parser.airm != 255)
        {
            writer.bvbx[writer.bvbv] = (byte)(parser.airm & 96);
        }
        else if (!parser.airo && parser.airn == CellFlags.Value)
        {
            writer.bvbx[writer.bvbv] = 64;
        }
        else
        {
            writer.bvbx[writer.bvbv] = 96;
        }

        if (parser.QuotedOutput)
        {
            writer.bvbv += 8;
            // For a grid of 3 rows by 2 columns, the header holds 1 as a byte and then 2 as a
            // 16-bit value.
            writer.bvbx[writer.bvbw++] = (byte)(rows[0].Length - 1);
            writer.bvbw += ValueConverter.WriteInt16(writer.bvbx, writer.bvbw, (short)(rows.Length - 1));
            foreach (Expression2[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    switch (row[i].ValueKind())
                    {
                        case 30:
                        case 31:
                            WriteNumber(writer, 1, row[i]);
                            break;
                        case 28:
                            WriteError(writer, 16, row[i]);
                            writer.bvbw += 7;
                            break;
                        case 29:
                            WriteBoolean(writer, 4, row[i]);
                            writer.bvbw += 7;
                            break;
                        // After tag 2, the token position is redirected to the current data
                        // position so the nested element writes its own token there. A 16-bit
                        // length from the nested node, which must be a LengthNode, is then stored
                        // at bvbw. Data writing resumes at the end of the nested token, and the
                        // outer token position is restored.
                        case 23:
                            writer.bvbx[writer.bvbw++] = 2;
                            int saved = writer.bvbv;
                            writer.bvbv = writer.bvbw;
                            row[i] = row[i].ParseLenient(text, parser, writer);
                            ValueConverter.WriteInt16(writer.bvbx, writer.bvbw, (short)((LengthNode)row[i]).arln());
                            writer.bvbw = writer.bvbv;
                            writer.bvbv = saved;
                            break;
                        // Usually already resolved by ParseWithContext. If reached, the element is
                        // rebound and written with the same boolean or error layout.
                        case 255:
                            Expression2 rebound = row[i].Rebind(text, parser);
                            if (rebound == null)
                            {
                                return null;
                            }

                            row[i] = rebound;
                            if (rebound.ValueKind() == 29)
                            {
                                WriteBoolean(writer, 4, rebound);
                                writer.bvbw += 7;
                            }
                            else if (rebound.ValueKind() == 28)
                            {
                                WriteError(writer, 16, rebound);
                                writer.bvbw += 7;
                            }
                            else
                            {
                                ReportUnsupported(text, parser, row[i]);
                                return null;
                            }

                            break;
                        default:
                            ReportUnsupported(text, parser, row[i]);
                            return null;
                    }
                }
            }
        }
        else
        {
            writer.bvbv += 15;
            // Row count comes first, then column count, with 0 columns for an empty grid. A 3x2
            // grid writes 3 and then 2.
            writer.bvbw += ValueConverter.WriteInt32(writer.bvbx, writer.bvbw, rows.Length);
            writer.bvbw += ValueConverter.WriteInt32(writer.bvbx, writer.bvbw, rows.Length != 0 ? rows[0].Length : 0);
            foreach (Expression2[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    switch (row[i].ValueKind())
                    {
                        case 30:
                        case 31:
                            WriteNumber(writer, 0, row[i]);
                            break;
                        case 28:
                            WriteError(writer, 4, row[i]);
                            writer.bvbw += 3;
                            break;
                        case 29:
                            WriteBoolean(writer, 2, row[i]);
                            break;
                        // Same redirection as in the quoted layout, but with no leading tag. After
                        // the nested call, byte 1 is stored at bvbw.
                        case 23:
                            int saved = writer.bvbv;
                            writer.bvbv = writer.bvbw;
                            row[i] = row[i].ParseLenient(text, parser, writer);
                            writer.bvbx[writer.bvbw] = 1;
                            writer.bvbw = writer.bvbv;
                            writer.bvbv = saved;
                            break;
                        case 255:
                            Expression2 rebound = row[i].Rebind(text, parser);
                            if (rebound == null)
                            {
                                return null;
                            }

                            row[i] = rebound;
                            if (rebound.ValueKind() == 29)
                            {
                                WriteBoolean(writer, 2, rebound);
                            }
                            else if (rebound.ValueKind() == 28)
                            {
                                WriteError(writer, 4, rebound);
                                writer.bvbw += 3;
                            }
                            else
                            {
                                ReportUnsupported(text, parser, row[i]);
                                return null;
                            }

                            break;
                        default:
                            ReportUnsupported(text, parser, row[i]);
                            return null;
                    }
                }
            }
        }

        return this;
    }

    /// <summary>
    /// Writes the tag, then the NumericValue's magnitude as a double, and moves bvbw past both.
    /// </summary>
    private static void WriteNumber(ByteWriter2 writer, byte tag, Expression2 value)
    {
        writer.bvbx[writer.bvbw++] = tag;
        writer.bvbw += ValueConverter.WriteDouble(writer.bvbx, writer.bvbw, ((NumericValue)value).Magnitude());
    }

    private static void WriteError(ByteWriter2 writer, byte tag, Expression2 value)
    {
        writer.bvbx[writer.bvbw++] = tag;
        writer.bvbx[writer.bvbw++] = ((ErrorValue)value).Code();
    }

    /// <summary>
    /// The flag is 1 only when the element is the very instance BoolValue.ayqx, and 0 otherwise.
    /// </summary>
    private static void WriteBoolean(ByteWriter2 writer, byte tag, Expression2 value)
    {
        writer.bvbx[writer.bvbw++] = tag;
        writer.bvbx[writer.bvbw++] = (byte)(ReferenceEquals(value, BoolValue.ayqx) ? 1 : 0);
    }

    /// <summary>
    /// Builds the message from a pooled prefix plus the element's printed form and hands it to
    /// parser.bkym. Callers then return null.
    /// </summary>
    private static void ReportUnsupported(char[] text, FormulaParser parser, Expression2 value)
    {
        StringBuilder message = new StringBuilder(StringPool.Lookup(-187781374));
        value.AppendToWithContext(text, parser, message);
        parser.bkym(message);
    }

    public override int Width()
    {
        return width;
    }

    /// <summary>
    /// A zero argument leaves width unchanged. Otherwise the argument is combined with the current
    /// width by BitOps2.xxi.
    /// </summary>
    public override Expression2 ElementAt(int value)
    {
        if (value != 0)
        {
            width = BitOps2.xxi(width, value);
        }

        return this;
    }

    public override Expression2 Simplify()
    {
        width = 0;
        return this;
    }

    /// <summary>
    /// Evaluates each element through its own ParseSimple. One row gives an Alternation flagged
    /// false, one column gives an Alternation flagged true, and anything else gives an ArrayResult
    /// with one typed array per row. A 1x1 grid takes the one-row branch. At least one row is
    /// required.
    /// </summary>
    public override Cell2 ParseSimple(char[] text, FormulaParser parser)
    {
        if (rows.Length == 1)
        {
            Expression2[] row = rows[0];
            Cell2[] cells = new Cell2[row.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = row[i].ParseSimple(text, parser);
            }

            return new Alternation(ValueFactory2.BuildTypedArray(cells, 0, cells.Length, ArgumentSentinels.Empty2), false, 0, cells.Length, 0, 1, ArgumentSentinels.Empty2);
        }

        if (rows[0].Length == 1)
        {
            Cell2[] cells = new Cell2[rows.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = rows[i][0].ParseSimple(text, parser);
            }

            return new Alternation(ValueFactory2.BuildTypedArray(cells, 0, cells.Length, ArgumentSentinels.Empty2), true, 0, cells.Length, 0, 1, ArgumentSentinels.Empty2);
        }

        IValueArray[] arrays = new IValueArray[rows.Length];
        for (int i = 0; i < arrays.Length; i++)
        {
            Expression2[] row = rows[i];
            Cell2[] cells = new Cell2[row.Length];
            for (int j = 0; j < row.Length; j++)
            {
                cells[j] = row[j].ParseSimple(text, parser);
            }

            arrays[i] = ValueFactory2.BuildTypedArray(cells, 0, cells.Length, ArgumentSentinels.Empty2);
        }

        return new ArrayResult(new SegmentCollection(arrays));
    }

    public override void AppendToWithContext(char[] text, FormulaParser parser, StringBuilder builder)
    {
        if (width != 0)
        {
            BitOps2.xxh(width, builder);
        }

        if (rows == null || rows.Length < 1)
        {
            builder.Append(StringPool.Lookup(-187807648));
            return;
        }

        builder.Append('{');
        foreach (Expression2[] row in rows)
        {
            foreach (Expression2 item in row)
            {
                item.AppendToWithContext(text, parser, builder);
                // Each item is followed by a comma. The row's last comma becomes ';', and the
                // final ';' becomes '}'. Rows [1,2] and [3] give "{1,2," then "{1,2;" then
                // "{1,2;3;" then "{1,2;3}".
                builder.Append(',');
            }

            builder[builder.Length - 1] = ';';
        }

        builder[builder.Length - 1] = '}';
    }

    /// <summary>
    /// Same layout as AppendToWithContext, but each element is appended through its ToString.
    /// </summary>
    public override void AppendTo(StringBuilder builder)
    {
        if (width != 0)
        {
            BitOps2.xxh(width, builder);
        }

        if (rows == null || rows.Length < 1)
        {
            builder.Append(StringPool.Lookup(-187807648));
            return;
        }

        builder.Append('{');
        foreach (Expression2[] row in rows)
        {
            foreach (Expression2 item in row)
            {
                builder.Append(item);
                builder.Append(',');
            }

            builder[builder.Length - 1] = ';';
        }

        builder[builder.Length - 1] = '}';
    }
}
