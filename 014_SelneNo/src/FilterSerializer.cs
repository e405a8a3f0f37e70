/*
 * Writes a tab-indented text dump of a filter graph. Dump emits an opening line for the graph,
 * hands each node to DumpNode, then emits a closing line. DumpNode chooses its output by the
 * node's runtime type: one self-closed line, an open line with nested child lines and a closing
 * line, or nothing. The attribute text on each line comes from formatProperties. It reads public
 * properties by reflection, drops default and hint-marked ones, and renames the rest through the
 * shared ITextStyle rules plus the per-type rules in nameRules. formatValue then turns each value
 * into text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Aspose.Rendering.Garmenix.Filters;

/// <summary>
/// Builds a text description of a filter graph.
/// </summary>
internal sealed class FilterSerializer
{
    /// <summary>
    /// Contains names and renaming rules.
    /// </summary>
    private static readonly Dictionary<Type, TypeRules> nameRules = new Dictionary<Type, TypeRules>
    {
        [typeof(ITextStyle)] = createRules(
            new[]
            {
                createMapping(StringTable.GetString(1522557450), StringTable.GetString(1522925894)),
                createMapping(StringTable.GetString(1522557689), StringTable.GetString(1522560708))
            },
            new[] { StringTable.GetString(1522557679) },
            null),

        [typeof(StyleSettings)] = createRules(
            new[]
            {
                createMapping(StringTable.GetString(1522937477), StringTable.GetString(1522560766)),
                createMapping(StringTable.GetString(1522947004), StringTable.GetString(1522560744))
            },
            null,
            null),

        [typeof(LayerMaskHolder)] = createRules(null, null, new[] { StringTable.GetString(1522793202) }),

        [typeof(FontSettings2)] = createRules(null, null, new[] { StringTable.GetString(1522793202) }),

        [typeof(ProcessingState)] = createRules(null, null, new[] { StringTable.GetString(1522793202) }),

        [typeof(LayoutState)] = createRules(
            new[]
            {
                createMapping(StringTable.GetString(1522557661), StringTable.GetString(1522559408))
            },
            new[] { StringTable.GetString(1522557641) },
            null),

        [typeof(DrawingState4)] = createRules(
            new[]
            {
                createMapping(StringTable.GetString(1522557661), StringTable.GetString(1522559408))
            },
            new[] { StringTable.GetString(1522557641) },
            null),

        [typeof(BlurSettings)] = createRules(
            new[]
            {
                createMapping(StringTable.GetString(1522937477), StringTable.GetString(1522560766)),
                createMapping(StringTable.GetString(1522947004), StringTable.GetString(1522560744))
            },
            new[] { StringTable.GetString(1522557629), StringTable.GetString(1522557609) },
            new[] { StringTable.GetString(1522557573), StringTable.GetString(1522557580) }),

        [typeof(BlurFilterOptions)] = createRules(
            null,
            new[] { StringTable.GetString(1522557629), StringTable.GetString(1522557609) },
            null),

        [typeof(LabelValuePair)] = createRules(
            new[]
            {
                createMapping(StringTable.GetString(1522944343), StringTable.GetString(1522718211))
            },
            null,
            null),

        [typeof(ItemCollectionHolder)] = createRules(null, new[] { StringTable.GetString(1522572663) }, null),

        [typeof(MergeNode)] = createRules(null, null, new[] { StringTable.GetString(1522793202) }),

        [typeof(PositionedElement2)] = createRules(
            null,
            new[] { StringTable.GetString(1522572645), StringTable.GetString(1522572651) },
            null),

        [typeof(MorphologyEffect)] = createRules(
            null,
            new[] { StringTable.GetString(1522572633), StringTable.GetString(1522572596) },
            null),
    };

    /// <summary>
    /// Obtains the text description of the specified filter graph.
    /// </summary>
    /// <param name="graph">The filter graph.</param>
    /// <param name="index">The index of the graph.</param>
    /// <param name="indentLevel">The indent level.</param>
    /// <returns>Returns the text description.</returns>
    public static string Dump(FilterGraph graph, int index, int indentLevel)
    {
        var result = new StringBuilder();

        // The graph's own properties go on the opening line, with the index formatted into its
        // name. Passing false leaves the line open for the node lines that follow.
        appendOpening(result, graph, string.Format(StringTable.GetString(1522572579), index), indentLevel + 1, false, string.Empty);
        // Each item from cuyj() is cast to ITextStyle. DumpNode adds one level itself, so with
        // indentLevel 0 the graph line has 1 tab, nodes have 3 and their children 4.
        foreach (ITextStyle node in graph.cuyj())
        {
            DumpNode(node, result, indentLevel + 2);
        }
        // The closing line uses a fixed name rather than the index-bearing name of the opening
        // line, at the same indent.
        appendClosing(result, StringTable.GetString(1522690803), indentLevel + 1);

        return result.ToString();
    }

    /// <summary>
    /// Adds the opening line of a node to the builder.
    /// </summary>
    /// <param name="utils">The builder instance.</param>
    /// <param name="obj">The object to append.</param>
    /// <param name="value">The name of the node.</param>
    /// <param name="indentLevel">The indent level.</param>
    /// <param name="scopeIndent">True if the node is closed on the same line.</param>
    /// <param name="extra">Extra text to append after the properties.</param>
    private static void appendOpening(StringBuilder utils, object obj, string value, int indentLevel, bool scopeIndent, string extra)
    {
        var indent = new string('\t', indentLevel);
        // A null obj, as BorderSet2 passes, yields a line with no attributes; otherwise properties
        // are formatted with the table's quote string.
        var typeInfo = obj != null ? formatProperties(obj, StringTable.GetString(1522944746), null) : string.Empty;
        // When scopeIndent is true the node closes on this same line. Every caller that passes
        // false later calls appendClosing at the same indent.
        var curlyIndent = scopeIndent ? StringTable.GetString(1522870010) : string.Empty;

        // Each optional part gets its separator prefix only when it is non-empty, so a missing
        // part leaves no stray separator. For example, empty extra with non-empty typeInfo gives
        // name, separator and typeInfo only.
        extra = string.IsNullOrEmpty(extra) ? string.Empty : StringTable.GetString(1522931482) + extra;
        typeInfo = string.IsNullOrEmpty(typeInfo) ? string.Empty : StringTable.GetString(1522931482) + typeInfo;

        utils.AppendLine(indent + StringTable.GetString(1522931383) + value + typeInfo + extra + curlyIndent + StringTable.GetString(1522931391));
    }

    /// <summary>
    /// Adds the closing line of a node to the builder.
    /// </summary>
    /// <param name="utils">The builder instance.</param>
    /// <param name="obj">The name of the node.</param>
    /// <param name="indentLevel">The indent level.</param>
    private static void appendClosing(StringBuilder utils, string obj, int indentLevel)
    {
        var indent = new string('\t', indentLevel);
        // The closing line only lines up with its opening line when the caller passes the same
        // indent level.
        utils.AppendLine(indent + StringTable.GetString(1522928552) + obj + StringTable.GetString(1522931391));
    }

    /// <summary>
    /// Adds the text description of a single node.
    /// </summary>
    /// <param name="candidate">The node.</param>
    /// <param name="utils">The resulting builder instance.</param>
    /// <param name="indentLevel">The indent level.</param>
    public static void DumpNode(ITextStyle candidate, StringBuilder utils, int indentLevel)
    {
        // The level is raised first, so the node prints one tab deeper than the level passed in,
        // and its children (nextIndent) one tab deeper again.
        indentLevel++;

        var nextIndent = indentLevel + 1;

        // The first matching type test writes its output and returns, so a node that matches
        // several tests is handled only by the earliest one.
        if (candidate is LayerMaskHolder)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560831), indentLevel, true, string.Empty);
            return;
        }

        if (candidate is ProcessingState)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560590), indentLevel, true, string.Empty);
            return;
        }

        if (candidate is LayerEffectSettings)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522561014), indentLevel, true, string.Empty);
            return;
        }

        if (candidate is FontSettings2)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560983), indentLevel, true, string.Empty);
            return;
        }

        // MergeNode and FilterableEntry nodes produce no output at all.
        if (candidate is MergeNode || candidate is FilterableEntry)
        {
            return;
        }

        // A BorderSet2 opens a block with no attributes of its own. It writes one self-closed
        // child line per non-null edge, in top, right, bottom, left order, then closes the block.
        var borders = candidate as BorderSet2;
        if (borders != null)
        {
            appendOpening(utils, null, StringTable.GetString(1522560570), indentLevel, false, string.Empty);

            if (borders.GetTopEdge() != null)
            {
                appendOpening(utils, borders.GetTopEdge(), StringTable.GetString(1522559033), nextIndent, true, string.Empty);
            }

            if (borders.GetRightEdge() != null)
            {
                appendOpening(utils, borders.GetRightEdge(), StringTable.GetString(1522559023), nextIndent, true, string.Empty);
            }

            if (borders.GetBottomEdge() != null)
            {
                appendOpening(utils, borders.GetBottomEdge(), StringTable.GetString(1522559005), nextIndent, true, string.Empty);
            }

            if (borders.GetLeftEdge() != null)
            {
                appendOpening(utils, borders.GetLeftEdge(), StringTable.GetString(1522558979), nextIndent, true, string.Empty);
            }

            appendClosing(utils, StringTable.GetString(1522560570), indentLevel);
            return;
        }

        if (candidate is ConvolutionFilterSettings)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560935), indentLevel, true, string.Empty);
            return;
        }

        // A LayoutState opens a block with its own properties and nests its owner, when present,
        // as one self-closed line.
        var layoutState = candidate as LayoutState;
        if (layoutState != null)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560975), indentLevel, false, string.Empty);

            if (layoutState.GetOwner() != null)
            {
                appendOpening(utils, layoutState.GetOwner(), StringTable.GetString(1522559999), nextIndent, true, string.Empty);
            }

            appendClosing(utils, StringTable.GetString(1522560975), indentLevel);
            return;
        }

        var blurSettings = candidate as BlurSettings;
        if (blurSettings != null)
        {
            // Equal spreads use a single-value format and unequal ones a two-value format; the
            // result is appended after the properties as extra text. For example, spreads 3 and 3
            // print one number, while 3 and 5 print both.
            string spread = blurSettings.GetSpreadX() == blurSettings.GetSpreadY()
                ? string.Format(StringTable.GetString(1522572796), blurSettings.GetSpreadX())
                : string.Format(StringTable.GetString(1522572569), blurSettings.GetSpreadX(), blurSettings.GetSpreadY());
            appendOpening(utils, candidate, StringTable.GetString(1522560631), indentLevel, true, spread);
            return;
        }

        if (candidate is StyleSettings)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560841), indentLevel, true, string.Empty);
            return;
        }

        var blurOptions = candidate as BlurFilterOptions;
        if (blurOptions != null)
        {
            // The radius follows the same one-or-two-value choice as the spread, with the same
            // pair of format strings.
            string radius = blurOptions.GetRadiusX() == blurOptions.GetRadiusY()
                ? string.Format(StringTable.GetString(1522572796), blurOptions.GetRadiusX())
                : string.Format(StringTable.GetString(1522572569), blurOptions.GetRadiusX(), blurOptions.GetRadiusY());
            appendOpening(utils, candidate, StringTable.GetString(1522560850), indentLevel, true, radius);
            return;
        }

        if (candidate is LabelValuePair)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560787), indentLevel, true, string.Empty);
            return;
        }

        var itemHolder = candidate as ItemCollectionHolder;
        if (itemHolder != null)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560813), indentLevel, false, string.Empty);

            // Null items are skipped. Each remaining item is cast to ITextStyle and written as a
            // self-closed child line under the holder's block.
            foreach (ITextStyle item in itemHolder.GetItems())
            {
                if (item != null)
                {
                    appendOpening(utils, item, StringTable.GetString(1522559780), nextIndent, true, string.Empty);
                }
            }

            appendClosing(utils, StringTable.GetString(1522560813), indentLevel);
            return;
        }

        var positioned = candidate as PositionedElement2;
        if (positioned != null)
        {
            // Offsets use the same equal or unequal choice, but with a different single-value
            // format and the shared two-value format.
            string offset = positioned.GetOffsetX3() == positioned.GetOffsetY3()
                ? string.Format(StringTable.GetString(1522572759), positioned.GetOffsetX3())
                : string.Format(StringTable.GetString(1522572569), positioned.GetOffsetX3(), positioned.GetOffsetY3());
            appendOpening(utils, candidate, StringTable.GetString(1522560608), indentLevel, true, offset);
            return;
        }

        if (candidate is FloatPairState)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560769), indentLevel, true, string.Empty);
            return;
        }

        // A DrawingState4 opens a block with its own properties and nests its brush, when present,
        // as one self-closed line.
        var drawingState = candidate as DrawingState4;
        if (drawingState != null)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560924), indentLevel, false, string.Empty);

            if (drawingState.GetBrush() != null)
            {
                appendOpening(utils, drawingState.GetBrush(), StringTable.GetString(1522559978), nextIndent, true, string.Empty);
            }

            appendClosing(utils, StringTable.GetString(1522560924), indentLevel);
            return;
        }

        if (candidate is TileEffect)
        {
            appendOpening(utils, candidate, StringTable.GetString(1522560992), indentLevel, true, string.Empty);
            return;
        }

        var morphology = candidate as MorphologyEffect;
        if (morphology != null)
        {
            // Same one-or-two-value pattern, comparing aqjz() with aqkb(), but using its own pair
            // of format strings.
            string morphologyRadius = morphology.aqjz() == morphology.aqkb()
                ? string.Format(StringTable.GetString(1522572710), morphology.aqjz())
                : string.Format(StringTable.GetString(1522572736), morphology.aqjz(), morphology.aqkb());
            appendOpening(utils, candidate, StringTable.GetString(1522560605), indentLevel, true, morphologyRadius);
            return;
        }

        // StyleSettings derives from SizedFilter but is caught earlier. Any other SizedFilter that
        // reaches this point produces nothing.
        if (candidate is SizedFilter)
        {
            return;
        }

        // Any node type without a branch above is rejected, so a new filter type needs its own
        // test before this line.
        throw new ArgumentOutOfRangeException(StringTable.GetString(1522572696));
    }

    /// <summary>
    /// Formats the readable properties of the specified object.
    /// </summary>
    /// <param name="entity">The object to process.</param>
    /// <param name="key">The quote to put around values.</param>
    /// <param name="formatProvider">The format provider.</param>
    /// <returns>Returns the formatted properties.</returns>
    private static string formatProperties(object entity, string key, CultureInfo formatProvider)
    {
        // A null object contributes no attributes.
        if (entity == null)
        {
            return string.Empty;
        }

        // appendOpening passes null here, so values are always formatted with the invariant
        // culture; for example, decimals use a dot.
        if (formatProvider == null)
        {
            formatProvider = CultureInfo.InvariantCulture;
        }

        var result = new StringBuilder();
        // GetProperties returns public properties in an order .NET does not guarantee, so
        // attribute order on the line follows whatever reflection yields.
        var properties = entity.GetType().GetProperties();

        foreach (PropertyInfo propertyInfo in properties)
        {
            if (!propertyInfo.CanRead)
            {
                continue;
            }

            // Properties carrying FormatHintAttribute, found with inherited lookup, are never
            // written.
            var hintAttrs = propertyInfo.GetCustomAttributes(typeof(FormatHintAttribute), true);
            if (hintAttrs != null && hintAttrs.Length != 0)
            {
                continue;
            }

            var value = propertyInfo.GetValue(entity, null);

            // Properties with either of two specific names are dropped when the text of their
            // value equals one fixed string.
            if ((propertyInfo.Name == StringTable.GetString(1522572685) ||
                 propertyInfo.Name == StringTable.GetString(1522793202)) &&
                value.ToString() == StringTable.GetString(1522562294))
            {
                continue;
            }

            // Rules are looked up by exact runtime type, so a subclass of a listed type gets empty
            // rules: no mappings, includes or excludes.
            TypeRules rules;
            if (nameRules.ContainsKey(entity.GetType()))
            {
                rules = nameRules[entity.GetType()];
            }
            else
            {
                rules = new TypeRules();
            }

            // The exclude list is checked against the raw property name. An excluded name is
            // written even when its value is default; any other name is dropped when
            // isDefaultValue returns true.
            if (!rules.GetExcludes().Contains(propertyInfo.Name) && isDefaultValue(value, propertyInfo.PropertyType))
            {
                continue;
            }

            // The name is first lower-camel-cased and then mapped through the ITextStyle rules,
            // which apply to every type. For example, Foo becomes foo before the mapping.
            var name = renameWithDefault(propertyInfo.Name);
            var rule = nameRules[typeof(ITextStyle)];
            name = rename(name, rule.GetMappings());

            // A mapped name found in either include list is dropped, because the append below sits
            // inside this block. Otherwise the type's own mappings run as a second renaming step.
            if (!rule.GetIncludes().Contains(name) && !rules.GetIncludes().Contains(name))
            {
                name = rename(name, rules.GetMappings());

                // An int value whose name contains a fixed token is replaced by
                // NamedColorTable.FindColorName's result for it.
                if (name.Contains(StringTable.GetString(1522937477)) && value is int)
                {
                    value = NamedColorTable.FindColorName((int)value);
                }

                // For FilterElementBase, four specific names get a fixed suffix when the matching
                // x, y, width or height unit is Percent. A null value becomes just the suffix,
                // because null concatenates as empty.
                if (entity is FilterElementBase)
                {
                    var element = (FilterElementBase)entity;

                    if (name == StringTable.GetString(1523047070) && element.GetXUnit() == GarmenixUnitType.Percent)
                    {
                        value = (value != null ? value.ToString() : null) + StringTable.GetString(1522929370);
                    }

                    if (name == StringTable.GetString(1523047046) && element.GetYUnit() == GarmenixUnitType.Percent)
                    {
                        value = (value != null ? value.ToString() : null) + StringTable.GetString(1522929370);
                    }

                    if (name == StringTable.GetString(1522934845) && element.GetWidthUnit() == GarmenixUnitType.Percent)
                    {
                        value = (value != null ? value.ToString() : null) + StringTable.GetString(1522929370);
                    }

                    if (name == StringTable.GetString(1522935915) && element.GetHeightUnit() == GarmenixUnitType.Percent)
                    {
                        value = (value != null ? value.ToString() : null) + StringTable.GetString(1522929370);
                    }
                }

                // A nested ITextStyle is written as its GetFontName() result, and the attribute
                // name is forced to one of two fixed names. A FilterableEntry picks by whether
                // GetMode() is FilterInput.Filter; every other entity gets the first name. This
                // overrides all earlier renaming.
                if (value is ITextStyle)
                {
                    value = (value as ITextStyle).GetFontName();
                    if (entity is FilterableEntry)
                    {
                        name = ((FilterableEntry)entity).GetMode() == FilterInput.Filter
                            ? StringTable.GetString(1522560708)
                            : StringTable.GetString(1522925894);
                    }
                    else
                    {
                        name = StringTable.GetString(1522925894);
                    }
                }

                // Each attribute is written as name=, quote, value, quote and a space. The final
                // TrimEnd removes the last space along with any other trailing whitespace.
                result.Append(name).Append('=').Append(key)
                    .Append(formatValue(value, name, formatProvider, key)).Append(key).Append(' ');
            }
        }

        return result.ToString().TrimEnd();
    }

    /// <summary>
    /// Checks whether the value is a default one.
    /// </summary>
    /// <param name="value">The value to check.</param>
    /// <param name="propType">Type of the property.</param>
    /// <returns>
    /// Returns True if the value is a default one.
    /// </returns>
    private static bool isDefaultValue(object value, Type propType)
    {
        if (value == null)
        {
            // skip the nulls
            return true;
        }

        if (propType == typeof(GarmenixUnitType))
        {
            // skip this type
            return true;
        }

        // Empty strings count as default. Null was already handled above, so whitespace-only
        // strings are kept.
        if (propType == typeof(string))
        {
            return string.IsNullOrEmpty((string)value);
        }

        // An enum is default when its numeric value is 0, whatever name that value carries.
        if (propType.IsEnum)
        {
            return System.Convert.ToInt64(value) == 0;
        }

        // Numeric primitives, bool and decimal count as default when they convert to 0, for
        // example false, 0 or 0.0.
        if ((propType.IsPrimitive || propType == typeof(decimal)) && System.Convert.ToDouble(value) == 0)
        {
            // value is default - ignore this value
            return true;
        }

        // Any other non-null value, such as a struct or object, is always written.
        return false;
    }

    /// <summary>
    /// Converts the value to a string.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="name">Name of the property.</param>
    /// <param name="formatProvider">Provides the format.</param>
    /// <param name="quote">The quote to escape.</param>
    /// <returns>The result as a string.</returns>
    private static string formatValue(object value, string name, CultureInfo formatProvider, string quote)
    {
        string retVal;

        // Enum values are written as lower-camel-cased names, except under the two fixed names
        // used for nested styles. Those fall through to the later branches.
        if (value is Enum && name != StringTable.GetString(1522925894) && name != StringTable.GetString(1522560708))
        {
            retVal = renameWithDefault(value.ToString());
        }
        else if (value is IList)
        {
            // List items are formatted recursively under the same name and each is followed by a
            // separator. TrimEnd then strips trailing whitespace, and an empty list yields an
            // empty string.
            IList list = (IList)value;
            retVal = string.Empty;

            foreach (var item in list)
            {
                retVal = retVal + formatValue(item, name, formatProvider, quote) + StringTable.GetString(1522931482);
            }

            retVal = retVal.TrimEnd();
        }
        else if (value is DateTime)
        {
            // DateTime values use a fixed format string with the given provider.
            retVal = ((DateTime)value).ToString(StringTable.GetString(1522989174), formatProvider);
        }
        else if (value is IFormattable)
        {
            // A null format makes IFormattable use its general format under the given culture.
            retVal = ((IFormattable)value).ToString(null, formatProvider);
        }
        else
        {
            // The fallback uses plain ToString, and a null result becomes an empty string.
            retVal = value.ToString() ?? string.Empty;
        }

        // Every occurrence of the quote string in the value is prefixed with an escape string, so
        // it does not end the quoted attribute early.
        return retVal.Replace(quote, StringTable.GetString(1522944738) + quote);
    }

    /// <summary>
    /// Renames the specified name by the mappings.
    /// </summary>
    /// <param name="from">The name.</param>
    /// <param name="to">The mappings.</param>
    /// <returns>The result.</returns>
    private static string rename(string from, List<NameMapping> to)
    {
        // Returns the target of the first mapping whose source equals the name under an ordinal,
        // case-sensitive match, or the name unchanged. If a source appears twice, only its first
        // mapping is ever used.
        int toCount = to.Count;
        for (int i = 0; i < toCount; i++)
        {
            var mapping = to[i];
            if (mapping.GetSourceName() == from)
            {
                return mapping.GetTargetName();
            }
        }

        return from;
    }

    /// <summary>
    /// Renames the with default name.
    /// </summary>
    /// <param name="from">From.</param>
    /// <returns>The result.</returns>
    private static string renameWithDefault(string from)
    {
        // Lower-cases only the first character, using invariant rules; for example BlurRadius
        // becomes blurRadius and the rest is untouched. An empty string throws.
        return char.ToLowerInvariant(from[0]) + from.Substring(1);
    }

    private static NameMapping createMapping(string sourceName, string targetName)
    {
        var mapping = new NameMapping();
        mapping.SetSourceName(sourceName);
        mapping.SetTargetName(targetName);
        return mapping;
    }

    /// <summary>
    /// A null array leaves TypeRules' default empty list in place, so lookups never meet a null
    /// list. Non-null arrays are copied into new lists.
    /// </summary>
    private static TypeRules createRules(NameMapping[] mappings, string[] includes, string[] excludes)
    {
        var rules = new TypeRules();
        if (mappings != null)
        {
            rules.SetMappings(new List<NameMapping>(mappings));
        }

        if (includes != null)
        {
            rules.SetIncludes(new List<string>(includes));
        }

        if (excludes != null)
        {
            rules.SetExcludes(new List<string>(excludes));
        }

        return rules;
    }

    /// <summary>
    /// Represents a renaming rule.
    /// </summary>
    private sealed class NameMapping
    {
        private string sourceName;

        private string targetName;

        public string GetSourceName()
        {
            return sourceName;
        }

        public void SetSourceName(string value)
        {
            sourceName = value;
        }

        public string GetTargetName()
        {
            return targetName;
        }

        public void SetTargetName(string value)
        {
            targetName = value;
        }
    }

    /// <summary>
    /// Represents rename rules for a type of object.
    /// </summary>
    private sealed class TypeRules
    {
        /// <summary>
        /// Each list starts empty, so a type created without rules has no mappings, includes or
        /// excludes.
        /// </summary>
        private List<NameMapping> mappings = new List<NameMapping>();

        private List<string> includes = new List<string>();

        private List<string> excludes = new List<string>();

        public List<NameMapping> GetMappings()
        {
            return mappings;
        }

        public void SetMappings(List<NameMapping> value)
        {
            mappings = value;
        }

        public List<string> GetIncludes()
        {
            return includes;
        }

        public void SetIncludes(List<string> value)
        {
            includes = value;
        }

        public List<string> GetExcludes()
        {
            return excludes;
        }

        public void SetExcludes(List<string> value)
        {
            excludes = value;
        }
    }
}
