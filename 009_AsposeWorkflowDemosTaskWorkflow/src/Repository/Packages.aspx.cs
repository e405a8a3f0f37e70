/*
 * Lists every workflow package in a repeater and links each one to its detail page. On the first
 * request Page_Load signs in to the shared engine and binds Repeater1 to all packages.
 * ItemDataBound fills each row's link and version label, and clicking a link raises ItemCommand,
 * which transfers to PackageDetail.aspx with the package id. Normal and alternating rows use
 * separate control ids, the alternating ones ending in 2.
 */
namespace Aspose.Workflow.Demos.TaskWorkflow.Repository
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Aspose.Workflow.Engine;
	
	/// <summary>
	///		Summary description for Packages.
	/// </summary>
	public class Packages : System.Web.UI.Page
	{
		#region Code to under init
		private void Page_Init(object sender, System.EventArgs e)
		{
			// Required for Visual Studio .NET
			InitializeComponent();
		}
		#endregion		
		
		#region Declarations of web controls
		private System.Web.UI.WebControls.Repeater repeater1_;

		protected virtual System.Web.UI.WebControls.Repeater Repeater1
		{
			get { return this.repeater1_; }
			// Both handlers are unhooked from the old repeater before being hooked to the new one,
			// so a value assigned again never leaves a handler attached twice; assigning null only
			// detaches.
			set
			{
				if(this.repeater1_!=null)
				{
					this.repeater1_.ItemDataBound -= new RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
					this.repeater1_.ItemCommand -= new RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
				}
				this.repeater1_ = value;
				if(this.repeater1_!=null)
				{
					this.repeater1_.ItemDataBound += new RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
					this.repeater1_.ItemCommand += new RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
				}
			}
		}

		protected Aspose.Workflow.Demos.TaskWorkflow.Controls.ServerInclude Serverinclude1;			
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		#endregion

		public Packages()
		{			
			// Required for Visual Studio .NET - Initialise the event handler
			this.Load += new EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.Page_Init);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{		
			// Binding only on the first request lets a postback rebuild the rows from view state,
			// so the clicked link can still raise ItemCommand.
			if(!this.Page.IsPostBack) 
			{		
			   
				IEngine engine = EngineManager.Instance.Engine;
				engine.Login("demouser","PASSWORD_PLACEHOLDER");				
				Repeater1.DataSource = engine.PackageAdmin.GetAllPackages();				
				Repeater1.DataBind();
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{    
            
		}
        private void Repeater1_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e) 
		{        
		    // Header, footer and separator rows carry no package and fall through both branches.
		    if(e.Item.ItemType==ListItemType.Item)
		    {
                IPackage pkg = (IPackage)e.Item.DataItem;
                LinkButton lb = (LinkButton)e.Item.FindControl("btnPackageDetail");
                lb.CommandName = "packageDetail";
                // The id goes into CommandArgument so ItemCommand can tell which row was clicked;
                // for id P1 it builds PackageDetail.aspx?packageId=P1.
                lb.CommandArgument = pkg.Id;
                lb.Text = pkg.Id;
                
                Label lbl = (Label)e.Item.FindControl("packageVersion");
                lbl.Text = pkg.Version;
		    }else if(e.Item.ItemType==ListItemType.AlternatingItem)
		    {
                IPackage pkg = (IPackage)e.Item.DataItem;
                LinkButton lb = (LinkButton)e.Item.FindControl("btnPackageDetail2");
                lb.CommandName = "packageDetail";
                lb.CommandArgument = pkg.Id;
                lb.Text = pkg.Id;
                
                Label lbl = (Label)e.Item.FindControl("packageVersion2");
                lbl.Text = pkg.Version;
		    }	  
    	}
    	
    	private void Repeater1_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e) {
    	  if(e.CommandName.Equals("packageDetail"))
    	  {    	    
            Server.Transfer("PackageDetail.aspx?packageId="+e.CommandArgument);
    	  }
    	}
	}
}
