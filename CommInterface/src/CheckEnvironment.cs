namespace CommInterface
{
	/// <summary>
	/// The enviroment where the plugin is going to run.
	/// </summary>
	public enum CheckEnvironment
	{
		PropertyPage,
		NewCheckWizzard
	};
}
