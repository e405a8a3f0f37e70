/*
 * Contract that runs a named Action, or a Func<T>, with string properties; the generic overload
 * returns a T.
 */
using System;
using System.Collections.Generic;

internal interface ITaskRunner
{
  void Run(string name, Action action, IDictionary<string, string> properties);

  T Run<T>(string name, Func<T> action, IDictionary<string, string> properties);
}
