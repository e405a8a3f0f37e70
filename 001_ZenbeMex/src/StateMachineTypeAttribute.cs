/*
 * Method-only attribute, usable once per method and not inherited, that passes its state machine
 * type straight to StateMachineAttribute.
 */
using System;
using System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
internal sealed class StateMachineTypeAttribute : StateMachineAttribute
{
    public StateMachineTypeAttribute(Type stateMachineType) : base(stateMachineType)
    {
    }
}
