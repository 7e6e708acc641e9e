/*
 * Keeps a connection ID and an operation counter in log4net's per-thread context, so log patterns
 * can print them on every line written by the current thread. EnterConnection sets the ID and
 * bumps the counter, and ExitConnection restores the placeholder ID and zero. Because the
 * properties are per thread, each worker thread needs Init or EnterConnection before relying on
 * them.
 */
using log4net;
using Melvator.Configuration;

namespace Melvator.DrasaVio.Logging
{
    /// <summary>
    /// A class to help set up thread-local storage to
    /// make it easier for log4net to add connection
    /// IDs and operation IDs.
    /// </summary>
    public static class LogContext
    {
        public const string PROP_CONNECTION_ID = "ConnectionId";
        public const string PROP_OPERATION_ID = "OperationId";

        /// <summary>
        /// A static constructor runs once, on whichever thread first touches the class, so only
        /// that thread gets these defaults; Init covers the other threads.
        /// </summary>
        static LogContext()
        {
            // set a placeholder connection id
            // and a zero operation id
            // so log4net formatting doesn't launch an exception
            //
            log4net.ThreadContext.Properties[PROP_CONNECTION_ID] = "<no connection>";
            // Stored boxed as ulong. The OperationId getter unboxes with a ulong cast, which would
            // throw InvalidCastException for any other stored type.
            log4net.ThreadContext.Properties[PROP_OPERATION_ID] = 0UL;
        }

        public static void Init()
        {
            // set the placeholder connection id
            // and a zero operation id on the calling thread
            //
            log4net.ThreadContext.Properties[PROP_CONNECTION_ID] = "<no connection>";
            log4net.ThreadContext.Properties[PROP_OPERATION_ID] = 0UL;
        }

        /// <summary>
        /// Wrapper accessor for the threadlocal connection ID
        /// </summary>
        public static string ConnectionId
        {
            // The as cast returns null if the property is missing or is not a string.
            get { return log4net.ThreadContext.Properties[PROP_CONNECTION_ID] as string; }
        }

        /// <summary>
        /// Wrapper accessor for the threadlocal operation ID
        /// </summary>
        public static ulong OperationId
        {
            get
            {
                if (log4net.ThreadContext.Properties[PROP_OPERATION_ID] == null)
                {
                    return 0;
                }
                return (ulong)log4net.ThreadContext.Properties[PROP_OPERATION_ID];
            }
        }

        /// <summary>
        /// Enter the connection - saves the incoming ID and increments the
        /// operation counter. Callers should catch exceptions - including SEHExceptions
        /// and try to call ExitConnection() before re-throwing.
        /// </summary>
        /// <param name="connectionId">New Connection ID</param>
        public static void EnterConnection (string connectionId)
        {
            log4net.ThreadContext.Properties[PROP_CONNECTION_ID] = connectionId;
            // For example, after Init the counter is 0, so the first EnterConnection makes it 1,
            // and a second one without an exit makes it 2.
            IncrementOperation();
        }

        /// <summary>
        /// Exit connection - restores default ID tags
        /// </summary>
        public static void ExitConnection ()
        {
            log4net.ThreadContext.Properties[PROP_CONNECTION_ID] = "<no connection>";
            log4net.ThreadContext.Properties[PROP_OPERATION_ID] = 0UL;
        }

        /// <summary>
        /// Convenience function to enter and exit a connection, while increasing the
        /// operation ID
        /// </summary>
        public static void IncrementOperation ()
        {
            // Increment the operation id
            log4net.ThreadContext.Properties[PROP_OPERATION_ID] = OperationId + 1UL;
        }
    }
}
