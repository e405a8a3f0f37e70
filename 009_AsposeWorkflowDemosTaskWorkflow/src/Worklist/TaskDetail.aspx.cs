/*
 * Shows the process variables of one task's instance as editable name and value rows, then
 * completes the task with the edited values. Page_Load reads taskId and instanceId from the
 * request, keeps taskId in lblTaskId and binds Repeater1 to the instance's Variables.
 * ItemDataBound writes each name into a label and each value into a text box. A Complete command
 * gathers every row back into a dictionary, passes it to CompleteTask and transfers to
 * Worklist.aspx.
 */
namespace Aspose.Workflow.Demos.TaskWorkflow.Worklist
{
	using System; 
	using System.Collections;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Aspose.Workflow.Engine;
	
	/// <summary>
	///		Summary description for TaskDetail.
	/// </summary>
	public class TaskDetail : System.Web.UI.Page
	{
		#region Code to under init
		private void Page_Init(object sender, System.EventArgs e)
		{
			// Required for Visual Studio .NET
			InitializeComponent();
		}
		#endregion
		
		#region controls
		private System.Web.UI.WebControls.Repeater repeater1_;
		protected System.Web.UI.WebControls.Label lblTaskId;

		protected virtual System.Web.UI.WebControls.Repeater Repeater1
		{
			get { return this.repeater1_; }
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

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected Aspose.Workflow.Demos.TaskWorkflow.Controls.ServerInclude Serverinclude1;
		#endregion

		#region Definition list control fields
		/// <summary>
		/// Index 0 is the name label and index 1 the value text box; alternating rows use the same
		/// ids with 2 appended.
		/// </summary>
		private static readonly string[] controlNames = new string[] {"lblName", "txtValue"};			
		#endregion
				
		public TaskDetail()
		{			
			// Required for Visual Studio .NET - Initialise the event handler
			Load += new System.EventHandler(this.Page_Load);
			Init += new System.EventHandler(this.Page_Init);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{		
			// Binding only on the first request keeps the posted text box values on postback;
			// rebinding there would overwrite the user's edits before Complete reads them.
			if(!IsPostBack) 
			{
				string taskId = Request["taskId"];	
        string instanceId = Request["instanceId"];	
				// Label text is kept in view state, so the Complete postback reads the task id
				// from this label rather than from the request.
				lblTaskId.Text = taskId;						
				
				IEngine engine = EngineManager.Instance.Engine;
        engine.Login("demouser","PASSWORD_PLACEHOLDER");
        IProcessInstance instance = engine.InstanceAdmin.GetProcessInstance(instanceId);			    				        
			    Repeater1.DataSource = instance.Variables;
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

    #region Events of repeater
    
    private void Repeater1_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e) {
      if(e.CommandName.Equals("Complete"))
      {
        string taskId = lblTaskId.Text;        
        IDictionary dto = new Hashtable();
        foreach (System.Web.UI.WebControls.RepeaterItem item in Repeater1.Items)
		{			
			// Each row has either the normal or the alternating control ids, so the lookup falls
			// back to the id ending in 2.
			object ctl = item.FindControl("lblName");
			if(ctl==null)
			{
			  ctl = item.FindControl("lblName2");			
			}
			Label lblName = (Label)ctl;
			
			ctl = item.FindControl("txtValue");
			if(ctl==null)
			{
			  ctl = item.FindControl("txtValue2");			
			}
			
			TextBox txtValue = (TextBox)ctl;
			// Keys and values are trimmed and every value is sent as a string, so a variable bound
			// as 5 comes back as "5"; if two rows have the same trimmed name, only the later value
			// is kept.
			dto[lblName.Text.Trim()] = txtValue.Text.Trim();
		}
		
		IEngine engine = EngineManager.Instance.Engine;
        engine.Login("demouser","PASSWORD_PLACEHOLDER");
        engine.Worklist.CompleteTask(taskId,dto);
        Server.Transfer("Worklist.aspx");
      }
    }

    private void Repeater1_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e) {
      if(e.Item.ItemType==ListItemType.Item)
	  {
	    DictionaryEntry kv = (DictionaryEntry)e.Item.DataItem;
	    string[] values = new string[2];
	    values[0] = kv.Key.ToString();
	    // A null variable value is shown as an empty text box instead of calling ToString on null.
	    values[1] = "";
	    if(kv.Value!=null)
	    {
	       values[1] = kv.Value.ToString();
	    }	   	    
	    
        Label lblName = (Label)e.Item.FindControl(controlNames[0]);   
        lblName.Text = values[0];
        TextBox txtValue = (TextBox)e.Item.FindControl(controlNames[1]);
        txtValue.Text = values[1];      
	  }else if(e.Item.ItemType==ListItemType.AlternatingItem)
	  {
        DictionaryEntry kv = (DictionaryEntry)e.Item.DataItem;
	    string[] values = new string[2];
	    values[0] = kv.Key.ToString();
	    values[1] = "";
	    if(kv.Value!=null)
	    {
	       values[1] = kv.Value.ToString();
	    }    
	    
        Label lblName = (Label)e.Item.FindControl(controlNames[0]+"2");   
        lblName.Text = values[0];
        TextBox txtValue = (TextBox)e.Item.FindControl(controlNames[1]+"2");
        txtValue.Text = values[1];  
	  }    	  
    }
    #endregion
	}
}
