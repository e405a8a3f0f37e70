/*
 * Writes the raw text of the file named by FileName straight into the page output at render time,
 * so several pages can share one piece of markup. Render first checks the path through
 * IsFileValid, which also sets the error text. It then either reads the file from disk through
 * GetHtml or, outside design time, takes a copy held in application state under a key built from a
 * fixed prefix plus FileName. Design time is detected by the absence of an HttpContext. In that
 * case FileName is used as a plain file-system path instead of being mapped from a virtual path.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web;
using System.ComponentModel;
using System.Web.UI.WebControls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Aspose.Workflow.Demos.TaskWorkflow.Controls
{
    [ToolboxData("<{0}:ServerInclude runat=server></{0}:ServerInclude>"), Description("ServerSide Include Control will allow you to have one central location for all of your HTML that is common across all your web sites."), DefaultProperty("FileName")]
    public class ServerInclude : WebControl
    {

        // Variables
        private string fileName_;
        private bool useCache_;
        /// <summary>
        /// Holds the text last read by GetHtml; Render writes GetHtml's return value, which is this
        /// same text.
        /// </summary>
        private string html_;          // This is a place holder to store the contents of the file.	
        /// <summary>
        /// Set only by IsFileValid when the file is missing. It stays null when validation failed
        /// because FileName was blank, and writing a null string writes nothing.
        /// </summary>
        private string errMessage_;

        /// <summary>
        /// Prefix for application-state keys; for FileName "header.htm" the key is
        /// "ServerIncludeheader.htm".
        /// </summary>
        private const string conHTML = "ServerInclude";


        //Constructor
        public ServerInclude()
        {
            fileName_ = "";
            useCache_ = false;
            html_ = "";
        }

        //properties
        [DefaultValue(""), Bindable(true), Category("Misc")]
        public string FileName
        {
            get
            {
                return fileName_;
            }

            set
            {
                fileName_ = value;
            }
        }

        [Category("Misc"), DefaultValue(false)]
        public bool UseCache
        {
            get
            {
                return useCache_;
            }

            set
            {
                useCache_ = value;
            }
        }


        public string Html
        {
            get
            {
                return html_;
            }

            set
            {
                html_ = value;
            }
        }


        /// <summary>
        /// Any exception from validation, cache lookup or file reading is caught and its message is
        /// written in place of the content, so a failing include does not abort rendering of the
        /// page.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {

            try
            {
                if (IsFileValid())
                {
                    // IF the file exists then get it
                    // We dont want to cache it during design

                    if (IsDesignMode())
                    {
                        writer.Write(GetHtml());

                    }
                    else
                    {
                        // A cached entry counts only when it is present and non-empty; otherwise
                        // the file is read from disk on this render.
                        if (CacheExists())
                        {
                            writer.Write(GetFromCache());
                        }
                        else
                        {
                            writer.Write(GetHtml());
                        }

                    }
                }
                else
                {
                    // Invalid file was entered
                    writer.Write(errMessage_);
                }

            }
            catch (Exception ex)
            {
                writer.Write(ex.Message);
            }
        }

        /// <summary>
        /// Application state is shared by all requests, so controls with the same FileName read the
        /// same entry.
        /// </summary>
        private bool CacheExists()
        {
            object cached = HttpContext.Current.Application[conHTML + FileName];
            // Both a null entry and an empty string count as no cache.
            return (!(cached == null || Conversions.ToString(cached).Length == 0));
        }


        /// <summary>
        /// Returns "" when the entry is absent; Render only calls this after CacheExists has
        /// returned true.
        /// </summary>
        private string GetFromCache()
        {
            object objStr = HttpContext.Current.Application[conHTML + FileName];
            if ((objStr != null))
            {
                return Conversions.ToString(objStr);
            }
            else
            {
                return "";
            }
        }

        private void SetCache(string val)
        {
            // Lock and UnLock bracket the write so concurrent requests cannot update application
            // state at the same time; every Lock needs its UnLock.
            HttpContext.Current.Application.Lock();
            HttpContext.Current.Application[conHTML + FileName] = val;
            HttpContext.Current.Application.UnLock();
        }


        private bool IsDesignMode()
        {
            // A designer renders the control outside any request, so HttpContext.Current is null
            // there.
            return (HttpContext.Current == null);
        }

        private string GetHtml()
        {
            // At design time FileName must already be a disk path; during a request it is a
            // virtual path, such as "~/inc/header.htm", that MapPath turns into a disk path.
            using (StreamReader tr = new StreamReader(IsDesignMode() ? FileName : HttpContext.Current.Server.MapPath(FileName)))
            {
                Html = tr.ReadToEnd();
            }
            return Html;
        }



        // Validate the <filename> attribute
        private bool IsFileValid()
        {
            // Blank or whitespace-only names fail without setting errMessage_.
            if (FileName == null || FileName.Trim().Equals(string.Empty))
            {
                return false;
            }
            else if ((IsDesignMode()))
            {
                // Recognize Absolute and Virtual paths
                if (System.IO.File.Exists(FileName) == false)
                {
                    errMessage_ = "File " + FileName + " does not exist.";
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Checks the same mapped path that GetHtml will open. MapPath can throw on a bad
                // virtual path, and Render's catch writes that exception's message.
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(FileName)) == false)
                {
                    errMessage_ = "File " + FileName + " does not exist.";
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
