/// <summary>
/// Turns a formula's token bytes into formula text, and can also write out a tree of
/// InstructionNode objects that was already parsed. DecodeTokens reads the bytes in postfix order.
/// Each operand is appended to a shared StringBuilder, and its start offset is pushed on a list.
/// Each operator or function then inserts its text, commas and parentheses at recorded starts and
/// pops the operands it used, so one start is left for the combined expression. Helper methods
/// format cells, areas, names and array constants from the payload after each code byte.
/// BuildExternalIndexMap and ResetReferenceMode switch how external links are written.
/// </summary>
internal sealed class FormulaDecoder
{

  /// <summary>
  /// Set to 1 by BuildExternalIndexMap and back to 0 by ResetReferenceMode. In mode 1, external
  /// links are written by their number from externalIndexMap. The value is also passed to
  /// ReferenceFormatter.bhpd, SignatureCodec.DescribeEntry and CellFormula.BuildReference.
  /// </summary>
  internal int ReferenceMode;

  /// <summary>
  /// Maps a position in workbook.bcwu() to its 1-based display number, and is null outside mode 1.
  /// A Hashtable returns null for a missing key, and StringBuilder.Append writes nothing for a null
  /// object, so a skipped link shows as empty brackets.
  /// </summary>
  private System.Collections.Hashtable externalIndexMap = null;


  /// <summary>
  /// Output buffer for DecodeTokens, created again at the start of each call and written by the
  /// insert helpers. This buffer, tokenEnd and tokenLength are instance state, so calls on one
  /// instance must not overlap.
  /// </summary>
  private System.Text.StringBuilder builder;


  [TrackedAttribute]
  private Workbook3 workbook;

  /// <summary>
  /// Set only by FormatFormula, and passed on to SignatureCodec.DescribeEntry for extended tokens
  /// of kind 25.
  /// </summary>
  [TrackedAttribute]
  private CellEditor cellEditor;

  /// <summary>
  /// Byte length of the token stream for the current DecodeTokens call, or 0 when decoding runs to
  /// the end of the array.
  /// </summary>
  private int tokenLength;

  /// <summary>
  /// Offset one past the token stream, or 0 for no limit. Array constants are stored after the
  /// stream, so AppendArrayConstant also uses this as its read cursor and moves it past each
  /// constant it reads.
  /// </summary>
  private int tokenEnd;

  /// <summary>
  /// Built once from CreateFixedFunctionTable. It maps a fixed-argument function index to its
  /// pooled-name key and argument count for InsertFixedFunction.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<int, int[]> fixedFunctions = CreateFixedFunctionTable();

  /// <summary>
  /// Keeps the workbook for name, sheet and link lookups; the cell editor is set later, by
  /// FormatFormula.
  /// </summary>
  internal FormulaDecoder(Workbook3 worksheetManager)
  {
    builder = new System.Text.StringBuilder();


    workbook = worksheetManager;
  }


  /// <summary>
  /// Drops the workbook, editor, map and buffer references. After this, decoding paths that consult
  /// the workbook cannot be used on this instance.
  /// </summary>
  internal void Release()
  {
    workbook = null;
    externalIndexMap = null;
    cellEditor = null;
    builder = null;
    System.GC.SuppressFinalize(this);
  }
  /// <summary>
  /// Numbers the usable links in bcwu() from 1. Entries are skipped when aofx() is true, or when
  /// aofs() is 0 and aogg() is null or blank. For example, if entry 1 is skipped, entries 0 to 2
  /// give the map {0: 1, 2: 2}. This also switches ReferenceMode to 1, so it must run before any
  /// decode that should write numbered links.
  /// </summary>
  internal void BuildExternalIndexMap()
  {
    ReferenceMode = 1;
    externalIndexMap = new System.Collections.Hashtable();

    // Count of entries dropped so far; subtracting it from i + 1 keeps the numbers consecutive.
    int skipped = 0;
    for (int i = 0; i < workbook.bcwu().Count; i++)
    {
      NameDefinition sourceLink = workbook.bcwu()[i];
      if (sourceLink.aofx())
      {
        skipped++;
      }
      else if (((int)sourceLink.aofs() == 0) && ((sourceLink.aogg() == null) || (sourceLink.aogg().Trim() == string.Empty)))
      {
        skipped++;
      }
      else
      {
        externalIndexMap.Add(i, i + 1 - skipped);
      }
    }
  }

  /// <summary>
  /// Returns to mode 0 and drops the map, so later decodes write external links by name again.
  /// </summary>
  internal void ResetReferenceMode()
  {
    ReferenceMode = 0;
    externalIndexMap = null;
  }

  /// <summary>
  /// Writes the defined name whose 16-bit, 1-based index is stored at position, looked up in
  /// workbook.bcvx().
  /// </summary>
  private void AppendName(System.Text.StringBuilder target, byte[] tokens, int position)
  {
    // The stored index is 1-based, so a stored 1 selects the first entry of bcvx().
    int nameIndex = System.BitConverter.ToUInt16(tokens, position) - 1;


    NameEntry entry = this.workbook.bcvx()[nameIndex];
    string text = entry.bjed();

    // One particular stored name is written as a different pooled text, and nothing else happens
    // for it.
    if (text == StringPool.Lookup(-187807487))
    {
      target.Append(StringPool.Lookup(-187807457));
      return;
    }

    // A name that starts with a pooled prefix is written without its first six characters.
    if (entry.bjed().StartsWith(StringPool.Lookup(-187807251)))
    {
      text = text.Substring(6);
    }

    target.Append(text);
  }

  /// <summary>
  /// Entry point for a cell editor. It keeps the editor for later extended tokens, then decodes the
  /// editor's formula bytes, which begin with a 2-byte length. When the first length byte is 5 and
  /// the first token code is 1 or 2, the cell refers to a DefinedName found through
  /// aurc(editor.Context), and that is rendered instead. Null is returned when no such name is
  /// found.
  /// </summary>
  internal string FormatFormula(CellEditor editor)
  {
    byte[] tokens = null;
    System.Text.StringBuilder stringBuilder = null;
    CellRange5 range = null;

    this.cellEditor = editor;
    // Offset of the first token, just after the 2-byte length.
    int position = 2;

    tokens = editor.GetFormulaBytes();
    // Code 1: the defined name has its own tokens, which are decoded from their own length prefix.
    // Relative references are shifted only when auqt() is false.
    if (tokens[position] == 1 && tokens[position - 2] == 5)
    {
      DefinedName definedName = ((FormulaCell2)editor.Cell.aktt).aurc(editor.Context);

      if (definedName != null)
      {
        return DecodeTokens(-1, -1, ((FormulaCell4)(object)definedName).GetTokens(), editor.GetRow(), editor.GetColumn(), !definedName.auqt(), false, -1);
      }

      return null;
    }

    // Code 2: the defined name is used as a CellRange5. The text is pooled opening text, the start
    // address when IsColumnSpan() holds, a comma, the end address when IsRowSpan() holds, and
    // pooled closing text. Either address can be missing, leaving only the comma between them.
    if (tokens[position] == 2 && tokens[position - 2] == 5)
    {
      DefinedName definedName2 = ((FormulaCell2)editor.Cell.aktt).aurc(editor.Context);
      if (definedName2 != null)
      {
        range = (CellRange5)(object)definedName2;
        stringBuilder = new System.Text.StringBuilder(StringPool.Lookup(-187807248));

        if (range.IsColumnSpan())
        {
          stringBuilder.Append(range.ToStartAddress());
        }

        stringBuilder.Append(',');

        if (range.IsRowSpan())
        {
          stringBuilder.Append(range.ToEndAddress());
        }

        stringBuilder.Append(StringPool.Lookup(-187807295));
        return stringBuilder.ToString();
      }

      return null;
    }

    // Every other formula is decoded from its length prefix without shifting references.
    return DecodeFormula(-1, tokens, editor.GetRow(), editor.GetColumn(), false);
  }

  /// <summary>
  /// Calls DecodeTokens with no explicit length and no current sheet. An offset of -1 reads the
  /// 2-byte length prefix; any other offset decodes to the end of the array.
  /// </summary>
  internal string DecodeFormula(int offset, byte[] tokens, int row, int column, bool applyOffset)
  {
    return DecodeTokens(offset, -1, tokens, row, column, applyOffset, false, -1);
  }

