/*
 * Stateless marker attribute, allowed on constructors, methods and properties.
 */
using System;
[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class AnnotationAttribute : Attribute {
public AnnotationAttribute() : base() {
}
}
