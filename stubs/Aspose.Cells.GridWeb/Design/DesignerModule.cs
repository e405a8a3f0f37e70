// Stand-in for the grid designer program: builds the DesignParameters of each request from its query values (of a postback, from the posted form only) and shows what the page reported back.
using System;
using System.Reflection;
using System.Web;

namespace Aspose.Cells.GridWeb.Design
{
    public class DesignerModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.BeginRequest += (s, e) => app.Context.Items["Content"] = Read(app.Request);
            app.PostRequestHandlerExecute += (s, e) => Show(app.Context);
        }

        public void Dispose() { }

        // Each public field of DesignParameters is read from the value of the same name, e.g. ?cmd=RenameSheet&sheetName=Totals;
        // a postback goes to the page's own URL with that query, so it takes only what its form posts.
        private static DesignParameters Read(HttpRequest request)
        {
            DesignParameters dp = new DesignParameters();
            foreach (FieldInfo f in typeof(DesignParameters).GetFields())
            {
                string value = request.HttpMethod == "POST" ? request.Form[f.Name] : request.QueryString[f.Name];
                if (value == null || f.IsInitOnly) continue;
                if (f.FieldType == typeof(string[])) f.SetValue(dp, value.Split(','));
                else if (f.FieldType.IsEnum) f.SetValue(dp, Enum.Parse(f.FieldType, value, true));
                else f.SetValue(dp, Convert.ChangeType(value, f.FieldType));
            }
            return dp;
        }

        private static void Show(HttpContext context)
        {
            DesignParameters dp = context.Items["Content"] as DesignParameters;
            if (dp == null || !(context.Handler is System.Web.UI.Page)) return;
            context.Response.Write("<div id=\"designer\">");
            foreach (string message in dp.Messages)
                context.Response.Write("<p class=\"message\">" + HttpUtility.HtmlEncode(message) + "</p>");
            if (dp.SheetNames != null)
                context.Response.Write("<p class=\"sheets\">" + HttpUtility.HtmlEncode(string.Join(",", dp.SheetNames)) + "</p>");
            if (dp.ActiveSheetIndex >= 0)
                context.Response.Write("<p class=\"activesheet\">" + dp.ActiveSheetIndex + "</p>");
            context.Response.Write("</div>");
        }
    }
}
