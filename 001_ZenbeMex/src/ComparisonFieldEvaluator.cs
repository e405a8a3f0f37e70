/*
 * Evaluates a comparison field to a boolean result or a text annotation. A comparison evaluator
 * set in the field's options is tried first; otherwise the parsed operands are checked and
 * resolved through bookmarks or field evaluation. Each side then becomes either a literal-text
 * result or a value with a number. If either side is literal text, the sides are compared as
 * strings, with optional wildcard matching; otherwise their numbers are compared. Every path, text
 * or numeric, ends in CompareNumbers, which applies the relational operator.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using System;
using System.Text;
using System.Text.RegularExpressions;

internal sealed partial class ComparisonFieldEvaluator
{
  /// <summary>
  /// Operand texts, literal flags and operator taken from the parsed comparison; read-only after
  /// construction.
  /// </summary>
  private readonly ComparisonFieldEvaluator.ComparisonOperands operands;
  private readonly FieldInput fieldInput;

  private ComparisonFieldEvaluator(Field field, ComparisonFieldEvaluator.ComparisonOperands parsed)
  {
    this.operands = parsed;
    // Wraps the field so bookmark lookups and field evaluation can use it.
    this.fieldInput = new FieldInput(field);
  }

  internal static FieldResult Evaluate(Field field, ISymbolPair comparison)
  {
    // A non-null result from the option-supplied evaluator decides the outcome. A non-empty
    // ErrorMessage becomes an annotation in place of the boolean. A null result falls through to
    // the built-in path.
    if (field.fewc().FieldOptions.ComparisonExpressionEvaluator is IComparisonExpressionEvaluator expressionEvaluator)
    {
      ComparisonEvaluationResult evaluationResult = expressionEvaluator.Evaluate(field, new ComparisonExpression(comparison.fjud, comparison.fjue, comparison.fjuf));
      if (evaluationResult != null)
        return !string.IsNullOrEmpty(evaluationResult.ErrorMessage) ? (FieldResult) new TextAnnotation(evaluationResult.ErrorMessage) : new BooleanValue(evaluationResult.Result);
    }
    return new ComparisonFieldEvaluator(field, new ComparisonFieldEvaluator.ComparisonOperands(comparison)).EvaluateComparison();
  }

  private FieldResult EvaluateComparison()
  {
    // The checks run in this order, so a missing operator yields true before the right operand is
    // looked at.
    if (this.operands.faun() == null)
      return new TextAnnotation(StringTable2.Lookup(-2076818597));
    if (this.operands.faup() == null)
      return new BooleanValue(true);
    if (!ComparisonFieldEvaluator.IsComparisonOperator(this.operands.faup()))
      return new TextAnnotation(StringTable2.Lookup(-2076818562));
    if (this.operands.fauq() == null)
      return new TextAnnotation(StringTable2.Lookup(-2076818552));
    FieldResult rightResult = null;
    FieldResult leftResult = null;
    // How each side is resolved depends on the two literal flags, and the resolved values are
    // assigned crosswise. When only the right flag is set and the left text names no bookmark,
    // both sides are evaluated as field values instead.
    if (this.operands.fauo() && this.operands.faur())
    {
      leftResult = new NamedFieldEvaluator(this.operands.faun());
      rightResult = new NamedFieldEvaluator(this.operands.fauq());
    }
    else if (this.operands.fauo())
    {
      leftResult = new NamedFieldEvaluator(this.operands.faun());
      rightResult = this.FindBookmarkValue(this.operands.fauq());
    }
    else if (this.operands.faur())
    {
      leftResult = this.FindBookmarkValue(this.operands.faun());
      if (leftResult != null)
      {
        rightResult = new NamedFieldEvaluator(this.operands.fauq());
      }
      else
      {
        leftResult = FieldEvaluator.EvaluateFieldValueText(this.fieldInput, this.operands.faun(), false);
        rightResult = FieldEvaluator.EvaluateFieldValue(this.fieldInput, this.operands.fauq());
      }
    }
    else
    {
      FieldValue3 leftValue = this.EvaluateOperand(this.operands.faun());
      FieldValue3 rightValue = this.EvaluateOperand(this.operands.fauq());
      // When both values report cncc() as true, no results are set here, so both sides fall back
      // to their literal operand text below.
      if (leftValue == null || !leftValue.cncc() || rightValue == null || !rightValue.cncc())
      {
        if (leftValue != null)
          leftResult = leftValue.cncb();
        if (rightValue != null)
          rightResult = rightValue.cncb();
      }
    }
    // After this, neither result is null: any unusable result is replaced by a literal wrapper of
    // the operand text.
    leftResult = ComparisonFieldEvaluator.FallbackToLiteral(leftResult, this.operands.faun());
    rightResult = ComparisonFieldEvaluator.FallbackToLiteral(rightResult, this.operands.fauq());
    bool leftIsLiteral = leftResult is NamedFieldEvaluator;
    bool rightIsLiteral = rightResult is NamedFieldEvaluator;
    if (leftIsLiteral | rightIsLiteral)
    {
      string leftText = leftIsLiteral ? leftResult.avqa() : this.operands.faun();
      string rightText = rightIsLiteral ? rightResult.avqa() : this.operands.fauq();
      // Text mode, which allows wildcard matching in CompareStrings, is used when the right side
      // is flagged literal, is empty, or starts with a non-digit. For example, "abc" gives text
      // mode and "5x" does not.
      bool treatAsText = this.operands.faur() || string.IsNullOrEmpty(rightText) || !char.IsDigit(rightText[0]);
      return new BooleanValue(this.CompareStrings(leftText, rightText, treatAsText));
    }
    // Both sides are non-literal values here, so their numeric forms are compared.
    return new BooleanValue(this.CompareNumbers(leftResult.avpy(), rightResult.avpy()));
  }

  private FieldValue3 EvaluateOperand(string expression)
  {
    // A bookmark name is replaced by the bookmark's own expression before evaluation. If that
    // evaluation gives nothing, the bookmark value itself is returned, wrapped with a false flag.
    NamedFieldEvaluator ordinaryControlField = this.FindBookmarkValue(expression);
    if (ordinaryControlField != null)
      expression = ordinaryControlField.Expression();
    FieldValue3 operandValue = FieldEvaluator.EvaluateFieldResult(this.fieldInput, expression, true);
    if (operandValue != null)
      return operandValue;
    return ordinaryControlField == null ? null : new FieldValue3(ordinaryControlField, false);
  }

  private static FieldResult FallbackToLiteral(FieldResult toFilter, string src) => !ComparisonFieldEvaluator.IsUsableResult(toFilter) ? new NamedFieldEvaluator(src) : toFilter;

  /// <summary>
  /// Null results, results where avqb() is true, and boolean results count as unusable and trigger
  /// the literal fallback.
  /// </summary>
  private static bool IsUsableResult(FieldResult toCheck)
  {
    if (toCheck == null || toCheck.avqb())
      return false;
    switch (toCheck)
    {
      case BooleanValue _:
        return false;
      default:
        return true;
    }
  }

  private NamedFieldEvaluator FindBookmarkValue(string name)
  {
    Bookmark bookmark = FieldTypes.FindFieldBookmark(this.fieldInput.GetField(), name);
    return bookmark == null ? null : new NamedFieldEvaluator(bookmark.fchk(true));
  }

  private bool CompareStrings(string a, string b, bool useFieldOption)
  {
    // Wildcards apply only in text mode and only for the equal or not-equal operator. Any other
    // case compares the numeric result of StringHelper.IsValid against zero using the operator.
    useFieldOption = useFieldOption && (this.IsEqualOperator() || this.IsNotEqualOperator());
    bool hasWildcard = b.IndexOf('?') != -1 || b.IndexOf('*') != -1;
    if (!useFieldOption || !hasWildcard)
      return this.CompareNumbers(StringHelper.IsValid(a, b), 0.0);
    Regex regex = new Regex(ComparisonFieldEvaluator.BuildWildcardPattern(b, a));
    // For equality, a match gives true. For not-equal, a failed match gives true.
    return regex.IsMatch(a) == this.IsEqualOperator();
  }

  private static string BuildWildcardPattern(string pattern, string text)
  {
    StringBuilder stringBuilder = new StringBuilder(StringTable2.Lookup(-2076818468));
    string input = pattern;
    int patternLength = pattern.Length;
    int starIndex = input.IndexOf('*');
    // The pattern is trimmed only when its first star is neither the first nor the last character.
    if (starIndex > 0 && starIndex < patternLength - 1)
    {
      // If the text is exactly as long as the part before the star, every star becomes a
      // single-character wildcard.
      if (text.Length == starIndex)
        input = input.Replace('*', '?');
      else if (starIndex == patternLength - 2)
      {
        input = input.Remove(patternLength - 1);
      }
      else
      {
        if (text.Length - 1 == starIndex)
          input = input.Remove(starIndex + 1);
        else if (starIndex > 1)
        {
          // Example: pattern "ab*cd" with text "abxyzcd" gives starIndex 2 and startIndex 2, so
          // "cd" is removed, leaving "ab*".
          int startIndex = input.Length - 1 - starIndex;
          if (startIndex > starIndex)
            startIndex = starIndex;
          input = input.Remove(starIndex + 1, startIndex);
        }
        else
        {
          // Example: pattern "a*bcd" with text "axyzw" gives count 3 and num 0, which is raised to
          // 1, so "b" is removed, leaving "a*cd".
          int count = Math.Max(0, text.Length - starIndex - 1);
          int num = input.Length - starIndex - 1 - count;
          if (num <= 0)
            num = 1;
          input = input.Remove(starIndex + 1, num);
        }
      }
    }
    bool stopAfterStar = false;
    int position = 0;
    bool isFirstStar = true;
    foreach (char ch in input)
    {
      switch (ch)
      {
        case '*':
          // Only the first star gets the table's wildcard fragment. Later stars are emitted like
          // ordinary characters, through the table prefix plus dxhg of the character code.
          if (isFirstStar)
          {
            stringBuilder.Append(StringTable2.Lookup(-2076818485));
            isFirstStar = false;
          }
          else
          {
            stringBuilder.Append(StringTable2.Lookup(-2076744321));
            stringBuilder.Append(NumberFormatter3.dxhg((int) ch));
          }
          // position counts characters of the possibly shortened input, but it is compared with
          // the original pattern length. Output stops after a star only at that index.
          stopAfterStar = position == patternLength - 1;
          break;
        case '?':
          // In .NET regex syntax, a dot matches any single character except a newline.
          stringBuilder.Append('.');
          break;
        default:
          stringBuilder.Append(StringTable2.Lookup(-2076744321));
          stringBuilder.Append(NumberFormatter3.dxhg((int) ch));
          break;
      }
      ++position;
      if (stopAfterStar)
        break;
    }
    stringBuilder.Append(StringTable2.Lookup(-2076818494));
    return stringBuilder.ToString();
  }

  private bool CompareNumbers(double a, double b)
  {
    string relOp = this.operands.faup();
    if (relOp == StringTable2.Lookup(-2076818439))
      return a == b;
    if (relOp == StringTable2.Lookup(-2076818447))
      return a != b;
    if (relOp == StringTable2.Lookup(-2076874239))
      return a > b;
    if (relOp == StringTable2.Lookup(-2076913782))
      return a < b;
    if (relOp == StringTable2.Lookup(-2076729854))
      return a >= b;
    if (relOp == StringTable2.Lookup(-2076729799))
      return a <= b;
    // Any operator outside the six table entries throws. EvaluateComparison rejects such operators
    // before reaching the comparisons.
    throw new ArgumentOutOfRangeException();
  }

  internal static bool IsComparisonOperator(string relOp) => relOp == StringTable2.Lookup(-2076818439) || relOp == StringTable2.Lookup(-2076818447) || relOp == StringTable2.Lookup(-2076874239) || relOp == StringTable2.Lookup(-2076913782) || relOp == StringTable2.Lookup(-2076729854) || relOp == StringTable2.Lookup(-2076729799);

  private bool IsEqualOperator() => this.operands.faup() == StringTable2.Lookup(-2076818439);

  private bool IsNotEqualOperator() => this.operands.faup() == StringTable2.Lookup(-2076818447);

  private sealed partial class ComparisonOperands
  {
    private readonly string leftExpression;
    private readonly bool isLeftLiteral;
    private readonly string relationalOperator;
    private readonly string rightExpression;
    private readonly bool isRightLiteral;

    internal ComparisonOperands(ISymbolPair parsedComparison)
    {
      // When a source object is present, the expression text comes from ecdm(true) and the literal
      // flag from faun. Otherwise the raw text is used and the flag keeps its default false.
      FieldResult5 leftSource = parsedComparison.bovo();
      if (leftSource != null)
      {
        this.leftExpression = leftSource.ecdm(true);
        this.isLeftLiteral = faun(parsedComparison.fjud, parsedComparison.bovo());
      }
      else
        this.leftExpression = parsedComparison.fjud;
      this.relationalOperator = parsedComparison.fjue;
      FieldResult5 rightSource = parsedComparison.bovr();
      if (rightSource != null)
      {
        this.rightExpression = rightSource.ecdm(true);
        this.isRightLiteral = faun(parsedComparison.fjuf, parsedComparison.bovr());
      }
      else
        this.rightExpression = parsedComparison.fjuf;
    }
  }
}
