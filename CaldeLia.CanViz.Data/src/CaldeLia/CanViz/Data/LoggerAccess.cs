using System;

namespace CaldeLia.CanViz.Data {

	/// <summary>
	/// helper class to access logger
	/// </summary>
	public static class LoggerAccess {
		/// <summary>
		/// sets an alternative error logger (i.e. for using a library like sentry)
		/// </summary>
		/// <param name="logger">instance of a logger</param>
		public static void SetErrorLogger(Action<object, string, Exception> logger) {
			// Public route to the logger, since Logger itself is internal to this assembly.
			Logger.SetErrorLogger(logger);
		}
	}
}
