/*
 * Maps attributes read from a name-tree node to style rules that are added to a builder. The
 * node's object type selects at most one type-specific rule, and in Preview context some branches
 * also add a 3-pixel length rule. Dimension and alignment rules follow. Then the horizontal and
 * vertical spacing values are each copied to two rule names, and a positive border width sets four
 * border lengths together with four matching symbol rules. All attribute and rule names come from
 * StringTable entries.
 */
using System;

internal sealed class StyleNameMapper : AttributeWriterBase
{
   private readonly MatchContext mContext;

   internal StyleNameMapper(MatchContext context)
   {
      mContext = context;
   }

   protected override void BuildRules(IEditableNameTree node, AttributeBuilder builder)
   {
      // A missing attribute defaults to an empty string, which cannot match. The comparison
      // ignores case.
      if (string.Equals(node.GetValue(StringTable.GetString(1247136171), string.Empty), StringTable.GetString(1247103430), StringComparison.OrdinalIgnoreCase))
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247615198), Value2.TextSymbol002));
      }
      // The value is lowercased with the invariant culture before the exact comparisons below, and
      // only the first matching branch adds a rule.
      string objectType = node.GetValue(StringTable.GetString(1247604661), string.Empty).ToLowerInvariant();
      if (objectType == StringTable.GetString(1247104941))
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247194453), Value2.TextSymbol044));
         // The extra 3-pixel rule is added only in Preview context.
         if (mContext == MatchContext.Preview)
         {
            builder.Add(new RuleEntry(StringTable.GetString(1247615968), new CssLength(3, LengthUnit.Pixel)));
         }
      }
      else if (objectType == StringTable.GetString(1247259727))
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247194453), Value2.TextSymbol045));
         if (mContext == MatchContext.Preview)
         {
            builder.Add(new RuleEntry(StringTable.GetString(1247618061), new CssLength(3, LengthUnit.Pixel)));
         }
      }
      else if (objectType == StringTable.GetString(1247104922))
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247612037), Value2.TextSymbol027));
      }
      else if (objectType == StringTable.GetString(1246913992))
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247612037), Value2.TextSymbol032));
      }
      else if (objectType == StringTable.GetString(1247736787))
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247612037), Value2.TextSymbol100));
      }
      else if (objectType == StringTable.GetString(1247037715) || objectType == StringTable.GetString(1247608852)
         || objectType == StringTable.GetString(1247736781) || objectType == StringTable.GetString(1247736803))
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247612037), Value2.TextSymbol029));
      }
      else if (objectType == StringTable.GetString(1247259707))
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247612037), Value2.TextSymbol028));
      }

      // These run after the type rules and before the spacing and border rules, so the builder
      // receives entries in that order.
      AddDimensionRules(node, builder);
      AddAlignmentRules(node, builder);

      Value2 horizontalSpace = Value2.ParseDecimal(node.GetValue(StringTable.GetString(1247736765)));
      // A null parse result means no spacing rules are added.
      if (horizontalSpace != null)
      {
         // These rule names are the same ones the Preview branches use for their 3-pixel entries,
         // so a node can add both.
         builder.Add(new RuleEntry(StringTable.GetString(1247618061), horizontalSpace));
         builder.Add(new RuleEntry(StringTable.GetString(1247615968), horizontalSpace));
      }
      Value2 verticalSpace = Value2.ParseDecimal(node.GetValue(StringTable.GetString(1247736744)));
      if (verticalSpace != null)
      {
         builder.Add(new RuleEntry(StringTable.GetString(1247615929), verticalSpace));
         builder.Add(new RuleEntry(StringTable.GetString(1247615912), verticalSpace));
      }
      int borderWidth = CharClass.ParseInteger(node.GetValue(StringTable.GetString(1247103472)));
      // A zero or negative value adds no border rules.
      if (borderWidth > 0)
      {
         // A single length instance is shared by all four border rules, each paired with a
         // TextSymbol123 rule.
         Value2 border = new CssLength(borderWidth, LengthUnit.Pixel);
         builder.Add(new RuleEntry(StringTable.GetString(1247617244), border));
         builder.Add(new RuleEntry(StringTable.GetString(1247617072), border));
         builder.Add(new RuleEntry(StringTable.GetString(1247618945), border));
         builder.Add(new RuleEntry(StringTable.GetString(1247618775), border));
         builder.Add(new RuleEntry(StringTable.GetString(1247617259), Value2.TextSymbol123));
         builder.Add(new RuleEntry(StringTable.GetString(1247617097), Value2.TextSymbol123));
         builder.Add(new RuleEntry(StringTable.GetString(1247618971), Value2.TextSymbol123));
         builder.Add(new RuleEntry(StringTable.GetString(1247618799), Value2.TextSymbol123));
      }
   }
}
