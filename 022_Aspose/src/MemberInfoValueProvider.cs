/*
 * Reads and writes a field or property on target objects by reflection through NullableHelper. Any
 * failure, including an unsupported ByRef property, is wrapped in a JsonSerializationException
 * that names the member and the target's type, with the original exception as the inner exception.
 */
using System;
using System.Globalization;
using System.Reflection;

using Newtonsoft.Json;

internal sealed class MemberInfoValueProvider : IKeyValueStore {
    private readonly MemberInfo memberInfo;

    public MemberInfoValueProvider(MemberInfo memberInfo) {
        // A null member is rejected, so Store and Retrieve can assume memberInfo is set.
        ArgumentCheck.NotNull(memberInfo, "memberInfo");
        this.memberInfo = memberInfo;
    }

    /// <summary>Sets the value.</summary>
    /// <param name="target">The target to set the value on.</param>
    /// <param name="value">The value to set on the target.</param>
    public void Store(object target, object value) {
        try {
            NullableHelper.SetMemberValue(memberInfo, target, value);
        }
        catch (Exception ex) {
            throw new JsonSerializationException(KeyComparisons.FormatWith("Error setting value to \'{0}\' on \'{1}\'.", CultureInfo.InvariantCulture, memberInfo.Name, target.GetType()), ex);
        }
    }

    /// <summary>Gets the value.</summary>
    /// <param name="target">The target to get the value from.</param>
    /// <returns>The value.</returns>
    public object Retrieve(object target) {
        try {
            PropertyInfo property = memberInfo as PropertyInfo;
            // Properties whose type is ByRef are refused before reflection is tried. This throw
            // sits inside the try, so it too comes out wrapped in the serialization exception.
            if (property != null && property.PropertyType.IsByRef) {
                throw new InvalidOperationException(KeyComparisons.FormatWith("Could not create getter for {0}. ByRef return values are not supported.", CultureInfo.InvariantCulture, property));
            }
            return NullableHelper.GetMemberValue(memberInfo, target);
        }
        catch (Exception ex) {
            throw new JsonSerializationException(KeyComparisons.FormatWith("Error getting value from \'{0}\' on \'{1}\'.", CultureInfo.InvariantCulture, memberInfo.Name, target.GetType()), ex);
        }
    }
}
