/*
 * Wraps three KeyedPropertyBase parts and passes 25 to its base; only the local part may be null.
 * BuildName joins start text, prefix, separator and namespace, plus a separator and the local part
 * when present, and ends with ')'. GetResource returns the parts as prefix, local, namespace, and
 * the name cannot be set.
 */
using System.IO;
using System.Text;
using System.Linq;

internal sealed class TripleOperation : UnsupportedRecordBase
{
    private KeyedPropertyBase prefix;

    private KeyedPropertyBase localPart;

    private KeyedPropertyBase namespacePart;

    public TripleOperation(KeyedPropertyBase prefixName, KeyedPropertyBase localName, KeyedPropertyBase nsName)
        : base(25)
    {
        prefix = prefixName;
        localPart = localName;
        namespacePart = nsName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string BuildName()
    {
        var stringBuilder = new StringBuilder(ResourceStrings2.GetString(-923512092));
        stringBuilder.Append(prefix.GetStringValue());
        stringBuilder.Append(ResourceStrings2.GetString(-923333588));
        stringBuilder.Append(namespacePart.GetStringValue());
        // With a null localPart the name ends right after the namespace: prefix p and namespace n
        // give start text, p, separator, n, ')'.
        if (localPart != null)
        {
            stringBuilder.Append(ResourceStrings2.GetString(-923333588));
            stringBuilder.Append(localPart.GetStringValue());
        }

        stringBuilder.Append(')');
        return stringBuilder.ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetName(string value)
    {
        // Always throws CodedException 15, so the name can only be derived, never assigned.
        throw new CodedException(15);
    }

    public override StringTriple GetResource()
    {
        var obj = prefix.GetStringValue();
        string value = null;
        if (localPart != null)
        {
            value = localPart.GetStringValue();
        }

        return StringTriple.Create(obj, value, namespacePart.GetStringValue());
    }
}
