#region Namespaces

using System;
using System.IO;
using System.Text;

#endregion

/// <summary>
/// The supports at-rule.
/// </summary>
/// <seealso cref="ElementGroup"/>
/// <seealso cref="System.IEquatable{SupportsClause}"/>
internal sealed class SupportsClause : ElementGroup, IEquatable<SupportsClause>
{
	/// <summary>
	/// The feature query.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private FeatureQuery2 supportsCondition;

	/// <summary>
	/// Initializes a new instance of the <see cref="SupportsClause"/> class.
	/// </summary>
	/// <param name="supportsCondition">
	/// The feature query.
	/// </param>
	internal SupportsClause(FeatureQuery2 supportsCondition)
	{
		if (supportsCondition == null)
		{
			throw new ArgumentNullException("featureQuery");
		}

		this.supportsCondition = supportsCondition;
	}

	/// <summary>
	/// Gets the feature query.
	/// </summary>
	/// <returns>
	/// The feature query.
	/// </returns>
	public FeatureQuery2 FeatureQuery()
	{
		return this.supportsCondition;
	}

	/// <summary>
	/// Sets the feature query.
	/// </summary>
	/// <param name="value">
	/// The value.
	/// </param>
	/// <exception cref="ArgumentNullException">
	/// The <paramref name="value"/> is null.
	/// </exception>
	public void FeatureQuery(FeatureQuery2 value)
	{
		if (value == null)
		{
			throw new ArgumentNullException("value");
		}

		this.supportsCondition = value;
	}

	/// <summary>
	/// Gets the kind of the rule.
	/// </summary>
	/// <value>
	/// The kind of the rule.
	/// </value>
	public override CssRuleKind2 RuleKind
	{
		get
		{
			return CssRuleKind2.Supports;
		}
	}

	/// <summary>
	/// Gets the string that represents the at-rule name.
	/// </summary>
	/// <value>
	/// The <see cref="string" /> that represents the at-rule name.
	/// </value>
	public override string AtRuleName
	{
		get
		{
			return "@supports";
		}
	}

	/// <summary>
	/// Gets the <see cref="string" /> that represents the at-rule.
	/// </summary>
	/// <param name="options">
	/// The options.
	/// </param>
	/// <returns>
	/// A <see cref="string" /> that represents the at-rule.
	/// </returns>
	public override string ToString(FormatOptions options)
	{
		// The writer is disposed before the builder goes back to the pool, so nothing writes to
		// the builder after it is returned.
		StringBuilder builder = StringBuilderPool2.Rent();

		using (var writer = new StringWriter(builder))
		{
			this.ToString(options, writer);
		}

		return StringBuilderPool2.Return(builder);
	}

	/// <summary>
	/// Gets the <see cref="string" /> that represents the at-rule by using the specified
	/// <paramref name="options"/> and appends it to the given <paramref name="writer"/>.
	/// </summary>
	/// <param name="options">
	/// The options.
	/// </param>
	/// <param name="writer">
	/// The writer.
	/// </param>
	public override void ToString(FormatOptions options, TextWriter writer)
	{
		// One tab is written per nesting level, counted as CountNodes() - 1. For example, a
		// CountNodes() of 3 gives two tabs. With Indent off, there is no indent and no line break.
		string indent = options.Indent ? new string('\t', this.CountNodes() - 1) : string.Empty;

		// Write the indent at the beginning of the line.
		writer.Write(indent);

		// The output shape is "@supports ", the condition, " { ", then the children, then the
		// closing "}".
		writer.Write('@');
		writer.Write("supports");
		writer.Write(' ');
		// The condition uses its parameterless ToString, so the format options given here do not
		// reach it.
		writer.Write(this.supportsCondition.ToString());
		writer.Write(' ');
		writer.Write("{ ");

		// The line break is written only in indented mode. The children receive the same options
		// and write their own layout.
		if (options.Indent)
		{
			writer.WriteLine();
		}

		this.WriteChildren(options, writer);

		// Write the indent now at line end.
		writer.Write(indent);
		writer.Write('}');
	}

	/// <summary>
	/// Checks whether the <see cref="SupportsClause" /> instances
	/// are equal by comparing their next node, children and
	/// feature query instances.
	/// </summary>
	/// <param name="a">
	/// The first at-rule.
	/// </param>
	/// <param name="b">
	/// The second at-rule.
	/// </param>
	/// <returns>
	/// <see langword="true" /> if both instances are equal; otherwise, <see langword="false"/>.
	/// </returns>
	public static bool AreEqual(SupportsClause a, SupportsClause b)
	{
		if (a == b)
		{
			return true;
		}

		// Past the first check, at least one side differs. A single null side makes the clauses
		// unequal.
		if (b == null || a == null)
		{
			return false;
		}

		// Next node and children are compared by reference, not by content. Two separately built
		// clauses with equal text are unequal unless they share both. Only the condition is
		// compared by value.
		return ReferenceEquals(a.GetNext(), b.GetNext()) &&
			   ReferenceEquals(a.GetChildren(), b.GetChildren()) &&
			   a.supportsCondition.Equals(b.supportsCondition);
	}

	/// <summary>
	/// Checks whether this instance is equal to another at-rule.
	/// </summary>
	/// <param name="other">
	/// The other at-rule.
	/// </param>
	/// <returns>
	/// <see langword="true" /> if both instances are equal; otherwise, <see langword="false"/>.
	/// </returns>
	public bool Equals(SupportsClause other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// Checks whether this instance is equal to another rule.
	/// </summary>
	/// <param name="other">
	/// The other rule.
	/// </param>
	/// <returns>
	/// <see langword="true" /> if the instances are equal; otherwise, <see langword="false" />.
	/// </returns>
	public override bool Equals(ComparisonBase2 other)
	{
		// A rule of another kind becomes null through the cast and so compares unequal.
		return AreEqual(this, other as SupportsClause);
	}

	/// <summary>
	/// Checks whether this instance is equal to another object.
	/// </summary>
	/// <param name="other">
	/// The other object.
	/// </param>
	/// <returns>
	/// <see langword="true" /> if the instances are equal; otherwise, <see langword="false" />.
	/// </returns>
	public override bool Equals(Object other)
	{
		// Any object that is not a SupportsClause, including null, compares unequal.
		return AreEqual(this, other as SupportsClause);
	}
}
