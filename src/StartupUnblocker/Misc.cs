/*
 * Small shared helpers: string settings kept as named values under one current-user registry key,
 * two window-message constants, and a ListView that raises OnScroll after handling certain
 * messages.
 */
using Microsoft.Win32;
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

namespace StartupUnblocker
{
	public static class PropBag
	{
		private static string registryBase = @"HKEY_CURRENT_USER\SOFTWARE\Northwind Tools\Startup Unblocker";
		public static string Get(string name)
		{
			// Null when the value is missing or is not a string.
			return Registry.GetValue(registryBase, name, null) as string;
		}
		public static void Set(string name, string val)
		{
			Registry.SetValue(registryBase, name, val);
		}
	}
	static class LVM
	{
		public const uint SETEXTENDEDLISTVIEWSTYLE = 0x1036;
	}
	static class LVS_EX
	{
		public const int DOUBLEBUFFER = 0x10000;
	}
	class ScrollNotifyListView : ListView
	{
		public event EventHandler OnScroll;

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x115 || m.Msg == 0x114 || m.Msg == 0x20A || m.Msg == 0x113)
			{
				// The base handler runs first so subscribers see the updated state; with no
				// subscriber the message takes the plain path below.
				if (OnScroll != null)
				{
					base.WndProc(ref m);
					OnScroll(this, null);
					return;
				}
			}
			base.WndProc(ref m);
		}
	}
}
