/*
 * Suppresses repeated log lines. LogOnce writes a message at the chosen level only the first time
 * its string hash code is seen, and all seen codes live in one static list shared by every caller.
 * CountAndReset counts calls and empties the list after FlushLimit of them, so repeats become
 * visible again; Reset empties it at once.
 */
using System.Collections.Generic;
using log4net;
using Localization;

namespace App.Mailing
{
    public static class LogDeduplicator
    {
        private static List<int> RABBIT_CODES = new List<int>();
        private static readonly ILog log = LogManager.GetLogger(StringTable.ci());
        private static int RABBIT_COUNTER = 0;
        private static int MAX_RABBIT_COUNTER_DISPLAY = 10;

        public static int FlushLimit
        {
            get { return MAX_RABBIT_COUNTER_DISPLAY; }
            set { MAX_RABBIT_COUNTER_DISPLAY = value; }
        }

        /// <summary>
        /// A null message is ignored. Two different messages with equal hash codes count as one, so
        /// the second is not written.
        /// </summary>
        public static void LogOnce(string message, RABBIT_MESSAGE_LEVEL level = RABBIT_MESSAGE_LEVEL.LOG_LEVEL_DEBUG)
        {
            if (message == null)
            {
                return;
            }
            var hash = message.GetHashCode();

            if (!RABBIT_CODES.Contains(hash))
            {
                RABBIT_CODES.Add(hash);

                switch (level)
                {
                    case RABBIT_MESSAGE_LEVEL.LOG_LEVEL_DEBUG:
                        log.Debug(message);
                        break;
                    case RABBIT_MESSAGE_LEVEL.LOG_LEVEL_FATAL:
                        log.Fatal(message);
                        break;
                    case RABBIT_MESSAGE_LEVEL.LOG_LEVEL_ERROR:
                        log.Error(message);
                        break;
                    case RABBIT_MESSAGE_LEVEL.LOG_LEVEL_WARN:
                        log.Warn(message);
                        break;
                    case RABBIT_MESSAGE_LEVEL.LOG_LEVEL_INFO:
                        log.Info(message);
                        break;
                    default:
                        log.Debug(message);
                        break;
                }
            }
        }

        public static void CountAndReset()
        {
            RABBIT_COUNTER++;
            // With the default limit of 10, the tenth call clears the list and restarts the count
            // at zero; a limit of 1 or less clears on every call.
            if (RABBIT_COUNTER >= FlushLimit)
            {
                log.Debug("RESETTING THE RABBIT UNCHANGING");
                RABBIT_CODES.Clear();
                RABBIT_COUNTER = 0;
            }
        }

        public static void Reset()
        {
            log.Debug("FORCE RABBIT UNCHANGING RESET");
            RABBIT_CODES.Clear();
            RABBIT_COUNTER = 0;
        }
    }
}
