// An example of the scheduler service's part (the service is another program): it walks the
// scheduled reports through COMLink, has each enabled one whose date has come generated, moves a
// recurring report's date on by its cuantum and unit, and saves. Run it from the output folder.
using System;

namespace SchedulerHost
{
	class Program
	{
		static void Main()
		{
			COMLink.ICOMLink link = new COMLink.COMLink();
			double now = DateTime.Now.ToOADate();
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
				Console.WriteLine("generating " + id);
				link.SendMessage("GenerateReport", application, category, id);
			}
			link.SaveSettings();
		}
	}
}
