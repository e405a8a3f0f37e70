/*
 * Name filter keyed on FirstName. Verify accepts or rejects a drawing document by its namespace.
 * GetLocation formats the name into a resource message, or returns a resource constant when there
 * is no name.
 */
using System;

internal class PrefixedNameFilter : DualNameEntry
{
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion()
    {
        return 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLocation()
    {
        if (FirstName() != null)
        {
            return string.Format(ResourceStrings2.GetString(-923506633), FirstName());
        }

        return ResourceStrings2.GetString(-923336345);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 0;
    }

    /// <summary>
    /// Determines whether the specified attribute matches the namespace criteria.
    /// </summary>
    /// <param name="attributeToValidate">The attribute to be validated.</param>
    /// <param name="donorSchemaName">The name of the donor schema.</param>
    public override bool Verify(IDrawingDocument attributeToValidate, string donorSchemaName)
    {
        // Checks run in order. A null name accepts everything, an empty name accepts only a null
        // or empty namespace, and a name equal to the resource constant accepts everything.
        // Otherwise the name must resolve through the target's owner.
        if (FirstName() == null)
        {
            return true;
        }

        if (FirstName().Length == 0)
        {
            return string.IsNullOrEmpty(attributeToValidate.GetNamespace());
        }

        if (FirstName() == ResourceStrings2.GetString(-923336345))
        {
            return true;
        }

        if (this.GetTarget() != null && this.GetTarget().GetOwner3() != null)
        {
            // With no target or owner, or a name that LookupNamespace does not resolve, the result
            // is false.
            var foreignSchemaName = this.GetTarget().GetOwner3().fele().LookupNamespace(FirstName());
            if (foreignSchemaName != null)
            {
                return foreignSchemaName.Equals(attributeToValidate.GetNamespace());
            }
        }

        return false;
    }
}
