using System;

namespace Framework
{
	/// <summary>
	/// Holds information about a menu action.
	/// </summary>
	public class MenuAction
	{
		private String _Action;
		private String _Parameters;
        private String _ToolId;

        /// <summary>
        /// The action on this menu.
        /// </summary>
		public String Action
		{
			get{ return _Action; }
			set{ _Action = value; }
		}

        /// <summary>
        /// The tool id that this menu action belongs to.
        /// </summary>
        public String ToolId
        {
            get { return _ToolId; }
            set { _ToolId = value; }
        }

		public String Parameters
		{
			get{ return _Parameters; }
			set{ _Parameters = value; }
		}
	}
}
