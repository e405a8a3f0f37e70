/*
 * Holds a CSS class name that is checked on construction, and prints it with a leading dot, so
 * "btn" becomes ".btn". Both Equals overloads defer to SelectorEqualityComparer.
 */
using System;

internal sealed class ClassName : IIdentifierItem, IEquatableLink, IEquatable<IEquatableLink>, IEquatable<ClassName>
{
    private readonly string name;


    public ClassName(string className)
    {
        // Any error the validator reports rejects the name, so no instance holds a name it flags.
        ErrorDetails error = CssIdentifiers2.ValidateClassName(className, false);

        if (error != null)
        {
            throw new ArgumentException(string.Format("Specified class name '{0}' is invalid: {1}", className, error.Message()), "className");
        }

        this.name = className;
    }

    public string Identifier()
    {
        return name;
    }
    
    public bool Equals(IEquatableLink other)
    {
        return new SelectorEqualityComparer().Equals(this, other);
    }
    
    public bool Equals(ClassName other)
    {
        return SelectorEqualityComparer.AreEqual((IIdentifierItem)this, (IIdentifierItem)other);
    }

    public override string ToString()
	{
		return '.' + name;
	}

    public PackedQuad Link()
    {
        return PackedQuad.acea;
    }
}
