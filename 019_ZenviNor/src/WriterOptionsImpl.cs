/*
 * Finds each concrete class in the running assembly that implements IStpInterpreterStrategy and
 * creates a new instance of it on every call. It returns the instances ordered by ParameterCount,
 * highest first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;

sealed class WriterOptionsImpl : IInterpreterLocator
{
    public IEnumerable<IStpInterpreterStrategy> GetStrategies(string id, string data)
    {
        var list = new List<IStpInterpreterStrategy>();
        var types = Assembly.GetExecutingAssembly().GetTypes();
        foreach (var type in types)
        {
            if (!type.IsAbstract && !type.IsInterface && type.GetInterface(typeof(IStpInterpreterStrategy).FullName) != null)
            {
                // Activator.CreateInstance needs a public parameterless constructor and throws if
                // the type lacks one.
                IStpInterpreterStrategy strategy = (IStpInterpreterStrategy)Activator.CreateInstance(type);
                list.Add(strategy);
            }
        }

        // The comparison is reversed to sort in descending order. List.Sort is unstable, so
        // strategies with equal counts may come back in any order.
        list.Sort((a, b) => b.ParameterCount.CompareTo(a.ParameterCount));
        return list;
    }
}