  /// <summary>
  /// Converts postfix token bytes to infix text that begins with '='. Null is returned for codes 1
  /// and 2, any code not handled, or an external link of a kind it cannot write. row and column are
  /// the formula's own position, added to relative references when applyOffset is set. A
  /// currentSheet other than -1 leaves out the sheet prefix on references to that sheet.
  /// </summary>
  internal string DecodeTokens(int offset, int length, byte[] tokens, int row, int column, bool applyOffset, bool extendedFlag, int currentSheet)
  {
    int position = offset;

    // The stream is bounded in one of three ways. An explicit length counts from offset. An offset
    // of -1 takes the length from the first two bytes, with tokens starting at 2. Any other offset
    // without a length sets tokenEnd to 0, which means read to the end of the array. For example,
    // bytes 3,0,30,7,0 with offset -1 give length 3, tokens from 2 to 5, and the result =7.
    if (length != -1)
    {
      tokenLength = length;
      tokenEnd = position + length;
    }
    else if (position == -1)
    {
      position = 2;
      tokenLength = System.BitConverter.ToUInt16(tokens, 0);
      tokenEnd = position + tokenLength;
    }
    else
    {
      tokenLength = 0;
      tokenEnd = 0;
    }

    // end is taken once, so later moves of tokenEnd by AppendArrayConstant or DescribeEntry do not
    // change the loop bound. In the no-limit mode, once an array token sets tokenEnd, the
    // condition compares position with end, which is 0, so the loop ends after that token.
    int end = tokenEnd;
    builder = new System.Text.StringBuilder(256);

    // Stack of start offsets in builder, one for each operand still waiting for its operator or
    // function.
    System.Collections.ArrayList starts = new System.Collections.ArrayList();

    string text;
    int start;

    while (position < tokens.Length && (tokenEnd == 0 || position < end))
    {
      byte token = tokens[position];

      switch (token)
      {
        // These codes mean the tokens live elsewhere, and this loop does not follow them;
        // FormatFormula handles them before calling here.
        case 1:
        case 2:
          return null;

        // A binary operator inserts its symbol at the start of the right operand and pops that
        // start. The left operand's start then marks the whole expression. For example, operands X
        // and Y give XY with starts 0 and 1; code 3 inserts at 1, giving X+Y with only start 0
        // left.
        case 3:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '+');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 4:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '-');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 5:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '*');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 6:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '/');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 7:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '^');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 8:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '&');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 9:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '<');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 10:
          start = (int)starts[starts.Count - 1];

          // Codes 10, 12 and 14 to 17 follow the same rule, but insert pooled text instead of a
          // single character.
          builder.Insert(start, StringPool.Lookup(-187797897));
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 11:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '=');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 12:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, StringPool.Lookup(-187797890));
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 13:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, '>');
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 14:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, StringPool.Lookup(-187794871));
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 15:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, StringPool.Lookup(-187746057));
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 16:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, StringPool.Lookup(-187725979));
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        case 17:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, StringPool.Lookup(-187745934));
          starts.RemoveAt(starts.Count - 1);
          position++;
          break;

        // Codes 18 and 19 take one operand. The pooled text goes in front of it, and its start
        // stays on the stack, now covering both.
        case 18:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, StringPool.Lookup(-187705453));
          position++;
          break;

        case 19:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, StringPool.Lookup(-187815500));
          position++;
          break;

        // Code 20 is written after its operand, so appending to builder is enough and the stack
        // stays as it is.
        case 20:
          builder.Append('%');
          position++;
          break;

        // Code 21 wraps the last operand. The pooled text that follows function names goes in
        // front and ')' goes at the end; the start is kept.
        case 21:
          start = (int)starts[starts.Count - 1];

          builder.Insert(start, StringPool.Lookup(-187749581));
          builder.Append(')');
          position++;
          break;

        // Code 22 writes nothing but pushes a start. This gives an empty operand that a later
        // function still counts as one argument.
        case 22:
          starts.Add(builder.Length);
          position++;
          break;

        case 23:
          {
            try
            {
              position++;

              // One byte holds the character count, then a flag byte follows. A flag of 0 means
              // one byte per character; any other value means two bytes per UTF-16 character.
              byte charCount = tokens[position];

              // Single-byte characters are widened by putting each byte in the even slot of a
              // 2-byte buffer, so the odd slot stays 0; a zero byte is stored as 44 instead. For
              // example, count 3 with bytes a, b and c builds a 6-byte buffer, and position then
              // moves by 5, to the byte after c.
              if (tokens[position + 1] == 0)
              {
                byte[] array = new byte[2 * charCount];
                int i = 0;

                while (i < 2 * charCount)
                {
                  if (i % 2 == 0)
                  {
                    byte value = tokens[i / 2 + position + 2];

                    if (value != 0)
                    {
                      array[i] = value;
                    }
                    else
                    {
                      array[i] = 44;
                    }
                  }

                  i++;
                }

                text = System.Text.Encoding.Unicode.GetString(array, 0, array.Length);
                position += charCount + 2;
              }
              else
              {
                // Two-byte characters are read directly from the array, and position skips them
                // plus the count and flag bytes.
                text = System.Text.Encoding.Unicode.GetString(tokens, position + 2, 2 * charCount);
                position += 2 * charCount + 2;
              }

              starts.Add(builder.Length);
              builder.Append('"');

              if (!string.IsNullOrEmpty(text))
              {
                // A pooled replacement is applied to the text before it is written between the
                // double quotes.
                text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
                builder.Append(text);
              }

              builder.Append('"');
            }
            catch
            {
              throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187793971));
            }

            break;
          }

        case 24:
          {
            // DecodeExtendedToken moves position itself, by an amount that depends on the sub-kind
            // byte.
            string reference = DecodeExtendedToken(tokens, ref position, row, column, extendedFlag);
            starts.Add(builder.Length);
            builder.Append(reference);
            break;
          }

        // Code 25 steps past its code byte; ApplyAttribute then writes or skips the attribute and
        // returns the next position.
        case 25:
          position++;
          position = ApplyAttribute(tokens, position, starts);
          break;

        // Code 29 carries one byte. A 0 writes one pooled text and any other value writes the
        // other; AppendArrayConstant chooses between the same two.
        case 29:
          position++;
          starts.Add(builder.Length);

          if (tokens[position] == 0)
          {
            builder.Append(StringPool.Lookup(-187751061));
          }
          else
          {
            builder.Append(StringPool.Lookup(-187751066));
          }

          position++;
          break;

        // Code 30 carries an unsigned 16-bit integer, 3 bytes counting the code.
        case 30:
          {
            ushort number = System.BitConverter.ToUInt16(tokens, position + 1);

            starts.Add(builder.Length);
            builder.Append(StringConverter.IntToText(number));
            position += 3;
            break;
          }

        // Code 31 carries an 8-byte double, 9 bytes counting the code. Zero, magnitudes up to
        // 1E-21 and values of at least 1E+21 are written by StringConverter.DoubleToInvariantText;
        // all others by NumericText.ToText.
        case 31:
          {
            double value = System.BitConverter.ToDouble(tokens, position + 1);
            starts.Add(builder.Length);

            if (value >= 1E+21 || System.Math.Abs(value) <= 1E-21)
            {
              builder.Append(StringConverter.DoubleToInvariantText(value));
            }
            else
            {
              builder.Append(NumericText.ToText(value));
            }

            position += 9;
            break;
          }
        // The array token itself takes 8 bytes, and its values are stored after the token stream,
        // at tokenEnd. When there is no bound, tokenEnd is first placed just after this code byte,
        // so the values are read from there.
        case 32:
        case 64:
        case 96:
          {
            if (tokenEnd == 0)
            {
              tokenEnd = position + 1;
            }

            AppendArrayConstant(tokens, starts);

            position += 8;
            break;
          }

        // Code 33 stores a 16-bit function index after the code byte, 3 bytes in all. The argument
        // count comes from fixedFunctions or FunctionInfo.
        case 33:
        case 65:
        case 97:
          {
            position++;
            InsertFixedFunction(tokens, position, starts);
            position += 2;
            break;
          }
        // Code 34 stores an argument-count byte and then a 16-bit function index, 4 bytes in all.
        case 34:
        case 66:
        case 98:
          {
            position++;
            InsertVarArgFunction(tokens, position, starts);
            position += 3;
            break;
          }
        // Code 35 holds a 16-bit name index plus two more bytes, 5 bytes in all.
        case 35:
        case 67:
        case 99:
          {
            starts.Add(builder.Length);
            position++;
            AppendName(builder, tokens, position);
            position += 4;
            break;
          }
        // Code 36 is one cell: a 16-bit row, a column byte and a flag byte. It is written as
        // stored, without any shift.
        case 36:
        case 68:
        case 100:
          {
            starts.Add(builder.Length);

            position++;
            builder.Append(FormatCell(tokens, position));
            position += 4;

            break;
          }
        // Code 37 is an area whose rows, columns and flags fill 8 bytes. It is shifted only when
        // applyOffset is set.
        case 37:
        case 69:
        case 101:
          {
            starts.Add(builder.Length);
            position++;
            builder.Append(FormatArea(tokens, position, row, column, applyOffset));
            position += 8;
            break;
          }
        // Codes 38, 39 and 40 are each skipped by 7 bytes counting the code. They write nothing
        // and push no start.
        case 38:
        case 70:
        case 102:
          {
            position += 7;
            break;
          }

        case 39:
        case 71:
        case 103:
          {
            position += 7;
            break;
          }

        case 40:
        case 72:
        case 104:
          {
            position += 7;
            break;
          }
        // Code 41 is skipped by 3 bytes and produces no operand.
        case 41:
        case 73:
        case 105:
          {
            position += 3;

            break;
          }
        // Codes 42 and 43 write the same pooled text, taking 5 and 9 bytes.
        case 42:
        case 74:
        case 106:
          {
            starts.Add(builder.Length);
            builder.Append(StringPool.Lookup(-187722323));
            position += 5;

            break;
          }
        case 43:
        case 75:
        case 107:
          {
            starts.Add(builder.Length);
            builder.Append(StringPool.Lookup(-187722323));
            position += 9;

            break;
          }
        // Code 44 is a cell whose relative parts are always shifted by row and column, whatever
        // applyOffset says.
        case 44:
        case 76:
        case 108:
          {
            starts.Add(builder.Length);
            position++;
            builder.Append(FormatRelativeCell(tokens, position, row, column));
            position += 4;
            break;
          }
        // Code 45 is the matching area: FormatArea is always told to shift.
        case 45:
        case 77:
        case 109:
          {
            starts.Add(builder.Length);
            position++;
            builder.Append(FormatArea(tokens, position, row, column, true));
            position += 8;
            break;
          }
        // Code 57 holds a 2-byte extern index, a 2-byte, 1-based name index and 2 more bytes, 7
        // bytes in all. bcwl().bzow maps the extern index to a position in bcwu().
        case 57:
        case 89:
        case 121:
          {
            starts.Add(builder.Length);

            position++;
            int externIndex = System.BitConverter.ToUInt16(tokens, position);

            int linkIndex = workbook.bcwl().bzow(externIndex);
            NameDefinition sourceLink = null;

            // A null list, a position outside bcwu(), or an entry where aofx() is true all fall
            // back to a name defined in this workbook.
            if (workbook.bcwu() != null && linkIndex < workbook.bcwu().Count)
            {
              sourceLink = workbook.bcwu()[linkIndex];
              if (sourceLink.aofx())
              {
                sourceLink = null;
              }
            }

            position += 2;
            int nameIndex = System.BitConverter.ToUInt16(tokens, position);

            // A local name is written bare when bjep() is 0. Otherwise it is prefixed with the
            // text of sheet bjep() - 1 and a pooled separator.
            if (sourceLink == null)
            {
              NameEntry entry = workbook.bcvx()[nameIndex - 1];

              if (entry.bjep() == 0)
              {
                builder.Append(entry.bjed());
              }
              else
              {
                text = workbook[entry.bjep() - 1].opo();

                // The sheet text is wrapped in pooled text when it contains a space, '-' or '&',
                // reads as a localized number, or is itself a valid cell reference.
                if (text.IndexOf(' ') != -1 || text.IndexOf('-') != -1 || text.IndexOf('&') != -1 || NumericText.IsLocalizedNumber(text) || CellReferenceParser.IsValidReference(text))
                {
                  text = StringPool.Lookup(-187750150) + text + StringPool.Lookup(-187750150);
                }

                builder.Append(text + StringPool.Lookup(-187751250) + entry.bjed());
              }
            }
            else if (sourceLink.aofy())
            {
              // When aofy() is true, only the referenced entry's apdr() text is written, in upper
              // case.
              CellReference3 reference = (CellReference3)sourceLink.aofu()[nameIndex - 1];
              builder.Append(reference.apdr().ToUpper());
            }
            else if ((int)sourceLink.aofs() == 0)
            {
              // For a link whose aofs() is 0, the sheet name comes from aofv() at the index that
              // bzov returns. It is left out when that index is outside the array.
              string sheetName = null;
              if (sourceLink.aofv() != null)
              {
                int sheetIndex = workbook.bcwl().bzov(externIndex, workbook.bcwr());

                if (sheetIndex >= 0 && sheetIndex < sourceLink.aofv().Length)
                {
                  sheetName = sourceLink.aofv()[sheetIndex];
                }
              }

              // Mode 1 writes [n], with n taken from externalIndexMap, then the sheet, wrapped in
              // single quotes when FormatUtilities.IsLikelyReference holds. Otherwise the quoted
              // form is 'book', or '[book]sheet' when there is a sheet, where book is aogg().
              if (ReferenceMode == 1)
              {
                bool quoted = sheetName != null && FormatUtilities.IsLikelyReference(sheetName);

                if (quoted)
                {
                  builder.Append('\'');
                }

                builder.Append('[');
                builder.Append(externalIndexMap[linkIndex]);
                builder.Append(']');

                if (sheetName != null)
                {
                  builder.Append(sheetName);
                }

                if (quoted)
                {
                  builder.Append('\'');
                }
              }
              else
              {
                builder.Append('\'');

                if (sheetName != null)
                {
                  builder.Append('[');
                }

                builder.Append(sourceLink.aogg());
                if (sheetName != null)
                {
                  builder.Append(']');
                  builder.Append(sheetName);
                }
                builder.Append('\'');
              }

              // Either form is joined to the upper-case name by '!'.
              builder.Append('!');
              CellReference3 reference2 = (CellReference3)sourceLink.aofu()[nameIndex - 1];
              builder.Append(reference2.apdr().ToUpper());
            }
            else if (sourceLink.aofs() == LinkKind.DDELink)
            {
              // Mode 1 writes [n] as above. Otherwise it writes the two aogf() strings joined by
              // '|'. The item after '!' is always upper case and between single quotes.
              if (ReferenceMode == 1)
              {
                builder.Append('[');
                builder.Append(externalIndexMap[linkIndex]);
                builder.Append(']');
              }
              else
              {
                string[] parts = sourceLink.aogf();
                builder.Append(parts[0]);
                builder.Append('|');
                builder.Append(parts[1]);
              }

              builder.Append('!');

              CellReference3 reference3 = (CellReference3)sourceLink.aofu()[nameIndex - 1];
              builder.Append('\'');
              builder.Append(reference3.apdr().ToUpper());
              builder.Append('\'');
            }
            else
            {
              // Any other link kind cannot be written, so the whole formula decodes to null.
              return null;
            }

            position += 4;
            break;
          }

        // Code 58 is a 16-bit sheet index followed by a 4-byte cell, 7 bytes in all. The sheet
        // prefix and '!' come from ReferenceFormatter.bhpd, unless the index equals currentSheet.
        case 58:
        case 90:
        case 122:
          {
            starts.Add(builder.Length);
            position++;

            ushort sheetIndex = System.BitConverter.ToUInt16(tokens, position);

            if (currentSheet == -1 || currentSheet != sheetIndex)
            {
              text = ReferenceFormatter.bhpd(sheetIndex, workbook, ReferenceMode, externalIndexMap);
              builder.Append(text);
              builder.Append('!');
            }
            else
            {
              text = string.Empty;
            }

            // In mode 1, a prefix that starts with '#' stands alone: the cell bytes are skipped
            // and nothing follows the '!'. When the prefix is left out, text is empty, so the cell
            // is always written.
            if (ReferenceMode != 1 || text == string.Empty || text[0] != '#')
            {
              position += 2;

              if (applyOffset)
              {
                builder.Append(FormatRelativeCell(tokens, position, row, column));
              }
              else
              {
                builder.Append(FormatCell(tokens, position));
              }

              position += 4;
            }
            else
            {
              position += 6;
            }

            break;
          }
        // Code 59 does the same for an 8-byte area, 11 bytes in all, and passes the caller's
        // applyOffset to FormatArea.
        case 59:
        case 91:
        case 123:
          {
            starts.Add(builder.Length);
            position++;

            ushort sheetIndex = System.BitConverter.ToUInt16(tokens, position);
            if (currentSheet == -1 || currentSheet != sheetIndex)
            {
              text = ReferenceFormatter.bhpd(sheetIndex, workbook, ReferenceMode, externalIndexMap);
              builder.Append(text);
              builder.Append('!');
            }
            else
            {
              text = string.Empty;
            }

            if (ReferenceMode != 1 || text == string.Empty || text[0] != '#')
            {
              position += 2;
              builder.Append(FormatArea(tokens, position, row, column, applyOffset));
              position += 8;
            }
            else
            {
              position += 10;
            }

            break;
          }

        // Codes 60 and 61 take 7 and 11 bytes. The sheet prefix is always written, followed by
        // pooled text, or by '!' alone when the prefix starts with '#'.
        case 60:
        case 92:
        case 124:
          {
            starts.Add(builder.Length);
            position++;
            text = ReferenceFormatter.bhpd(System.BitConverter.ToUInt16(tokens, position), workbook, ReferenceMode, externalIndexMap);

            builder.Append(text);

            if (text[0] != '#')
            {
              builder.Append(StringPool.Lookup(-187807438));
            }
            else
            {
              builder.Append('!');
            }

            position += 6;
            break;
          }

        case 61:
        case 93:
        case 125:
          {
            starts.Add(builder.Length);

            position++;
            text = ReferenceFormatter.bhpd(System.BitConverter.ToUInt16(tokens, position), workbook, ReferenceMode, externalIndexMap);

            builder.Append(text);

            if (text[0] != '#')
            {
              builder.Append(StringPool.Lookup(-187807438));
            }
            else
            {
              builder.Append('!');
            }
            position += 10;
            break;
          }

        // Code 28 is a one-byte error code, turned into text by ErrorValue.FormatCode.
        case 28:
          starts.Add(builder.Length);

          position++;
          builder.Append(ErrorValue.FormatCode(tokens[position]));
          position++;
          break;
        // Any code not listed means the stream cannot be read, so null is returned instead of
        // partial text.
        default:
          return null;
      }
    }

    // The '=' goes in front only after the loop, so every offset on the stack stays correct while
    // operators insert text.
    builder.Insert(0, '=');

    return builder.ToString();
  }

  /// <summary>
  /// Writes a tree of InstructionNode objects into target, recursing into the children. The first
  /// byte of each node is its token code; payloads are read from offset 1, and operator and
  /// function text comes from GetLabel(). No '=' is written and nothing is returned, so a code it
  /// does not handle just adds no text.
  /// </summary>
  internal void AppendParsedToken(System.Text.StringBuilder target, InstructionNode node, int row, int column, bool applyOffset)
  {
    int position = 0;
    byte[] tokens = node.GetBytes();

    switch (tokens[0])
    {
      // Binary operators write the left child, the node's label, then the right child, with no
      // parentheses added.
      case 3:
      case 4:
      case 5:
      case 6:
      case 7:
      case 8:
      case 9:
      case 10:
      case 11:
      case 12:
      case 13:
      case 14:
      case 15:
      case 16:
      case 17:
        {
          AppendParsedToken(target, (InstructionNode)node.GetChildren()[0], row, column, applyOffset);
          target.Append(node.GetLabel());
          AppendParsedToken(target, (InstructionNode)node.GetChildren()[1], row, column, applyOffset);

          return;
        }
      // Prefix operators write the label before their single child; code 20 writes it after.
      case 18:
      case 19:
        {
          target.Append(node.GetLabel());
          AppendParsedToken(target, (InstructionNode)node.GetChildren()[0], row, column, applyOffset);
          return;
        }
      case 20:
        {
          AppendParsedToken(target, (InstructionNode)node.GetChildren()[0], row, column, applyOffset);
          target.Append(node.GetLabel());
          return;
        }
      // Code 21 wraps its child in literal parentheses.
      case 21:
        {
          target.Append('(');
          AppendParsedToken(target, (InstructionNode)node.GetChildren()[0], row, column, applyOffset);
          target.Append(')');
          return;
        }
      // Reads the string literal the same way as DecodeTokens, with the count at offset 1 and the
      // flag at offset 2.
      case 23:
        {
          try
          {
            string text;
            position++;
            byte charCount = tokens[position];

            if (tokens[position + 1] == 0)
            {
              byte[] array = new byte[2 * charCount];
              int i = 0;

              while (i < 2 * charCount)
              {
                if (i % 2 == 0)
                {
                  byte value = tokens[i / 2 + position + 2];

                  if (value != 0)
                  {
                    array[i] = value;
                  }
                  else
                  {
                    array[i] = 44;
                  }
                }

                i++;
              }

              text = System.Text.Encoding.Unicode.GetString(array, 0, array.Length);
              position += charCount + 2;
            }
            else
            {
              text = System.Text.Encoding.Unicode.GetString(tokens, position + 2, 2 * charCount);
              position += 2 * charCount + 2;
            }

            target.Append('"');

            if (!string.IsNullOrEmpty(text))
            {
              text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
              target.Append(text);
            }

            target.Append('"');
            return;
          }
          catch
          {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187793971));
          }
        }
      // The extended token is decoded from offset 0 with extendedFlag false. position moves only
      // locally and is not used afterwards.
      case 24:
        {
          string reference = DecodeExtendedToken(tokens, ref position, row, column, false);
          target.Append(reference);
          return;
        }
      // Code 25 is written as the label with its children in parentheses, but only when the node
      // has a label and at least one child.
      case 25:
        {
          if (node.GetLabel() != null && node.GetChildren().Count > 0)
          {
            target.Append(node.GetLabel());
            target.Append('(');

            for (int i = 0; i < node.GetChildren().Count; i++)
            {
              AppendParsedToken(target, (InstructionNode)node.GetChildren()[i], row, column, applyOffset);
            }

            target.Append(')');
            return;
          }

          break;
        }
      // The byte at offset 1 chooses between the same two pooled texts as in DecodeTokens.
      case 29:
        {
          if (tokens[1] == 0)
          {
            target.Append(StringPool.Lookup(-187751061));
          }
          else
          {
            target.Append(StringPool.Lookup(-187751066));
          }

          return;
        }
      case 30:
        {
          ushort value = System.BitConverter.ToUInt16(tokens, 1);
          target.Append(StringConverter.IntToText(value));
          return;
        }
      case 31:
        {
          double number = System.BitConverter.ToDouble(tokens, 1);

          // Uses the same size thresholds as DecodeTokens to choose the number formatter.
          if (number >= 1E+21 || System.Math.Abs(number) <= 1E-21)
          {
            target.Append(StringConverter.DoubleToInvariantText(number));
            return;
          }

          target.Append(NumericText.ToText(number));

          return;
        }
      // The values come from the node's first child as rows of objects. Values are separated by
      // ',' and rows by ';'; a node without children writes nothing.
      case 32:
      case 64:
      case 96:
        {
          object[][] rows = (node.GetChildren() == null || node.GetChildren().Count == 0) ? null : ((object[][])node.GetChildren()[0]);
          if (rows == null)
          {
            return;
          }
          for (int j = 0; j < rows.Length; j++)
          {
            for (int k = 0; k < rows[j].Length; k++)
            {
              target.Append(rows[j][k]);

              if (k != rows[j].Length - 1)
              {
                target.Append(',');
              }
            }

            if (j != rows.Length - 1)
            {
              target.Append(';');
            }
          }

          return;
        }

      // Fixed and variable functions are both written as the label, '(', each child in order, then
      // ')'.
      case 33:
      case 34:
      case 65:
      case 66:
      case 97:
      case 98:
        {
          target.Append(node.GetLabel());
          target.Append('(');

          for (int l = 0; l < node.GetChildren().Count; l++)
          {
            AppendParsedToken(target, (InstructionNode)node.GetChildren()[l], row, column, applyOffset);
          }

          target.Append(')');
          return;
        }

      // Names, cells and areas read their payload from offset 1, using the same helpers and shift
      // rules as DecodeTokens.
      case 35:
      case 67:
      case 99:
        {
          AppendName(target, tokens, 1);
          return;
        }

      case 36:
      case 68:
      case 100:
        {
          target.Append(FormatCell(tokens, 1));
          return;
        }

      case 37:
      case 69:
      case 101:
        {
          target.Append(FormatArea(tokens, 1, row, column, applyOffset));
          return;
        }

      case 42:
      case 74:
      case 106:
        {
          target.Append(StringPool.Lookup(-187722323));
          return;
        }

      case 44:
      case 76:
      case 108:
        {
          target.Append(FormatRelativeCell(tokens, 1, row, column));
          return;
        }
      case 45:
      case 77:
      case 109:
        {
          target.Append(FormatArea(tokens, 1, row, column, true));
          return;
        }
      // Resolves links the same way as DecodeTokens, but bzov is given linkIndex to find the
      // sheet. An unsupported link kind writes nothing instead of failing the whole formula.
      case 57:
      case 89:
      case 121:
        {
          position++;

          int externIndex = System.BitConverter.ToUInt16(tokens, position);
          int linkIndex = workbook.bcwl().bzow(externIndex);
          NameDefinition sourceLink = null;
          if (workbook.bcwu() != null && linkIndex < workbook.bcwu().Count)
          {
            sourceLink = workbook.bcwu()[linkIndex];
            if (sourceLink.aofx())
            {
              sourceLink = null;
            }
          }

          position += 2;
          int nameIndex = System.BitConverter.ToUInt16(tokens, position);

          if (sourceLink == null)
          {
            NameEntry entry = workbook.bcvx()[nameIndex - 1];
            if (entry.bjep() == 0)
            {
              target.Append(entry.bjed());
            }
            else
            {
              string sheetText = workbook[entry.bjep() - 1].opo();

              if (sheetText.IndexOf(' ') != -1 || sheetText.IndexOf('-') != -1 || sheetText.IndexOf('&') != -1 || NumericText.IsLocalizedNumber(sheetText) || CellReferenceParser.IsValidReference(sheetText))
              {
                sheetText = StringPool.Lookup(-187750150) + sheetText + StringPool.Lookup(-187750150);
              }
              target.Append(sheetText + StringPool.Lookup(-187751250) + entry.bjed());
            }
          }
          else if (sourceLink.aofy())
          {
            CellReference3 reference = (CellReference3)sourceLink.aofu()[nameIndex - 1];
            target.Append(reference.apdr().ToUpper());
          }
          else if ((int)sourceLink.aofs() == 0)
          {
            string sheetName = null;
            if (sourceLink.aofv() != null)
            {
              int sheetIndex = workbook.bcwl().bzov(externIndex, linkIndex);

              if (sheetIndex >= 0 && sheetIndex < sourceLink.aofv().Length)
              {
                sheetName = sourceLink.aofv()[sheetIndex];
              }
            }

            if (ReferenceMode == 1)
            {
              bool quoted = sheetName != null && FormatUtilities.IsLikelyReference(sheetName);

              if (quoted)
              {
                target.Append('\'');
              }

              target.Append('[');
              target.Append(externalIndexMap[linkIndex]);
              target.Append(']');

              if (sheetName != null)
              {
                target.Append(sheetName);
              }

              if (quoted)
              {
                target.Append('\'');
              }
            }
            else
            {
              target.Append('\'');

              if (sheetName != null)
              {
                target.Append('[');
              }

              target.Append(sourceLink.aogg());
              if (sheetName != null)
              {
                target.Append(']');
                target.Append(sheetName);
              }
              target.Append('\'');
            }

            target.Append('!');
            CellReference3 reference2 = (CellReference3)sourceLink.aofu()[nameIndex - 1];
            target.Append(reference2.apdr().ToUpper());
          }
          else if (sourceLink.aofs() == LinkKind.DDELink)
          {
            if (ReferenceMode == 1)
            {
              target.Append('[');
              target.Append(externalIndexMap[linkIndex]);
              target.Append(']');
            }
            else
            {
              string[] parts = sourceLink.aogf();
              target.Append(parts[0]);
              target.Append('|');
              target.Append(parts[1]);
            }

            target.Append('!');
            CellReference3 reference3 = (CellReference3)sourceLink.aofu()[nameIndex - 1];
            target.Append('\'');
            target.Append(reference3.apdr().ToUpper());
            target.Append('\'');
          }

          return;
        }
      // The sheet prefix is always written here, whatever currentSheet would be. The cell follows
      // unless the prefix starts with '#', in any ReferenceMode, and it is never shifted.
      case 58:
      case 90:
      case 122:
        {
          position++;
          ushort sheetIndex = System.BitConverter.ToUInt16(tokens, position);
          string sheetText = ReferenceFormatter.bhpd(sheetIndex, workbook, ReferenceMode, externalIndexMap);
          target.Append(sheetText);
          target.Append('!');

          if (sheetText[0] != '#')
          {
            position += 2;
            target.Append(FormatCell(tokens, position));
          }

          return;
        }
      // The area form passes applyOffset through to FormatArea.
      case 59:
      case 91:
      case 123:
        {
          position++;
          ushort sheetIndex = System.BitConverter.ToUInt16(tokens, position);
          string sheetText = ReferenceFormatter.bhpd(sheetIndex, workbook, ReferenceMode, externalIndexMap);
          target.Append(sheetText);
          target.Append('!');

          if (sheetText[0] != '#')
          {
            position += 2;
            target.Append(FormatArea(tokens, position, row, column, applyOffset));
          }

          return;
        }
      // These codes write only pooled text, with no sheet prefix.
      case 60:
      case 61:
      case 92:
      case 93:
      case 124:
      case 125:
        {
          target.Append(StringPool.Lookup(-187722323));
          return;
        }
      case 28:
        {
          position++;
          target.Append(ErrorValue.FormatCode(tokens[position]));
          break;
        }
      // These codes write nothing when written out from a tree.
      case 22:
      case 26:
      case 27:
      case 38:
      case 39:
      case 40:
      case 41:
      case 43:
      case 46:
      case 47:
      case 48:
      case 49:
      case 50:
      case 51:
      case 52:
      case 53:
      case 54:
      case 55:
      case 56:
      case 62:
      case 63:
      case 70:
      case 71:
      case 72:
      case 73:
      case 75:
      case 78:
      case 79:
      case 80:
      case 81:
      case 82:
      case 83:
      case 84:
      case 85:
      case 86:
      case 87:
      case 88:
      case 94:
      case 95:
      case 102:
      case 103:
      case 104:
      case 105:
      case 107:
      case 110:
      case 111:
      case 112:
      case 113:
      case 114:
      case 115:
      case 116:
      case 117:
      case 118:
      case 119:
      case 120:
        {
          break;
        }
      default:
        {
          return;
        }
    }
  }

  /// <summary>
  /// Handles code 24, whose second byte picks a sub-kind. It returns the text and moves position
  /// past the bytes that sub-kind takes. Sub-kinds not handled below move one byte, past the code
  /// only, and return the pooled text that codes 42 and 43 also write.
  /// </summary>
  private string DecodeExtendedToken(byte[] tokens, ref int position, int row, int column, bool extendedFlag)
  {
    byte kind = tokens[position + 1];
    if (kind <= 7)
    {
      // Sub-kind 7 takes 6 bytes. Text from DateConverter3.bbyz for the byte at the starting
      // position + 4 is written twice, around the pooled text that operator code 17 inserts.
      if (kind == 7)
      {
        position += 6;
        string text = DateConverter3.bbyz(tokens[position - 2]);

        return text + StringPool.Lookup(-187745934) + text;
      }

      // Sub-kind 6 takes 6 bytes and follows the same pattern, using DateConverter3.bbza on the
      // 16-bit value at the starting position + 2.
      if (kind == 6)
      {
        position += 6;
        string text2 = DateConverter3.bbza(System.BitConverter.ToUInt16(tokens, position - 4));
        return text2 + StringPool.Lookup(-187745934) + text2;
      }
    }
    else if (kind == 29)
    {
      // Sub-kind 29 takes 6 bytes. It reads a 32-bit index at position + 2 and resolves it through
      // workbook.bcvt(). The runtime type picks CellFormula.BuildReference or EntryBase.GetLabel;
      // any other value gives the pooled text.
      int index = System.BitConverter.ToInt32(tokens, position + 2);
      position += 6;

      if (workbook.bcvt() != null)
      {
        if (workbook.bcvt() is CellFormula)
        {
          return ((CellFormula)workbook.bcvt()).BuildReference(index, ReferenceMode);
        }

        if (workbook.bcvt() is EntryBase)
        {
          return ((EntryBase)workbook.bcvt()).GetLabel(index);
        }
      }
      return StringPool.Lookup(-187722323);
    }
    else if (kind == 25)
    {
      // SignatureCodec.DescribeEntry may read data past the token stream and reports the new end
      // through end. That value is stored back into tokenEnd before position moves 14 bytes.
      int end = this.tokenEnd;

      string result = SignatureCodec.DescribeEntry(this.workbook, this.cellEditor, tokens, position, row, column, this.ReferenceMode, extendedFlag, externalIndexMap, ref end);

      this.tokenEnd = end;
      position += 14;

      return result;
    }

    position++;

    return StringPool.Lookup(-187722323);
  }

  /// <summary>
  /// Writes one array constant in braces from the data at tokenEnd, then leaves tokenEnd just past
  /// it, so the next array token reads the next block. The first byte plus 1 gives the column
  /// count, and the following 16-bit value plus 1 gives the row count. Values are read row by row,
  /// with ',' between columns and ';' between rows.
  /// </summary>
  private void AppendArrayConstant(byte[] tokens, System.Collections.ArrayList starts)
  {
    starts.Add(builder.Length);
    builder.Append('{');
    // Counts are stored minus one. A byte of 1 and a 16-bit 0 mean 2 columns and 1 row, so two
    // 9-byte numbers make a block of 3 + 18 = 21 bytes.
    int columns = tokens[tokenEnd] + 1;
    tokenEnd++;

    int rows = System.BitConverter.ToUInt16(tokens, tokenEnd) + 1;
    tokenEnd += 2;

    for (int i = 0; i < rows; i++)
    {
      for (int j = 0; j < columns; j++)
      {
        byte kind = tokens[tokenEnd];

        switch (kind)
        {
          // Kind 0 takes 9 bytes and writes no value, leaving an empty slot between separators.
          case 0:
            {
              tokenEnd += 9;
              break;
            }
          // Kind 1 is a double after the kind byte, 9 bytes in all.
          case 1:
            {
              tokenEnd++;

              double value = System.BitConverter.ToDouble(tokens, tokenEnd);
              builder.Append(StringConverter.DoubleToInvariantText(value));
              tokenEnd += 8;
              break;
            }
          // Kind 2 holds a 16-bit count, a flag byte, then the characters. A flag of 0 means one
          // ISO-8859-1 byte per character; any other value means UTF-16. A count of 0 takes only
          // the 3 header bytes and writes empty quotes.
          case 2:
            {
              tokenEnd++;

              ushort charCount = System.BitConverter.ToUInt16(tokens, tokenEnd);
              builder.Append('"');

              if (charCount != 0)
              {
                string value2 = null;

                if (tokens[tokenEnd + 2] == 0)
                {
                  value2 = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(tokens, tokenEnd + 3, charCount);
                  tokenEnd += 3 + charCount;
                }
                else
                {
                  value2 = System.Text.Encoding.Unicode.GetString(tokens, tokenEnd + 3, charCount * 2);
                  tokenEnd += 3 + charCount * 2;
                }

                if (!string.IsNullOrEmpty(value2))
                {
                  value2 = value2.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
                }

                builder.Append(value2);
              }
              else
              {
                tokenEnd += 3;
              }

              builder.Append('"');
              break;
            }

          // Kinds 4 and 16 take 9 bytes, with the value in the byte after the kind. For kind 4, a
          // 1 writes the text that code 29 writes for a nonzero byte, and any other value writes
          // its text for 0. Kind 16 is an error code.
          case 4:
            {
              builder.Append((tokens[tokenEnd + 1] == 1) ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061));
              tokenEnd += 9;
              break;
            }
          case 16:
            {
              builder.Append(ErrorValue.FormatCode(tokens[tokenEnd + 1]));
              tokenEnd += 9;
              break;
            }
          default:
            {
              continue;
            }
        }

        if (j != columns - 1)
        {
          builder.Append(',');
        }
      }
      if (i != rows - 1)
      {
        builder.Append(';');
      }
    }
    builder.Append('}');
  }

  /// <summary>
  /// Handles the attribute byte at position, which 2 data bytes follow, and returns where the next
  /// token begins. Attribute 16 wraps the last operand in the pooled text that var-arg index 4
  /// uses, plus ')'. Attribute 4 also skips as many bytes as the 16-bit value right after those 3
  /// bytes gives. Every other attribute moves 3 bytes.
  /// </summary>
  private int ApplyAttribute(byte[] tokens, int position, System.Collections.ArrayList starts)
  {
    if (tokens[position] == 16)
    {
      int index = (int)starts[starts.Count - 1];
      builder.Insert(index, StringPool.Lookup(-187794020));
      builder.Append(')');
      position += 3;
    }
    else if (tokens[position] != 4)
    {
      position += 3;
    }
    else
    {
      position += 3;
      int skip = System.BitConverter.ToUInt16(tokens, position);
      position += skip;
    }
    return position;
  }

  /// <summary>
  /// Formats the 8-byte area payload: rows at offsets 0 and 2, columns at 4 and 6, each column
  /// followed by a flag byte. Bit 128 marks a relative row and bit 64 a relative column. Relative
  /// parts are shifted by row and column only when applyOffset is set; absolute parts get '$'. Rows
  /// are written 1-based.
  /// </summary>
  private string FormatArea(byte[] tokens, int position, int row, int column, bool applyOffset)
  {
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

    ushort firstRow = System.BitConverter.ToUInt16(tokens, position);
    byte firstColumn = tokens[position + 4];
    int adjustedRow;

    // Sums wrap around 65536 rows. A stored row of 65535 with row 4 gives 65539, which becomes 3,
    // so a stored 65535 acts as an offset of -1.
    if (firstRow + row > 65535)
    {
      adjustedRow = firstRow + row - ushort.MaxValue - 1;
    }
    else
    {
      adjustedRow = firstRow + row;
    }

    int adjustedColumn;

    // Columns wrap the same way around 256: 255 + 2 = 257 becomes 1.
    if (firstColumn + column > 255)
    {
      adjustedColumn = firstColumn + column - byte.MaxValue - 1;
    }
    else
    {
      adjustedColumn = firstColumn + column;
    }

    bool firstRowAbsolute = true;
    bool firstColumnAbsolute = true;

    if ((tokens[position + 5] & 128) != 0)
    {
      firstRowAbsolute = false;

      if (applyOffset)
      {
        firstRow = (ushort)adjustedRow;
      }
    }

    if ((tokens[position + 5] & 64) != 0)
    {
      firstColumnAbsolute = false;

      if (applyOffset)
      {
        firstColumn = (byte)adjustedColumn;
      }
    }

    ushort lastRow = System.BitConverter.ToUInt16(tokens, position + 2);
    byte lastColumn = tokens[position + 6];

    if (lastRow + row > 65535)
    {
      adjustedRow = lastRow + row - ushort.MaxValue - 1;
    }
    else
    {
      adjustedRow = lastRow + row;
    }

    if (lastColumn + column > 255)
    {
      adjustedColumn = lastColumn + column - byte.MaxValue - 1;
    }
    else
    {
      adjustedColumn = lastColumn + column;
    }

    bool lastRowAbsolute = true;
    bool lastColumnAbsolute = true;

    if ((tokens[position + 7] & 128) != 0)
    {
      lastRowAbsolute = false;

      if (applyOffset)
      {
        lastRow = (ushort)adjustedRow;
      }
    }

    if ((tokens[position + 7] & 64) != 0)
    {
      lastColumnAbsolute = false;

      if (applyOffset)
      {
        lastColumn = (byte)adjustedColumn;
      }
    }

    // When rows run from 0 to 65535 after shifting, the area is written as a column span with no
    // row numbers.
    if (firstRow == 0 && lastRow == 65535)
    {
      if (firstColumnAbsolute)
      {
        stringBuilder.Append('$');
      }

      DateConverter3.bbyy(stringBuilder, firstColumn);
      stringBuilder.Append(':');

      if (lastColumnAbsolute)
      {
        stringBuilder.Append('$');
      }

      DateConverter3.bbyy(stringBuilder, lastColumn);
      return stringBuilder.ToString();
    }

    // When columns run from 0 to 255, the area is written as a row span using only the 1-based row
    // numbers.
    if (firstColumn == 0 && lastColumn == 255)
    {
      if (firstRowAbsolute)
      {
        stringBuilder.Append('$');
      }

      stringBuilder.Append(firstRow + 1);
      stringBuilder.Append(':');

      if (lastRowAbsolute)
      {
        stringBuilder.Append('$');
      }

      stringBuilder.Append(lastRow + 1);
      return stringBuilder.ToString();
    }

    // Otherwise both corners are written in full, separated by ':'.
    if (firstColumnAbsolute)
    {
      stringBuilder.Append('$');
    }

    DateConverter3.bbyy(stringBuilder, firstColumn);

    if (firstRowAbsolute)
    {
      stringBuilder.Append('$');
    }

    stringBuilder.Append(firstRow + 1);
    stringBuilder.Append(':');

    if (lastColumnAbsolute)
    {
      stringBuilder.Append('$');
    }

    DateConverter3.bbyy(stringBuilder, lastColumn);

    if (lastRowAbsolute)
    {
      stringBuilder.Append('$');
    }

    stringBuilder.Append(lastRow + 1);
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Formats a 4-byte cell payload (row, column, flags) and always shifts its relative parts by row
  /// and column, wrapping at 256 columns and 65536 rows. Bit 64 clear means an absolute column, and
  /// bit 128 clear an absolute row; each is written with '$' and not shifted. For example, a
  /// relative stored row of 65535 with row 10 gives 65545, wraps to 9 and is written as 10.
  /// </summary>
  private string FormatRelativeCell(byte[] tokens, int position, int row, int column)
  {
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
    ushort cellRow = System.BitConverter.ToUInt16(tokens, position);
    byte cellColumn = tokens[position + 2];
    byte flags = tokens[position + 3];

    if ((flags & 64) == 0)
    {
      stringBuilder.Append('$');
      DateConverter3.bbyy(stringBuilder, cellColumn);
    }
    else
    {
      int value;
      if (cellColumn + column > 255)
      {
        value = cellColumn + column - byte.MaxValue - 1;
      }
      else
      {
        value = cellColumn + column;
      }
      DateConverter3.bbyy(stringBuilder, value);
    }

    if ((flags & 128) == 0)
    {
      stringBuilder.Append('$');
      stringBuilder.Append(cellRow + 1);
    }
    else
    {
      int adjustedRow;
      if (cellRow + row > 65535)
      {
        adjustedRow = cellRow + row - ushort.MaxValue - 1;
      }
      else
      {
        adjustedRow = cellRow + row;
      }
      stringBuilder.Append(adjustedRow + 1);
    }

    return stringBuilder.ToString();
  }

  /// <summary>
  /// Formats a 4-byte cell payload as stored, without shifting. Flag bits 64 and 128 clear the
  /// column and row absolute markers passed to DateConverter3.bbyy.
  /// </summary>
  private string FormatCell(byte[] tokens, int position)
  {
    ushort row = System.BitConverter.ToUInt16(tokens, position);
    byte column = tokens[position + 2];
    bool rowAbsolute = true;
    bool columnAbsolute = true;

    byte flags = tokens[position + 3];

    if ((flags & 64) != 0)
    {
      columnAbsolute = false;
    }
    if ((flags & 128) != 0)
    {
      rowAbsolute = false;
    }

    return DateConverter3.bbyy(row, column, rowAbsolute, columnAbsolute);
  }


  /// <summary>
  /// Used for var-arg index 255, where the count byte includes one extra operand, pushed first,
  /// that holds the function name. Commas go between the real arguments, and the pooled text that
  /// follows function names goes right after the name operand. For count 3 with operands N, X, Y at
  /// starts 0, 1, 2: ',' goes in at 2, the pooled text at 1, and only start 0 remains.
  /// </summary>
  private void InsertCustomFunction(byte[] tokens, int position, System.Collections.ArrayList starts)
  {
    int separators = tokens[position] - 1;
    // Commas are inserted from right to left, so each insert shifts only text after the starts
    // still to be used.
    for (int i = 1; i < separators; i++)
    {
      int index = (int)starts[starts.Count - i];
      builder.Insert(index, ',');
    }

    int first = starts.Count - separators;
    int nameIndex;

    // With count 1 there are no arguments, so the pooled text goes at the end of builder, after
    // the name.
    if (first < starts.Count)
    {
      nameIndex = (int)starts[first];
    }
    else
    {
      nameIndex = builder.Length;
    }

    builder.Insert(nameIndex, StringPool.Lookup(-187749581));

    if (tokens[position] - 1 > 0)
    {
      starts.RemoveRange(starts.Count - tokens[position] + 1, tokens[position] - 1);
    }

    builder.Append(')');
  }

  /// <summary>
  /// Wraps the last argumentCount operands as name plus pooled text, with commas between them,
  /// leaving one start for the result. With no arguments, the name is appended and its start pushed
  /// so it counts as an operand. No ')' is appended here; the caller adds it.
  /// </summary>
  private void InsertFunction(string name, int argumentCount, System.Collections.ArrayList starts)
  {
    int start = 0;
    for (int i = 1; i < argumentCount; i++)
    {
      start = (int)starts[starts.Count - i];
      builder.Insert(start, ',');
    }

    int first = starts.Count - argumentCount;

    if (first < starts.Count)
    {
      start = (int)starts[first];
    }
    else
    {
      start = builder.Length;
      starts.Add(start);
    }

    builder.Insert(start, name + StringPool.Lookup(-187749581));
    if (argumentCount - 1 > 0)
    {
      starts.RemoveRange(starts.Count - argumentCount + 1, argumentCount - 1);
    }
  }

  /// <summary>
  /// Reads the argument-count byte at position and the 16-bit function index after it; index 255
  /// goes to InsertCustomFunction. Otherwise commas go between the last count operands, a name is
  /// inserted at the first of them, their starts are cut to one, and ')' is appended. For count 2
  /// with X and Y at starts 0 and 1: ',' goes in at 1, the name at 0, and start 1 is popped.
  /// </summary>
  private void InsertVarArgFunction(byte[] tokens, int position, System.Collections.ArrayList starts)
  {
    ushort functionIndex = System.BitConverter.ToUInt16(tokens, position + 1);

    if (functionIndex == 255)
    {
      InsertCustomFunction(tokens, position, starts);
      return;
    }

    for (int i = 1; i < tokens[position]; i++)
    {
      int index = (int)starts[starts.Count - i];
      builder.Insert(index, ',');
    }

    int first = starts.Count - tokens[position];
    int start;

    if (first < starts.Count)
    {
      start = (int)starts[first];
    }
    else
    {
      start = builder.Length;
      starts.Add(start);
    }

    // Each listed index inserts one pooled text; indexes 13 and 204 use the same one.
    switch (functionIndex)
    {
      case 0:
        builder.Insert(start, StringPool.Lookup(-187794335));
        break;

      case 1:
        builder.Insert(start, StringPool.Lookup(-187794316));
        break;

      case 4:
        builder.Insert(start, StringPool.Lookup(-187794020));
        break;

      case 5:
        builder.Insert(start, StringPool.Lookup(-187794306));
        break;

      case 6:
        builder.Insert(start, StringPool.Lookup(-187797918));
        break;

      case 7:
        builder.Insert(start, StringPool.Lookup(-187797607));
        break;

      case 8:
        builder.Insert(start, StringPool.Lookup(-187794353));
        break;

      case 9:
        builder.Insert(start, StringPool.Lookup(-187794352));
        break;

      case 11:
        builder.Insert(start, StringPool.Lookup(-187794394));
        break;

      case 12:
        builder.Insert(start, StringPool.Lookup(-187794389));
        break;

      case 13:
        builder.Insert(start, StringPool.Lookup(-187794370));
        break;

      case 14:
        builder.Insert(start, StringPool.Lookup(-187794420));
        break;

      case 28:
        builder.Insert(start, StringPool.Lookup(-187794413));
        break;

      case 29:
        builder.Insert(start, StringPool.Lookup(-187794207));
        break;

      case 36:
        builder.Insert(start, StringPool.Lookup(-187794188));
        break;

      case 37:
        builder.Insert(start, StringPool.Lookup(-187794183));
        break;

      case 46:
        builder.Insert(start, StringPool.Lookup(-187794237));
        break;

      case 49:
        builder.Insert(start, StringPool.Lookup(-187794220));
        break;

      case 50:
        builder.Insert(start, StringPool.Lookup(-187794214));
        break;

      case 51:
        builder.Insert(start, StringPool.Lookup(-187794263));
        break;

      case 52:
        builder.Insert(start, StringPool.Lookup(-187794241));
        break;

      case 56:
        builder.Insert(start, StringPool.Lookup(-187794291));
        break;

      case 57:
        builder.Insert(start, StringPool.Lookup(-187794281));
        break;

      case 58:
        builder.Insert(start, StringPool.Lookup(-187807288));
        break;

      case 59:
        builder.Insert(start, StringPool.Lookup(-187794279));
        break;

      case 62:
        builder.Insert(start, StringPool.Lookup(-187793566));
        break;

      case 64:
        builder.Insert(start, StringPool.Lookup(-187793545));
        break;

      case 70:
        builder.Insert(start, StringPool.Lookup(-187793542));
        break;

      case 78:
        builder.Insert(start, StringPool.Lookup(-187793589));
        break;

      case 82:
        builder.Insert(start, StringPool.Lookup(-187793575));
        break;

      case 100:
        builder.Insert(start, StringPool.Lookup(-187793617));
        break;

      case 101:
        builder.Insert(start, StringPool.Lookup(-187793603));
        break;

      case 102:
        builder.Insert(start, StringPool.Lookup(-187793662));
        break;

      case 109:
        builder.Insert(start, StringPool.Lookup(-187793645));
        break;

      case 115:
        builder.Insert(start, StringPool.Lookup(-187793436));
        break;

      case 116:
        builder.Insert(start, StringPool.Lookup(-187793432));
        break;

      case 120:
        builder.Insert(start, StringPool.Lookup(-187793409));
        break;

      case 124:
        builder.Insert(start, StringPool.Lookup(-187793463));
        break;

      case 125:
        builder.Insert(start, StringPool.Lookup(-187793443));
        break;

      case 144:
        builder.Insert(start, StringPool.Lookup(-187793503));
        break;

      case 148:
        builder.Insert(start, StringPool.Lookup(-187793494));
        break;

      case 167:
        builder.Insert(start, StringPool.Lookup(-187807268));
        break;

      case 168:
        builder.Insert(start, StringPool.Lookup(-187807328));
        break;

      case 169:
        builder.Insert(start, StringPool.Lookup(-187793478));
        break;

      case 183:
        builder.Insert(start, StringPool.Lookup(-187793528));
        break;

      case 193:
        builder.Insert(start, StringPool.Lookup(-187797811));
        break;

      case 194:
        builder.Insert(start, StringPool.Lookup(-187793511));
        break;

      case 197:
        builder.Insert(start, StringPool.Lookup(-187793811));
        break;

      case 204:
        builder.Insert(start, StringPool.Lookup(-187794370));
        break;

      case 216:
        builder.Insert(start, StringPool.Lookup(-187793808));
        break;

      case 219:
        builder.Insert(start, StringPool.Lookup(-187793852));
        break;

      case 220:
        builder.Insert(start, StringPool.Lookup(-187793835));
        break;

      case 227:
        builder.Insert(start, StringPool.Lookup(-187793830));
        break;

      case 228:
        builder.Insert(start, StringPool.Lookup(-187793880));
        break;

      case 269:
        builder.Insert(start, StringPool.Lookup(-187793862));
        break;

      case 270:
        builder.Insert(start, StringPool.Lookup(-187793912));
        break;

      case 272:
        builder.Insert(start, StringPool.Lookup(-187793896));
        break;

      case 317:
        builder.Insert(start, StringPool.Lookup(-187793687));
        break;

      case 318:
        builder.Insert(start, StringPool.Lookup(-187793667));
        break;

      case 319:
        builder.Insert(start, StringPool.Lookup(-187793728));
        break;

      case 320:
        builder.Insert(start, StringPool.Lookup(-187793711));
        break;

      case 321:
        builder.Insert(start, StringPool.Lookup(-187793754));
        break;

      case 322:
        builder.Insert(start, StringPool.Lookup(-187793739));
        break;

      case 323:
        builder.Insert(start, StringPool.Lookup(-187793735));
        break;

      case 324:
        builder.Insert(start, StringPool.Lookup(-187793779));
        break;

      case 329:
        builder.Insert(start, StringPool.Lookup(-187793776));
        break;

      case 330:
        builder.Insert(start, StringPool.Lookup(-187797139));
        break;

      case 336:
        builder.Insert(start, StringPool.Lookup(-187797135));
        break;

      case 344:
        builder.Insert(start, StringPool.Lookup(-187797182));
        break;

      case 345:
        builder.Insert(start, StringPool.Lookup(-187797166));
        break;

      case 354:
        builder.Insert(start, StringPool.Lookup(-187797215));
        break;

      case 358:
        builder.Insert(start, StringPool.Lookup(-187797196));
        break;

      case 359:
        builder.Insert(start, StringPool.Lookup(-187797248));
        break;

      case 361:
        builder.Insert(start, StringPool.Lookup(-187797229));
        break;

      case 363:
        builder.Insert(start, StringPool.Lookup(-187797021));
        break;

      case 364:
        builder.Insert(start, StringPool.Lookup(-187797001));
        break;

      case 366:
        builder.Insert(start, StringPool.Lookup(-187797052));
        break;

      case 367:
        builder.Insert(start, StringPool.Lookup(-187797046));
        break;

      // Any other index is named by FunctionInfo.sfm, followed by the pooled text used after
      // function names. An unknown index adds only the commas, pops nothing and appends no ')'.
      default:
        {
          FunctionInfo info = FunctionInfo.sfm(functionIndex);

          if (info == null)
          {
            return;
          }

          builder.Insert(start, info.seq + StringPool.Lookup(-187749581));
          break;
        }
    }

    if (tokens[position] - 1 > 0)
    {
      starts.RemoveRange(starts.Count - tokens[position] + 1, tokens[position] - 1);
    }

    builder.Append(')');
  }

  /// <summary>
  /// Builds a dictionary keyed by function index from the rows; if an index appeared twice, its
  /// last row would win. Name keys are passed to StringPool.Lookup only when InsertFixedFunction
  /// uses them.
  /// </summary>
  private static System.Collections.Generic.Dictionary<int, int[]> CreateFixedFunctionTable()
  {
    // function index, name key, argument count
    int[,] rows =
    {
      { 2, -187797026, 1 },
      { 3, -187797086, 1 },
      { 10, -187797069, 0 },
      { 15, -187797115, 1 },
      { 16, -187797106, 1 },
      { 17, -187797101, 1 },
      { 18, -187797404, 1 },
      { 19, -187797400, 0 },
      { 20, -187797390, 1 },
      { 21, -187797434, 1 },
      { 22, -187797429, 1 },
      { 23, -187797411, 1 },
      { 24, -187797472, 1 },
      { 25, -187797451, 1 },
      { 26, -187797442, 1 },
      { 27, -187797502, 2 },
      { 30, -187797487, 2 },
      { 31, -187797275, 3 },
      { 32, -187797266, 1 },
      { 33, -187797261, 1 },
      { 34, -187797306, 0 },
      { 35, -187797302, 0 },
      { 38, -187797287, 1 },
      { 39, -187797342, 2 },
      { 40, -187797321, 3 },
      { 41, -187797371, 3 },
      { 42, -187797367, 3 },
      { 43, -187797351, 3 },
      { 44, -187796627, 3 },
      { 45, -187796623, 3 },
      { 47, -187796665, 3 },
      { 48, -187796661, 2 },
      { 63, -187796641, 0 },
      { 65, -187796701, 3 },
      { 66, -187796681, 3 },
      { 67, -187796677, 1 },
      { 68, -187796724, 1 },
      { 69, -187796717, 1 },
      { 71, -187796505, 1 },
      { 72, -187796501, 1 },
      { 73, -187796487, 1 },
      { 74, -187796529, 0 },
      { 75, -187796528, 1 },
      { 76, -187796569, 1 },
      { 77, -187796565, 1 },
      { 83, -187796552, 1 },
      { 97, -187796597, 2 },
      { 98, -187796578, 1 },
      { 99, -187796894, 1 },
      { 105, -187796874, 1 },
      { 111, -187796923, 1 },
      { 112, -187796919, 1 },
      { 113, -187796900, 1 },
      { 114, -187796957, 1 },
      { 117, -187796943, 2 },
      { 118, -187796988, 1 },
      { 119, -187796984, 4 },
      { 121, -187796967, 1 },
      { 126, -187807308, 1 },
      { 127, -187796755, 1 },
      { 128, -187796749, 1 },
      { 129, -187796797, 1 },
      { 130, -187796784, 1 },
      { 131, -187796773, 1 },
      { 140, -187796830, 1 },
      { 141, -187796803, 1 },
      { 142, -187796852, 3 },
      { 143, -187796847, 4 },
      { 163, -187796838, 1 },
      { 164, -187796117, 1 },
      { 165, -187796101, 2 },
      { 184, -187796146, 1 },
      { 189, -187796142, 3 },
      { 190, -187796190, 1 },
      { 195, -187796163, 3 },
      { 196, -187796222, 3 },
      { 198, -187796207, 1 },
      { 199, -187796000, 3 },
      { 212, -187795983, 2 },
      { 213, -187796026, 2 },
      { 214, -187796015, 1 },
      { 215, -187796006, 1 },
      { 221, -187796054, 0 },
      { 229, -187796039, 1 },
      { 230, -187796083, 1 },
      { 231, -187796079, 1 },
      { 232, -187796379, 1 },
      { 233, -187796376, 1 },
      { 234, -187796353, 1 },
      { 235, -187796414, 3 },
      { 252, -187796394, 2 },
      { 273, -187796447, 4 },
      { 274, -187796432, 2 },
      { 275, -187796479, 2 },
      { 276, -187796457, 2 },
      { 277, -187796251, 3 },
      { 278, -187796233, 3 },
      { 279, -187796282, 1 },
      { 280, -187796278, 3 },
      { 281, -187796315, 3 },
      { 282, -187796312, 3 },
      { 283, -187796292, 1 },
      { 284, -187796350, 1 },
      { 285, -187795588, 2 },
      { 286, -187796323, 4 },
      { 287, -187795604, 3 },
      { 288, -187795645, 2 },
      { 289, -187795632, 4 },
      { 290, -187795667, 3 },
      { 291, -187795650, 3 },
      { 292, -187795700, 3 },
      { 293, -187795688, 4 },
      { 294, -187795480, 1 },
      { 295, -187795461, 3 },
      { 296, -187795512, 1 },
      { 297, -187795496, 3 },
      { 298, -187795531, 1 },
      { 299, -187795522, 2 },
      { 300, -187795572, 3 },
      { 301, -187795555, 3 },
      { 302, -187795872, 4 },
      { 303, -187795855, 2 },
      { 304, -187795898, 2 },
      { 305, -187795882, 2 },
      { 306, -187795930, 2 },
      { 307, -187795913, 2 },
      { 308, -187795963, 2 },
      { 309, -187795960, 3 },
      { 310, -187795944, 2 },
      { 311, -187795729, 2 },
      { 312, -187795714, 2 },
      { 313, -187795761, 2 },
      { 314, -187795760, 2 },
      { 315, -187795801, 2 },
      { 316, -187795798, 4 },
      { 325, -187797597, 2 },
      { 326, -187797578, 2 },
      { 327, -187795783, 2 },
      { 328, -187795831, 2 },
      { 331, -187795813, 2 },
      { 332, -187807381, 2 },
      { 337, -187807361, 2 },
      { 342, -187807422, 1 },
      { 343, -187807405, 1 },
      { 346, -187797847, 2 },
      { 347, -187807456, 1 },
    };

    System.Collections.Generic.Dictionary<int, int[]> table = new System.Collections.Generic.Dictionary<int, int[]>();
    for (int i = 0; i < rows.GetLength(0); i++)
    {
      table[rows[i, 0]] = new int[] { rows[i, 1], rows[i, 2] };
    }

    return table;
  }

  /// <summary>
  /// Joins the last argumentCount operands with commas and puts name before the first one, so only
  /// the first operand's start remains. Returns false and changes nothing when the stack holds too
  /// few operands. No pooled text is added after name here; the only caller passes counts of 2 or
  /// more.
  /// </summary>
  private bool WrapArguments(System.Collections.ArrayList starts, string name, int argumentCount)
  {
    if (starts.Count < argumentCount)
    {
      return false;
    }

    for (int i = 1; i < argumentCount; i++)
    {
      int index = (int)starts[starts.Count - i];
      builder.Insert(index, ',');
    }

    int start = (int)starts[starts.Count - argumentCount];
    builder.Insert(start, name);
    starts.RemoveRange(starts.Count - argumentCount + 1, argumentCount - 1);
    return true;
  }

  /// <summary>
  /// Writes a fixed-argument function whose 16-bit index is at position, then appends ')'. A table
  /// entry gives the name and count. With no arguments the name is appended as a new operand, with
  /// one it goes before the last operand, and with more it goes through WrapArguments. Indexes 351
  /// and 352 use InsertFunction with 3 and 1 arguments; any other index uses FunctionInfo.sfm, with
  /// seq as the name and ses as the count. An early return leaves out the ')'.
  /// </summary>
  private void InsertFixedFunction(byte[] tokens, int position, System.Collections.ArrayList starts)
  {
    ushort functionIndex = System.BitConverter.ToUInt16(tokens, position);
    int[] entry;

    if (fixedFunctions.TryGetValue(functionIndex, out entry))
    {
      string name = StringPool.Lookup(entry[0]);
      int argumentCount = entry[1];

      if (argumentCount == 0)
      {
        starts.Add(builder.Length);
        builder.Append(name);
      }
      else if (argumentCount == 1)
      {
        int start = (int)starts[starts.Count - 1];
        builder.Insert(start, name);
      }
      else if (!WrapArguments(starts, name, argumentCount))
      {
        return;
      }
    }
    else if (functionIndex == 351)
    {
      InsertFunction(StringPool.Lookup(-187807301), 3, starts);
    }
    else if (functionIndex == 352)
    {
      InsertFunction(StringPool.Lookup(-187807351), 1, starts);
    }
    else
    {
      FunctionInfo info = FunctionInfo.sfm(functionIndex);
      if (info == null)
      {
        return;
      }

      if (starts.Count < info.ses)
      {
        return;
      }

      for (int i = 1; i < info.ses; i++)
      {
        int index = (int)starts[starts.Count - i];
        builder.Insert(index, ',');
      }

      int start;
      // A function with no arguments starts at the end of builder, and its start is pushed so it
      // becomes an operand.
      if (info.ses > 0)
      {
        start = (int)starts[starts.Count - info.ses];
      }
      else
      {
        start = builder.Length;
      }

      builder.Insert(start, info.seq + StringPool.Lookup(-187749581));

      if (info.ses > 1)
      {
        starts.RemoveRange(starts.Count - info.ses + 1, info.ses - 1);
      }

      // After popping, the top entry is set to start, where the function text now begins.
      if (info.ses > 0)
      {
        starts[starts.Count - 1] = start;
      }
      else
      {
        starts.Add(start);
      }
    }

    builder.Append(')');
  }
}
