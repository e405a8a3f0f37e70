/*
 * Holds a System.Type in a read-write TargetType property for ITypeReference users.
 */
using System;

internal sealed class TypeReference : ITypeReference
{
    private System.Type targetType;
    public System.Type TargetType {
        get {
            return targetType;
        }
        set {
            targetType = value;
        }
    }
}
