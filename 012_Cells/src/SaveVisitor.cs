/*
 * Rewrites one formula token stream for saving. Each overridden handler consumes one token through
 * reader and either keeps the original bytes as a span or rebuilds the token as an operand on the
 * shared stack, setting changed when the stored bytes can no longer be reused. ResetState must run
 * first to record where the reader starts. BuildBytes runs last and either copies the consumed
 * bytes verbatim or has emitter encode the rebuilt top operand. Most reference handlers fit
 * coordinates to the target grid: rows 0..65535 and columns 0..255 in the legacy layout,
 * 0..1048575 and 0..16383 otherwise. Whole spans are shrunk or widened, and references that do not
 * fit become an invalid-reference error.
 */
using System;

internal sealed class SaveVisitor : FunctionBase
{
    /// <summary>
    /// Set once any token is rebuilt rather than kept as raw bytes; it decides which path
    /// BuildBytes takes.
    /// </summary>
    private bool changed;

    /// <summary>
    /// Reader token position recorded by ResetState; BuildBytes copies from here.
    /// </summary>
    private int tokenStart;

    /// <summary>
    /// Reader position in the extra-data stream recorded by ResetState.
    /// </summary>
    private int extraStart;

    /// <summary>
    /// Must run before the handlers, so that the copied ranges start at the current token; the base
    /// state is reset first.
    /// </summary>
    public override void ResetState()
    {
        base.ResetState();
        changed = false;
        tokenStart = reader.TokenPosition();
        extraStart = reader.ExtraPosition();
    }

    public override byte[] BuildBytes(bool changedOnly)
    {
        byte[] array;
        // If anything changed, the rebuilt expression on top of the stack is encoded; a null
        // encoding falls back to encoding the invalid-reference error.
        if (changed)
        {
            array = emitter.Encode(PeekOperand(), (char[])null, changedOnly);
            if (array != null)
            {
                return array;
            }
            return emitter.Encode(ErrorValue.InvalidReference, (char[])null, changedOnly);
        }
        // Nothing changed: a caller asking only for changed results gets null and can keep the
        // stored bytes.
        if (changedOnly)
        {
            return null;
        }
        // Number of bytes consumed from the token stream since ResetState.
        int tokenLength = reader.TokenPosition() - tokenStart;
        byte[] result;
        if (emitter.IsLegacyFormat)
        {
            // Legacy layout: a two-byte token length, then the tokens, then the extra bytes with
            // no length of their own. Example: 7 token bytes and 3 extra bytes give 12 bytes, with
            // the tokens at 2..8 and the extra bytes at 9..11.
            result = new byte[tokenLength + (reader.ExtraPosition() - extraStart) + 2];
            Array.Copy(code, tokenStart, result, 2, tokenLength);
            if (reader.ExtraPosition() > extraStart)
            {
                Array.Copy(code, extraStart, result, 2 + tokenLength, reader.ExtraPosition() - extraStart);
            }
        }
        else
        {
            // Other layout: four header bytes, the tokens, a four-byte extra length, then the
            // extra bytes. Example: 7 and 3 give 18 bytes, with the tokens at 4..10, the length 3
            // at 11..14 and the extra bytes at 15..17; with no extra bytes the trailing four bytes
            // stay zero.
            result = new byte[8 + reader.TokenPosition() - tokenStart + reader.ExtraPosition() - extraStart];
            Array.Copy(code, tokenStart, result, 4, tokenLength);
            if (reader.ExtraPosition() > extraStart)
            {
                int extraLength = reader.ExtraPosition() - extraStart;
                // From here tokenStart holds the offset of the extra-length field in result, not a
                // reader position, so ResetState must run again before another BuildBytes.
                tokenStart = 4 + tokenLength;
                ValueConverter.WriteInt32(result, tokenStart, extraLength);
                Array.Copy(code, extraStart, result, 4 + tokenStart, extraLength);
            }
        }
        // Both layouts begin with the token length as 16 bits; in the four-byte header the upper
        // two bytes stay zero.
        ValueConverter.WriteInt16(result, 0, (short)tokenLength);
        return result;
    }

