/*
 * Severity choices for LogDeduplicator.LogOnce, each mapped to one log4net level.
 */
namespace App.Mailing
{
    public enum RABBIT_MESSAGE_LEVEL
    {
        LOG_LEVEL_DEBUG = 0, LOG_LEVEL_FATAL = 1,
        LOG_LEVEL_ERROR = 2, LOG_LEVEL_WARN = 3,
        LOG_LEVEL_INFO = 4
    }
}
