// Stand-in for the browser control wrapper's JsFuncAttribute: marks a method that a page shown in the browser control may call.
using System;

namespace NetMiniblink
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JsFuncAttribute : Attribute
    {
    }
}