    /// <summary>
    /// Re-encodes a row/column token for the target layout and keeps its tag byte. Legacy gets 5
    /// bytes (tag, 16-bit row, 8-bit column, a zero byte); the other layout gets 7 bytes (tag,
    /// 32-bit row, 16-bit column). The casts keep only the low bits of values too wide for a field.
    /// </summary>
    private void PushRowColumnToken()
    {
        byte tag = reader.PeekByte();
        reader.Skip(1);
        byte[] array;
        if (emitter.IsLegacyFormat)
        {
            array = new byte[5];
            ValueConverter.WriteInt16(array, 1, (short)reader.ReadRow());
            array[3] = (byte)reader.ReadColumn();
        }
        else
        {
            array = new byte[7];
            ValueConverter.WriteInt32(array, 1, reader.ReadRow());
            ValueConverter.WriteInt16(array, 5, (short)reader.ReadColumn());
        }
        changed = true;
        array[0] = tag;
        stack.Push(ValueFactory3.Create(array, 0, array.Length));
    }

    /// <summary>
    /// IsEnabled and IsVisible both re-encode a row/column token, which marks the formula changed.
    /// </summary>
    public override bool IsEnabled()
    {
        PushRowColumnToken();
        return true;
    }

    public override bool IsVisible()
    {
        PushRowColumnToken();
        return true;
    }

    /// <summary>
    /// Skips the tag byte, reads the inline text and pushes it as an operand built by
    /// LengthNode.Create, as IsLinked does for string array items.
    /// </summary>
    public override bool IsCached()
    {
        changed = true;
        reader.Skip(1);
        PushOperand(LengthNode.Create(reader.ReadString(false)));
        return false;
    }

    public override bool IsIndexed()
    {
        int position = reader.TokenPosition();
        // The byte after the tag selects the branch. Only the value 25 is resolved through a
        // MemberReference, which requires emitter to be an EvalContext2.
        if (code[position + 1] == 25)
        {
            changed = true;
            MemberReference reference = new MemberReference(code, position);
            Cell2 cell = reference.Resolve((EvalContext2)emitter);
            // Only an area result yields an operand; any other result becomes the
            // invalid-reference error. Afterwards reader.IsIndexed moves past the token.
            if (cell.IsArea())
            {
                PushOperand(OperandEncoder.CreateOperandFromReader((AreaToken)cell.GetBoxedValue()));
            }
            else
            {
                PushOperand(ErrorValue.InvalidReference);
            }
            reader.IsIndexed();
        }
        else
        {
            // Any other form is six bytes long and is kept verbatim as a span from the saved
            // position.
            reader.Skip(6);
            PushSpan(position);
        }
        return false;
    }

