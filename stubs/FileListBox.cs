// Stand-in for Microsoft.VisualBasic.Compatibility.VB6.FileListBox, the VB6 compatibility file list,
// which Mono does not ship. Written for this project from its callers: a ListBox of the names of the
// files in Path that match Pattern.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
	public class FileListBox : ListBox
	{
		private string m_Path = string.Empty;
		private string m_Pattern = "*.*";

		/// <summary>The folder listed. A folder that does not exist throws and leaves the list as it was.</summary>
		public string Path
		{
			get { return m_Path; }
			set
			{
				if (!Directory.Exists(value))
					throw new DirectoryNotFoundException("Path not found: " + value);
				m_Path = value;
				Refresh();
			}
		}

		/// <summary>The file name pattern, such as *.txt; several may be joined with ';'.</summary>
		public string Pattern
		{
			get { return m_Pattern; }
			set { m_Pattern = value; Refresh(); }
		}

		public override void Refresh()
		{
			Items.Clear();
			if (m_Path.Length > 0)
				foreach (string pattern in m_Pattern.Split(';'))
				{
					string[] files = Directory.GetFiles(m_Path, pattern.Trim());
					Array.Sort(files);
					foreach (string file in files)
						Items.Add(System.IO.Path.GetFileName(file));
				}
			base.Refresh();
		}
	}
}
