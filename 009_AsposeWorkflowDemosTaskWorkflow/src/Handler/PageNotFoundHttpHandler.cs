/*
 * Answers a request with a fixed not-found heading followed by the browser type and version from
 * the request's browser capabilities; it keeps no state, so IsReusable returns true.
 */
using System;
using System.Web;

namespace Aspose.Workflow.Demos.TaskWorkflow.Handler
{
	public class PageNotFoundHttpHandler : IHttpHandler 
	{

		public void ProcessRequest(HttpContext context) 
		{
			context.Response.Write("<H1>The page you are requesting are not found.</H1>");
			context.Response.Write("<p>Your Browser:</p>");
			context.Response.Write("Type: " + context.Request.Browser.Type + "<br>");
			context.Response.Write("Version: " + context.Request.Browser.Version);
		}

		public bool IsReusable 
		{
			get
			{
				return true;
			}
		}
	}
}