    public override bool IsLinked()
    {
        changed = true;
        byte tag = reader.PeekByte();
        reader.SkipArrayToken();
        // The size packs the row count in its high 32 bits and the column count in its low 32.
        // Example: 0x0000000200000003 gives 2 rows and 3 columns.
        long size = reader.ReadArraySize();
        int rows = (int)((size >> 32) & uint.MaxValue);
        int columns = (int)(size & uint.MaxValue);
        Expression2[][] array = new Expression2[rows][];
        // The constant is pushed before it is filled; it holds the same jagged array, so the rows
        // written below end up in the pushed operand.
        PushTagged(tag, new ArrayConstant(array));
        for (int i = 0; i < rows; i++)
        {
            Expression2[] row = (array[i] = new Expression2[columns]);
            for (int j = 0; j < columns; j++)
            {
                Cell2 cell = reader.ReadArrayValue();
                switch (cell.DataType())
                {
                case ValueKind4.Boolean:
                    row[j] = ((BoolValue)(object)cell).GetValue() ? BoolValue.True : BoolValue.False;
                    break;
                case ValueKind4.Double:
                    row[j] = NumericValue.FromDouble(((NumberValue)(object)cell).GetValue());
                    break;
                case ValueKind4.Error:
                    row[j] = (ErrorValue)(object)cell;
                    break;
                case ValueKind4.Null:
                    row[j] = EmptyArgument.Instance;
                    break;
                case ValueKind4.String:
                    row[j] = LengthNode.Create(((SortKey)(object)cell).Text());
                    break;
                // An unsupported cell type is reported through emitter.AppendUnsupported with the
                // type name and a closing bracket. The handler then returns true at once, leaving
                // the remaining cells null.
                default:
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringPool.Lookup(-187802904));
                    stringBuilder.Append(cell.DataType());
                    stringBuilder.Append(']');
                    emitter.AppendUnsupported(stringBuilder);
                    changed = true;
                    return true;
                }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Supplies the label at the start of the argument-count log message in PopAndCall.
    /// </summary>
    internal override string DescribeSelf()
    {
        return StringPool.Lookup(-187804304);
    }

    /// <summary>
    /// Forces BuildBytes onto the re-encoding path.
    /// </summary>
    internal override void OnInvalid()
    {
        changed = true;
    }

    internal override void PushSpanCall(int count, int offset)
    {
        Expression2[] arguments;
        if (emitter.IsLegacyFormat)
        {
            // Legacy: all count operands are arguments, popped into the array back to front so
            // that the first argument pushed lands at index 0.
            arguments = new Expression2[count];
            for (int index = --count; index > -1; index--)
            {
                arguments[index] = (Expression2)stack.Pop();
            }
        }
        else
        {
            // Other layout: count includes the function-name operand pushed beneath the arguments.
            // Example: count 3 pops two arguments into indexes 1 and 0 and then the name; count 1
            // pops only the name.
            arguments = new Expression2[count - 1];
            if (count > 1)
            {
                for (int index = (count -= 2); index > -1; index--)
                {
                    arguments[index] = (Expression2)stack.Pop();
                }
            }
            Expression2 name = (Expression2)stack.Pop();
            byte kind = name.ValueKind();
            // For the listed value kinds, the name is rendered to text and looked up with
            // FunctionInfo4.FromName when it has no base or its link kind is Internal or AddIn. A
            // match is pushed through PushCallAlt without the name operand.
            switch (kind)
            {
            case 35:
            case 57:
            case 67:
            case 89:
            case 99:
            case 121:
            case 248:
            {
                CalendarInfo info = OperandEncoder.ExtractBase(name);
                if (info == null || info.GetLinkKind(emitter) == LinkKind.Internal || info.GetLinkKind(emitter) == LinkKind.AddIn)
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                    name.AppendToWithContext(null, emitter, stringBuilder);
                    FunctionInfo4 function = FunctionInfo4.FromName(stringBuilder.ToString());
                    if (function != null)
                    {
                        changed = true;
                        base.PushCallAlt(function, arguments);
                        return;
                    }
                }
                break;
            }
            }
            // Without a match the name goes back in front as argument 0, so the pushed token
            // carries the name and then the arguments.
            if (arguments.Length != 0)
            {
                Expression2[] withName = new Expression2[arguments.Length + 1];
                Array.Copy(arguments, 0, withName, 1, arguments.Length);
                withName[0] = name;
                arguments = withName;
            }
            else
            {
                arguments = new Expression2[] { name };
            }
        }
        // Both layouts end by wrapping the arguments in a function token built from the bytes at
        // offset.
        stack.Push(ApplyPendingFlags(FunctionToken.CreateArray(code, offset, 4, arguments)));
    }

    internal override void PopAndCall(FunctionInfo4 function, int count)
    {
        if (emitter.IsLegacyFormat)
        {
            // Legacy allows at most 30 arguments, or fewer when the function's signature allows
            // fewer.
            int maximum = Math.Min(30, function.GetSignature().MaxArguments());
            if (count > maximum)
            {
                changed = true;
                if (ErrorLogger.IsEnabled())
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                    stringBuilder.Append('[');
                    stringBuilder.Append(DescribeSelf());
                    stringBuilder.Append(StringPool.Lookup(-187805125));
                    stringBuilder.Append(function.GetName());
                    stringBuilder.Append(StringPool.Lookup(-187804939));
                    stringBuilder.Append(maximum);
                    stringBuilder.Append(StringPool.Lookup(-187802259));
                    stringBuilder.Append(count);
                    stringBuilder.Append(StringPool.Lookup(-187804985));
                    emitter.AppendLocation(stringBuilder);
                    ErrorLogger.Log(stringBuilder.ToString());
                }
                // Extra arguments are dropped from the top of the stack, so the last ones are
                // lost. Example: count 35 with a limit of 30 pops five and calls the base with 30.
                while (count > maximum)
                {
                    stack.Pop();
                    count--;
                }
            }
            // In the legacy layout, a function index of 384 or more also forces re-encoding;
            // IsEmbedded uses the same threshold.
            if (!changed && (int)function.GetIndex() >= 384)
            {
                changed = true;
            }
        }
        base.PopAndCall(function, count);
    }

