// Types that Declarations.cs only names in declarations; nothing in the program fills or reads them yet.
namespace Networking
{
    public class CustomerInfo
    {
    }

    public class TemporaryLicence
    {
    }
}
namespace Bridges
{
    public class LogEntry
    {
    }

    public class Time
    {
    }
}
namespace App.Mailing
{
    public class Envelope<TRequest, TResponse> where TRequest : class where TResponse : class
    {
    }
}
