// Stand-in for the maker's IOSystem library: a monotonic clock and the OS power and session
// call. The power call is a device; this stand-in never acts on the machine.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace IOSystem
{
	public enum IOShutDownEnum
	{
		Logoff = 0,
		Shutdown = 1,
		Reboot = 2,
		PowerHibernate = 3
	}

	public static class IOTime
	{
		public static long MilliTicks
		{
			get { return Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000); }
		}
	}

	public static class IOShutDown
	{
		[DllImport("libc")]
		static extern uint geteuid();

		// Names the action instead of asking the OS for it.
		public static void Run(IOShutDownEnum ShutDown)
		{
			Console.WriteLine("IOShutDown: " + ShutDown);
		}

		// Only the super-user may shut this kind of machine down.
		public static bool RunPrivilege()
		{
			return geteuid() == 0;
		}
	}
}
