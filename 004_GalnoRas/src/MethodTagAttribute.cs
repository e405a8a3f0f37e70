/*
 * Attaches a string to methods, repeatable on one method; the constructor stores it, GetValue
 * reads it, and the private setter keeps it fixed afterwards.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
internal sealed class MethodTagAttribute : Attribute
{
    private string information;

    public MethodTagAttribute(string information)
    {
        SetValue(information);
    }

    public string GetValue()
    {
        return this.information;
    }

    private void SetValue(string value)
    {
        this.information = value;
    }
}
