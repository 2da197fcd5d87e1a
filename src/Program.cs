/*
 * Starts the program by handing over to VelreRaWindow.Run on an STA thread.
 */
using System;

namespace VelreRa
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			VelreRaWindow.Run();
		}
	}
}
