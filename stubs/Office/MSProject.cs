// Stand-in for Microsoft Project automation (the MSProject interop namespace): keeps the tasks
// and writes them on SaveAs as plain text, one task a line.
using System.Collections;
using System.IO;

namespace MSProject
{
	public enum PjFileFormat { pjMPP = 0 }
	public enum PjSaveType { pjDoNotSave = 0 }

	public class ApplicationClass
	{
		public bool Visible;
		public Project ActiveProject;

		public bool FileNew(object summaryInfo, object template, object fileNewDialog, object fileNewWorkpane)
		{
			ActiveProject = new Project();
			return true;
		}

		public void Quit(PjSaveType saveChanges)
		{
		}
	}

	public class Project
	{
		public Tasks Tasks = new Tasks();

		/// <summary>
		/// Writes a tab-separated text listing under a header row and ignores the format and the
		/// other options, unlike Project, which saves a project file.
		/// </summary>
		public void SaveAs(object name, PjFileFormat format, object backup, object readOnly, object taskInformation, object filtered, object table, object userID, object databasePassWord, object formatID, object map, object clearBaseline, object clearActuals, object clearResourceRates, object clearFixedCosts)
		{
			StreamWriter writer = new StreamWriter((string)name);
			writer.WriteLine("Outline Level\tName\tPriority\tDuration (minutes)\tNotes");
			foreach(Task task in Tasks.tasks)
				writer.WriteLine(task.outlineLevel + "\t" + task.name + "\t" + task.Priority + "\t" + task.Duration + "\t" + task.Notes);
			writer.Close();
		}
	}

	public class Tasks
	{
		internal ArrayList tasks = new ArrayList();

		public Task Add(object name, object before)
		{
			Task task = new Task();
			task.name = (string)name;
			if(tasks.Count > 0)
				task.outlineLevel = ((Task)tasks[tasks.Count - 1]).outlineLevel;
			tasks.Add(task);
			return task;
		}
	}

	public class Task
	{
		public object Priority;
		public object Duration;
		public object Notes;
		internal string name;
		internal int outlineLevel = 1;

		public void OutlineIndent()
		{
			outlineLevel++;
		}

		public void OutlineOutdent()
		{
			if(outlineLevel > 1)
				outlineLevel--;
		}
	}
}
