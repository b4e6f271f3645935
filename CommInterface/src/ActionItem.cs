using System.Drawing;

namespace CommInterface
{
	public delegate void EventOnAction(object sender);

	/// <summary>
	/// Descripition of ActionItem.
	/// </summary>
	public class ActionItem
	{
		#region Local variables
		private string strName = "";
		private string strCaption = "";
		private string strHint = "";
		private bool bEnabled = true;
		private bool bStartsGroup = false;
		private EventOnAction EventAction;
		private Image imgIcon;
		private bool bDefault = false;
		private bool bChecked = false;
		private ActionsCollection actionsSubmenus = new ActionsCollection();
		#endregion

		#region Ctors
		public ActionItem() {}
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets the name of the action item.
		/// </summary>
		public string Name
		{
			get{ return strName;}
			set{ strName = value;}
		}

		/// <summary>
		/// Gets/Sets the caption of the action item.
		/// </summary>
		public string Caption 
		{
			get{ return strCaption;}
			set{ strCaption = value;}
		}

		/// <summary>
		/// Gets/Sets the hint of the action item.
		/// </summary>
		public string Hint 
		{
			get{ return strHint;}
			set{ strHint = value;}
		}

		/// <summary>
		/// Gets/Sets the enabled flag of the action item.
		/// </summary>
		public bool Enabled 
		{
			get{ return bEnabled;}
			set{ bEnabled = value;}
		}

		/// <summary>
		/// Gets/Sets the start group flag of the action item. In a tool bar buttons will be grouped .
		/// </summary>
		public bool StartsGroup
		{
			get { return bStartsGroup;}
			set { bStartsGroup = value;}
		}

		/// <summary>
		/// Gets/Sets the image of the action item. In a tool bar buttons will be self drawn.
		/// </summary>
		public Image ItemImage
		{
			get { return imgIcon; }
			set { imgIcon = value;}
		}

		/// <summary>
		/// Gets the sub actions of the action item. In a tool bar buttons will be dropdown.
		/// </summary>
		public ActionsCollection SubActions
		{
			get { return actionsSubmenus;}
		}

		/// <summary>
		/// Gets/Sets the default flag of the action item.
		/// </summary>
		public bool Default
		{
			get { return bDefault; }
			set { bDefault = value; }
		}

		/// <summary>
		/// Gets/Sets the checked flag of the action item.
		/// </summary>
		public bool Checked
		{
			get { return bChecked; }
			set { bChecked = value; }
		}
		#endregion
	
		#region click event
		public event EventOnAction OnAction
		{
			add
			{
				EventAction += value;
			}
			remove
			{
				EventAction -= value;
			}
		}
		public void DoAction()
		{
			if (EventAction != null)
			{
				EventAction(this);
			}
		}
		#endregion
	}
}
