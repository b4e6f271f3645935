using System;

namespace reporterCRMI
{
	/// <summary>
	/// Interface with method prototypes for retrieving String Resources 
	/// </summary>
	public interface IResStrings 
	{
		void SetModule( string module);
		string GetString( string id );
	}
	
	
	// Interface with method prototypes for retrieving branding text
	[System.Runtime.InteropServices.GuidAttribute("7726EA32-3A72-423c-BD61-A173A1DFB768")]
	public interface IRepBranding 
	{
		string GetProperty( string name );
	}
} // reporterCRMI
