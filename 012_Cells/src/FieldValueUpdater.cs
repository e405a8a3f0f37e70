using System;

internal sealed class FieldValueUpdater
{
	/// <summary>
	/// bslg is raised during the load and cleared afterwards. If RunLoadPipeline throws, it is
	/// cleared and the loader is disposed before the exception propagates.
	/// </summary>
	internal static void ApplyCalculation(Workbook a, ControlProperties b, bool e)
	{
		a.GetSettings().bslg = true;
		PackageLoader loader;
		if (e)
		{
			loader = new ProjectLoader(a, b);
		}
		else
		{
			loader = new PageLoader3(a, b);
		}
		try
		{
			loader.RunLoadPipeline();
		}
		catch
		{
			a.GetSettings().bslg = false;
			loader.Dispose();
			throw;
		}
		try
		{
			// The external link caches are cleared when the loader reports bdhr, or when aqec
			// rejects the loader's current state. If that check fails, the caches are also cleared
			// and a warning is recorded instead of throwing.
			bool flag = loader.bwar.bdhr || !a.ExternalLinks.aqec.auoz((loader.bwar.bdic.bmer ? loader.bwar.bdip : null));
			if (flag)
			{
				a.ExternalLinks.aqec = null;
				a.ExternalLinks.aqeh = null;
			}
		}
		catch (Exception ex)
		{
			a.ExternalLinks.aqec = null;
			a.ExternalLinks.aqeh = null;
			ErrorLogger.bxti(ex);
			ErrorRecord newValue = new ErrorRecord(ErrorKind2.Warning, StringPool.Lookup(-187747682));
			a.GetSettings().bspu().xfy(newValue);
		}
		a.GetSettings().bslg = false;
		bool flag2 = loader != null;
		if (flag2)
		{
			loader.Dispose();
		}
	}
}