    public override bool IsEmbedded()
    {
        // Reads the 16-bit function number after the tag before the base handler advances the
        // reader; a value of 384 or more forces re-encoding, matching PopAndCall.
        if (!changed && BitConverter.ToUInt16(code, reader.TokenPosition() + 1) >= 384)
        {
            changed = true;
        }
        return base.IsEmbedded();
    }

    public override bool IsEncrypted()
    {
        // When external data is kept, the name reference stays verbatim as a span over its token
        // and extra bytes. Otherwise it is rebuilt as a tagged number operand holding the name
        // index. Neither branch sets changed.
        if (emitter.KeepsExternalData)
        {
            int tokenPosition = reader.TokenPosition();
            int extraPosition = reader.ExtraPosition();
            reader.SkipNameReference();
            PushSpanWithLength(tokenPosition, extraPosition);
        }
        else
        {
            byte tag = reader.PeekByte();
            reader.SkipTokenId();
            PushTagged(tag, OperandEncoder.CreateNumberOperand(reader.ReadNameIndex()));
        }
        return false;
    }

    public override bool IsTransparent()
    {
        // Same split for an external name: a raw span, or a tagged operand built from its sheet
        // index and name index.
        if (emitter.KeepsExternalData)
        {
            int tokenPosition = reader.TokenPosition();
            int extraPosition = reader.ExtraPosition();
            reader.SkipExternalName();
            PushSpanWithLength(tokenPosition, extraPosition);
        }
        else
        {
            byte tag = reader.PeekByte();
            reader.SkipTokenId();
            int sheetIndex = reader.ReadSheetIndex();
            int nameIndex = reader.ReadNameIndex();
            PushTagged(tag, OperandEncoder.CreateSegmentOffsetOperand(CalendarInfo.Create((short)sheetIndex), nameIndex));
        }
        return false;
    }

    public override bool IsSigned()
    {
        changed = true;
        byte tag = reader.PeekByte();
        AreaToken area = reader.ReadCell();
        // A single-cell reference is kept in the larger layout, and in the legacy one when it
        // fits; otherwise it becomes the invalid-reference error.
        if (!emitter.IsLegacyFormat || (area.FirstRow() <= 65535 && area.FirstColumn() <= 255))
        {
            PushTagged(tag, OperandEncoder.CreateOperandFromReader(area));
        }
        else
        {
            PushOperand(ErrorValue.InvalidReference);
        }
        return false;
    }

    public override bool IsTrusted()
    {
        changed = true;
        byte tag = reader.PeekByte();
        AreaToken area = reader.ReadArea();
        if (emitter.IsLegacyFormat)
        {
            // Legacy: a first corner beyond row 65535 or column 255 cannot be expressed.
            if (area.FirstRow() > 65535 || area.FirstColumn() > 255)
            {
                PushOperand(ErrorValue.InvalidReference);
                return false;
            }
            // A last row past the legacy limit is accepted only for the whole-column span
            // 0..1048575, which shrinks to 0..65535; any other overflow is an error. Columns
            // follow the same rule with 16383 and 255.
            if (area.LastRow() > 65535)
            {
                if (area.FirstRow() == 0 && area.LastRow() == 1048575)
                {
                    area = area.With(0, area.FirstColumn(), 65535, area.LastColumn());
                }
                else
                {
                    PushOperand(ErrorValue.InvalidReference);
                    return false;
                }
            }
            if (area.LastColumn() > 255)
            {
                if (area.FirstColumn() == 0 && area.LastColumn() == 16383)
                {
                    area = area.With(area.FirstRow(), 0, area.LastRow(), 255);
                }
                else
                {
                    PushOperand(ErrorValue.InvalidReference);
                    return false;
                }
            }
        }
        else
        {
            // Other layout: whole spans of legacy size are widened to the full grid; for example,
            // rows 0..65535 become 0..1048575.
            if (area.FirstRow() == 0 && area.LastRow() == 65535)
            {
                area = area.With(0, area.FirstColumn(), 1048575, area.LastColumn());
            }
            if (area.FirstColumn() == 0 && area.LastColumn() == 255)
            {
                area = area.With(area.FirstRow(), 0, area.LastRow(), 16383);
            }
        }
        PushTagged(tag, OperandEncoder.CreateOperandFromReader(area));
        return false;
    }

