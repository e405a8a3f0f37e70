/*
 * Looks up one settings value by key through a stored procedure on a new KHData connection and
 * returns the KeyValue column of the first row. It returns an empty string when the connection
 * can't be created, no row matches or the query throws, and it disposes the table and connection
 * afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using GalvoNix;
using System.Data.OleDb;
using System.Data;

namespace DaldaNo
{
	internal class CommonMethods
	{
		public static string GetSystemSettings(string Keyname)
		{
			string vReturn = string.Empty;

			DataTable dtResult = null;

			KHData adKHData = null;

			try
			{
				adKHData = new KHData();
			}
			catch
			{
			}

			if (adKHData == null)
				return string.Empty;

			OleDbParameter[] sqlParams;

			try
			{
				sqlParams = new OleDbParameter[] { new OleDbParameter("@keyname", Keyname) };

				dtResult = adKHData.FillDataTable("[dbo].[Ky_NETGetSettings]", sqlParams, true);

				// If several rows come back, only the first one counts.
				if (dtResult.Rows.Count > 0)
					vReturn = dtResult.Rows[0]["KeyValue"].ToString();
			}
			catch (Exception ex)
			{
			}
			finally
			{
				if (dtResult != null)
				{
					try
					{
						dtResult.Dispose();
					}
					catch
					{
					}
				}

				sqlParams = null;
			}

			try
			{
				if (adKHData != null)
					adKHData.Dispose();
			}
			catch
			{
			}
			adKHData = null;

			return vReturn;
		}

	}
}
