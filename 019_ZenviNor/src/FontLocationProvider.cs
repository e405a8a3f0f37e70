/*
 * Supplies a platform-dependent list of directory paths plus a fixed title string. Windows gets
 * two paths from RuntimeHelper. macOS gets one path under the personal folder and two fixed ones.
 * Linux gets whichever of seven fixed candidates exist at call time, and any other platform gets
 * an InvalidOperationException.
 */
using System;
using System.IO;

internal sealed class FontLocationProvider : IStringProvider
{
	/// <summary>
	/// Built once when the type initialises; only the Linux branch reads it.
	/// </summary>
	private static readonly string[] fontDirectories = new[]
	{
		ResourceStrings2.GetString(-923705553), ResourceStrings2.GetString(-922976075),
		ResourceStrings2.GetString(-923705544), ResourceStrings2.GetString(-923705573),
		ResourceStrings2.GetString(-922976122), ResourceStrings2.GetString(-922976110),
		ResourceStrings2.GetString(-922976145)
	};

	public string[] GetNames()
	{
		switch (RuntimeHelper.GetPlatform())
		{
			case PlatformKind.Windows:
			{
				return new[]
				{
					RuntimeHelper.GetEnvironmentRoot(),
					RuntimeHelper.GetLocalAppDataPath()
				};
			}

			case PlatformKind.MacOS:
			{
				return new[]
				{
					System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
						ResourceStrings2.GetString(-922976131)),
					ResourceStrings2.GetString(-922976183), ResourceStrings2.GetString(-922976220)
				};
			}

			case PlatformKind.Linux:
			{
				var list = new System.Collections.Generic.List<string>();
				foreach (string path in fontDirectories)
				{
					if (Directory.Exists(path))
					{
						list.Add(path);
					}
				}

				// May be empty if none of the candidates exists.
				return list.ToArray();
			}

			default:
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923708987));
			}
		}
	}

	public string GetTitle()
	{
		return ResourceStrings2.GetString(-923522113);
	}
}
