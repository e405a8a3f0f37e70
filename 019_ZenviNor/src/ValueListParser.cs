/*
 * Reads a linked chain of typed values into a list of text identifiers, joining consecutive words
 * into one name. The parser reports itself as constant, uses an empty list as its default and has
 * no lookup table.
 */
using System.Collections.Generic;
using System.Text;

    internal sealed class ValueListParser : ObjectReader2
    {
        public override string Keyword()
        {
            return ResourceStrings2.GetString(-923514100);
        }

        public override CssProperty GetValueType()
        {
            return CssProperty.FontFamily;
        }

        public override bool IsConstant()
        {
            return true;
        }

        public override CodedValue CreateDefault()
        {
            return new NodeList();
        }

        public override Registry2<CodedValue> GetLookupTable()
        {
            return null;
        }

        /// <summary>
        /// Type 35 appends a word, separated by a space from the current name. Type 0 ends the
        /// current name and adds it, and type 36 adds its description as an item of its own. Type
        /// 12 returns Inherit at once and discards anything collected, and any other type throws.
        /// For example, 35 Times, 35 New, 35 Roman, 0, 36 serif yields Times New Roman and serif.
        /// The first value must be non-null.
        /// </summary>
        public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
        {
            List<CodedValue> items = new List<CodedValue>();
            StringBuilder name = new StringBuilder();
            do
            {
                short type = value.GetShortValue();
                switch (type)
                {
                    case 0:
                        if (name.Length != 0)
                        {
                            items.Add(TextIdentifier.FromTextWithCode(name.ToString()));
                            name = new StringBuilder();
                        }
                        break;
                    case 12:
                        return StyleCatalog.Primitives2.Inherit;
                    case 35:
                        if (name.Length != 0)
                        {
                            name.Append(' ').Append(value.GetDescription());
                        }
                        else
                        {
                            name.Append(value.GetDescription());
                        }
                        break;
                    case 36:
                        items.Add(TextIdentifier.FromTextWithCode(value.GetDescription()));
                        break;
                    default:
                        throw FromShort(value.GetShortValue());
                }

                value = value.GetNext();
            }
            while (value != null);

            // Adds a name that is still pending when the chain ends without a closing type 0.
            if (name.Length != 0)
            {
                items.Add(TextIdentifier.FromTextWithCode(name.ToString()));
            }

            return new NodeList(items);
        }
    }
