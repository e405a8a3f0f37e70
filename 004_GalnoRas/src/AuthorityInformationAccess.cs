/*
 * Holds a non-empty array of AccessDescription entries and converts between it and an encodable
 * sequence. GetInstance is the entry point. It returns null for null and passes existing instances
 * through. It builds from an EncodableSequence one element at a time through
 * AccessDescription.GetInstance. For a ScopeKey, it calls itself again on the parsed extension.
 * GetContent writes the entries back as a DerSequence in stored order.
 */
using System;
using System.Text;

internal sealed class AuthorityInformationAccess : AsnEncodable {
    private readonly AccessDescription[] descriptions;
    private AuthorityInformationAccess(EncodableSequence sequence) {
        // An empty sequence is rejected, so the array always has at least one slot; the public
        // constructors also create exactly one.
        if (sequence.GetCount() < 1) {
            throw new ArgumentException("sequence may not be empty");
        }

        descriptions = new AccessDescription[sequence.GetCount()];
        for (var index = 0; index < sequence.GetCount(); index++) {
            descriptions[index] = AccessDescription.GetInstance(sequence[index]);
        }
    }

    [Obsolete("Use version taking an AccessDescription instead")]
    public AuthorityInformationAccess(ObjectIdentifier accessMethod, GeneralName accessLocation)
        : this(new AccessDescription(accessMethod, accessLocation)) {
    }

    public AuthorityInformationAccess(AccessDescription description) {
        descriptions = new AccessDescription[] { description };
    }

    public static AuthorityInformationAccess GetInstance(object obj) {
        if (obj == null) {
            return null;
        }

        if (obj is AuthorityInformationAccess) {
            return (AuthorityInformationAccess)obj;
        }

        if (obj is EncodableSequence) {
            return new AuthorityInformationAccess((EncodableSequence)obj);
        }

        if (obj is ScopeKey) {
            return GetInstance(ScopeKey.ParseExtension((ScopeKey)obj));
        }

        // Any other input type fails with ArgumentException naming that type.
        throw new ArgumentException("unknown object in factory: " + obj.GetType()
            .Name, "obj");
    }

    public AccessDescription[] GetAccessDescriptions() {
        // Clone is shallow: the caller gets a new array, but it holds the same AccessDescription
        // objects.
        return (AccessDescription[])descriptions.Clone();
    }

    public override PdfObject GetContent() {
        return new DerSequence((AsnEncodable[])descriptions);
    }

    public override string ToString() {
        var builder = new StringBuilder();
        var newLine = EnvironmentHelpers.NewLine;
        builder.Append("AuthorityInformationAccess:");
        builder.Append(newLine);
        foreach (var description in descriptions) {
            builder.Append("    ");
            builder.Append(description);
            builder.Append(newLine);
        }

        return builder.ToString();
    }
}