    public override bool IsGlobal()
    {
        changed = true;
        byte tag = reader.PeekByte();
        // Reads a cell relative to the emitter's base row and column.
        AreaToken area = reader.ReadRelativeCell(emitter.BaseRow, (int)emitter.BaseColumn);
        if (emitter.IsLegacyFormat)
        {
            if (area.FirstRow() > 65535 || area.FirstColumn() > 255)
            {
                PushOperand(ErrorValue.InvalidReference);
                return false;
            }
        }
        else if (emitter.Mode == Context2.Shared)
        {
            // Shared mode in the other layout: a relative row more than 32767 past the base is
            // remapped to 1048575 - (65535 - row), which keeps its distance from the end of the
            // grid. Example: base 0 and row 65534 give 1048574; column 254 likewise gives 16382.
            if (!area.FirstRowAbsolute() && area.FirstRow() - emitter.BaseRow > 32767)
            {
                area = area.With(1048575 - (65535 - area.FirstRow()), area.FirstColumn());
            }
            if (!area.FirstColumnAbsolute() && area.FirstColumn() - emitter.BaseColumn > 127)
            {
                area = area.With(area.FirstRow(), 16383 - (255 - area.FirstColumn()));
            }
        }
        PushTagged(tag, OperandEncoder.CreateOperandFromReader(area));
        return false;
    }

    public override bool IsLocal()
    {
        changed = true;
        byte tag = reader.PeekByte();
        AreaToken area = reader.ReadRelativeArea(emitter.BaseRow, (int)emitter.BaseColumn);
        if (emitter.IsLegacyFormat)
        {
            // Legacy: whole spans are shrunk first, so only coordinates still past 65535 or 255
            // after that become the error.
            if (area.FirstRow() == 0 && area.LastRow() == 1048575)
            {
                area = area.With(0, area.FirstColumn(), 65535, area.LastColumn());
            }
            if (area.FirstColumn() == 0 && area.LastColumn() == 16383)
            {
                area = area.With(area.FirstRow(), 0, area.LastRow(), 255);
            }
            if (area.FirstRow() > 65535 || area.LastRow() > 65535 || area.FirstColumn() > 255 || area.LastColumn() > 255)
            {
                PushOperand(ErrorValue.InvalidReference);
                return false;
            }
        }
        else
        {
            // Other layout: legacy-sized whole spans are widened first; then, in shared mode, each
            // relative corner gets the same end-of-grid remap as in IsGlobal.
            if (area.FirstRow() == 0 && area.LastRow() == 65535)
            {
                area = area.With(0, area.FirstColumn(), 1048575, area.LastColumn());
            }
            if (area.FirstColumn() == 0 && area.LastColumn() == 255)
            {
                area = area.With(area.FirstRow(), 0, area.LastRow(), 16383);
            }
            if (emitter.Mode == Context2.Shared)
            {
                if (!area.FirstRowAbsolute() && area.FirstRow() - emitter.BaseRow > 32767)
                {
                    area = area.With(1048575 - (65535 - area.FirstRow()), area.FirstColumn(), area.LastRow(), area.LastColumn());
                }
                if (!area.LastRowAbsolute() && area.LastRow() - emitter.BaseRow > 32767)
                {
                    area = area.With(area.FirstRow(), area.FirstColumn(), 1048575 - (65535 - area.LastRow()), area.LastColumn());
                }
                if (!area.FirstColumnAbsolute() && area.FirstColumn() - emitter.BaseColumn > 127)
                {
                    area = area.With(area.FirstRow(), 16383 - (255 - area.FirstColumn()), area.LastRow(), area.LastColumn());
                }
                if (!area.LastColumnAbsolute() && area.LastColumn() - emitter.BaseColumn > 127)
                {
                    area = area.With(area.FirstRow(), area.FirstColumn(), area.LastRow(), 16383 - (255 - area.LastColumn()));
                }
            }
        }
        PushTagged(tag, OperandEncoder.CreateOperandFromReader(area));
        return false;
    }

