using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections;

namespace TaskScheduler
{
	#region Interop Attributes
	/// <summary>
	/// Dual interface: the member order below is the vtable order, so members must not be
	/// reordered, inserted or removed, or early-bound calls will land on the wrong slot.
	/// </summary>
	[ComImport, Guid("2FABA4C7-4DA9-4013-9697-20CC3FD40F85"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), DefaultMember("TargetServer")]
	public interface ITaskService
	{
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITaskFolder GetFolder([In, MarshalAs(UnmanagedType.BStr)] string Path);
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IRunningTaskCollection GetRunningTasks(int flags);
		[DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITaskDefinition NewTask([In] uint flags);
		/// <summary>
		/// Each argument is marshalled as a VARIANT; leaving one out passes an empty VARIANT rather
		/// than a null string.
		/// </summary>
		[DispId(4)]
		void Connect([Optional, In, MarshalAs(UnmanagedType.Struct)] object serverName, [Optional, In, MarshalAs(UnmanagedType.Struct)] object user, [Optional, In, MarshalAs(UnmanagedType.Struct)] object domain, [Optional, In, MarshalAs(UnmanagedType.Struct)] object password);

		[DispId(5)]
		bool Connected { [DispId(5)] get; }
		/// <summary>
		/// DispId 0 makes TargetServer the default member, matching the DefaultMember attribute on
		/// the interface.
		/// </summary>
		[DispId(0)]
		string TargetServer { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(6)]
		string ConnectedUser { [DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(7)]
		string ConnectedDomain { [DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(8)]
		uint HighestVersion { [DispId(8)] get; }
	}
	/// <summary>
	/// DispId 0 on Path makes it the default member, as declared by DefaultMember("Path"); the slot
	/// order below must match the vtable.
	/// </summary>
	[ComImport, DefaultMember("Path"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("8CFAC062-A080-4C15-9A88-AA7C2AF80DFC")]
	public interface ITaskFolder
	{
		[DispId(1)]
		string Name { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(0)]
		string Path { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		[DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITaskFolder GetFolder([MarshalAs(UnmanagedType.BStr)] string Path);
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITaskFolderCollection GetFolders(int flags);
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITaskFolder CreateFolder([In, MarshalAs(UnmanagedType.BStr)] string subFolderName, [MarshalAs(UnmanagedType.Struct), In, Optional] object sddl);
		[DispId(6)]
		void DeleteFolder([MarshalAs(UnmanagedType.BStr)] string subFolderName, [In] int flags);
		[DispId(7)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IRegisteredTask GetTask([MarshalAs(UnmanagedType.BStr)] string Path);
		[DispId(8)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IRegisteredTaskCollection GetTasks(int flags);
		[DispId(9)]
		void DeleteTask([MarshalAs(UnmanagedType.BStr), In] string Name, [In] int flags);
		/// <summary>
		/// Path, XmlText and the credentials go through as BSTR and VARIANT; UserId and password
		/// are objects so they can be passed as empty VARIANTs when the logon type needs no
		/// account.
		/// </summary>
		[DispId(10)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IRegisteredTask RegisterTask([MarshalAs(UnmanagedType.BStr), In] string Path, [MarshalAs(UnmanagedType.BStr), In] string XmlText, [In] int flags, [MarshalAs(UnmanagedType.Struct), In] object UserId, [MarshalAs(UnmanagedType.Struct), In] object password, [In] _TASK_LOGON_TYPE LogonType, [Optional, MarshalAs(UnmanagedType.Struct), In] object sddl);
		/// <summary>
		/// Same parameter layout as RegisterTask, but takes a definition object built from NewTask
		/// instead of XML text.
		/// </summary>
		[DispId(11)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IRegisteredTask RegisterTaskDefinition([MarshalAs(UnmanagedType.BStr), In] string Path, [MarshalAs(UnmanagedType.Interface), In] ITaskDefinition pDefinition, [In] int flags, [MarshalAs(UnmanagedType.Struct), In] object UserId, [MarshalAs(UnmanagedType.Struct), In] object password, [In] _TASK_LOGON_TYPE LogonType, [Optional, In, MarshalAs(UnmanagedType.Struct)] object sddl);
		[DispId(12)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSecurityDescriptor(int securityInformation);
		[DispId(13)]
		void SetSecurityDescriptor([In, MarshalAs(UnmanagedType.BStr)] string sddl, [In] int flags);
	}
	[ComImport, Guid("79184A66-8664-423F-97F1-637356A5D812"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITaskFolderCollection : IEnumerable
	{
		/// <summary>
		/// DispId 1610743808 is the number the type library assigned to this getter, so it must
		/// stay as written or late-bound calls to Count will miss it.
		/// </summary>
		[DispId(1610743808)]
		int Count { [DispId(1610743808)] get; }

		/// <summary>
		/// The index is a VARIANT, so it can be given as a number or as a name; DispId 0 makes it
		/// the default indexer.
		/// </summary>
		[DispId(0)]
		ITaskFolder this[object index] { [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }

		/// <summary>
		/// DispId -4 is the standard enumerator slot; foreach over the collection goes through this
		/// member, and "new" hides the inherited IEnumerable.GetEnumerator so the COM-side one is
		/// called.
		/// </summary>
		[DispId(-4)]
		new IEnumerator GetEnumerator();
	}
	/// <summary>
	/// Every property has both getter and setter; each pair shares one DispId, and the get/set
	/// order within each property is part of the vtable layout.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), Guid("F5BC8FC5-536D-4F77-B852-FBC1356FDEB6"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITaskDefinition
	{
		[DispId(1)]
		IRegistrationInfo RegistrationInfo { [DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(1)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
		[DispId(2)]
		ITriggerCollection Triggers { [DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(2)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
		[DispId(7)]
		ITaskSettings Settings { [DispId(7)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(7)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
		[DispId(11)]
		string Data { [DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(11)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(12)]
		IPrincipal Principal { [DispId(12)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(12)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
		[DispId(13)]
		IActionCollection Actions { [DispId(13)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(13)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
		[DispId(14)]
		string XmlText { [DispId(14)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(14)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}
	/// <summary>
	/// Declared as IUnknown-only, so these methods are bound by vtable position alone and must stay
	/// in this order.
	/// </summary>
	[ComImport, Guid("839D7762-5121-4009-9234-4F0D19394F04"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITaskHandler
	{
		void Start([In, MarshalAs(UnmanagedType.IUnknown)] object pHandlerServices, [In, MarshalAs(UnmanagedType.BStr)] string Data);
		/// <summary>
		/// The return code comes back through an out parameter marshalled as an HRESULT-style error
		/// value.
		/// </summary>
		void Stop([MarshalAs(UnmanagedType.Error)] out int pRetCode);
		void Pause();
		void Resume();
	}
	/// <summary>
	/// IUnknown-only like ITaskHandler; UpdateStatus and TaskCompleted are matched by position in
	/// the vtable.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("EAEC7A8F-27A0-4DDC-8675-14726A01A38A")]
	public interface ITaskHandlerStatus
	{
		/// <summary>
		/// percentComplete is a 16-bit value, so it must fit in a short.
		/// </summary>
		void UpdateStatus([In] short percentComplete, [MarshalAs(UnmanagedType.BStr), In] string statusMessage);
		void TaskCompleted([MarshalAs(UnmanagedType.Error), In] int taskErrCode);
	}
	/// <summary>
	/// Redeclares the ITrigger members first, in the same order and with the same DispIds, so the
	/// vtable of the derived interface lines up; the trigger-specific members follow from DispId
	/// 20.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("754DA71B-4385-4475-9DD9-598294FA3641"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible)]
	public interface ISessionStateChangeTrigger : ITrigger
	{
		[DispId(1)]
		_TASK_TRIGGER_TYPE2 Type { [DispId(1)] get; }

		[DispId(2)]
		string Id { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(2)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(3)]
		IRepetitionPattern Repetition { [DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(3)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
		[DispId(4)]
		string ExecutionTimeLimit { [DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(4)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(5)]
		string StartBoundary { [DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(5)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(6)]
		string EndBoundary { [DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(6)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(7)]
		bool Enabled { [DispId(7)] get; [DispId(7)] [param: In] set; }
		[DispId(20)]
		string Delay { [DispId(20)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(20)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(21)]
		string UserId { [DispId(21)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(21)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		/// <summary>
		/// 0x16 is 22, continuing directly after UserId at DispId 21.
		/// </summary>
		[DispId(0x16)]
		_TASK_SESSION_STATE_CHANGE_TYPE StateChange { [DispId(0x16)] get; [DispId(0x16)] [param: In] set; }
	}
	/// <summary>
	/// Repeats the IAction members ahead of its own, keeping the vtable in line with the base
	/// interface.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), Guid("505E9E68-AF89-46B8-A30F-56162A83D537"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComImport]
	public interface IShowMessageAction : IAction
	{
		[DispId(1)]
		string Id { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(2)]
		_TASK_ACTION_TYPE Type { [DispId(2)] get; }
		[DispId(10)]
		string Title { [DispId(10)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(10)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(11)]
		string MessageBody { [DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(11)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}
	[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("6A67614B-6828-4FEC-AA54-6D52E8F1F2DB"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IRunningTaskCollection : IEnumerable
	{
		[DispId(1)]
		int Count { [DispId(1)] get; }

		/// <summary>
		/// Indexed through a VARIANT, like the folder collection, so either a number or a name can
		/// be passed.
		/// </summary>
		[DispId(0)]
		IRunningTask this[object index] { [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(-4)]
		new IEnumerator GetEnumerator();
	}
	/// <summary>
	/// DispId 0 on Name makes it the default member, as the DefaultMember attribute declares.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible), DefaultMember("Name"), InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("39038068-2B46-4AFD-8662-7BB6F868D221")]
	public interface ITaskNamedValuePair
	{
		[DispId(0)]
		string Name { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(1)]
		string Value { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}
	[ComImport, Guid("B4EF826B-63C3-46E4-A504-EF69E4F7EA4D"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITaskNamedValueCollection : IEnumerable
	{
		[DispId(1)]
		int Count { [DispId(1)] get; }

		/// <summary>
		/// Unlike the other collections, this indexer takes a plain int rather than a VARIANT.
		/// </summary>
		[DispId(0)]
		ITaskNamedValuePair this[int index] { [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(-4)]
		new IEnumerator GetEnumerator();
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITaskNamedValuePair Create([MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.BStr), In] string Value);
		/// <summary>
		/// Remove takes a position, not a name; the Name of a pair cannot be passed here.
		/// </summary>
		[DispId(4)]
		void Remove([In] int index);
		[DispId(5)]
		void Clear();
	}
	/// <summary>
	/// From here on each interface declares only the members the program uses, so the slots do
	/// not follow the vtables of taskschd.dll; the DispIds and Guids are the type library's.
	/// </summary>
	[ComImport, Guid("9C86F320-DEE3-4DD1-B972-A303F26B061E"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IRegisteredTask
	{
		[DispId(1)]
		string Name { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(3)]
		bool Enabled { [DispId(3)] get; [DispId(3)] [param: In] set; }
		[DispId(13)]
		ITaskDefinition Definition { [DispId(13)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
	[ComImport, Guid("86627EB4-42A7-41E4-A4D9-AC33A72F2D52"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IRegisteredTaskCollection : IEnumerable
	{
		/// <summary>
		/// Count has no id in the type library either, so it gets the assigned 1610743808, as in
		/// ITaskFolderCollection.
		/// </summary>
		[DispId(1610743808)]
		int Count { [DispId(1610743808)] get; }

		[DispId(-4)]
		new IEnumerator GetEnumerator();
	}
	[ComImport, Guid("653758FB-7B9A-4F1E-A471-BEEB8E9B834E"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IRunningTask
	{
	}
	[ComImport, Guid("416D8B73-CB41-4EA1-805C-9BE9A5AC4A74"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IRegistrationInfo
	{
		[DispId(1)]
		string Description { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}
	/// <summary>
	/// ExecutionTimeLimit is an XML duration string such as "PT0S" (no limit); the members keep
	/// the type library's DispIds, which are not consecutive here.
	/// </summary>
	[ComImport, Guid("8FD4711D-2D02-4C8C-87E3-EFF699DE127E"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITaskSettings
	{
		[DispId(7)]
		bool StopIfGoingOnBatteries { [DispId(7)] get; [DispId(7)] [param: In] set; }
		[DispId(8)]
		bool DisallowStartIfOnBatteries { [DispId(8)] get; [DispId(8)] [param: In] set; }
		[DispId(9)]
		bool AllowHardTerminate { [DispId(9)] get; [DispId(9)] [param: In] set; }
		[DispId(13)]
		string ExecutionTimeLimit { [DispId(13)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(13)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(14)]
		bool Enabled { [DispId(14)] get; [DispId(14)] [param: In] set; }
		[DispId(19)]
		IIdleSettings IdleSettings { [DispId(19)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(19)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
	}
	[ComImport, Guid("84594461-0053-4342-A8FD-088FABF11F32"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IIdleSettings
	{
		[DispId(3)]
		bool StopOnIdleEnd { [DispId(3)] get; [DispId(3)] [param: In] set; }
	}
	[ComImport, Guid("D98D51E5-C9B4-496A-A9C1-18980261CF0F"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IPrincipal
	{
		[DispId(6)]
		_TASK_RUNLEVEL RunLevel { [DispId(6)] get; [DispId(6)] [param: In] set; }
	}
	[ComImport, Guid("85DF5081-1B24-4F32-878A-D9D14DF4CB77"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITriggerCollection
	{
		/// <summary>
		/// The returned trigger is of the interface that matches Type, e.g. ILogonTrigger for
		/// TASK_TRIGGER_LOGON, and is already part of the collection.
		/// </summary>
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITrigger Create([In] _TASK_TRIGGER_TYPE2 Type);
	}
	/// <summary>
	/// The seven members that every trigger interface repeats ahead of its own, DispIds 1 to 7.
	/// </summary>
	[ComImport, Guid("09941815-EA89-4B5B-89E0-2A773801FAC3"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITrigger
	{
		[DispId(1)]
		_TASK_TRIGGER_TYPE2 Type { [DispId(1)] get; }

		[DispId(2)]
		string Id { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(2)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(3)]
		IRepetitionPattern Repetition { [DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(3)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
		[DispId(4)]
		string ExecutionTimeLimit { [DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(4)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(5)]
		string StartBoundary { [DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(5)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(6)]
		string EndBoundary { [DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(6)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(7)]
		bool Enabled { [DispId(7)] get; [DispId(7)] [param: In] set; }
	}
	/// <summary>
	/// UserId takes a user name or SID string; the trigger then fires only at that user's logon.
	/// </summary>
	[ComImport, Guid("72DADE38-FAE4-4B3E-BAF4-5D009AF02B1C"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ILogonTrigger : ITrigger
	{
		[DispId(21)]
		string UserId { [DispId(21)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(21)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}
	[ComImport, Guid("7FB9ACF1-26BE-400E-85B5-294B9C75DFD6"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IRepetitionPattern
	{
	}
	[ComImport, Guid("02820E19-7B98-4ED2-B2E8-FDCCCEFF619B"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IActionCollection : IEnumerable
	{
		[DispId(1)]
		int Count { [DispId(1)] get; }

		[DispId(-4)]
		new IEnumerator GetEnumerator();
		/// <summary>
		/// The returned action is of the interface that matches Type, e.g. IExecAction for
		/// TASK_ACTION_EXEC, and is already part of the collection.
		/// </summary>
		[DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAction Create([In] _TASK_ACTION_TYPE Type);
	}
	[ComImport, Guid("BAE54997-48B1-4CBE-9965-D6BE263EBEA4"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IAction
	{
		[DispId(1)]
		string Id { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(2)]
		_TASK_ACTION_TYPE Type { [DispId(2)] get; }
	}
	[ComImport, Guid("4C3D624D-FD6B-49A3-B9B7-09CB3CD3F047"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IExecAction : IAction
	{
		[DispId(10)]
		string Path { [DispId(10)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(10)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(11)]
		string Arguments { [DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(11)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}
	public enum _TASK_TRIGGER_TYPE2
	{
		TASK_TRIGGER_LOGON = 9
	}
	public enum _TASK_SESSION_STATE_CHANGE_TYPE
	{
	}
	public enum _TASK_RUNLEVEL
	{
		TASK_RUNLEVEL_HIGHEST = 1
	}
	public enum _TASK_LOGON_TYPE
	{
		TASK_LOGON_INTERACTIVE_TOKEN = 3
	}
	public enum _TASK_ACTION_TYPE
	{
		TASK_ACTION_EXEC = 0
	}
	#endregion
}
