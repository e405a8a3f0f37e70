using System;
using System.Text;

internal sealed class NumberedValue : NumericFormatBase
{
    private int numberValue;
    
    // / <summary>
    // /   Gets the name of DXF parameter
    // / </summary>
    public override string GetName() 
    {
        return ResourceStrings2.GetString(-922798037);
    }

    // / <summary>
    // /   Gets the value.
    // / </summary>
    public int GetValue() 
    {
        return numberValue;
    }

    // / <summary>
    // /   Sets the value.
    // / </summary>
    public void SetValue(int value) 
    {
        numberValue = value;
    }

    // / <summary>
    // /   Method overridden from the base class.
    // /   This method converts dxf value from String to int.
    // / </summary>
    // / <param name="value">value of parameter</param>
    public override int IndexOf(string value) 
    {
        // Drops the first two characters and the last one, so a value of length L yields L-3
        // characters; "a=12;" gives "12". Strings shorter than three characters throw, and
        // non-numeric text makes int.Parse throw.
        string valueString = value.Substring(2, value.Length - 1 - 2);
        numberValue = int.Parse(valueString);
        return 0;
    }

    // / <summary>
    // /   Sets value by checking it.
    // / </summary>
    public override void Accept(IDocumentState entity) 
    {
        // Only 0, 1 and 2 reach the entity; any other parsed number is kept here but never
        // applied.
        if (numberValue > -1)
        {
            if (numberValue < 3)
            {
                entity.SetLevel(numberValue);
            }
        }
    }

    // / <summary>
    // /   Returns string with all neccessary info.
    // / </summary>
    public override string ToString() 
    {
        // Builds the text by replacing a placeholder in a resource template with the current
        // number.
        return TextSeparator + ResourceStrings2.GetString(-922798031).Replace(ResourceStrings2.GetString(-923331296), numberValue.ToString());
    }
}
