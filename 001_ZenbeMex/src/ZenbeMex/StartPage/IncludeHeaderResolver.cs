using ZenbeMex;
using System.Collections.Generic;
using System.IO;

namespace ZenbeMex.StartPage
{ 
	internal sealed class IncludeHeaderResolver : KUa
	{
		/// <summary>
		/// Copies fileNames so later changes to the caller's list do not reach the resolver; a null
		/// list leaves G uncalled.
		/// </summary>
		internal static global::ZenbeMex.StartPage.IncludeHeaderResolver Create(System.Collections.Generic.List<string> fileNames, string templatePath, string label)
		{
			global::ZenbeMex.NullNode node = new global::ZenbeMex.NullNode(null);
			global::ZenbeMex.StartPage.IncludeHeaderResolver resolver = new global::ZenbeMex.StartPage.IncludeHeaderResolver(node);
			resolver.DCT = templatePath;
			resolver.DCS = label;
			if (fileNames != null)
			{
				List<string> copy = new List<string>(fileNames);
				resolver.G(copy);
			}
			return resolver;
		}
		internal override bool ZUoiFc()
		{
			return true;
		}
		internal override bool ZUoiFt(global::ZenbeMex.StartPage.cUa other)
		{
			return other is global::ZenbeMex.StartPage.IncludeHeaderResolver;
		}
		internal override bool KUaiFm()
		{
			int length = this.IncludeFileName.Length;
			bool result;
			if (length != 0)
			{
				// length is read before resolving, so any non-empty name returns true whatever
				// ResolveIncludeFile does; an empty name returns false unresolved.
				global::ZenbeMex.StartPage.IncludeHeaderResolver.ResolveIncludeFile(ref this.IncludeFileName, ref this.IncludeOnlyAtStartLabel, this.DCT, this.DCS);
				result = (0 < length);
			}
			else
			{
				result = false;
			}
			return result;
		}
		private static bool HasDocExtension(string path)
		{
			int length = path.Length;
			return length == 2 || (length > 4 && (path[length - 4] == '.' && (path[length - 3] == 'd' || path[length - 3] == 'D') && (path[length - 2] == 'o' || path[length - 2] == 'O')) && (path[length - 1] == 'c' || path[length - 1] == 'C'));
		}
		/// <summary>
		/// Leaves both refs unchanged for a blank fileName or a template with no directory;
		/// "dir/a.dot" sets fileName to "dir" plus the platform separator plus "Header.docm".
		/// </summary>
		private static void ResolveIncludeFile(ref string fileName, ref string startLabel, string templatePath, string label)
		{
			if (!string.IsNullOrWhiteSpace(fileName))
			{
				string text = string.Empty;
				string directoryName = Path.GetDirectoryName(templatePath);
				if (!string.IsNullOrEmpty(directoryName))
				{
					text = directoryName + Path.DirectorySeparatorChar + "Header.docm";
					if (IncludeHeaderResolver.HasDocExtension(directoryName))
					{
						directoryName = directoryName.Substring(0, directoryName.Length - 2) + "oc";
						text = directoryName + Path.DirectorySeparatorChar + "Header.docm";
						directoryName = directoryName.Substring(0, directoryName.Length - 2) + "OC";
						text = directoryName + Path.DirectorySeparatorChar + "Header.docm";
					}
				}
				if (!string.IsNullOrWhiteSpace(text))
				{
					fileName = text;
					startLabel = label;
				}
			}
		}
	}
}
