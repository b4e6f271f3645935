using System.Windows.Forms;

namespace CommInterface
{
	public delegate void OnChangeEvent();

	/// <summary>
	/// Description of ICheckPlugin.
	/// </summary>
	public interface ICheckPlugin
	{
		 UserControl PluginControl { get; }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		void Initialize(CheckEnvironment environment, string checkType, long checkId);

		/// <summary>
		/// Frees used resources held by this instance.
		/// </summary>
		void Dispose();

		/// <summary>
		/// Saves this instance.
		/// </summary>
		void Save();

		/// <summary>
		/// Add the checks to server.
		/// </summary>
		/// <param name="computersNames">the computername</param>
		/// <param name="foldersId">the fold id</param>
		/// <returns></returns>
		long[] AddCheck(string[] computersNames, long[] foldersId);

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		void Cancel();

		/// <summary>
		/// Validates the data.
		/// </summary>
		/// <param name="Silent">if set to <c>true</c> [silent].</param>
		/// <returns>
		/// 	<c>true</c> if [is valid data] [the specified silent]; otherwise, <c>false</c>.
		/// </returns>
		bool ValidateData(bool Silent);

		/// <summary>
		/// Occurs when [on change].
		/// </summary>
		event OnChangeEvent OnChange;
	}
}
