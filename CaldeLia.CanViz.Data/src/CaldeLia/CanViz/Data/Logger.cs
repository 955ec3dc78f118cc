using System;
using System.Linq;
using System.Reflection;

namespace CaldeLia.CanViz.Data {

	/// <summary>
	/// logger that optionally uses CaldeLia.Core logging
	/// </summary>
	internal class Logger {
		/// <summary>
		/// No-op defaults, so calls never fail when CaldeLia.Core is absent or one of its methods
		/// is not found.
		/// </summary>
		static Action<object, string, string> info = (s, m, d) => { };
		static Action<object, string, string> warning = (s, m, d) => { };
		static Action<object, string, Exception> error = (s, m, d) => { };

		/// <summary>
		/// initializes a logger
		/// </summary>
		static Logger() {
			// Any exception while probing is swallowed and leaves the defaults in place.
			try {
                // A null entry assembly gives null, not true, so probing is skipped.
                if(Assembly.GetEntryAssembly()?.GetReferencedAssemblies().Any(a => a.Name == "CaldeLia.Core") == true) {
                    // An unqualified name only searches the calling assembly and the core library,
                    // hence the explicit load below.
                    Type logger = Type.GetType("CaldeLia.Core.Logs.Logger");
                    if(logger == null)
                        logger = Assembly.Load(Assembly.GetEntryAssembly()?.GetReferencedAssemblies().First(a => a.Name == "CaldeLia.Core"))?.GetType("CaldeLia.Core.Logs.Logger");

                    if(logger != null) {
                        // Each method is matched by exact parameter types and bound separately; a
                        // missing one keeps its no-op.
                        MethodInfo infomethod = logger.GetMethod("Info", new[] { typeof(object), typeof(string), typeof(string) });
                        if(infomethod != null)
                            info = (sender, message, details) => infomethod.Invoke(null, new object[] { sender, message, details });
                        MethodInfo warningmethod = logger.GetMethod("Warning", new[] { typeof(object), typeof(string), typeof(string) });
                        if(warningmethod != null)
                            warning = (sender, message, details) => warningmethod.Invoke(null, new object[] { sender, message, details });
                        MethodInfo errormethod = logger.GetMethod("Error", new[] { typeof(object), typeof(string), typeof(Exception) });
                        if(errormethod != null)
                            error = (sender, message, details) => errormethod.Invoke(null, new object[] { sender, message, details });
                    }
                }
            }
			catch(Exception) {
			}
		}

		/// <summary>
		/// sets an alternative error logger (i.e. for using a library like sentry)
		/// </summary>
		/// <param name="logger">instance of a logger</param>
		public static void SetErrorLogger(Action<object, string, Exception> logger) {
			// Replaces both the default and any CaldeLia.Core binding; Error calls it directly, so
			// null makes Error throw.
			error = logger;
		}

		/// <summary>
		/// writes an info
		/// </summary>
		/// <param name="sender">message sender</param>
		/// <param name="message">log message</param>
		/// <param name="details">detailed information</param>
		public static void Info(object sender, string message, string details = null) {
			info(sender, message, details);
		}

		/// <summary>
		/// writes a warning
		/// </summary>
		/// <param name="sender">message sender</param>
		/// <param name="message">log message</param>
		/// <param name="details">detailed information</param>
		public static void Warning(object sender, string message, string details = null) {
			warning(sender, message, details);
		}

		/// <summary>
		/// writes an error
		/// </summary>
		/// <param name="sender">message sender</param>
		/// <param name="message">log message</param>
		/// <param name="details">detailed information</param>
		public static void Error(object sender, string message, Exception details = null) {
			error(sender, message, details);
		}

	}
}
