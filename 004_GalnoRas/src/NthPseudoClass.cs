/*
 * Represents one of four nth pseudo-classes as a kind code from 0 to 3 (nth-child, nth-last-child,
 * nth-of-type, nth-last-of-type) together with its NthExpression argument. Parse maps a name to
 * that code, and IsNthPseudoName tests the same four names; both match ordinally and
 * case-sensitively. The text form is the name followed by the expression in parentheses. Equality,
 * the == and != operators and hashing all use both the kind and the expression.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class NthPseudoClass : IdentifierBase, IEquatable<NthPseudoClass>
{
  /// <summary>
  /// Set only through Parse, so it is 0 to 3. Any other value would make the name and text methods
  /// throw InvalidOperationException.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte kind;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly NthExpression expression;

  private NthPseudoClass(byte formula, NthExpression step)
  {
    this.kind = formula;
    this.expression = step;
  }

  [SpecialName]
  public override string __nfd6ccbea16103d305c7f6c33()
  {
    // For example, kind 2 with an expression whose ToString gives "2n+1" produces
    // "nth-of-type(2n+1)".
    switch (this.kind)
    {
      case 0:
        return string.Format("{0}({1})", (object) "nth-child", (object) this.expression.ToString());
      case 1:
        return string.Format("{0}({1})", (object) "nth-last-child", (object) this.expression.ToString());
      case 2:
        return string.Format("{0}({1})", (object) "nth-of-type", (object) this.expression.ToString());
      case 3:
        return string.Format("{0}({1})", (object) "nth-last-of-type", (object) this.expression.ToString());
      default:
        throw new InvalidOperationException();
    }
  }

  public string GetPseudoName()
  {
    switch (this.kind)
    {
      case 0:
        return "nth-child";
      case 1:
        return "nth-last-child";
      case 2:
        return "nth-of-type";
      case 3:
        return "nth-last-of-type";
      default:
        throw new InvalidOperationException();
    }
  }

  public NthExpression GetSelector()
  {
    return this.expression;
  }

  public bool Equals(NthPseudoClass other)
  {
    return NthPseudoClass.AreEqual(this, other);
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    if ((object) this == obj)
      return true;
    return obj is NthPseudoClass && this.Equals((NthPseudoClass) obj);
  }

  public override int GetHashCode()
  {
    // The kind is scaled by 397 before the XOR, so kind 1 adds 397 and the same expression under
    // another kind hashes differently.
    return (int) this.kind * 397 ^ ((object) this.expression).GetHashCode();
  }

  public static bool operator ==(NthPseudoClass left, NthPseudoClass right)
  {
    return NthPseudoClass.AreEqual(left, right);
  }

  public static bool operator !=(NthPseudoClass left, NthPseudoClass right)
  {
    return !NthPseudoClass.AreEqual(left, right);
  }

  private static bool AreEqual(NthPseudoClass left, NthPseudoClass right)
  {
    // The reference check also makes two nulls equal, and a single null gives false. Otherwise the
    // kinds must match and the expressions must be equal under ==, which is reference equality
    // unless NthExpression defines that operator.
    if ((object) left == (object) right)
      return true;
    if ((object) right == null || (object) left == null)
      return false;
    return (int) left.kind == (int) right.kind && left.expression == right.expression;
  }

  /// <summary>
  /// Matching is ordinal, so "NTH-CHILD" or a name with spaces returns false.
  /// </summary>
  public static bool IsNthPseudoName(string formula)
  {
    if (!string.Equals("nth-child", formula, StringComparison.Ordinal) && !string.Equals("nth-last-child", formula, StringComparison.Ordinal) && (!string.Equals("nth-of-type", formula, StringComparison.Ordinal) && !string.Equals("nth-last-of-type", formula, StringComparison.Ordinal)))
      return false;
    return true;
  }

  /// <summary>
  /// Any other name, including null, returns null. The step is stored as given.
  /// </summary>
  public static NthPseudoClass Parse(string linearFormula, NthExpression step)
  {
    if (string.Equals("nth-child", linearFormula, StringComparison.Ordinal))
      return new NthPseudoClass((byte) 0, step);
    if (string.Equals("nth-last-child", linearFormula, StringComparison.Ordinal))
      return new NthPseudoClass((byte) 1, step);
    if (string.Equals("nth-of-type", linearFormula, StringComparison.Ordinal))
      return new NthPseudoClass((byte) 2, step);
    if (string.Equals("nth-last-of-type", linearFormula, StringComparison.Ordinal))
      return new NthPseudoClass((byte) 3, step);
    return (NthPseudoClass) null;
  }
}
