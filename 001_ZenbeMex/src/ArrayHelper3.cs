/*
 * Keeps one shared IFlagChecker for each listed rule. These are built when the class is first used
 * and handed out by reference to every caller. The class also offers factories that wrap an array
 * of checkers, or of ValueKind3 values, in a new checker. KindRule instances cover eight
 * ElementKind values and FlagRule instances cover three of them, and each of these objects keeps
 * only the kind it was built with. The three remaining shared instances carry no state.
 */
using System;

internal static class ArrayHelper3
{
  /// <summary>
  /// Field names do not follow the ElementKind order: KindRuleThree holds Date while KindRuleZero
  /// holds Text. Find a rule by the kind passed in, not by the number in its name.
  /// </summary>
  internal static readonly IFlagChecker KindRuleThree = (IFlagChecker) new ArrayHelper3.KindRule(ElementKind.Date);
  internal static readonly IFlagChecker KindRuleFour = (IFlagChecker) new ArrayHelper3.KindRule(ElementKind.Error);
  internal static readonly IFlagChecker NoOpRule = (IFlagChecker) new ArrayHelper3.NoOpRule2();
  internal static readonly IFlagChecker KindRuleFive = (IFlagChecker) new ArrayHelper3.KindRule(ElementKind.Array);
  internal static readonly IFlagChecker FlagRuleThree = (IFlagChecker) new ArrayHelper3.FlagRule(ElementKind.Date);
  internal static readonly IFlagChecker FlagRuleFour = (IFlagChecker) new ArrayHelper3.FlagRule(ElementKind.Error);
  internal static readonly IFlagChecker PassThroughRule = (IFlagChecker) new ArrayHelper3.PassThroughRule2();
  internal static readonly IFlagChecker FlagRuleFive = (IFlagChecker) new ArrayHelper3.FlagRule(ElementKind.Array);
  internal static readonly IFlagChecker KindRuleZero = (IFlagChecker) new ArrayHelper3.KindRule(ElementKind.Text);
  internal static readonly IFlagChecker KindRuleOne = (IFlagChecker) new ArrayHelper3.KindRule(ElementKind.Number);
  internal static readonly IFlagChecker KindRuleTwo = (IFlagChecker) new ArrayHelper3.KindRule(ElementKind.Boolean);
  internal static readonly IFlagChecker FallbackRule = (IFlagChecker) new ArrayHelper3.FallbackRule2();
  internal static readonly IFlagChecker KindRuleSix = (IFlagChecker) new ArrayHelper3.KindRule(ElementKind.Reference);
  internal static readonly IFlagChecker KindRuleNine = (IFlagChecker) new ArrayHelper3.KindRule(ElementKind.Empty);

  /// <summary>
  /// The caller's array is stored by reference, not copied, so later writes to its slots change
  /// what the composite holds. No null or empty check is made.
  /// </summary>
  internal static IFlagChecker CombineRules(IFlagChecker[] rules) => (IFlagChecker) new ArrayHelper3.CompositeRule(rules);

  /// <summary>
  /// Wraps the one kind in a one-element array, so a single kind and several kinds both become a
  /// ListRule.
  /// </summary>
  internal static IFlagChecker CombineRule(ValueKind3 kind) => ArrayHelper3.CombineRuleArray(new ValueKind3[1]{ kind });

  /// <summary>
  /// Each call builds a new ListRule. Unlike the static fields above, these results are not shared
  /// between callers.
  /// </summary>
  internal static IFlagChecker CombineRuleArray(ValueKind3[] kinds) => (IFlagChecker) new ArrayHelper3.ListRule(kinds);

  private sealed class CompositeRule : IFlagChecker
  {
    private readonly IFlagChecker[] rules;

    internal CompositeRule(IFlagChecker[] rules) => this.rules = rules;
  }

  private sealed class NoOpRule2 : IFlagChecker
  {
  }

  private sealed class FlagRule : IFlagChecker
  {
    private readonly ElementKind kind;

    internal FlagRule(ElementKind kind) => this.kind = kind;
  }

  private sealed class PassThroughRule2 : IFlagChecker
  {
  }

  private sealed class FallbackRule2 : IFlagChecker
  {
  }

  private sealed class KindRule : IFlagChecker
  {
    private readonly ElementKind kind;

    internal KindRule(ElementKind kind) => this.kind = kind;
  }

  private sealed class ListRule : IFlagChecker
  {
    private readonly ValueKind3[] kinds;

    internal ListRule(ValueKind3[] kinds) => this.kinds = kinds;
  }
}
