/*
 * Wraps a structured document tag as a node that maps the tag's SdtType to a form field kind and
 * can be linked to a parent node of the same class, in a Previous or Next direction.
 * TryAssignSelfToParent and IncrementOrder both read the link direction set by SetLinkedToParent
 * and the parent stored by LUqiFd.
 */
using ZenbeMex.Markup;

namespace ZenbeMex
{
    /// <summary>
    /// Node of a content control that can be linked to a parent node.
    /// </summary>
    internal sealed class SdtFormFieldNode : lUq
    {
        internal SdtFormFieldNode(StructuredDocumentTag tag) : base(0)
        {
            xaz = tag;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override bool LUqiFi()
        {
            return true;
        }

        internal override LUq LUqiFg3()
        {
            SdtFormFieldNode clone = new SdtFormFieldNode(xaz);

            clone.xay = xay;

            LUqiFv(clone);
            return clone;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override LUq LUqiFu3()
        {
            return xax;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override void LUqiFd(LUq parent)
        {
            // A parent that is not an SdtFormFieldNode makes this cast throw InvalidCastException;
            // null is stored as is.
            xax = (SdtFormFieldNode)(object)parent;
        }

        internal bool TryAssignSelfToParent()
        {
            // A Previous link checks M3() against the parent and a Next link checks N3(); any
            // other link value yields false.
            switch (LUqiFdK())
            {
                case LUJ.Previous:
                    return M3() == LUqiFu3();
                case LUJ.Next:
                    return N3() == LUqiFu3();
                default:
                    return false;
            }
        }

        internal void SetLinkedToParent(LUJ linkType)
        {
            xay = linkType;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override LUJ LUqiFdK()
        {
            return xay;
        }

        internal override vUW B
        {
            get
            {
                return ToFieldType(this.GetTag().SdtType);
            }
        }

        /// <summary>
        /// True only for a checkbox whose tag's g() also returns true.
        /// </summary>
        internal override bool b => ((lUq)this).c == vUW.CheckBox && xaz.g();

        internal bool HasKnownType()
        {
            return !(((lUq)this).c == vUW.Unknown);
        }

        internal StructuredDocumentTag GetTag()
        {
            return xaz;
        }

        [ZenbeMex.XAttr.xCn]
        internal MarkupLevel GetLevel()
        {
            return this.GetTag().Level;
        }

        internal static vUW ToFieldType(SdtType sdtType)
        {
            // Combo boxes and drop-down lists share one field kind, as do rich and plain text;
            // every other SdtType becomes Unknown.
            switch (sdtType)
            {
                case SdtType.ComboBox:
                case SdtType.DropDownList:
                    return vUW.DropDown;
                case SdtType.RichText:
                case SdtType.PlainText:
                    return vUW.TextInput;
                case SdtType.Checkbox:
                    return vUW.CheckBox;
                default:
                    return vUW.Unknown;
            }
        }

        internal bool IncrementOrder()
        {
            // Ties favour the parent for Next and this node for Previous. With both orders at 2,
            // Next lifts the parent to 3 and returns true, while Previous lifts this node to 3 and
            // returns false. Other link values never touch the parent.
            bool result =
                (LUqiFdK() == LUJ.Next && xaw >= xax.xaw) ||
                (LUqiFdK() == LUJ.Previous && xaw > xax.xaw);
            
            if(result)
                xax.xaw++;
            else
                xaw++;

            return result;
        }
    }
}