    public override bool IsOutlined()
    {
        changed = true;
        byte tag = reader.PeekByte();
        AreaToken area = reader.ReadRelativeCell(emitter);
        if (emitter.IsLegacyFormat)
        {
            // Legacy: a row past 65535 that is absolute, or any such row when emitter does not
            // wrap references, cannot be kept. The reference is then replaced by a base operand
            // built from the external reference bytes or from the sheet index alone, dropping the
            // cell coordinates.
            if (area.FirstRow() > 65535)
            {
                if (area.FirstRowAbsolute() || !emitter.WrapsReferences)
                {
                    if (emitter.KeepsExternalData)
                    {
                        PushOperand(CreateExternalReference());
                    }
                    else
                    {
                        PushOperand(OperandEncoder.CreateBaseOperand(CalendarInfo.Create((short)area.SheetIndex())));
                    }
                    return false;
                }
                // Wrapping: within 32767 of the base, the row is taken modulo 65535; further away,
                // it becomes 65535 - (1048575 - row) % 65535. Example: base 0 and row 1048574 give
                // 65534.
                area = ((!(area.FirstRow() - emitter.BaseRow > 32767)) ? area.With(area.FirstRow() % 65535, area.FirstColumn()) : area.With(65535 - (1048575 - area.FirstRow()) % 65535, area.FirstColumn()));
            }
            if (area.FirstColumn() > 255)
            {
                if (area.FirstColumnAbsolute() || !emitter.WrapsReferences)
                {
                    if (emitter.KeepsExternalData)
                    {
                        PushOperand(CreateExternalReference());
                    }
                    else
                    {
                        PushOperand(OperandEncoder.CreateBaseOperand(CalendarInfo.Create((short)area.SheetIndex())));
                    }
                    return false;
                }
                // Columns wrap the same way with 255 and 16383; for example, base 0 and column
                // 16382 give 254.
                area = ((!(area.FirstColumn() - emitter.BaseColumn > 127)) ? area.With(area.FirstRow(), area.FirstColumn() % 255) : area.With(area.FirstRow(), 255 - (16383 - area.FirstColumn()) % 255));
            }
        }
        else if (emitter.Mode == Context2.Shared)
        {
            if (!area.FirstRowAbsolute() && area.FirstRow() - emitter.BaseRow > 32767)
            {
                area = area.With(1048575 - (65535 - area.FirstRow()), area.FirstColumn());
            }
            if (!area.FirstColumnAbsolute() && area.FirstColumn() - emitter.BaseColumn > 127)
            {
                area = area.With(area.FirstRow(), 16383 - (255 - area.FirstColumn()));
            }
        }
        // When external data is kept, the cell is paired with the external reference bytes from
        // the extra stream and the tag byte is not reapplied.
        if (emitter.KeepsExternalData)
        {
            PushOperand(this.CreateExternalArea(area));
        }
        else
        {
            PushTagged(tag, OperandEncoder.CreateOperandFromReader(area));
        }
        return false;
    }

