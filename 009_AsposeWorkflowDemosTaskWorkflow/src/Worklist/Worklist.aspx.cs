/*
 * Lists the tasks returned by the engine's worklist and lets the user accept, release or complete
 * the checked ones, showing any engine errors in a second repeater. Page_Load binds Repeater1 to
 * all tasks on the first request, and Repeater1_ItemDataBound fills five labels per row. A button
 * inside Repeater1 raises ItemCommand, which picks the action from the button's ID and runs it for
 * each checked row. It collects engine error messages, then rebinds Repeater1 to the refreshed
 * tasks and Repeater2 to the errors. Completing a task leaves this page for TaskDetail.aspx.
 */
namespace Aspose.Workflow.Demos.TaskWorkflow.Worklist
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Aspose.Workflow.Engine;
	
	/// <summary>
	///		Summary description for Worklist.
	/// </summary>
	public class Worklist : System.Web.UI.Page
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
		/// Order must match the values array built in Repeater1_ItemDataBound: id, name, state,
		/// last change time, instance id; alternating rows append 2 to each id.
		/// </summary>
		private static readonly string[] controlNames = new string[] {"lblId", "lblName", "lblState", "lblLastStateChangeTime", 
                                                                         "lblInstanceId"};
		#endregion

		#region Declarations of web controls
		private System.Web.UI.WebControls.Repeater repeater1_;
		private System.Web.UI.WebControls.Repeater repeater2_;

		protected virtual System.Web.UI.WebControls.Repeater Repeater1
		{
			get { return this.repeater1_; }
			set
			{
				// Detaching before reattaching keeps each handler attached only once, even if the
				// repeater is assigned again.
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

		protected virtual System.Web.UI.WebControls.Repeater Repeater2
		{
			get { return this.repeater2_; }
			set
			{
				if(this.repeater2_!=null)
				{
					this.repeater2_.ItemDataBound -= new RepeaterItemEventHandler(this.Repeater2_ItemDataBound);
				}
				this.repeater2_ = value;
				if(this.repeater2_!=null)
				{
					this.repeater2_.ItemDataBound += new RepeaterItemEventHandler(this.Repeater2_ItemDataBound);
				}
			}
		}

		protected Aspose.Workflow.Demos.TaskWorkflow.Controls.ServerInclude Serverinclude1;			
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		#endregion
        
		public Worklist()
		{			
			// Required for Visual Studio .NET - Initialise the event handler
			this.Load += new EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.Page_Init);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
					
			if(!IsPostBack) 
			{				
				IEngine engine = EngineManager.Instance.Engine;
				engine.Login("demouser","PASSWORD_PLACEHOLDER");
				Repeater1.DataSource = engine.Worklist.GetAllTasks();				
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

        /// <summary>
        /// Every row is checked the same way whichever row's button raised the command, so one
        /// click acts on all checked tasks. With rows A and B checked and Accept pressed, both are
        /// accepted, and a failure on A is recorded without stopping B.
        /// </summary>
        private void Repeater1_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e) {
          IEngine engine = EngineManager.Instance.Engine;
          engine.Login("demouser","PASSWORD_PLACEHOLDER");
          ArrayList errors = new ArrayList();
          foreach(System.Web.UI.WebControls.RepeaterItem item in Repeater1.Items)
          {
    	      CheckBox cb = null;
    	      
    	      // Normal rows use CheckBox1 and alternating rows CheckBox2; a row with neither is
    	      // skipped.
    	      object ctl1 = item.FindControl("CheckBox1");
    	      if(ctl1==null)
    	      {
    	        ctl1 = item.FindControl("CheckBox2");
    	      }
    	      if(ctl1!=null)
    	      {
    	        cb = (CheckBox)ctl1;
    	      }
    	      
    	      if(cb!=null)
    	      {
    	        if(cb.Checked)
    	        {
    	          Label lbl = null; 	
    	      
    	          object ctl2 = item.FindControl("lblId");
    	          if(ctl2==null)
    	          {
    	            ctl2 = item.FindControl("lblId2");
    	          }
    	          if(ctl2!=null)
    	          {
    	            lbl = (Label)ctl2;    	      
                  string taskId = lbl.Text.Trim();
                  // The command source is cast to Button, and its ID (btnAccept, btnRelease or
                  // btnComplete) picks the action; any other ID leaves the row unchanged.
                  Button btn = (Button)e.CommandSource;
                  try
                  {
                    if(btn.ID.Equals("btnAccept"))
                    {
                      engine.Worklist.AcceptTask(taskId);
                    }else if(btn.ID.Equals("btnRelease"))
                    {
                      engine.Worklist.ReleaseTask(taskId);
                    }else if(btn.ID.Equals("btnComplete"))
                    {
                      // Completion is allowed only for a task that is already accepted; otherwise
                      // the thrown message goes into errors like any other engine failure.
                      if(!engine.Worklist.IsTaskAccepted(taskId))
                      {
                        throw new AsposeWorkflowException("The task:"+taskId+" is not accepted by current user");
                      }
                      
                      object ctl3 = item.FindControl("lblInstanceId");
                      if(ctl3==null)
                      {
                        ctl3 = item.FindControl("lblInstanceId2");
                      }
                      Label lblInstanceId = (Label)ctl3;
                      
                      // Server.Transfer ends processing of this request, so later checked rows and
                      // the rebinding below are not reached; only the first row that gets here is
                      // passed on.
                      this.Server.Transfer("TaskDetail.aspx?taskId="+taskId+"&instanceId="+lblInstanceId.Text.Trim());
                    }
                  }
                  catch(AsposeWorkflowException ex)
                  {
                    // Only AsposeWorkflowException is caught, so any other exception still ends
                    // the request.
                    errors.Add(ex.Message);
                  }
                }
              }
            }
          }
          // Rebinding after the actions shows the tasks' new states and also clears every check
          // box.
          Repeater1.DataSource = engine.Worklist.GetAllTasks();
		  Repeater1.DataBind();		
		  Repeater2.DataSource = errors;
		  Repeater2.DataBind();		 
		}
        
        private void Repeater1_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e) 
		{        
          IEngine engine = EngineManager.Instance.Engine;
          engine.Login("demouser","PASSWORD_PLACEHOLDER");
          if(e.Item.ItemType==ListItemType.Item)
          {
            ITask task = (ITask)e.Item.DataItem;
            // Times use a 24-hour clock, so five past two in the afternoon appears as 14:05:00
            // after the date part.
            string[] values = new string[]{task.Id,task.Name,task.State,task.LastStateChangeTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                 task.InstanceId};
            for(int i=0;i<controlNames.Length;i++) 
            { 
              Label lb = (Label)e.Item.FindControl(controlNames[i]);   
              lb.Text = values[i];
            } 
          }else if(e.Item.ItemType==ListItemType.AlternatingItem)
          {
            ITask task = (ITask)e.Item.DataItem;
            string[] values = new string[]{task.Id,task.Name,task.State,task.LastStateChangeTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                 task.InstanceId};
            for(int i=0;i<controlNames.Length;i++) 
            { 
              Label lb = (Label)e.Item.FindControl(controlNames[i]+"2");   
              lb.Text = values[i];
            }             
          }	  
    	}
    	
    	private void Repeater2_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e) 
		{        
		  // Error rows use one label id for both row kinds, and a row without that label is
		  // skipped.
		  if(e.Item.ItemType==ListItemType.Item | e.Item.ItemType==ListItemType.AlternatingItem)
		  {
		    string error = Convert.ToString(e.Item.DataItem);
		    Label lblError = (Label)e.Item.FindControl("lblError");
		    if(lblError!=null)
		    {
		      lblError.Text = error;
		    }		    
		  }
		}
	}
}
