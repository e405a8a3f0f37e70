/*
 * Finds an STL interpreter strategy for a file. The provider loads candidates from a subfolder of
 * the current working directory using a search pattern. The first candidate whose VerifyFileHeader
 * result equals its ParameterCount is returned, or null when none match.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.System.Drawing;
using Pen = ZenviNor.Pen;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal sealed class InterpreterLocator : IStrategyLocator
{
	private IStlStrategyProvider store;

	internal InterpreterLocator(IStlStrategyProvider a)
	{
        SetStore(a);
    }

    internal IStlStrategyProvider GetStore()
	{
		return store;
	}

    internal void SetStore(IStlStrategyProvider a)
	{
        store = a;
	}

	internal String GetSearchPattern()
	{
		return ResourceStrings2.GetString(-923434683);
	}

	internal String GetSubDirectory()
	{
		return ResourceStrings2.GetString(-923434657);
	}

	public 
		ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter.IStlInterpreterStrategy FindStrategy(String a)
	{
		// The folder path depends on the process working directory, and the strategies are loaded
		// again on every call.
		foreach (ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter.IStlInterpreterStrategy b in GetStore().LoadStrategies(
			System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), GetSubDirectory()), GetSearchPattern()))
		{
			if (b.ParameterCount != b.VerifyFileHeader(a)) continue;
			ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter.IStlInterpreterStrategy c = b;
			return c;
		}

		return null;	
	}
}
