using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// The value of the CSS "transform" property: either a list of transform functions or a keyword.
/// </summary>
internal sealed class TransformValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TransformValue>
{
    /// <summary>
    /// Transform property name.
    /// </summary>
    public const string Name = "transform";

    /// <summary>
    /// 0 is none, 1 is a function list, 2 is inherit, 3 is initial and 4 is unset. Any other value
    /// makes Value and equality throw.
    /// </summary>
    private readonly byte mode;

    /// <summary>
    /// This is set only when mode is 1 and stays null for the keyword instances.
    /// </summary>
    private readonly NonEmptyList<ICssValue3> functions;

    /// <summary>
    /// This constructor is used only for the keyword singletons below, so functions stays null for
    /// them.
    /// </summary>
    private TransformValue(byte mode)
    {
        this.mode = mode;
    }

    /// <summary>
    /// Creates a value with a single transform function.
    /// </summary>
    /// <param name="transformFunc">Transform function.</param>
    public TransformValue(ICssValue3 transformFunc)
    {
        if (transformFunc == null)
        {
            throw new ArgumentNullException(nameof(transformFunc));
        }
        mode = 1;
        functions = new NonEmptyList<ICssValue3>(transformFunc);
    }

    /// <summary>
    /// Creates a value with a list of transform functions.
    /// </summary>
    /// <param name="transformFunctions">Transform functions.</param>
    public TransformValue(IList<ICssValue3> transformFunctions)
    {
        if (transformFunctions == null)
        {
            throw new ArgumentNullException(nameof(transformFunctions));
        }
        mode = 1;
        functions = new NonEmptyList<ICssValue3>(transformFunctions);
    }

    /// <summary>
    /// The "none" keyword.
    /// </summary>
    public static readonly TransformValue None = new TransformValue(0);

    /// <summary>
    /// The parent's value.
    /// </summary>
    public static readonly TransformValue Inherit = new TransformValue(2);

    /// <summary>
    /// The initial value.
    /// </summary>
    public static readonly TransformValue Initial = new TransformValue(3);

    /// <summary>
    /// The "unset" keyword.
    /// </summary>
    public static readonly TransformValue Unset = new TransformValue(4);

    /// <inheritdoc/>
    public string PropertyName => Name;

    /// <inheritdoc/>
    public bool IsValid => true;

    /// <summary>
    /// Kind of the value.
    /// </summary>
    public CssValueKind Kind => CssValueKind.Transform;

    /// <summary>
    /// Whether the value is "none".
    /// </summary>
    public bool IsNone => mode == 0;

    /// <summary>
    /// Whether the value is one of the global keywords.
    /// </summary>
    public bool IsGlobal => mode >= 2 && mode <= 4;

    /// <summary>
    /// Returns the list of transform functions.
    /// </summary>
    /// <returns>Transform functions.</returns>
    /// <exception cref="InvalidOperationException">Thrown if the value is a keyword.</exception>
    public NonEmptyList<ICssValue3> GetTransformList()
    {
        // Keyword instances hold no list, so this refuses rather than returning null.
        if (mode != 1)
        {
            throw new InvalidOperationException("Cannot return transform list, as this instance is in another state (default or global)");
        }
        return functions;
    }

    /// <summary>
    /// Serialized value of the property.
    /// </summary>
    public string Value
    {
        get
        {
            switch (mode)
            {
                case 0: return "none";
                case 2: return "inherit";
                case 3: return "initial";
                case 4: return "unset";
                case 1:
                    // Functions are joined by single spaces: functions A and B give "A B", and a
                    // single function gives its own text with no trailing space.
                    StringBuilder builder = StringBuilderPool.Acquire();
                    builder.Append(functions.First().SerializeDefault());
                    for (int i = 1; i < functions.Count; i++)
                    {
                        builder.Append(' ');
                        ICssValue3 function = functions[i];
                        builder.Append(function.SerializeDefault());
                    }
                    // This returns the builder to the pool, so it must not be touched afterwards.
                    return StringBuilderPool.GetStringAndRelease(builder);
            }
            // This is reached only for a mode outside 0 to 4.
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", mode));
        }
    }

    /// <inheritdoc/>
    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, Value, attributes);
    }

    /// <inheritdoc/>
    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, Value, attributes, writer);
    }

    /// <summary>
    /// Anything that is not a TransformValue becomes null after the cast and so compares unequal.
    /// </summary>
    private static bool AreEqual(TransformValue left, object right)
    {
        // The cast to object forces a reference check. Without it the overloaded == would call
        // AreEqual again and recurse.
        if ((object)left == right)
        {
            return true;
        }
        if (right == null || (object)left == null)
        {
            return false;
        }
        return AreEqual(left, right as TransformValue);
    }

    private static bool AreEqual(TransformValue left, TransformValue right)
    {
        // Same as above: object casts avoid recursing through operator ==.
        if ((object)left == (object)right)
        {
            return true;
        }
        if ((object)right == null || (object)left == null)
        {
            return false;
        }
        if (left.mode != right.mode)
        {
            return false;
        }
        // Keyword modes carry no data, so matching modes are enough for equality.
        if (left.mode == 0 || left.mode == 2 || left.mode == 3 || left.mode == 4)
        {
            return true;
        }
        if (left.mode == 1)
        {
            if (left.functions.Count != right.functions.Count)
            {
                return false;
            }
            // The comparison is element by element and depends on order, so the same functions in
            // another order are unequal.
            for (int i = 0; i < left.functions.Count; i++)
            {
                if (!left.functions[i].Equals((ICssDataType)right.functions[i]))
                {
                    return false;
                }
            }
            return true;
        }
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", left.mode));
    }

    /// <inheritdoc/>
    public bool Equals(TransformValue value)
    {
        return AreEqual(this, value);
    }

    /// <summary>
    /// This goes through the object overload, so an item of another value type compares false
    /// instead of throwing.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem value)
    {
        return AreEqual(this, (object)value);
    }

    /// <inheritdoc/>
    public override bool Equals(object value)
    {
        return AreEqual(this, value);
    }

    /// <summary>
    /// Equality operator.
    /// </summary>
    public static bool operator ==(TransformValue left, TransformValue right)
    {
        // Because this goes through AreEqual, two null operands are equal and one null operand is
        // unequal.
        return AreEqual(left, right);
    }

    /// <summary>
    /// Inequality operator.
    /// </summary>
    public static bool operator !=(TransformValue left, TransformValue right)
    {
        return !AreEqual(left, right);
    }
}
