// Stand-in for ADODB (ActiveX Data Objects). It hands the work to SQLite through Mono.Data.Sqlite:
// the connection string's Data Source names the database file. Dates are kept as the day numbers
// of OLE automation (as Access keeps them); Jet's int and datepart are registered so that the
// project's SQL runs as written, and a date column's value comes back as a DateTime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace ADODB
{
	public enum CursorTypeEnum { adOpenUnspecified = -1, adOpenForwardOnly = 0, adOpenKeyset = 1, adOpenDynamic = 2, adOpenStatic = 3 }
	public enum LockTypeEnum { adLockUnspecified = -1, adLockReadOnly = 1, adLockPessimistic = 2, adLockOptimistic = 3, adLockBatchOptimistic = 4 }

	public interface Connection
	{
		void Open(string ConnectionString, string UserID, string Password, int Options);
		void Close();
	}

	public class ConnectionClass : Connection
	{
		internal SqliteConnection sqlite;

		static ConnectionClass()
		{
			SqliteFunction.RegisterFunction(typeof(JetInt));
			SqliteFunction.RegisterFunction(typeof(JetDatePart));
		}

		/// <summary>
		/// UserID, Password and Options are ignored here, whereas ADO passes them to the provider.
		/// </summary>
		public void Open(string ConnectionString, string UserID, string Password, int Options)
		{
			string file = null;
			foreach (string part in ConnectionString.Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
					file = part.Substring(eq + 1).Trim().Trim('"').Replace('\\', Path.DirectorySeparatorChar);
			}
			if (file == null || !File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)))
				throw new COMException("Could not find the database file '" + file + "'.");
			sqlite = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
			sqlite.Open();
		}

		public void Close()
		{
			if (sqlite != null)
				sqlite.Close();
			sqlite = null;
		}
	}

	public class Field
	{
		private readonly string name;
		private readonly object value;
		internal Field(string name, object value) { this.name = name; this.value = value; }
		public string Name { get { return name; } }
		public object Value { get { return value; } }
	}

	public class Fields
	{
		private readonly List<Field> fields;
		internal Fields(List<Field> fields) { this.fields = fields; }
		public int Count { get { return fields.Count; } }
		public Field this[int index] { get { return fields[index]; } }
		public Field this[string name]
		{
			get
			{
				foreach (Field f in fields)
					if (f.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
						return f;
				throw new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal.");
			}
		}
	}

	public class RecordsetClass
	{
		private List<Fields> rows = new List<Fields>();
		private int position;

		/// <summary>
		/// CursorType, LockType and Options are ignored and every row is read at once; ADO opens
		/// the cursor and locks that these arguments ask for.
		/// </summary>
		public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
		{
			ConnectionClass connection = ActiveConnection as ConnectionClass;
			if (connection == null || connection.sqlite == null)
				throw new COMException("Operation is not allowed when the object is closed.");
			List<Fields> read = new List<Fields>();
			try
			{
				using (SqliteCommand command = connection.sqlite.CreateCommand())
				{
					command.CommandText = Source.ToString();
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							List<Field> row = new List<Field>();
							for (int i = 0; i < reader.FieldCount; i++)
								row.Add(new Field(reader.GetName(i), ReadValue(reader, i)));
							read.Add(new Fields(row));
						}
					}
				}
			}
			catch (SqliteException e)
			{
				throw new COMException(e.Message);
			}
			rows = read;
			position = 0;
		}

		private static object ReadValue(SqliteDataReader reader, int i)
		{
			if (reader.IsDBNull(i))
				return DBNull.Value;
			string type = reader.GetDataTypeName(i).ToUpperInvariant();
			if (type.Contains("DATE") || type.Contains("TIME"))
				return DateTime.FromOADate(reader.GetDouble(i));
			return reader.GetValue(i);
		}

		public bool EOF { get { return position >= rows.Count; } }
		public void MoveFirst() { position = 0; }
		public void MoveNext() { position++; }
		/// <summary>
		/// At EOF this throws ArgumentOutOfRangeException, while ADO raises its COM error for no
		/// current record.
		/// </summary>
		public Fields Fields { get { return rows[position]; } }
		public void Close() { rows = new List<Fields>(); position = 0; }
	}

	// Jet's int(): the whole part of a number (a date's day).
	[SqliteFunction(Name = "int", Arguments = 1, FuncType = FunctionType.Scalar)]
	internal class JetInt : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			return args[0] is DBNull || args[0] == null ? (object)DBNull.Value : Math.Floor(Convert.ToDouble(args[0], CultureInfo.InvariantCulture));
		}
	}

	// Jet's datepart(interval, date) for a date kept as a day number.
	[SqliteFunction(Name = "datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal class JetDatePart : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[1] is DBNull || args[1] == null)
				return DBNull.Value;
			DateTime d = DateTime.FromOADate(Convert.ToDouble(args[1], CultureInfo.InvariantCulture));
			switch (args[0].ToString().ToLowerInvariant())
			{
				case "yyyy": return d.Year;
				case "q": return (d.Month + 2) / 3;
				case "m": return d.Month;
				case "d": return d.Day;
				case "y": return d.DayOfYear;
				case "w": return (int)d.DayOfWeek + 1;
				case "h": return d.Hour;
				case "n": return d.Minute;
				case "s": return d.Second;
				default: throw new ArgumentException("Invalid procedure call or argument: " + args[0]);
			}
		}
	}
}
