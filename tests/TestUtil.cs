using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

// Mono's WinForms is not safe for forms built on several threads at once, so the classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Spatial.Tests
{
	/// <summary>Files the tests work on, written into a new folder under the system's temp folder.</summary>
	static class TestUtil
	{
		public static string NewTempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "spatialtests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Writes an ASCII grid; row 0 of values is the first (north) row of the file.</summary>
		public static string WriteAsciiGrid(string dir, string name, float[,] values, float noData = -9999)
		{
			StringBuilder sb = new StringBuilder();
			int rows = values.GetLength(0), cols = values.GetLength(1);
			sb.Append("ncols ").Append(cols).Append('\n');
			sb.Append("nrows ").Append(rows).Append('\n');
			sb.Append("xllcorner 0\nyllcorner 0\ncellsize 1\n");
			sb.Append("NODATA_value ").Append(noData.ToString(CultureInfo.InvariantCulture)).Append('\n');
			for (int r = 0; r < rows; r++)
			{
				for (int c = 0; c < cols; c++)
					sb.Append(c > 0 ? " " : "").Append(values[r, c].ToString(CultureInfo.InvariantCulture));
				sb.Append('\n');
			}
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, sb.ToString());
			return path;
		}

		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A field of a form (its controls are private fields), looked up in its class and its bases.</summary>
		public static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (f != null)
					return (T)f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		/// <summary>Calls a method of the object, private ones and those of its bases included.</summary>
		public static object Call(object o, string name, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Any | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args.Length)
						try { return m.Invoke(o, args); }
						catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			throw new MissingMethodException(o.GetType().Name, name);
		}

		/// <summary>
		/// Runs the handler while a timer answers each modal window of type T it shows (Mono's
		/// message boxes and file dialogs are Forms too): with answer when one is given, else by
		/// closing it.
		/// </summary>
		public static void AnsweringModals<T>(Action handler, Action<T> answer) where T : Form
		{
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
						if (f.Modal && f is T)
						{
							if (answer != null) answer((T)f); else f.Close();
							return;
						}
				};
				timer.Start();
				handler();
			}
		}

		public static void AnsweringModals(Action handler)
		{
			AnsweringModals<Form>(handler, null);
		}

		/// <summary>
		/// Runs the handler and answers each modal window it opens with the next of the given
		/// buttons, or closes it when none is left; returns the text of the last message box
		/// shown, or null when none was.
		/// </summary>
		public static string Answering(Action handler, params string[] buttons)
		{
			string text = null;
			int next = 0;
			AnsweringModals<Form>(handler, f =>
			{
				if (f.GetType().Name == "MessageBoxForm")
					text = Field<string>(f, "msgbox_text");
				Button b = next < buttons.Length ? FindButton(f, buttons[next++]) : null;
				if (b != null) b.PerformClick(); else f.Close();
			});
			return text;
		}

		/// <summary>A picture that was disposed can no longer tell its size.</summary>
		public static void AssertDisposed(System.Drawing.Image image)
		{
			Xunit.Assert.Throws<ArgumentException>(() => image.Width);
		}

		private static Button FindButton(Control c, string text)
		{
			foreach (Control k in c.Controls)
			{
				Button b = k as Button != null && k.Text.Replace("&", "") == text ? (Button)k : FindButton(k, text);
				if (b != null) return b;
			}
			return null;
		}

		/// <summary>Runs an event handler such as btnOK_Click with an empty EventArgs.</summary>
		public static void Click(object form, string handler)
		{
			Call(form, handler, form, EventArgs.Empty);
		}
	}
}
