/*
 * Shows a table of all users with their id, first and last name and email. On the first request
 * Page_Load signs in to the shared engine and binds Repeater1 to the list of user names. For every
 * data row ItemDataBound signs in again, looks the user up by name and writes four fields into
 * labels. Normal rows use the ids in controlNames and alternating rows the same ids with 2
 * appended, so both templates must keep those ids.
 */
namespace Aspose.Workflow.Demos.TaskWorkflow.Repository
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Aspose.Workflow.Engine;
	
	/// <summary>
	///		Summary description for Users.
	/// </summary>
	public class Users : System.Web.UI.Page
	{
		#region Code to under init
		private void Page_Init(object sender, System.EventArgs e)
		{
			// Required for Visual Studio .NET
			InitializeComponent();
		}
		#endregion
        
		#region Definition list control fields
		/// <summary>
		/// Order matters: entry i receives value i in ItemDataBound, so Name goes to lblId,
		/// FirstName to lblFirstName, LastName to lblLastName and Email to lblEmail.
		/// </summary>
		private static readonly string[] controlNames = new string[] {"lblId", "lblFirstName", "lblLastName", "lblEmail"};
		#endregion
	           
		#region Declarations of web controls
		private System.Web.UI.WebControls.Repeater repeater1_;

		protected virtual System.Web.UI.WebControls.Repeater Repeater1
		{
			get { return this.repeater1_; }
			set
			{
				// Detaching from the old repeater before attaching to the new one keeps the
				// handler from running twice per row; assigning null only detaches.
				if(this.repeater1_!=null)
				{
					this.repeater1_.ItemDataBound -= new RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
				}
				this.repeater1_ = value;
				if(this.repeater1_!=null)
				{
					this.repeater1_.ItemDataBound += new RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
				}
			}
		}

		protected Aspose.Workflow.Demos.TaskWorkflow.Controls.ServerInclude Serverinclude1;			
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		#endregion

		public Users()
		{			
			// Required for Visual Studio .NET - Initialise the event handler
			Init += new System.EventHandler(this.Page_Init);
			Load += new System.EventHandler(this.Page_Load);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{	
			if(!IsPostBack) 
			{		
			
				IEngine engine = EngineManager.Instance.Engine;
				engine.Login("demouser","PASSWORD_PLACEHOLDER");
				Repeater1.DataSource = engine.UserGroupManager.GetAllUserNames();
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
		    // Login runs once per bound row, so a list of 20 names signs in 20 times on top of the
		    // sign-in in Page_Load.
		    IEngine engine = EngineManager.Instance.Engine;
		    engine.Login("demouser","PASSWORD_PLACEHOLDER");	 
		    
    	    // Only item and alternating rows hold a name; header, footer and separator rows are
    	    // skipped.
    	    if(e.Item.ItemType==ListItemType.Item)
    	    {
                // DataItem is one entry of the name list; Convert.ToString gives an empty string
                // for null, and the user is then fetched by that name.
                string username = Convert.ToString(e.Item.DataItem);
                IUser user = engine.UserGroupManager.GetUser(username);
                string[] values = new string[]{
                                               user.Name,
                                               user.FirstName, 
                                               user.LastName, 
                                               user.Email,                                                                                            
                                              };
                for(int i=0;i<controlNames.Length;i++) 
                { 
                  Label lb = (Label)e.Item.FindControl(controlNames[i]);   
                  lb.Text = values[i];
                }                
    	    }else if(e.Item.ItemType==ListItemType.AlternatingItem)
    	    {
                string username = Convert.ToString(e.Item.DataItem);
                IUser user = engine.UserGroupManager.GetUser(username);
                string[] values = new string[]{
                                               user.Name,
                                               user.FirstName, 
                                               user.LastName, 
                                               user.Email,                                                                                            
                                              };
                for(int i=0;i<controlNames.Length;i++) 
                { 
                  // For i = 3 this finds lblEmail2, the email label of the alternating template.
                  Label lb = (Label)e.Item.FindControl(controlNames[i]+"2");   
                  lb.Text = values[i];
                }        
    	    }	  
    	}
	}
}
