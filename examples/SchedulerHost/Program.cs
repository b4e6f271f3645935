// An example of the scheduler service's part (the service is another program): it walks the
// scheduled reports through COMLink, moves each enabled, due recurring report's date on by its
// cuantum and unit, saves, and then has each of the due reports generated. Run it from the output folder.
using System;

namespace SchedulerHost
{
	class Program
	{
		static void Main()
		{
			COMLink.ICOMLink link = new COMLink.COMLink();
			double now = DateTime.Now.ToOADate();
			System.Collections.Generic.List<string[]> due = new System.Collections.Generic.List<string[]>();
			for (string id = link.MoveFirstScheduledScan(); id != null; id = link.MoveNextScheduledScan())
			{
				double date = link.GetDateValue("date");
				if (link.GetValue("enabled") != "true" || date > now)
					continue;
				string application = link.GetValue("applicationid"), category = link.GetValue("categoryid");
				if (link.GetValue("every") == "1")
				{
					// unit: 0 minutes, 1 hours, 2 days
					double step = Convert.ToDouble(link.GetValue("cuantum")) * new[] { 1.0 / 1440, 1.0 / 24, 1.0 }[Convert.ToInt32(link.GetValue("unit"))];
					while (date <= now)
						date += step;
					link.SetDateValue("date", date);
				}
				due.Add(new[] { application, category, id });
			}
			// the walk is done before the generation, which moves the same cursor and removes one-time reports
			link.SaveSettings();
			foreach (string[] report in due)
			{
				Console.WriteLine("generating " + report[2]);
				link.SendMessage("GenerateReport", report[0], report[1], report[2]);
			}
		}
	}
}
