using System;
using System.Collections;
using System.Drawing;

namespace CommInterface
{
	public delegate void EventOnUpdate(object sender);

	/// <summary>
	/// This class defines Collection of ActionItems
	/// </summary>
	public class ActionsCollection : CollectionBase
	{
		#region Event definition
		private event EventOnUpdate EventAction;
		public event EventOnUpdate OnUpdate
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
		#endregion

		#region Add / Get Action
		public void Add(ActionItem action)
		{
			List.Add(action);
		}
		/// <summary>
		/// Add new action item
		/// </summary>
		/// <returns>the new action</returns>
		public ActionItem Add()
		{
			ActionItem item = new ActionItem();
			Add(item);
			return item;
		}
		
		public ActionItem Add(string Name, string Caption, bool StartsGroup)
		{
			return Add(Name, Caption, StartsGroup, null);
		}

		public ActionItem Add(string Name, string Caption, EventOnAction OnClick)
		{
			return Add(Name, Caption, false, OnClick);
		}

		/// <summary>
		/// Add an action
		/// </summary>
		/// <param name="Name">the name of the action</param>
		/// <param name="Caption">the caption</param>
		/// <param name="OnClick">the progress</param>
		/// <returns></returns>
		public ActionItem Add(string Name, string Caption, bool StartsGroup, EventOnAction OnClick)
		{
			ActionItem item = new ActionItem();
			Add(item);

			item.Name = Name;
			item.Caption = Caption;
			item.StartsGroup = StartsGroup;
			item.OnAction += OnClick;
			
			return item;
		}

		/// <summary>
		/// Add an action
		/// </summary>
		/// <param name="Name">the name of the action</param>
		/// <param name="Caption">the caption of the action</param>
		/// <param name="image">the image of the action</param>
		/// <param name="OnClick">the progress</param>
		/// <returns></returns>
		public ActionItem Add(string Name, string Caption, bool StartsGroup, Image image, EventOnAction OnClick)
		{
			ActionItem item = new ActionItem();
			Add(item);

			item.Name = Name;
			item.Caption = Caption;
			item.StartsGroup = StartsGroup;
			item.ItemImage = image;
			item.OnAction += OnClick;

			return item;
		}
		#endregion
		
		#region Remove
		public void Remove(ActionItem action)
		{
			List.Remove(action);
		}
		#endregion

		#region Find
		/// <summary>
		/// Find an action
		/// </summary>
		/// <param name="name">the name of the action</param>
		/// <returns>the ActionItem, or null when nothing found</returns>
		public ActionItem Find(string name)
		{
			ActionItem foundAction = null;
			foreach (ActionItem action in List)
			{
				if (action.Name.Equals(name))
				{
					foundAction = action;
					break;
				}
			}
			return foundAction;
		}
		#endregion

		#region update the actions
		public void DoUpdate()
		{
			if (EventAction != null)
			{
				EventAction(this);
			}
		}
		public bool HasUpdateHandle()
		{
			return (EventAction != null);
		}
		#endregion
	}
}
