/*
 * Holds several small CSS and rendering helpers. DeclarationParsers reads one keyword declaration
 * from a CssTokenStream in three variants. Each variant reports a problem as a FileLocation in a
 * RuleCollection and returns null on failure. ComponentSequence keeps a non-empty list of
 * ComponentValueList items built from mixed inputs, while ArrayValue, TextToken and
 * ListStylePosition are value nodes with their own equality rules. CssResourceExporter writes one
 * HTML page to a stream and saves described files as page resources while that write runs.
 * DefaultResourceUrl formats a file's media type and extension instead, and LayoutDefaults groups
 * five integer settings with value equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.HtmlCss.Css.Parsing;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal static class DeclarationParsers
{
    /// <summary>
    /// Reads one value, which is either a MeasureUnit name or one of five keywords, optionally
    /// followed by an importance marker and then Eof or a semicolon. Every failure adds exactly one
    /// FileLocation to errors and returns null. Example: tokens whitespace, ident, whitespace,
    /// semicolon, where the ident parses as a unit, return a non-important FlaggedValue wrapping
    /// CssValue3.FromInner(unit).
    /// </summary>
    internal static FlaggedValue<CssValue3> ParseKeywordDeclaration(CssTokenStream stream, RuleCollection errors)
    {
        // The number of skipped whitespace tokens is used only to fill the end-of-input message.
        int whitespaceCount = stream.ConsumeWhitespace();

        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.Current().GetTarget(),
                string.Format(StringTable.Lookup(678536035), whitespaceCount)));
            return null;
        }

        ComponentValueItem token = stream.Read();

        if (token.GetValueType() == ComponentValueType.PreservedToken &&
            token.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            // Only this error case steps back, so the semicolon stays in the stream for whatever
            // reads next; every other failure leaves the bad token consumed.
            stream.Rewind(1);
            errors.Add(new FileLocation(token.GetTarget(), StringTable.Lookup(678535838)));
            return null;
        }
        if (token.GetValueType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678535902),
                    PositionExtensions.GetDescription(token.GetValueType()), token.ToString())));
            return null;
        }
        if (token.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678535762),
                    token.GetPreservedToken().GetTokenType(), token.GetPreservedToken().ToString())));
            return null;
        }

        // The cast relies on the IdentToken check above, because every other token type has
        // already returned.
        string identifier = ((IdentifierNode)token.GetPreservedToken()).GetName();
        MeasureUnit unit;

        // TryParse ignores case here, and a unit name takes priority, so an identifier that parses
        // as a unit never reaches the keyword comparisons below.
        if (MeasureUnit.TryParse(identifier, true, out unit))
        {
            stream.ConsumeWhitespace();
            switch (stream.PeekStopper())
            {
                case Stopper.Eof:
                case Stopper.Semicolon:
                    return new FlaggedValue<CssValue3>(CssValue3.FromInner(unit), false);
                case Stopper.Important:
                    // Only the Important and ImportantAtEnd states are accepted; any other
                    // classification is reported against the following token.
                    ImportantState unitState = stream.ClassifyImportant();
                    if (unitState == ImportantState.Important || unitState == ImportantState.ImportantAtEnd)
                    {
                        return new FlaggedValue<CssValue3>(CssValue3.FromInner(unit), true);
                    }
                    errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                        string.Format(StringTable.Lookup(678535645), unit.ToName())));
                    return null;
                // Any other following token, such as a second value, is rejected, so this variant
                // accepts exactly one component.
                case Stopper.None:
                default:
                    errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                        string.Format(StringTable.Lookup(678535394), unit.ToName(),
                            stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                    return null;
            }
        }

        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        FlaggedValue<CssValue3> result;

        // The five keywords are compared case-insensitively and map, in order, to the Level1
        // through Level5 presets. The first, second and fifth use the same StringTable entries
        // that ListStylePosition.ToKeyword returns for Initial, Inherit and Unset.
        if (string.Equals(StringTable.Lookup(678468093), identifier, comparison))
        {
            result = FlaggedValue<CssValue3>.Level1;
        }
        else if (string.Equals(StringTable.Lookup(678468047), identifier, comparison))
        {
            result = FlaggedValue<CssValue3>.Level2;
        }
        else if (string.Equals(StringTable.Lookup(678468057), identifier, comparison))
        {
            result = FlaggedValue<CssValue3>.Level3;
        }
        else if (string.Equals(StringTable.Lookup(678468052), identifier, comparison))
        {
            result = FlaggedValue<CssValue3>.Level4;
        }
        else if (string.Equals(StringTable.Lookup(678467897), identifier, comparison))
        {
            result = FlaggedValue<CssValue3>.Level5;
        }
        else
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678537126), identifier)));
            return null;
        }

        // The keyword path repeats the ending check of the unit path, but marks importance with
        // SetImportant on the preset instead of building a new FlaggedValue.
        stream.ConsumeWhitespace();
        switch (stream.PeekStopper())
        {
            case Stopper.Eof:
            case Stopper.Semicolon:
                return result;
            case Stopper.Important:
                ImportantState state = stream.ClassifyImportant();
                if (state == ImportantState.Important || state == ImportantState.ImportantAtEnd)
                {
                    result.SetImportant(true);
                    return result;
                }
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                    string.Format(StringTable.Lookup(678536975), result.GetLevel().ToString())));
                return null;
            case Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                    string.Format(StringTable.Lookup(678536912), result.GetLevel().ToString(),
                        stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
        }
    }

    /// <summary>
    /// Follows the same steps and error cases as ParseKeywordDeclaration and differs only in the
    /// value type. Units are wrapped with LengthValue.FromUnit, keywords map to the
    /// FlaggedValue&lt;LengthValue&gt; presets, and each error message comes from its own
    /// StringTable entry.
    /// </summary>
    internal static FlaggedValue<LengthValue> ParseKeywordDeclarationAlt(CssTokenStream stream, RuleCollection errors)
    {
        int whitespaceCount = stream.ConsumeWhitespace();

        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.Current().GetTarget(),
                string.Format(StringTable.Lookup(678536680), whitespaceCount)));
            return null;
        }

        ComponentValueItem token = stream.Read();

        if (token.GetValueType() == ComponentValueType.PreservedToken &&
            token.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            stream.Rewind(1);
            errors.Add(new FileLocation(token.GetTarget(), StringTable.Lookup(678536475)));
            return null;
        }
        if (token.GetValueType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678536539),
                    PositionExtensions.GetDescription(token.GetValueType()), token.ToString())));
            return null;
        }
        if (token.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678536415),
                    token.GetPreservedToken().GetTokenType(), token.GetPreservedToken().ToString())));
            return null;
        }

        string identifier = ((IdentifierNode)token.GetPreservedToken()).GetName();
        MeasureUnit unit;

        if (MeasureUnit.TryParse(identifier, true, out unit))
        {
            stream.ConsumeWhitespace();
            switch (stream.PeekStopper())
            {
                case Stopper.Eof:
                case Stopper.Semicolon:
                    return new FlaggedValue<LengthValue>(LengthValue.FromUnit(unit), false);
                case Stopper.Important:
                    ImportantState unitState = stream.ClassifyImportant();
                    if (unitState == ImportantState.Important || unitState == ImportantState.ImportantAtEnd)
                    {
                        return new FlaggedValue<LengthValue>(LengthValue.FromUnit(unit), true);
                    }
                    errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                        string.Format(StringTable.Lookup(678536282), unit.ToName())));
                    return null;
                case Stopper.None:
                default:
                    errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                        string.Format(StringTable.Lookup(678542191), unit.ToName(),
                            stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                    return null;
            }
        }

        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        FlaggedValue<LengthValue> result;

        if (string.Equals(StringTable.Lookup(678468093), identifier, comparison))
        {
            result = FlaggedValue<LengthValue>.Level1;
        }
        else if (string.Equals(StringTable.Lookup(678468047), identifier, comparison))
        {
            result = FlaggedValue<LengthValue>.Level2;
        }
        else if (string.Equals(StringTable.Lookup(678468057), identifier, comparison))
        {
            result = FlaggedValue<LengthValue>.Level3;
        }
        else if (string.Equals(StringTable.Lookup(678468052), identifier, comparison))
        {
            result = FlaggedValue<LengthValue>.Level4;
        }
        else if (string.Equals(StringTable.Lookup(678467897), identifier, comparison))
        {
            result = FlaggedValue<LengthValue>.Level5;
        }
        else
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678541859), identifier)));
            return null;
        }

        stream.ConsumeWhitespace();
        switch (stream.PeekStopper())
        {
            case Stopper.Eof:
            case Stopper.Semicolon:
                return result;
            case Stopper.Important:
                ImportantState state = stream.ClassifyImportant();
                if (state == ImportantState.Important || state == ImportantState.ImportantAtEnd)
                {
                    result.SetImportant(true);
                    return result;
                }
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                    string.Format(StringTable.Lookup(678541748), result.GetLevel().ToString())));
                return null;
            case Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                    string.Format(StringTable.Lookup(678541661), result.GetLevel().ToString(),
                        stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
        }
    }

    /// <summary>
    /// Works like the single-value parsers, except that a unit may be followed by a second unit:
    /// one unit yields ValuePair.Uniform(first) and two yield ValuePair.Pair(first, second).
    /// Keywords are still accepted only on their own. Example: unit, whitespace, unit, semicolon
    /// reads the second token in the default branch, parses it as a unit and returns a
    /// non-important Pair.
    /// </summary>
    internal static FlaggedValue<ValuePair> ParseMultiValueDeclaration(CssTokenStream stream, RuleCollection errors)
    {
        int whitespaceCount = stream.ConsumeWhitespace();

        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.Current().GetTarget(),
                string.Format(StringTable.Lookup(678541333), whitespaceCount)));
            return null;
        }

        ComponentValueItem token = stream.Read();

        if (token.GetValueType() == ComponentValueType.PreservedToken &&
            token.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            stream.Rewind(1);
            errors.Add(new FileLocation(token.GetTarget(), StringTable.Lookup(678543234)));
            return null;
        }
        if (token.GetValueType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678543308),
                    PositionExtensions.GetDescription(token.GetValueType()), token.ToString())));
            return null;
        }
        if (token.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678543170),
                    token.GetPreservedToken().GetTokenType(), token.GetPreservedToken().ToString())));
            return null;
        }

        string identifier = ((IdentifierNode)token.GetPreservedToken()).GetName();
        MeasureUnit first;

        if (MeasureUnit.TryParse(identifier, true, out first))
        {
            stream.ConsumeWhitespace();
            switch (stream.PeekStopper())
            {
                case Stopper.Eof:
                case Stopper.Semicolon:
                    return new FlaggedValue<ValuePair>(ValuePair.Uniform(first), false);
                case Stopper.Important:
                    ImportantState firstState = stream.ClassifyImportant();
                    if (firstState == ImportantState.Important || firstState == ImportantState.ImportantAtEnd)
                    {
                        return new FlaggedValue<ValuePair>(ValuePair.Uniform(first), true);
                    }
                    errors.Add(new FileLocation(stream.Current().GetTarget(),
                        string.Format(StringTable.Lookup(678542926), first.ToName())));
                    return null;
                // Any token that is not Eof, a semicolon or an importance marker is taken as the
                // second value; it must be an identifier that parses as a MeasureUnit.
                default:
                    ComponentValueItem secondToken = stream.Read();
                    if (secondToken.GetValueType() != ComponentValueType.PreservedToken)
                    {
                        errors.Add(new FileLocation(secondToken.GetTarget(),
                            string.Format(StringTable.Lookup(678542610), first.ToName(),
                                PositionExtensions.GetDescription(secondToken.GetValueType()), secondToken.ToString())));
                        return null;
                    }
                    if (secondToken.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
                    {
                        errors.Add(new FileLocation(secondToken.GetTarget(),
                            string.Format(StringTable.Lookup(678542530), first.ToName(),
                                secondToken.GetPreservedToken().GetTokenType(), secondToken.GetPreservedToken().ToString())));
                        return null;
                    }

                    string secondIdentifier = ((IdentifierNode)secondToken.GetPreservedToken()).GetName();
                    MeasureUnit second;

                    // After two units only the end or an importance marker may follow, so a third
                    // component is reported and rejected.
                    if (MeasureUnit.TryParse(secondIdentifier, true, out second))
                    {
                        stream.ConsumeWhitespace();
                        switch (stream.PeekStopper())
                        {
                            case Stopper.Eof:
                            case Stopper.Semicolon:
                                return new FlaggedValue<ValuePair>(ValuePair.Pair(first, second), false);
                            case Stopper.Important:
                                ImportantState secondState = stream.ClassifyImportant();
                                if (secondState == ImportantState.Important || secondState == ImportantState.ImportantAtEnd)
                                {
                                    return new FlaggedValue<ValuePair>(ValuePair.Pair(first, second), true);
                                }
                                errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                                    string.Format(StringTable.Lookup(678540196), first.ToName(), second.ToName())));
                                return null;
                            case Stopper.None:
                            default:
                                errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                                    string.Format(StringTable.Lookup(678540123), first.ToName(), second.ToName(),
                                        stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                                return null;
                        }
                    }

                    // Reached when the second identifier is not a unit; keywords are not accepted
                    // in the second position.
                    errors.Add(new FileLocation(secondToken.GetTarget(),
                        string.Format(StringTable.Lookup(678539883), first.ToName(), secondIdentifier)));
                    return null;
            }
        }

        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        FlaggedValue<ValuePair> result;

        if (string.Equals(StringTable.Lookup(678468093), identifier, comparison))
        {
            result = FlaggedValue<ValuePair>.Level1;
        }
        else if (string.Equals(StringTable.Lookup(678468047), identifier, comparison))
        {
            result = FlaggedValue<ValuePair>.Level2;
        }
        else if (string.Equals(StringTable.Lookup(678468057), identifier, comparison))
        {
            result = FlaggedValue<ValuePair>.Level3;
        }
        else if (string.Equals(StringTable.Lookup(678468052), identifier, comparison))
        {
            result = FlaggedValue<ValuePair>.Level4;
        }
        else if (string.Equals(StringTable.Lookup(678467897), identifier, comparison))
        {
            result = FlaggedValue<ValuePair>.Level5;
        }
        else
        {
            errors.Add(new FileLocation(token.GetTarget(),
                string.Format(StringTable.Lookup(678539745), identifier)));
            return null;
        }

        stream.ConsumeWhitespace();
        switch (stream.PeekStopper())
        {
            case Stopper.Eof:
            case Stopper.Semicolon:
                return result;
            case Stopper.Important:
                ImportantState state = stream.ClassifyImportant();
                if (state == ImportantState.Important || state == ImportantState.ImportantAtEnd)
                {
                    result.SetImportant(true);
                    return result;
                }
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                    string.Format(StringTable.Lookup(678539636), result.GetLevel().ToString())));
                return null;
            case Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(),
                    string.Format(StringTable.Lookup(678539295), result.GetLevel().ToString(),
                        stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
        }
    }
}

internal sealed class EmptyMarker
{
    public EmptyMarker()
    {
    }
}

/// <summary>
/// Value node of kind 9 holding a System.Array reference. Value21 and SetValue3 go through GetArray
/// and SetArray, so SetValue3 throws InvalidCastException when given a non-null value that is not
/// an array.
/// </summary>
internal sealed class ArrayValue : ValueNode
{
    private Array array;

    public ArrayValue() : base(9)
    {
    }

    public Array GetArray()
    {
        return array;
    }

    public void SetArray(Array value)
    {
        array = value;
    }

    public override object Value21()
    {
        return GetArray();
    }

    public override void SetValue3(object value)
    {
        SetArray((Array)value);
    }

    /// <summary>
    /// The copy shares the same array instance because only the reference is stored; the flags are
    /// copied alongside it.
    /// </summary>
    public override ValueNode Clone()
    {
        ArrayValue copy = new ArrayValue();
        copy.SetArray(array);
        copy.SetFlags(GetFlags());
        return copy;
    }

    /// <summary>
    /// Accepts sources of kind 7, an ObjectValue whose value must be an Array, and kind 9, another
    /// ArrayValue. Flags are copied before the kind check, so an unsupported kind throws after this
    /// instance has already taken the source's flags.
    /// </summary>
    public override ValueNode CopyFrom(ValueNode source)
    {
        SetFlags(source.GetFlags());
        switch (source.GetKind())
        {
            case 7:
                SetArray((Array)((ObjectValue)source).GetValue());
                break;
            case 9:
                SetArray(((ArrayValue)source).GetArray());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}

/// <summary>
/// Ordered list of ComponentValueList entries that holds at least one entry once constructed. The
/// constructor and the Append and Prepend overloads wrap looser inputs into ComponentValueList
/// before storing them. Null inputs are skipped or rejected, so no null entry is stored.
/// </summary>
internal sealed class ComponentSequence : IReadOnlyList<ComponentValueList>, IOwned, IEquatable<IOwned>
{
    /// <summary>
    /// Stays null until the constructor meets its first usable item; every other member assumes it
    /// is set.
    /// </summary>
    private NonEmptyList2<ComponentValueList> components;

    /// <summary>
    /// Items are processed in order and null items are skipped. A ComponentSequence adds all its
    /// entries, a ComponentValueList is stored as is, a ComponentList is wrapped once, and an
    /// ISignable is wrapped in a ComponentList and then a ComponentValueList. The checks run in
    /// that order, so an item matching several types takes the first branch. Example: for (null,
    /// list, seq), the null is skipped, list becomes the first entry and seq's entries follow
    /// through AppendList.
    /// </summary>
    public ComponentSequence(params IOwned[] items)
    {
        if (EnumerableExtensions.IsEmptySequence(items))
        {
            throw new ArgumentException(StringTable.Lookup(678585732), StringTable.Lookup(678585649));
        }

        foreach (IOwned item in items)
        {
            if (Validation.IsNull(item))
            {
                continue;
            }

            ComponentSequence sequence = item as ComponentSequence;
            if (sequence != null)
            {
                if (components == null)
                {
                    // The first sequence seeds a new NonEmptyList2 from its entries instead of
                    // reusing the other sequence's list object; the entries themselves are shared,
                    // not cloned.
                    components = new NonEmptyList2<ComponentValueList>((IEnumerable<ComponentValueList>)sequence.components);
                }
                else
                {
                    components.AppendList(sequence.components);
                }
                continue;
            }

            ComponentValueList valueList = item as ComponentValueList;
            if (valueList != null)
            {
                AddComponent(valueList);
                continue;
            }

            ComponentList list = item as ComponentList;
            if (list != null)
            {
                AddComponent(new ComponentValueList((IOwned)list));
                continue;
            }

            ISignable signable = item as ISignable;
            if (signable != null)
            {
                AddComponent(new ComponentValueList((IOwned)new ComponentList(signable)));
                continue;
            }

            throw new ArgumentException(string.Format(StringTable.Lookup(678585614), item.GetType().FullName));
        }

        // Reached when every item was null, so the sequence is never left without a backing list.
        if (components == null)
        {
            throw new ArgumentException(StringTable.Lookup(678585681), StringTable.Lookup(678585541));
        }
    }

    /// <summary>
    /// Creates the backing list on first use, so the constructor loop can add entries without a
    /// separate setup step.
    /// </summary>
    private void AddComponent(ComponentValueList component)
    {
        if (components == null)
        {
            components = new NonEmptyList2<ComponentValueList>(component);
        }
        else
        {
            components.Add(component);
        }
    }

    /// <summary>
    /// Sums GetOwner over every entry starting from default(CssNumber), so the result depends on
    /// CssNumber's + operator.
    /// </summary>
    public CssNumber GetOwner()
    {
        CssNumber total = default(CssNumber);
        for (int i = 0; i < components.Count; i++)
        {
            total += components[i].GetOwner();
        }
        return total;
    }

    public IEnumerator<ComponentValueList> GetEnumerator()
    {
        return components.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count
    {
        get { return components.Count; }
    }

    public ComponentValueList this[int index]
    {
        get { return components[index]; }
        set
        {
            // Null is rejected so that the no-null rule kept by the constructor still holds after
            // an update.
            if (value == null)
            {
                throw new ArgumentNullException(StringTable.Lookup(678585554));
            }
            components[index] = value;
        }
    }

    /// <summary>
    /// Each Append and Prepend overload wraps its argument the way the constructor does before
    /// passing it to the backing NonEmptyList2. Where the entry lands depends on that type's
    /// Replace, Add, AppendList and PrependList, which these overloads call.
    /// </summary>
    public void AppendComponent(ISignable value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585391));
        }
        components.Replace(new ComponentValueList((IOwned)new ComponentList(value)));
    }

    public void AppendComponent(ComponentList value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585380));
        }
        components.Replace(new ComponentValueList((IOwned)value));
    }

    public void AppendComponent(ComponentValueList value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585393));
        }
        components.Replace(value);
    }

    public void AppendSequence(ComponentSequence value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585358));
        }
        components.PrependList(value.components);
    }

    public void PrependComponent(ISignable value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585371));
        }
        components.Add(new ComponentValueList((IOwned)new ComponentList(value)));
    }

    public void PrependComponent(ComponentList value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585360));
        }
        components.Add(new ComponentValueList((IOwned)value));
    }

    public void PrependComponent(ComponentValueList value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585453));
        }
        components.Add(value);
    }

    public void PrependSequence(ComponentSequence value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585466));
        }
        components.AppendList(value.components);
    }

    public override string ToString()
    {
        StringBuilder builder = StringBuilderPool.RentBuilder();
        // Index 0 is read without a check because the list is never empty; the entries after it
        // are joined with a separator taken from StringTable. ReturnBuilder hands the pooled
        // builder back and yields the string.
        builder.Append(components[0].ToString());
        for (int i = 1; i < components.Count; i++)
        {
            builder.Append(StringTable.Lookup(678439662));
            builder.Append(components[i].ToString());
        }
        return StringBuilderPool.ReturnBuilder(builder);
    }

    public bool Equals(IOwned other)
    {
        // Equality is delegated to a new NodeComparer on each call.
        return new NodeComparer().Equals(this, other);
    }
}

/// <summary>
/// Node that carries a text value which is never null. Its CSS form from ToCss is a fixed
/// StringTable entry that does not include the text.
/// </summary>
internal sealed class TextToken : ICssNode, IEquatable<ICssNode>, IEquatable<TextToken>, IEquatable<CssNameValue>
{
    private string text = string.Empty;

    public TextToken(string text)
    {
        SetText(text);
    }

    public string ToCss()
    {
        return StringTable.Lookup(678540669);
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        // Null is stored as string.Empty, so GetText never returns null and the Ordinal
        // comparisons below need no null handling.
        if (value == null)
        {
            text = string.Empty;
            return;
        }
        text = value;
    }

    /// <summary>
    /// Matches a CssNameValue when that node's ToCss equals this type's fixed entry, ignoring case,
    /// and its text is equal under ordinal comparison, so case matters in the text but not in the
    /// CSS form.
    /// </summary>
    public bool Equals(CssNameValue other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return string.Equals(StringTable.Lookup(678540669), other.ToCss(), StringComparison.OrdinalIgnoreCase) &&
               string.Equals(GetText(), other.GetText(), StringComparison.Ordinal);
    }

    public bool Equals(TextToken other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return string.Equals(GetText(), other.GetText(), StringComparison.Ordinal);
    }

    bool IEquatable<ICssNode>.Equals(ICssNode other)
    {
        // Through the ICssNode interface, any node that is not a CssNameValue compares as not
        // equal.
        return other is CssNameValue && Equals((CssNameValue)other);
    }

    public void WriteCss(RenderSettings settings, TextWriter writer)
    {
        CssWriterHelper.Write(this, settings, writer);
    }
}

/// <summary>
/// Five-value keyword stored as a byte code: 0 Outside, 1 Inside, 2 Initial, 3 Inherit, 4 Unset.
/// Because it is a struct, default(ListStylePosition) has code 0 and equals Outside.
/// </summary>
internal struct ListStylePosition : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ListStylePosition>
{
    public const string Name = "list-style-position";

    private readonly byte value;

    private ListStylePosition(byte value)
    {
        this.value = value;
    }

    public static readonly ListStylePosition Outside = new ListStylePosition(0);
    public static readonly ListStylePosition Inside = new ListStylePosition(1);
    public static readonly ListStylePosition Initial = new ListStylePosition(2);
    public static readonly ListStylePosition Inherit = new ListStylePosition(3);
    public static readonly ListStylePosition Unset = new ListStylePosition(4);

    public string GetPropertyName()
    {
        return StringTable.Lookup(678574092);
    }

    public bool HasContent()
    {
        return true;
    }

    public ValueKind2 GetKind()
    {
        return ValueKind2.Keyword;
    }

    public bool IsDefault()
    {
        return value == 0;
    }

    public bool IsCssWideKeyword()
    {
        // Codes 2 to 4 are Initial, Inherit and Unset, so Outside and Inside return false.
        return value >= 2 && value <= 4;
    }

    public string ToKeyword()
    {
        // Initial, Inherit and Unset reuse the StringTable entries that DeclarationParsers matches
        // for its Level1, Level2 and Level5 keywords.
        switch (value)
        {
            case 0:
                return StringTable.Lookup(678582284);
            case 1:
                return StringTable.Lookup(678582302);
            case 2:
                return StringTable.Lookup(678468093);
            case 3:
                return StringTable.Lookup(678468047);
            case 4:
                return StringTable.Lookup(678467897);
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), value));
        }
    }

    public string Serialize(LayoutState state)
    {
        // Both Serialize overloads write a tag named by the property-name entry with ToKeyword as
        // its content, so they throw whenever ToKeyword throws.
        return MarkupWriter.RenderTag(StringTable.Lookup(678574092), ToKeyword(), state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678574092), ToKeyword(), state, writer);
    }

    public bool Equals(ListStylePosition other)
    {
        return value == other.value;
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Goes through Equals(object), so only a boxed ListStylePosition with the same code is
        // equal, and null gives false.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is ListStylePosition && Equals((ListStylePosition)obj);
    }

    public override int GetHashCode()
    {
        // Hashes only the byte code, which matches the code-only equality.
        return value.GetHashCode();
    }

    public static bool operator ==(ListStylePosition left, ListStylePosition right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(ListStylePosition left, ListStylePosition right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Only Outside and Inside are recognised, ignoring case. Initial, Inherit, Unset, unknown text
    /// and a null keyword all return null, because string.Equals with a null argument is false.
    /// </summary>
    public static ListStylePosition? TryFromKeyword(string keyword)
    {
        if (StringTable.Lookup(678582284).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Outside;
        }
        if (StringTable.Lookup(678582302).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Inside;
        }
        return null;
    }
}

/// <summary>
/// Renders one page of the archive view as HTML. Each file it is asked to describe is saved as a
/// separate page resource, and Describe returns that resource's URL.
/// </summary>
internal sealed class CssResourceExporter : HtmlResourceViewBase, IDescriber
{
    /// <summary>
    /// nameCounter and resourceReleaser are live only while the using block in WritePageStream
    /// runs, and pageNumber holds the page being written; Describe reads all three.
    /// </summary>
    private NameCounter nameCounter;
    private ResourceReleaser resourceReleaser;
    private int pageNumber;
    private readonly ArchiveViewHandler archiveHandler;

    private ArchiveViewHandler GetArchiveHandler()
    {
        return archiveHandler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        // The page number is stored first because Describe reads it from the field. This instance
        // is passed as the left border and header layout. It is also the footer layout unless
        // ExcludeFonts is set, in which case a TextValue over null is used there.
        this.pageNumber = pageNumber;
        HtmlExportDocument document = GetArchiveHandler().GetHtmlRenderer(htmlOptions);

        RenderOptions options = new RenderOptions();
        options.SetRightBorder(new TextValue(null));
        options.SetLeftBorder(this);
        options.SetFillStyle(StyleFlag.Embedded);
        options.SetResolution(LetterCase.Lower);

        RenderSettings settings = new RenderSettings();
        settings.SetPageFilter(QuoteStyle.DoubleQuote);
        options.SetLayout(settings);
        options.SetRenderNotes(true);

        LayoutState layout = new LayoutState();
        layout.SetCachedFormat(QuoteStyle.SingleQuote);
        layout.SetIsCompact(true);
        layout.SetHeaderLayout(this);
        layout.SetFooterLayout(htmlOptions.ExcludeFonts ? new TextValue(null) : (IDescriber)this);
        options.SetCommentStyle(layout);

        // The writer is disposed first, then the releaser, then the counter, whether Format
        // returns or throws. The final true argument keeps output open after the writer is
        // disposed.
        using (nameCounter = new NameCounter())
        using (resourceReleaser = new ResourceReleaser(new ReleaseResourceStream(ReleaseResourceStream2)))
        using (StreamWriter writer = new StreamWriter(output, Encoding.UTF8, 2048, true))
        {
            document.Format(options, writer);
        }
    }

    /// <summary>
    /// Builds an extension from a prefix entry and the file's own extension, takes a name for it
    /// from nameCounter and opens a resource stream for the current page. It registers that stream
    /// with resourceReleaser, copies the file's data into it and returns the resource URL for the
    /// page.
    /// </summary>
    public string Describe(IFileHandle file)
    {
        string extension = string.Concat(StringTable.Lookup(678439653), file.GetData().GetFileExtension());
        // isExternal is false only for the two extensions compared here; every other extension is
        // created as external.
        bool isExternal = extension != StringTable.Lookup(678503570) && extension != StringTable.Lookup(678664008);
        Resource resource = CreateResource(extension, nameCounter.Next(extension), isExternal);
        Stream resourceStream = OpenResourceStream(pageNumber, resource);
        resourceReleaser.AddEntry(pageNumber, resource, resourceStream);
        StreamExtensions.CopyTo(file.GetData(), resourceStream);
        return GetResourceUrl(pageNumber, resource);
    }
}

/// <summary>
/// Describes a file without storing anything, by formatting its media type and extension into a
/// StringTable format string.
/// </summary>
internal sealed class DefaultResourceUrl : IDescriber
{
    public DefaultResourceUrl()
    {
    }

    public string Describe(IFileHandle file)
    {
        return string.Format(StringTable.Lookup(678655757), file.GetData().GetMediaType(), file.GetExtension());
    }
}

/// <summary>
/// Five mutable integer settings with defaults 255, 12, 96, 10 and 4, compared by value.
/// </summary>
internal sealed class LayoutDefaults : IEquatable<LayoutDefaults>
{
    private int maxCount = 255;
    private int fontSize = 12;
    private int resolution = 96;
    private int margin = 10;
    private int indent = 4;

    public LayoutDefaults()
    {
    }

    /// <summary>
    /// GetDefault returns this single shared instance, so a setter called on it changes the values
    /// seen by every later GetDefault caller.
    /// </summary>
    private static readonly LayoutDefaults Default = new LayoutDefaults();

    public int GetMaxCount()
    {
        return maxCount;
    }

    public void SetMaxCount(int value)
    {
        maxCount = value;
    }

    public int GetFontSize()
    {
        return fontSize;
    }

    public void SetFontSize(int value)
    {
        fontSize = value;
    }

    public int GetResolution()
    {
        return resolution;
    }

    public void SetResolution(int value)
    {
        resolution = value;
    }

    public int GetMargin()
    {
        return margin;
    }

    public void SetMargin(int value)
    {
        margin = value;
    }

    public int GetIndent()
    {
        return indent;
    }

    public void SetIndent(int value)
    {
        indent = value;
    }

    public static LayoutDefaults GetDefault()
    {
        return Default;
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj as LayoutDefaults);
    }

    public bool Equals(LayoutDefaults other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Reference equality covers two nulls, and a single null side gives false; otherwise all five
    /// getters must match.
    /// </summary>
    public static bool AreEqual(LayoutDefaults left, LayoutDefaults right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (left == null || right == null)
        {
            return false;
        }
        return left.GetMaxCount() == right.GetMaxCount() &&
               left.GetFontSize() == right.GetFontSize() &&
               left.GetResolution() == right.GetResolution() &&
               left.GetMargin() == right.GetMargin() &&
               left.GetIndent() == right.GetIndent();
    }

    public override int GetHashCode()
    {
        // Folds the five values with a seed and a multiplier, and unchecked makes overflow wrap
        // instead of throwing. For an int, GetHashCode is the value itself, so with the defaults
        // the first step gives -8832819 + 255 = -8832564. The fields are mutable, so the hash
        // changes after any setter call.
        unchecked
        {
            int hash = -8832819 + GetMaxCount().GetHashCode();
            hash = hash * -1521134295 + GetFontSize().GetHashCode();
            hash = hash * -1521134295 + GetResolution().GetHashCode();
            hash = hash * -1521134295 + GetMargin().GetHashCode();
            hash = hash * -1521134295 + GetIndent().GetHashCode();
            return hash;
        }
    }
}
