// Stand-in for CRMIMODULELib, the scanner's database settings component. It reads the database
// type and each database id's connection string from CRMIMODULELib.config.xml beside it.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace CRMIMODULELib
{
	public enum DB_TYPE { GFR_DB_ACCESS = 0, GFR_DB_SQLSERVER = 1 }

	public interface IDbConfig
	{
		string GetConnectionString(string databaseId);
		int DataBaseType { get; }
	}

	public class DbConfigClass : IDbConfig
	{
		private readonly XmlDocument settings = new XmlDocument();

		public DbConfigClass()
		{
			settings.Load(Path.Combine(Path.GetDirectoryName(typeof(DbConfigClass).Assembly.Location), "CRMIMODULELib.config.xml"));
		}

		public string GetConnectionString(string databaseId)
		{
			foreach (XmlElement database in settings.DocumentElement.SelectNodes("database"))
				if (database.GetAttribute("id") == databaseId)
					return database.GetAttribute("connectionString");
			throw new COMException("No database is configured under the id " + databaseId + ".");
		}

		public int DataBaseType
		{
			get { return Convert.ToInt32(settings.DocumentElement.GetAttribute("type")); }
		}
	}
}
