/*
 * Yields STL interpreter strategies for a file name and its content.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;

internal interface IStlStrategyProvider
{
	IEnumerable<IStlInterpreterStrategy> GetStrategies(string fileName, string content);
}
