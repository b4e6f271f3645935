using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Framework;

namespace Tests
{
	/// <summary>
	/// Starts the console as its start command does (from the output folder) and answers the
	/// modal boxes that a path opens, since nobody clicks under Xvfb.
	/// </summary>
	static class Ui
	{
		public static readonly string Out = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

		public static mainForm StartConsole()
		{
			Environment.CurrentDirectory = Out;
			// the test host runs from the SDK's folder: the code's Application.StartupPath\data is the program's data
			string data = Path.Combine(Application.StartupPath, "data");
			if (!Directory.Exists(data))
				Process.Start("ln", "-s \"" + Out + "/data\" \"" + data + "\"").WaitForExit();
			mainForm form = new mainForm();
			// a closed console's scheduler timer stops, as the process that ran it would end
			form.Disposed += delegate
			{
				foreach (TreeNode node in All(form.toolsTree.Nodes))
				{
					FrameworkPlugin pie = node.Tag as FrameworkPlugin;
					if (pie != null && pie.Instance is ScheduleReport.ScheduleReport)
						Field<System.Threading.Timer>(pie.Instance, "m_stateTimer").Dispose();
				}
			};
			form.Show();
			Pump();
			return form;
		}

		/// <summary>The data files that the tests change, as they ship.</summary>
		public static void RestoreData()
		{
			foreach (string file in new[] { "Plug-ins/LNSS/pluginLNSSData.xml", "toolcfg_scheduler.xml", "toolcfg_licensing.xml", "frameConfig.xml" })
				File.Copy(Path.Combine(Out, "../Framework/data", file), Path.Combine(Out, "data", file), true);
		}

		public static void Pump()
		{
			for (int i = 0; i < 20; i++)
				Application.DoEvents();
		}

		public static TreeNode Node(mainForm form, string text)
		{
			return All(form.toolsTree.Nodes).First(n => n.Text == text);
		}

		static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				yield return node;
				foreach (TreeNode child in All(node.Nodes))
					yield return child;
			}
		}

		public static T Find<T>(Control parent) where T : Control
		{
			return All<T>(parent).FirstOrDefault();
		}

		public static System.Collections.Generic.IEnumerable<T> All<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T)
					yield return (T)c;
				foreach (T found in All<T>(c))
					yield return found;
			}
		}

		/// <summary>
		/// Runs the steps one by one while a modal box is up, each on the top modal form; the
		/// returned action runs the path that opens the boxes.
		/// </summary>
		public static void Answer(Action opens, params Action<Form>[] steps)
		{
			int next = 0;
			Exception failed = null;
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				if (top == null || next >= steps.Length)
					return;
				Action<Form> step = steps[next++];
				// run outside the tick: a step that opens a box waits in it, and the timer must tick on
				// a step that fails closes its box, so that the test fails instead of waiting
				top.BeginInvoke((MethodInvoker)delegate { try { step(top); } catch (Exception e) { failed = e; top.Close(); } });
			};
			timer.Start();
			try { opens(); }
			finally { timer.Stop(); }
			if (failed != null)
				throw new InvalidOperationException("answer " + next + " failed", failed);
			if (next < steps.Length)
				throw new InvalidOperationException("only " + next + " of " + steps.Length + " answers were given");
		}

		/// <summary>The dark pixels (text, icons) of what the control paints.</summary>
		public static int Ink(Control control)
		{
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, control.Width, control.Height));
				int ink = 0;
				for (int x = 0; x < bitmap.Width; x++)
					for (int y = 0; y < bitmap.Height; y++)
						if (bitmap.GetPixel(x, y).GetBrightness() < 0.3)
							ink++;
				return ink;
			}
		}

		/// <summary>A left click (the second of a double-click: clicks 2) at the point, as the control's mouse handling takes it.</summary>
		public static void Click(Control control, int x, int y, int clicks = 1)
		{
			MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0);
			foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
				typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { args });
		}

		public static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(o);
		}
	}
}