    public override bool IsShadowed()
    {
        changed = true;
        byte tag = reader.PeekByte();
        AreaToken area = reader.ReadRelativeArea(emitter);
        if (emitter.IsLegacyFormat)
        {
            // Same first-row rule as IsOutlined, applied before the last row is checked.
            if (area.FirstRow() > 65535)
            {
                if (area.FirstRowAbsolute() || !emitter.WrapsReferences)
                {
                    if (emitter.KeepsExternalData)
                    {
                        PushOperand(CreateExternalReference());
                    }
                    else
                    {
                        PushOperand(OperandEncoder.CreateBaseOperand(CalendarInfo.Create((short)area.SheetIndex())));
                    }
                    return false;
                }
                area = ((!(area.FirstRow() - emitter.BaseRow > 32767)) ? area.With(area.FirstRow() % 65535, area.FirstColumn(), area.LastRow(), area.LastColumn()) : area.With(65535 - (1048575 - area.FirstRow()) % 65535, area.FirstColumn(), area.LastRow(), area.LastColumn()));
            }
            if (area.LastRow() > 65535)
            {
                // A whole-column span is shrunk rather than wrapped; any other overflowing last
                // row follows the absolute/wrap rule.
                if (area.FirstRow() == 0 && area.LastRow() == 1048575)
                {
                    area = area.With(0, area.FirstColumn(), 65535, area.LastColumn());
                }
                else
                {
                    if (area.LastRowAbsolute() || !emitter.WrapsReferences)
                    {
                        if (emitter.KeepsExternalData)
                        {
                            PushOperand(CreateExternalReference());
                        }
                        else
                        {
                            PushOperand(OperandEncoder.CreateBaseOperand(CalendarInfo.Create((short)area.SheetIndex())));
                        }
                        return false;
                    }
                    area = ((!(area.LastRow() - emitter.BaseRow > 32767)) ? area.With(area.FirstRow(), area.FirstColumn(), area.LastRow() % 65535, area.LastColumn()) : area.With(area.FirstRow(), area.FirstColumn(), 65535 - (1048575 - area.LastRow()) % 65535, area.LastColumn()));
                }
            }
            if (area.FirstColumn() > 255)
            {
                if (area.FirstColumnAbsolute() || !emitter.WrapsReferences)
                {
                    if (emitter.KeepsExternalData)
                    {
                        PushOperand(CreateExternalReference());
                    }
                    else
                    {
                        PushOperand(OperandEncoder.CreateBaseOperand(CalendarInfo.Create((short)area.SheetIndex())));
                    }
                    return false;
                }
                area = ((!(area.FirstColumn() - emitter.BaseColumn > 127)) ? area.With(area.FirstRow(), area.FirstColumn() % 255, area.LastRow(), area.LastColumn()) : area.With(area.FirstRow(), 255 - (16383 - area.FirstColumn()) % 255, area.LastRow(), area.LastColumn()));
            }
            // For the last column, a whole-row span 0..16383 shrinks to 0..255; anything else
            // follows the same absolute/wrap rule.
            if (area.LastColumn() > 255)
            {
                if (area.FirstColumn() == 0 && area.LastColumn() == 16383)
                {
                    area = area.With(area.FirstRow(), 0, area.LastRow(), 255);
                }
                else
                {
                    if (area.LastColumnAbsolute() || !emitter.WrapsReferences)
                    {
                        if (emitter.KeepsExternalData)
                        {
                            PushOperand(CreateExternalReference());
                        }
                        else
                        {
                            PushOperand(OperandEncoder.CreateBaseOperand(CalendarInfo.Create((short)area.SheetIndex())));
                        }
                        return false;
                    }
                    area = ((!(area.LastColumn() - emitter.BaseColumn > 127)) ? area.With(area.FirstRow(), area.FirstColumn(), area.LastRow(), area.LastColumn() % 255) : area.With(area.FirstRow(), area.FirstColumn(), area.LastRow(), 255 - (16383 - area.LastColumn()) % 255));
                }
            }
        }
        else
        {
            // The other layout is handled exactly as in IsLocal.
            if (area.FirstRow() == 0 && area.LastRow() == 65535)
            {
                area = area.With(0, area.FirstColumn(), 1048575, area.LastColumn());
            }
            if (area.FirstColumn() == 0 && area.LastColumn() == 255)
            {
                area = area.With(area.FirstRow(), 0, area.LastRow(), 16383);
            }
            if (emitter.Mode == Context2.Shared)
            {
                if (!area.FirstRowAbsolute() && area.FirstRow() - emitter.BaseRow > 32767)
                {
                    area = area.With(1048575 - (65535 - area.FirstRow()), area.FirstColumn(), area.LastRow(), area.LastColumn());
                }
                if (!area.LastRowAbsolute() && area.LastRow() - emitter.BaseRow > 32767)
                {
                    area = area.With(area.FirstRow(), area.FirstColumn(), 1048575 - (65535 - area.LastRow()), area.LastColumn());
                }
                if (!area.FirstColumnAbsolute() && area.FirstColumn() - emitter.BaseColumn > 127)
                {
                    area = area.With(area.FirstRow(), 16383 - (255 - area.FirstColumn()), area.LastRow(), area.LastColumn());
                }
                if (!area.LastColumnAbsolute() && area.LastColumn() - emitter.BaseColumn > 127)
                {
                    area = area.With(area.FirstRow(), area.FirstColumn(), area.LastRow(), 16383 - (255 - area.LastColumn()));
                }
            }
        }
        if (emitter.KeepsExternalData)
        {
            PushOperand(this.CreateExternalArea(area));
        }
        else
        {
            PushTagged(tag, OperandEncoder.CreateOperandFromReader(area));
        }
        return false;
    }

