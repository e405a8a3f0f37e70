/*
 * Parses a style sheet string into a table from selector to body, then joins the bodies of the
 * rules whose selectors name given classes.
 */
using System.Collections;

internal sealed class StyleRuleMap
{
    internal Hashtable rules = new Hashtable();

    internal void ParseRules(string styleValue)
    {
        // The text is split on '}' and then on '{', and the selector and body are trimmed. Pieces
        // without '{' are skipped. The first rule for a selector wins, so "a{x} a{y}" keeps "x".
        string[] allCssClass = styleValue.Split('}');
        foreach (string strClass in allCssClass)
        {
            string[] strNote = strClass.Split('{');
            if (strNote.Length > 1)
            {
                if (!rules.ContainsKey(strNote[0].Trim()))
                {
                    rules.Add(strNote[0].Trim(), strNote[1].Trim());
                }
            }
        }
    }

    internal string GetRulesForClasses(string names)
    {
        // names is split on single spaces, so repeated spaces give empty names. Hashtable key
        // order is unspecified, so the order of the appended bodies is not fixed. A matching
        // selector that lists a class twice appends its body twice.
        string[] nameArry = names.Split(' ');
        string returnString = string.Empty;
        foreach (object cssclass in this.rules.Keys)
        {
            string classString = cssclass.ToString();
            string[] cssclassArry = classString.Split(',');
            if (classString.StartsWith(StringPool.Lookup(-187749589)))
            {
                foreach (string currname in nameArry)
                {
                    string fillname = string.Format(StringPool.Lookup(-188053926), currname.Trim());
                    foreach (string className in cssclassArry)
                    {
                        if (className.Replace(StringPool.Lookup(-187725979), string.Empty).Trim() == fillname)
                        {
                            returnString += ((string)this.rules[cssclass] + StringPool.Lookup(-187745842));
                        }
                    }
                }
            }
        }
        return returnString;
    }
}
