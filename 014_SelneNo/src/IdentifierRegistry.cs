using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

/// <summary>
/// Creates shape identifiers.
/// </summary>
internal static class IdentifierRegistry
{
    /// <summary>
    /// The identifier variants.
    /// </summary>
    private static readonly Dictionary<Type, Type> identifierTypes;

    /// <summary>
    /// Initializes static members of the <see cref="IdentifierRegistry"/> class.
    /// </summary>
    static IdentifierRegistry()
    {
        identifierTypes = new Dictionary<Type, Type>();
        // Register uses Dictionary.Add, so registering the same spec type twice throws inside the
        // static constructor and makes the class unusable.
        Register<CmxPage, CmxOutlineVisitor>();
        Register<CmxRectangleSpec, CmxRectangleBounds>();
        Register<CmxPathSpec, CmxPathBoundsCalculator>();
        Register<CmxImageSpec, CmxImageOutlineProcessor>();
        Register<CmxTextBlockSpec, TextBlockOutlineBounds>();
    }

    /// <summary>
    /// Creates specific shape identifier.
    /// </summary>
    /// <typeparam name="TSpec">The type of the t specifier.</typeparam>
    /// <param name="spec">The spec.</param>
    /// <returns>
    /// Shape identifier.
    /// </returns>
    public static ObjectSpec CreateIdentifier<TSpec>(TSpec spec)
        where TSpec : class
    {
        Type identifierType;
        // The lookup uses the exact runtime type, so a subclass of a registered spec is not found.
        // A null spec throws NullReferenceException.
        if (!identifierTypes.TryGetValue(spec.GetType(), out identifierType))
        {
            throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312511794), spec.GetType()));
        }

        // The identifier type needs a public constructor that takes the spec, and the result must
        // be an ObjectSpec, or the cast throws.
        return (ObjectSpec)Activator.CreateInstance(identifierType, new object[] { spec });
    }

    /// <summary>
    /// Registers the object identifier.
    /// </summary>
    /// <typeparam name="TSpec">Type of the object specifier.</typeparam>
    /// <typeparam name="TIdentifier">The type of the identifier.</typeparam>
    private static void Register<TSpec, TIdentifier>()
        where TSpec : class
        where TIdentifier : BoundsCalculator3<TSpec>
    {
        identifierTypes.Add(typeof(TSpec), typeof(TIdentifier));
    }
}
