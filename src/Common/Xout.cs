using System;
using System.Diagnostics;

namespace SyvoRix.VS10X.Common
{
	/// <summary>
	/// The project's log: every message and caught exception goes to System.Diagnostics.Trace.
	/// </summary>
	public static class Xout
	{
		public static void LogInf(string message)
		{
			Trace.WriteLine(message, "VS10x");
		}

		public static void LogExc(Exception exception)
		{
			Trace.WriteLine(exception.ToString(), "VS10x");
		}
	}
}
