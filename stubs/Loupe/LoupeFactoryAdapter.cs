// Stand-in for CommonLoggingLoupeAdapter's LoupeFactoryAdapter: it starts the stand-in agent's
// session and hands every log entry on to Common.Logging's own console adapter.
using Common.Logging;
using Common.Logging.Simple;
using Gibraltar.Agent;

namespace CommonLoggingLoupeAdapter
{
    public class LoupeFactoryAdapter : ConsoleOutLoggerFactoryAdapter
    {
        protected override ILog CreateLogger(string name, LogLevel level, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
        {
            Log.StartSession();
            return base.CreateLogger(name, level, showLevel, showDateTime, showLogName, dateTimeFormat);
        }
    }
}
