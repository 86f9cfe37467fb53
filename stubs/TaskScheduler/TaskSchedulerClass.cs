// Stand-in for the Windows Task Scheduler 2.0 service (the TaskScheduler COM class of
// taskschd.dll), which does not exist off Windows. Folders and registered tasks are kept in
// memory for the life of the process and shared by every TaskSchedulerClass. Only what the
// program calls is supported; other members throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace TaskScheduler
{
	public class TaskSchedulerClass : ITaskService
	{
		public ITaskFolder GetFolder(string Path)
		{
			return TaskFolder.Root.GetFolder(Path);
		}
		public IRunningTaskCollection GetRunningTasks(int flags)
		{
			throw new NotSupportedException();
		}
		public ITaskDefinition NewTask(uint flags)
		{
			return new TaskDefinition();
		}
		/// <summary>
		/// Always the local, in-memory service: all four arguments are ignored and may be null.
		/// </summary>
		public void Connect(object serverName, object user, object domain, object password)
		{
		}

		public bool Connected { get { throw new NotSupportedException(); } }
		public string TargetServer { get { throw new NotSupportedException(); } }
		public string ConnectedUser { get { throw new NotSupportedException(); } }
		public string ConnectedDomain { get { throw new NotSupportedException(); } }
		public uint HighestVersion { get { throw new NotSupportedException(); } }
	}

	internal class TaskFolder : ITaskFolder
	{
		internal static readonly TaskFolder Root = new TaskFolder();

		private readonly Dictionary<string, TaskFolder> folders = new Dictionary<string, TaskFolder>(StringComparer.OrdinalIgnoreCase);
		private readonly SortedDictionary<string, RegisteredTask> tasks = new SortedDictionary<string, RegisteredTask>(StringComparer.OrdinalIgnoreCase);

		public string Name { get { throw new NotSupportedException(); } }
		public string Path { get { throw new NotSupportedException(); } }

		/// <summary>
		/// Walks a path relative to this folder, or from the root when it starts with a
		/// backslash; a missing folder is created when create is set, else it throws as the
		/// service does (ERROR_FILE_NOT_FOUND).
		/// </summary>
		private TaskFolder Walk(string path, bool create)
		{
			TaskFolder folder = path.StartsWith(@"\") ? Root : this;
			foreach (string name in path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				TaskFolder next;
				if (!folder.folders.TryGetValue(name, out next))
				{
					if (!create)
						throw new FileNotFoundException("The system cannot find the file specified.", path);
					next = new TaskFolder();
					folder.folders.Add(name, next);
				}
				folder = next;
			}
			return folder;
		}

		public ITaskFolder GetFolder(string Path)
		{
			return Walk(Path, false);
		}
		public ITaskFolderCollection GetFolders(int flags)
		{
			throw new NotSupportedException();
		}
		public ITaskFolder CreateFolder(string subFolderName, object sddl)
		{
			return Walk(subFolderName, true);
		}
		public void DeleteFolder(string subFolderName, int flags)
		{
			throw new NotSupportedException();
		}
		public IRegisteredTask GetTask(string Path)
		{
			RegisteredTask task;
			if (!tasks.TryGetValue(Path, out task))
				throw new FileNotFoundException("The system cannot find the file specified.", Path);
			return task;
		}
		/// <summary>
		/// A copy of the folder's tasks as they are now, so tasks may be deleted while it is
		/// walked.
		/// </summary>
		public IRegisteredTaskCollection GetTasks(int flags)
		{
			return new RegisteredTaskCollection(new List<RegisteredTask>(tasks.Values));
		}
		public void DeleteTask(string Name, int flags)
		{
			if (!tasks.Remove(Name))
				throw new FileNotFoundException("The system cannot find the file specified.", Name);
		}
		public IRegisteredTask RegisterTask(string Path, string XmlText, int flags, object UserId, object password, _TASK_LOGON_TYPE LogonType, object sddl)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Stores the definition under Path, replacing a task of the same name; the account,
		/// logon type and security descriptor are ignored.
		/// </summary>
		public IRegisteredTask RegisterTaskDefinition(string Path, ITaskDefinition pDefinition, int flags, object UserId, object password, _TASK_LOGON_TYPE LogonType, object sddl)
		{
			RegisteredTask task = new RegisteredTask(Path, pDefinition);
			tasks[Path] = task;
			return task;
		}
		public string GetSecurityDescriptor(int securityInformation)
		{
			throw new NotSupportedException();
		}
		public void SetSecurityDescriptor(string sddl, int flags)
		{
			throw new NotSupportedException();
		}
	}

	internal class RegisteredTask : IRegisteredTask
	{
		private readonly string name;
		private readonly bool enabled;
		private readonly ITaskDefinition definition;

		/// <summary>
		/// The task is enabled as its definition's settings were when it was registered.
		/// </summary>
		internal RegisteredTask(string name, ITaskDefinition definition)
		{
			this.name = name;
			this.enabled = definition.Settings.Enabled;
			this.definition = definition;
		}

		public string Name { get { return name; } }
		public bool Enabled { get { return enabled; } set { throw new NotSupportedException(); } }
		public ITaskDefinition Definition { get { return definition; } }
	}

	internal class RegisteredTaskCollection : IRegisteredTaskCollection
	{
		private readonly List<RegisteredTask> tasks;

		internal RegisteredTaskCollection(List<RegisteredTask> tasks)
		{
			this.tasks = tasks;
		}

		public int Count { get { return tasks.Count; } }
		public IEnumerator GetEnumerator()
		{
			return tasks.GetEnumerator();
		}
	}

	internal class TaskDefinition : ITaskDefinition
	{
		public IRegistrationInfo RegistrationInfo { get; set; } = new RegistrationInfo();
		public ITriggerCollection Triggers { get; set; } = new TriggerCollection();
		public ITaskSettings Settings { get; set; } = new TaskSettings();
		public string Data { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IPrincipal Principal { get; set; } = new Principal();
		public IActionCollection Actions { get; set; } = new ActionCollection();
		public string XmlText { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
	}

	internal class RegistrationInfo : IRegistrationInfo
	{
		public string Description { get; set; }
	}

	/// <summary>
	/// Starts with the service's defaults for a new task.
	/// </summary>
	internal class TaskSettings : ITaskSettings
	{
		public bool StopIfGoingOnBatteries { get; set; } = true;
		public bool DisallowStartIfOnBatteries { get; set; } = true;
		public bool AllowHardTerminate { get; set; } = true;
		public string ExecutionTimeLimit { get; set; } = "PT72H";
		public bool Enabled { get; set; } = true;
		public IIdleSettings IdleSettings { get; set; } = new IdleSettings();
	}

	internal class IdleSettings : IIdleSettings
	{
		public bool StopOnIdleEnd { get; set; } = true;
	}

	internal class Principal : IPrincipal
	{
		public _TASK_RUNLEVEL RunLevel { get; set; }
	}

	internal class TriggerCollection : ITriggerCollection
	{
		private readonly List<ITrigger> triggers = new List<ITrigger>();

		public ITrigger Create(_TASK_TRIGGER_TYPE2 Type)
		{
			if (Type != _TASK_TRIGGER_TYPE2.TASK_TRIGGER_LOGON)
				throw new NotSupportedException();
			ITrigger trigger = new LogonTrigger();
			triggers.Add(trigger);
			return trigger;
		}
	}

	internal class LogonTrigger : ILogonTrigger
	{
		public _TASK_TRIGGER_TYPE2 Type { get { return _TASK_TRIGGER_TYPE2.TASK_TRIGGER_LOGON; } }
		public string Id { get; set; }
		public IRepetitionPattern Repetition { get; set; }
		public string ExecutionTimeLimit { get; set; }
		public string StartBoundary { get; set; }
		public string EndBoundary { get; set; }
		public bool Enabled { get; set; } = true;
		public string UserId { get; set; }
	}

	internal class ActionCollection : IActionCollection
	{
		private readonly List<IAction> actions = new List<IAction>();

		public int Count { get { return actions.Count; } }
		public IEnumerator GetEnumerator()
		{
			return actions.GetEnumerator();
		}
		public IAction Create(_TASK_ACTION_TYPE Type)
		{
			if (Type != _TASK_ACTION_TYPE.TASK_ACTION_EXEC)
				throw new NotSupportedException();
			IAction action = new ExecAction();
			actions.Add(action);
			return action;
		}
	}

	internal class ExecAction : IExecAction
	{
		public string Id { get; set; }
		public _TASK_ACTION_TYPE Type { get { return _TASK_ACTION_TYPE.TASK_ACTION_EXEC; } }
		public string Path { get; set; }
		public string Arguments { get; set; }
	}
}
