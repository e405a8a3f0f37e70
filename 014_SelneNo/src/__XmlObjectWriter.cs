/*
 * Turns a tree of styled nodes into indented, XML-like text, where each node becomes a tag and its
 * readable public properties, found by reflection, become attributes. Dump writes a root tag for
 * the container, passes each child to AppendNode, and then closes the root. AppendNode tests the
 * node's runtime type in a fixed order to pick a tag name and decide whether the tag is
 * self-closing or wraps nested child tags. FormatProperties builds the attribute text, using the
 * static typeMappings table, built once in the static constructor, to rename, drop or force
 * properties for each exact runtime type. SwitchStateConverter separately maps the two SwitchState
 * values to and from text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Globalization;

/// <summary>
/// Writes a node tree as indented XML-like text.
/// Property values of each node are written as attributes.
/// </summary>
internal sealed class
ObjectFormatter
{
    #region private declarations

    /// <summary>
    /// Per-type rules for renaming, skipping and always writing properties.
    /// </summary>
    private static readonly Dictionary<Type, TypeMapping>
        typeMappings;

    #endregion

    #region static constructor

    /// <summary>
    /// Initializes static members of the 
    /// <see cref="ObjectFormatter"/> class.
    /// </summary>
    static
    ObjectFormatter()
    {
        // The table is filled in a local first and stored in typeMappings only at the end, so the
        // static field is never seen half built. Keys are matched against obj.GetType() exactly,
        // so a derived type does not inherit its base type's entry. The IStyledNode entry can
        // never match a runtime type, because it is an interface; it is reached only through the
        // explicit lookup in FormatProperties that applies it to every object.
        Dictionary<Type, TypeMapping>
            csett = new Dictionary
                    <Type, TypeMapping>();
        TypeMapping
            cset;
        List<PropertyMap>
            renames;
        PropertyMap
            map;

        // These shared rules hold two renames and one skipped name, and FormatProperties applies
        // them to every written object before the type's own rules.
        cset = new TypeMapping();
        renames = new List<PropertyMap>();
        // A new PropertyMap is needed for each rename because the list keeps the reference, so
        // changing the earlier instance after Add would alter the entry already stored.
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312817201));
        map.SetTargetName(StringDecoder.DecodeString(312696265));
        renames.Add(map);
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312818114));
        map.SetTargetName(StringDecoder.DecodeString(312815103));
        renames.Add(map);
        // SetRenames keeps this list instance itself, which is why a fresh list is made for every
        // mapping below.
        cset.SetRenames(renames);
        cset.SetSkippedNames(new List<string> { StringDecoder.DecodeString(312818132) });
        csett.Add(typeof(IStyledNode), cset);

        cset = new TypeMapping();
        renames = new List<PropertyMap>();
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312701450));
        map.SetTargetName(StringDecoder.DecodeString(312815045));
        renames.Add(map);
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312676179));
        map.SetTargetName(StringDecoder.DecodeString(312815059));
        renames.Add(map);
        cset.SetRenames(renames);
        // LayerOptions gets the same two renames that TransformState3 receives further down, but
        // it has no skips or forced names.
        csett.Add(typeof(LayerOptions), cset);

        // ContextHolder6, TextStyle5, ConvolutionSettings and MergeNode each get their own
        // TypeMapping with the same single forced name. That property is written even when
        // IsDefaultValue would drop it.
        cset = new TypeMapping();
        cset.SetIgnoredNames(new List<string> { StringDecoder.DecodeString(312910681) });
        csett.Add(typeof(ContextHolder6), cset);

        cset = new TypeMapping();
        cset.SetIgnoredNames(new List<string> { StringDecoder.DecodeString(312910681) });
        csett.Add(typeof(TextStyle5), cset);

        cset = new TypeMapping();
        cset.SetIgnoredNames(new List<string> { StringDecoder.DecodeString(312910681) });
        csett.Add(typeof(ConvolutionSettings), cset);

        // ShapeState and Transform2D receive identical rules, with one rename and one skipped
        // name.
        cset = new TypeMapping();
        renames = new List<PropertyMap>();
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312818150));
        map.SetTargetName(StringDecoder.DecodeString(312814731));
        renames.Add(map);
        cset.SetRenames(renames);
        cset.SetSkippedNames(new List<string> { StringDecoder.DecodeString(312818162) });
        csett.Add(typeof(ShapeState), cset);

        cset = new TypeMapping();
        renames = new List<PropertyMap>();
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312818150));
        map.SetTargetName(StringDecoder.DecodeString(312814731));
        renames.Add(map);
        cset.SetRenames(renames);
        cset.SetSkippedNames(new List<string> { StringDecoder.DecodeString(312818162) });
        csett.Add(typeof(Transform2D), cset);

        // The skipped names are compared with the attribute name after first-letter lowering and
        // the shared renames. The forced names are compared with item.Name exactly as it is
        // declared. Entries in these two lists must therefore be written in those two different
        // forms.
        cset = new TypeMapping();
        renames = new List<PropertyMap>();
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312701450));
        map.SetTargetName(StringDecoder.DecodeString(312815045));
        renames.Add(map);
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312676179));
        map.SetTargetName(StringDecoder.DecodeString(312815059));
        renames.Add(map);
        cset.SetRenames(renames);
        // The same two skipped names are set for Blend2 below.
        cset.SetSkippedNames(new List<string> { StringDecoder.DecodeString(312818054), StringDecoder.DecodeString(312818066) });
        cset.SetIgnoredNames(new List<string> { StringDecoder.DecodeString(312818110), StringDecoder.DecodeString(312818103) });
        csett.Add(typeof(TransformState3), cset);

        cset = new TypeMapping();
        cset.SetSkippedNames(new List<string> { StringDecoder.DecodeString(312818054), StringDecoder.DecodeString(312818066) });
        csett.Add(typeof(Blend2), cset);

        cset = new TypeMapping();
        renames = new List<PropertyMap>();
        map = new PropertyMap();
        map.SetSourceName(StringDecoder.DecodeString(312676920));
        map.SetTargetName(StringDecoder.DecodeString(312968527));
        renames.Add(map);
        cset.SetRenames(renames);
        // TextInfo gets a single rename, with no skips or forced names.
        csett.Add(typeof(TextInfo), cset);

        // The entries for ItemHolder3, BoxMetrics and ImageSizeOptions only drop properties. For
        // BoxMetrics and ImageSizeOptions, AppendNode writes its own extra attribute text built
        // from the width and height.
        cset = new TypeMapping();
        cset.SetSkippedNames(new List<string> { StringDecoder.DecodeString(312817996) });
        csett.Add(typeof(ItemHolder3), cset);

        cset = new TypeMapping();
        cset.SetIgnoredNames(new List<string> { StringDecoder.DecodeString(312910681) });
        csett.Add(typeof(MergeNode), cset);

        cset = new TypeMapping();
        cset.SetSkippedNames(new List<string> { StringDecoder.DecodeString(312818014), StringDecoder.DecodeString(312818000) });
        csett.Add(typeof(BoxMetrics), cset);

        cset = new TypeMapping();
        cset.SetSkippedNames(new List<string> { StringDecoder.DecodeString(312818018), StringDecoder.DecodeString(312817935) });
        csett.Add(typeof(ImageSizeOptions), cset);

        // The table is published only at this point, after every entry has been added.
        typeMappings = csett;
    }

    #endregion

    #region public static methods

    /// <summary>
    /// Writes a container and its children as XML-like text.
    /// </summary>
    /// <param name="ct">The container to write.</param>
    /// <param name="id">Number written into the root tag name.</param>
    /// <param name="n">Initial tab level.</param>
    /// <returns>String result.</returns>
    public static string
    Dump(
        ContainerNode2 ct, 
        int id,
        int n)
    {
        // The root tag name is a decoded prefix, the id and a decoded suffix, so each id gives a
        // distinct root name.
        var sb = new StringBuilder();
        string rootName =
            $"{StringDecoder.DecodeString(312817944)}{id}{StringDecoder.DecodeString(312678077)}";
        // The container is passed as the attribute source, so its own properties are written on
        // the root tag. The tag is not self-closing because children follow it.
        WriteStartTag(sb, ct, rootName, n + 1, false, string.Empty);
        // Children are passed n + 2, and AppendNode adds one more before writing. For n = 0, the
        // root sits at 1 tab, each child at 3 tabs and a child's nested tags at 4 tabs. An element
        // of GetChildren that is not an IStyledNode fails the foreach cast with
        // InvalidCastException.
        foreach (IStyledNode item in ct.GetChildren()) AppendNode(item, sb, n + 2);
        // The closing tag uses a fixed decoded name instead of rootName, so the id does not appear
        // in it.
        WriteEndTag(sb, StringDecoder.DecodeString(312948155), n + 1);
        return sb.ToString();
    }

    #endregion

    #region private static methods

    /// <summary>
    /// Writes an opening or empty XML tag.
    /// </summary>
    /// <param name="a">String builder.</param>
    /// <param name="b">Object whose properties are written as attributes.</param>
    /// <param name="c">Tag name.</param>
    /// <param name="d">Tab level.</param>
    /// <param name="e">Indicates if it
    /// is element without child nodes.</param>
    /// <param name="f">Additional XML attributes.</param>
    private static void
    WriteStartTag(
        StringBuilder a,
        object b,
        string c,
        int d,
        bool e,
        string f)
    {
        // Indentation is one tab per level, and level 0 gives none.
        var g = new string('\t', d);
        // A null object yields no attributes. The NeighborSet branch relies on this for its
        // wrapper tag.
        var h = b != null ?
            FormatProperties(b, StringDecoder.DecodeString(312678077), null)
            : string.Empty;
        // When the tag has no children, a decoded marker is placed just before the final closing
        // text, which makes the tag self-closing.
        var n = (e) ? StringDecoder.DecodeString(312507021) : string.Empty;
        // The decoded separator is prefixed only to non-empty parts, so a tag with no attributes
        // gets no stray separator. The output order is tag name, property attributes, extra
        // attributes f, then the marker.
        f = string.IsNullOrEmpty(f) ? string.Empty : StringDecoder.DecodeString(312691584) + f;
        h = string.IsNullOrEmpty(h) ? string.Empty : StringDecoder.DecodeString(312691584) + h;
        a.AppendLine($"{g}{StringDecoder.DecodeString(312691311)}{c}{h}{f}{n}{StringDecoder.DecodeString(312691303)}");
    }

    /// <summary>
    /// Write closing XML tag.
    /// </summary>
    /// <param name="a">String builder.</param>
    /// <param name="b">Tag name.</param>
    /// <param name="c">Tab level.</param>
    private static void
    WriteEndTag(
        StringBuilder a,
        string b,
        int c)
    {
        // The closing tag is indented with the same count as its start tag, and callers pass the
        // same level to both.
        var g = new string('\t', c);
        a.AppendLine($"{g}{StringDecoder.DecodeString(312694594)}{b}{StringDecoder.DecodeString(312691303)}");
    }

    /// <summary>
    /// Main method for xml writing.
    /// </summary>
    /// <param name="obj">Node to write.</param>
    /// <param name="builder">String builder.</param>
    /// <param name="level">Tab level.</param>
    public static void
    AppendNode(
        IStyledNode obj,
        StringBuilder builder,
        int level)
    {
        NeighborSet neighbors;
        ShapeState shape;
        TransformState3 transform;
        Blend2 blend;
        ItemHolder3 holder;
        BoxMetrics box;
        Transform2D transform2D;
        ImageSizeOptions size;
        // Level is raised on entry, so the node's own tag sits one tab deeper than the level
        // received. Nested tags inside a node use tabLevel, one tab deeper again.
        ++level;
        int tabLevel = level + 1;

        // The checks use is and as in a fixed order, so a node whose type derives from a type
        // tested earlier is handled by that earlier branch. Reordering these checks can change the
        // output.
        if (obj is ContextHolder6)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814340), level, true, string.Empty);
            return;
        }

        if (obj is ConvolutionSettings)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814197), level, true, string.Empty);
            return;
        }

        if (obj is Margins)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814285), level, true, string.Empty);
            return;
        }

        if (obj is TextStyle5)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814316), level, true, string.Empty);
            return;
        }

        // MergeNode and FilterableBase nodes write nothing at all, not even an empty tag.
        if (obj is MergeNode || obj is FilterableBase)
            return;

        // The NeighborSet wrapper is written without attributes, because null is passed as the
        // object. Each non-null side then becomes a self-closing child tag carrying that side's
        // properties, in the order top, right, bottom, left, and the wrapper is closed. With all
        // four sides null, an empty open and close pair remains.
        if ((neighbors =
            obj as NeighborSet) != null)
        {
            WriteStartTag(
                builder,
                null,
                StringDecoder.DecodeString(312814081),
                level,
                false,
                string.Empty);

            if (neighbors.GetTop() != null)
                WriteStartTag(
                    builder,
                    neighbors.GetTop(),
                    StringDecoder.DecodeString(312814594),
                    tabLevel,
                    true,
                    string.Empty);
            if (neighbors.GetRight() != null)
                WriteStartTag(
                    builder,
                    neighbors.GetRight(),
                    StringDecoder.DecodeString(312814612),
                    tabLevel,
                    true,
                    string.Empty);
            if (neighbors.GetBottom() != null)
                WriteStartTag(
                    builder,
                    neighbors.GetBottom(),
                    StringDecoder.DecodeString(312814630),
                    tabLevel,
                    true,
                    string.Empty);
            if (neighbors.GetLeft() != null)
                WriteStartTag(
                    builder,
                    neighbors.GetLeft(),
                    StringDecoder.DecodeString(312814648),
                    tabLevel,
                    true,
                    string.Empty);

            WriteEndTag(
                builder,
                StringDecoder.DecodeString(312814081),
                level);
            return;
        }

        if (obj is TransformState)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814236), level, true, string.Empty);
            return;
        }

        if ((shape =
            obj as ShapeState) != null)
        {
            WriteStartTag(
                builder,
                obj,
                StringDecoder.DecodeString(312814324),
                level,
                false,
                string.Empty);

            if (shape.GetBrush() != null)
                WriteStartTag(
                    builder,
                    shape.GetBrush(),
                    StringDecoder.DecodeString(312815300),
                    tabLevel,
                    true,
                    string.Empty);

            WriteEndTag(
                builder,
                StringDecoder.DecodeString(312814324),
                level);
            return;
        }

        // The two scale values become extra attribute text. Equal values write a single value, for
        // example 2 and 2 give one number, while 2 and 3 give both numbers joined by the
        // separator. Interpolation formats them under the current culture, not the invariant
        // culture used for the property attributes.
        if ((transform =
            obj as TransformState3) != null)
        {
            string
            strXml;
            if (transform.GetHorizontalScaleB() !=
                transform.GetVerticalScaleB())
                strXml =
                    $"{StringDecoder.DecodeString(312817958)}{transform.GetHorizontalScaleB()}{StringDecoder.DecodeString(312691584)}{transform.GetVerticalScaleB()}{StringDecoder.DecodeString(312678077)}";
            else
                strXml =
                    $"{StringDecoder.DecodeString(312817958)}{transform.GetHorizontalScaleB()}{StringDecoder.DecodeString(312678077)}";
            WriteStartTag(
                builder,
                obj,
                StringDecoder.DecodeString(312814156),
                level,
                true,
                strXml);
            return;
        }

        if (obj is LayerOptions)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814450), level, true, string.Empty);
            return;
        }

        // The results of qyn and qyp are compared and written in the same one-or-two value form,
        // with the same decoded prefix as the TransformState3 branch.
        if ((blend =
            obj as Blend2) != null)
        {
            string
            strXml;
            if (blend.qyn() !=
                blend.qyp())
                strXml =
                    $"{StringDecoder.DecodeString(312817958)}{blend.qyn()}{StringDecoder.DecodeString(312691584)}{blend.qyp()}{StringDecoder.DecodeString(312678077)}";
            else
                strXml =
                    $"{StringDecoder.DecodeString(312817958)}{blend.qyn()}{StringDecoder.DecodeString(312678077)}";
            WriteStartTag(
                builder,
                obj,
                StringDecoder.DecodeString(312814441),
                level,
                true,
                strXml);
            return;
        }

        if (obj is TextInfo)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814376), level, true, string.Empty);
            return;
        }

        // Each non-null item becomes a self-closing tag with its own properties. Items are not
        // passed back through AppendNode, so an item's own children are not expanded, and null
        // items are dropped silently.
        if ((holder =
            obj as ItemHolder3) != null)
        {
            WriteStartTag(
                builder,
                obj,
                StringDecoder.DecodeString(312814358),
                level,
                false,
                string.Empty);

            foreach (IStyledNode res in holder.GetItems())
                if (res != null)
                    WriteStartTag(
                      builder,
                      res,
                      StringDecoder.DecodeString(312815391),
                      tabLevel,
                      true,
                      string.Empty);

            WriteEndTag(
                builder,
                StringDecoder.DecodeString(312814358),
                level);
            return;
        }

        // Unlike the other two-value branches, the equal case here uses a different decoded prefix
        // from the unequal case. The attribute text therefore changes form when width equals
        // height, not only its count of values.
        if ((box =
            obj as BoxMetrics) != null)
        {
            string
            strXml;
            if (box.GetWidth() != box.GetHeight())
                strXml =
                    $"{StringDecoder.DecodeString(312817958)}{box.GetWidth()}{StringDecoder.DecodeString(312691584)}{box.GetHeight()}{StringDecoder.DecodeString(312678077)}";
            else
                strXml =
                    $"{StringDecoder.DecodeString(312817971)}{box.GetWidth()}{StringDecoder.DecodeString(312678077)}";

            WriteStartTag(
                builder,
                obj,
                StringDecoder.DecodeString(312814171),
                level,
                true,
                strXml);
            return;
        }

        if (obj is ScaleSettings)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814394), level, true, string.Empty);
            return;
        }

        // The style, when present, is written as one self-closing child tag inside the Transform2D
        // tag.
        if ((transform2D =
            obj as Transform2D) != null)
        {
            WriteStartTag(
                builder,
                obj,
                StringDecoder.DecodeString(312814247),
                level,
                false,
                string.Empty);

            if (transform2D.GetStyle() != null)
                WriteStartTag(
                    builder,
                    transform2D.GetStyle(),
                    StringDecoder.DecodeString(312815313),
                    tabLevel,
                    true,
                    string.Empty);

            WriteEndTag(
                builder,
                StringDecoder.DecodeString(312814247),
                level);
            return;
        }

        if (obj is FilterDefinition)
        {
            WriteStartTag(builder, obj, StringDecoder.DecodeString(312814299), level, true, string.Empty);
            return;
        }

        // ImageSizeOptions uses its own decoded prefix in both cases, with one value when width
        // equals height and two values otherwise.
        if ((size =
            obj as ImageSizeOptions) != null)
        {
            string
            strXml;
            if (size.GetWidth() != size.GetHeight())
                strXml =
                    $"{StringDecoder.DecodeString(312817858)}{size.GetWidth()}{StringDecoder.DecodeString(312691584)}{size.GetHeight()}{StringDecoder.DecodeString(312678077)}";
            else
                strXml =
                    $"{StringDecoder.DecodeString(312817858)}{size.GetWidth()}{StringDecoder.DecodeString(312678077)}";

            WriteStartTag(
                builder,
                obj,
                StringDecoder.DecodeString(312814182),
                level,
                true,
                strXml);
            return;
        }

        // FilterPrimitive nodes are dropped silently, like MergeNode and FilterableBase above.
        if (obj is FilterPrimitive)
            return;

        // Any node type matched by no branch stops the whole Dump with this exception. A new node
        // type needs a branch here before it can be written.
        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312817900));
    }

    /// <summary>
    /// Write object properties as XML attributes.
    /// </summary>
    /// <param name="obj">The object to write.</param>
    /// <param name="quote">The quote string.</param>
    /// <param name="provider">The provider.</param>
    /// <returns>Attributes text.</returns>
    private static string
    FormatProperties(
        object obj,
        string quote,
        CultureInfo provider)
    {
        // A null object yields an empty string, so WriteStartTag adds no attributes for it.
        if (obj == null)
            return string.Empty;


        // WriteStartTag always passes null, so values are always formatted with the invariant
        // culture. For example, 1.5 is written as 1.5 on every machine.
        if (provider == null)
            provider = CultureInfo.InvariantCulture;

        StringBuilder
        builder = new StringBuilder();

        // GetProperties returns public instance properties, including inherited ones. Reflection
        // does not promise any order, so the attribute order follows whatever order it returns. A
        // public indexer would make GetValue with a null index throw.
        foreach (PropertyInfo item in obj.GetType().GetProperties())
        {
            if (!item.CanRead)
                continue;

            // A property marked with IgnoreAttribute, directly or through an inherited
            // declaration, is never written, whatever the mapping rules say.
            object[]
            atts = item.GetCustomAttributes(typeof(IgnoreAttribute),
                true);

            if (atts != null && atts.Length > 0)
                continue;

            object
            value = item.GetValue(obj, null);
            // For the two decoded property names, a value whose text equals a decoded string is
            // dropped before any mapping applies. ToString is called without a null check, so such
            // a property holding null throws NullReferenceException here.
            if ((item.Name == StringDecoder.DecodeString(312817891) ||
                 item.Name == StringDecoder.DecodeString(312910681)) &&
                value.ToString() == StringDecoder.DecodeString(312812493))
                continue;

            TypeMapping
            mapping;
            // A type without an entry gets an empty mapping, which has no renames, no skips and no
            // forced names. Only the shared IStyledNode rules then apply.
            if (typeMappings.ContainsKey(obj.GetType()))
                mapping = typeMappings[obj.GetType()];
            else
                mapping = new TypeMapping();

            // Default values are dropped unless the declared property name is in the type's forced
            // list. A forced property is written even when it is zero, empty or null.
            if (!mapping.GetIgnoredNames().Contains(item.Name) &&
                IsDefaultValue(value, item.PropertyType))
                continue;

            // For example, a property named Width gives the attribute name width before any rename
            // applies.
            string
            strName = LowerFirst(item.Name);
            {
                // The shared rules are applied to every object, not only to IStyledNode
                // implementations. Removing this entry from the table makes every call throw
                // KeyNotFoundException.
                TypeMapping
                cons =
                    typeMappings[typeof(IStyledNode)];
                strName = MapName(strName, cons.GetRenames());

                // Skip lists are checked after the shared rename but before the type's own rename.
                // A type's skip entry must therefore name the attribute after the shared rename,
                // not after its own.
                if (cons.GetSkippedNames().Contains(strName) ||
                    mapping.GetSkippedNames().Contains(strName))
                    continue;
                // MapName applies only the first matching rename, so a name renamed here is not
                // renamed a second time.
                strName = MapName(strName, mapping.GetRenames());


                // When the mapped name contains the decoded text and the value is an int, the
                // number is replaced by the name that NamedColorTable returns for it. FormatValue
                // then writes that name instead of the number.
                if (strName.Contains(StringDecoder.DecodeString(312701450)) && value is int)
                    value = NamedColorTable.GetColorName((int)value);


                // For each of four attribute names, when the matching side's border kind is
                // Percent, a decoded suffix is appended to the value's text. This turns the value
                // into a string, so FormatValue writes it as plain text. A null value becomes just
                // the suffix.
                if (obj is IBorderLayout)
                {
                    IBorderLayout layout = ((IBorderLayout)obj);

                    if (strName == StringDecoder.DecodeString(312641105) &&
                        layout.GetLeftBorder() == BorderLine.Percent)
                        value = ((value != null) ? value.ToString() : null) + StringDecoder.DecodeString(312693312);
                    if (strName == StringDecoder.DecodeString(312641129) &&
                        layout.GetTopBorder() == BorderLine.Percent)
                        value = ((value != null) ? value.ToString() : null) + StringDecoder.DecodeString(312693312);
                    if (strName == StringDecoder.DecodeString(312703186) &&
                        layout.GetRightBorder() == BorderLine.Percent)
                        value = ((value != null) ? value.ToString() : null) + StringDecoder.DecodeString(312693312);
                    if (strName == StringDecoder.DecodeString(312702268) &&
                        layout.GetBottomBorder() == BorderLine.Percent)
                        value = ((value != null) ? value.ToString() : null) + StringDecoder.DecodeString(312693312);
                }



                // A property holding another node is written as that node's alias, and its
                // attribute name is replaced by one of two decoded names. On FilterableBase
                // objects the name depends on whether GetMode returns FilterInput.Filter. Two such
                // properties on one object receive the same attribute name.
                if (value is IStyledNode)
                {
                    value = (value as IStyledNode).GetAlias();
                    if (obj is FilterableBase)
                        strName = ((FilterableBase)obj).GetMode() ==
                            FilterInput.Filter ?
                            StringDecoder.DecodeString(312815103) :
                            StringDecoder.DecodeString(312696265);
                    else
                        strName = StringDecoder.DecodeString(312696265);
                }

                // Each attribute is written as name, equals sign, quote, escaped value, quote and
                // a space. The last trailing space is trimmed at the return.
                builder.
                    Append(strName).
                    Append('=').
                    Append(quote).
                    Append(FormatValue(
                        value,
                        strName,
                        provider,
                        quote)).
                    Append(quote).
                    Append(' ');
            }
        }

        return
            builder.
                ToString().
                TrimEnd();
    }

    /// <summary>
    /// Determines if property equals default value for type.
    /// </summary>
    /// <param name="a">The property value.</param>
    /// <param name="b">Property type.</param>
    /// <returns>True if default, otherwise false.</returns>
    private static bool
    IsDefaultValue(
        object a,
        Type b)
    {
        // Null counts as default, so a null property is written only when it is forced.
        if (a == null)
            return true;
        // Every BorderLine-typed property counts as default whatever its value, so it is written
        // only when it is forced.
        if (b == typeof(BorderLine))
            return true;
        if (b == typeof(string))
            return string.IsNullOrEmpty((string)a);
        // An enum is default when its underlying value is zero, for example the first member of an
        // enum declared without explicit values.
        if (b.IsEnum)
            return Convert.ToInt64(a) == 0L;

        return (b.IsPrimitive || b == typeof(decimal)) &&
            Convert.ToDouble(a) == 0.0d;
    }

    /// <summary>
    /// Conversion of property value to string.
    /// </summary>
    /// <param name="a">The property value.</param>
    /// <param name="b">The name for property.</param>
    /// <param name="c">Culture info.</param>
    /// <param name="ch">The quote string to escape.</param>
    /// <returns>Conversion result.</returns>
    private static string
    FormatValue(
        object a,
        string b,
        CultureInfo c,
        string ch)
    {
        // Enum values have their first letter lowered, for example Percent becomes percent. This
        // is skipped under the two decoded alias attribute names. Only the first character
        // changes, so a combined flags text keeps the later names' capitals.
        string d;
        if (a is Enum &&
            b != StringDecoder.DecodeString(312696265) &&
            b != StringDecoder.DecodeString(312815103))
            d = LowerFirst(a.ToString());
        else if (a is IList)
        {
            IList
            ins =
                (IList)a;

            d = string.Empty;

            foreach (object item in ins)
                d = d +
                    FormatValue(
                        item,
                        b,
                        c,
                        ch) +
                    StringDecoder.DecodeString(312691584);
            d = d.TrimEnd();
        }
        else if (a is DateTime)
            d = ((DateTime)a).ToString(StringDecoder.DecodeString(312714521), c);
        else if (a is IFormattable)
            d = (a as IFormattable).ToString(null, c);
        else
            d = a.ToString() ?? string.Empty;
        // Every occurrence of the quote text in the value gets a decoded escape prefixed to it, so
        // the value cannot end the attribute early.
        return d.Replace(ch, StringDecoder.DecodeString(312678053) + ch);
    }

    /// <summary>
    /// Returns the new name for the passed name
    /// from the passed collection.
    /// </summary>
    /// <param name="itemName">Property name.</param>
    /// <param name="items">Rename list.</param>
    /// <returns>New name, or the passed name if none is found.</returns>
    private static string
    MapName(
        string itemName,
        List<PropertyMap> items)
    {
        // The scan is linear and ordinal, and the first matching source name wins. An empty list
        // returns the name unchanged.
        int count = items.Count;
        for (int i = 0; i < count; ++i)
        {
            PropertyMap cons
                = items[i];
            if (cons.GetSourceName() == itemName)
                return cons.GetTargetName();
        }

        return itemName;
    }

    /// <summary>
    /// Modifies the beginning name of the propery.
    /// </summary>
    /// <param name="a">The property name.</param>
    /// <returns>Modification result.</returns>
    private static string
    LowerFirst(
        string a)
    {
        // The result does not depend on culture because ToLowerInvariant is used. For example, X
        // gives x and URL gives uRL. An empty string would throw on a[0], but reflected property
        // names are never empty.
        return
            $"{char.ToLowerInvariant(a[0])}{a.Substring(1)}";
    }

    #endregion

    #region private declarations

    /// <summary>
    /// Defines relations between property name and XML attribute name.
    /// </summary>
    private sealed class
    PropertyMap
    {
        #region private declarations

        /// <summary>
        /// Property name.
        /// </summary>
        private string
        sourceName;

        /// <summary>
        /// XML name.
        /// </summary>
        private string
        targetName;

        #endregion

        #region public property

        /// <summary>
        /// Property name.
        /// </summary>
        /// <remarks>Public getter.</remarks>
        public string
        GetSourceName()
        {
            return sourceName;
        }

        /// <summary>
        /// Property name.
        /// </summary>
        /// <remarks>Public setter.</remarks>
        public void
        SetSourceName(
            string a)
        {
            sourceName = a;
        }

        /// <summary>
        /// XML name.
        /// </summary>
        /// <remarks>Public getter.</remarks>
        public string
        GetTargetName()
        {
            return targetName;
        }

        /// <summary>
        /// XML name.
        /// </summary>
        /// <remarks>Public setter.</remarks>
        public void
        SetTargetName(
            string a)
        {
            targetName = a;
        }

        #endregion
    }

    /// <summary>
    /// Settings include settings for rename certain properties,
    /// remove them and other.
    /// </summary>
    private sealed class
    TypeMapping
    {
        #region private declarations

        /// <summary>
        /// List of relations between property name and XML attribute name.
        /// </summary>
        private System.Collections.Generic.List<PropertyMap>
        renames = new System.Collections.Generic.List<PropertyMap>();

        /// <summary>
        /// List of names to skip.
        /// </summary>
        private System.Collections.Generic.List<string>
        skippedNames = new System.Collections.Generic.List<string>();

        /// <summary>
        /// List of properties written even when they hold a default value.
        /// </summary>
        private System.Collections.Generic.List<string>
        ignoredNames = new System.Collections.Generic.List<string>();

        #endregion

        #region public properties

        /// <summary>
        /// Property name/XML attribute name pair collection.
        /// </summary>
        public System.Collections.Generic.List<PropertyMap>
        GetRenames()
        {
            // This returns the live list, not a copy. The fields start as empty lists, so a
            // mapping whose setters are never called still answers Contains and Count in
            // FormatProperties. Passing null to a setter would break those calls.
            return renames;
        }

        /// <summary>
        /// Property name/XML attribute name pair collection.
        /// </summary>
        public void
        SetRenames(
            System.Collections.Generic.List<PropertyMap> a)
        {
            renames = a;
        }

        /// <summary>
        /// List of names to skip.
        /// </summary>
        public System.Collections.Generic.List<string>
        GetSkippedNames()
        {
            return skippedNames;
        }

        /// <summary>
        /// List of names to skip.
        /// </summary>
        public void
        SetSkippedNames(
            System.Collections.Generic.List<string>
                a)
        {
            skippedNames = a;
        }

        /// <summary>
        /// List of properties written even when they hold a default value.
        /// </summary>
        public System.Collections.Generic.List<string>
        GetIgnoredNames()
        {
            return ignoredNames;
        }

        /// <summary>
        /// List of properties written even when they hold a default value.
        /// </summary>
        public void
        SetIgnoredNames(
            System.Collections.Generic.List<string>
                a)
        {
            ignoredNames = a;
        }

        #endregion
    }
    #endregion
}

/// <summary>
/// Converts SwitchState values to and from two decoded strings. The same pair of strings is used in
/// both directions.
/// </summary>
internal sealed class SwitchStateConverter :
    ValueConverter<SwitchState>
{
    #region public methods

    /// <summary>
    /// Gets backward converted value.
    /// </summary>
    /// <param name="value">Source value.</param>
    /// <returns>Converted value.</returns>
    public override string
    Encode(
        SwitchState value)
    {
        {
            // Off and On each map to one decoded string. Any other value, such as an integer cast
            // to SwitchState, throws ArgumentException.
            if (value == SwitchState.Off)
                return StringDecoder.DecodeString(312698199);
        }
        {
            if (value == SwitchState.On)
                return StringDecoder.DecodeString(312698210);
        }
        throw new
                ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Gets forward converted value.
    /// </summary>
    /// <param name="value">Source value.</param>
    /// <param name="condition">Converted value.</param>
    /// <returns>True if the value was recognized.</returns>
    public override bool
    TryParse(
        string value,
        out SwitchState condition)
    {
        // ToLower uses the current culture, so the result for mixed-case input can depend on the
        // machine's culture. A null value throws NullReferenceException here.
        string
        lowerString =
            value.ToLower();

        // Only the input is lowered, and the decoded constants are compared exactly as they are
        // stored.
        if (lowerString == StringDecoder.DecodeString(312698199))
        {
            condition = SwitchState.Off;
            return true;
        }
        if (lowerString == StringDecoder.DecodeString(312698210))
        {
            condition = SwitchState.On;
            return true;
        }

        // The method never returns false: unrecognized text throws ArgumentException, so callers
        // must catch that exception instead of checking the result.
        throw new
            ArgumentException(StringDecoder.DecodeString(312694503));
    }

    #endregion
}
