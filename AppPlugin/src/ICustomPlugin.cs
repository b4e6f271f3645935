namespace AppPlugin
{
	/// <summary>
	/// Summary description for ICustomPlugin.
	/// </summary>
	public interface ICustomPlugin
	{
		 IEntityPlugin PluginControl { get; }

	}
}