    public override bool IsSpelled()
    {
        // Replaces the token with the invalid-reference error; reader.IsSpelled then moves past
        // its bytes.
        changed = true;
        PushOperand(ErrorValue.InvalidReference);
        reader.IsSpelled();
        return false;
    }

    public override bool IsNumbered()
    {
        // Same handling as IsSpelled, with reader.IsNumbered advancing past the token.
        changed = true;
        PushOperand(ErrorValue.InvalidReference);
        reader.IsNumbered();
        return false;
    }

    public override bool IsMirrored()
    {
        changed = true;
        if (emitter.KeepsExternalData)
        {
            PushOperand(CreateExternalReference());
        }
        else
        {
            // The 16-bit sheet index after the tag must be read before reader.IsMirrored advances
            // past the token.
            PushOperand(OperandEncoder.CreateBaseOperand(CalendarInfo.Create(BitConverter.ToInt16(code, reader.TokenPosition() + 1))));
        }
        reader.IsMirrored();
        return false;
    }

    public override bool IsInverted()
    {
        // Same handling as IsMirrored, with reader.IsInverted advancing past the token.
        changed = true;
        if (emitter.KeepsExternalData)
        {
            PushOperand(CreateExternalReference());
        }
        else
        {
            PushOperand(OperandEncoder.CreateBaseOperand(CalendarInfo.Create(BitConverter.ToInt16(code, reader.TokenPosition() + 1))));
        }
        reader.IsInverted();
        return false;
    }

    public override bool IsDirty()
    {
        // Marks the formula changed, logs the tag byte and location when logging is on, and
        // returns true.
        changed = true;
        if (ErrorLogger.IsEnabled())
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringPool.Lookup(-187805007));
            stringBuilder.Append(reader.PeekByte());
            stringBuilder.Append(']');
            emitter.AppendLocation(stringBuilder);
            ErrorLogger.Log(stringBuilder.ToString());
        }
        return true;
    }

    /// <summary>
    /// Takes the bytes that the reader skips in the extra stream as the external reference and
    /// builds a base operand from that slice; the extra position ends up past it.
    /// </summary>
    private Expression2 CreateExternalReference()
    {
        int start = reader.ExtraPosition();
        reader.SkipExternalReference();
        return OperandEncoder.CreateBaseOperand(CalendarInfo.Create(reader.GetBuffer(), start, reader.ExtraPosition() - start));
    }

    /// <summary>
    /// Takes the same slice as CreateExternalReference and combines it with the area into a memory
    /// operand.
    /// </summary>
    private Expression2 CreateExternalArea(AreaToken area)
    {
        int start = reader.ExtraPosition();
        reader.SkipExternalReference();
        return OperandEncoder.CreateMemoryOperand(CalendarInfo.Create(reader.GetBuffer(), start, reader.ExtraPosition() - start), area);
    }
}
