// Stand-in for the Loupe logging service's agent (Gibraltar.Agent.Log): no session is sent
// anywhere; the agent only raises Initializing once, before the first logger is made, so that the
// program can set its configuration, and keeps that configuration.
using System;

namespace Gibraltar.Agent
{
    public delegate void LogInitializingEventHandler(object sender, LogInitializingEventArgs e);

    public static class Log
    {
        private static readonly object SessionLock = new object();

        public static event LogInitializingEventHandler Initializing;

        public static AgentConfiguration Configuration { get; private set; }

        public static string EndReason { get; private set; }

        internal static void StartSession()
        {
            lock (SessionLock)
            {
                if (Configuration != null)
                    return;
                Configuration = new AgentConfiguration();
                Initializing?.Invoke(null, new LogInitializingEventArgs(Configuration));
            }
        }

        /// <summary>
        /// In this stub the method only stores the reason, unlike Loupe's agent, which ends the
        /// running session.
        /// </summary>
        public static void EndSession(string reason)
        {
            EndReason = reason;
        }
    }

    public class LogInitializingEventArgs : EventArgs
    {
        public LogInitializingEventArgs(AgentConfiguration configuration)
        {
            Configuration = configuration;
        }

        public AgentConfiguration Configuration { get; }
    }

    public class AgentConfiguration
    {
        public PublisherConfiguration Publisher { get; } = new PublisherConfiguration();

        public ListenerConfiguration Listener { get; } = new ListenerConfiguration();
    }

    public class PublisherConfiguration
    {
        public string ProductName { get; set; }

        public string ApplicationName { get; set; }

        public Version ApplicationVersion { get; set; }
    }

    public class ListenerConfiguration
    {
        public bool EnableDiskPerformance { get; set; } = true;
        public bool EnableMemoryPerformance { get; set; } = true;
        public bool EnableNetworkPerformance { get; set; } = true;
        public bool EnableProcessPerformance { get; set; } = true;
        public bool EnableSystemPerformance { get; set; } = true;
        public bool EnableAssemblyEvents { get; set; } = true;
    }
}
