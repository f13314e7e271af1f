using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Networking {
    public delegate void TextReceivedHandler(int clientId, string message);
    public delegate void FrameMessageHandler(object sender, string message);
    public delegate int ClientIdFactory();
    public delegate void ClientDisconnectedHandler(int clientId);
    public delegate void StreamHandler(object sender, System.Net.Sockets.NetworkStream stream);
    public delegate void ConnectionStateHandler(object sender, bool connected);
    public delegate void ProgressChanged(int pct);
    public delegate void ConnectedHandler();
    public delegate bool ReconnectDecisionHandler(int attempt);
    public delegate void FrameErrorHandler(object sender, byte[] data, FrameStage stage);
    public delegate void ObjectReceivedHandler(object received, int clientId);
    public delegate void ClientConnectedHandler(int clientId);
    public delegate void ReconnectHandler();
    public delegate void DisconnectedHandler();
    public delegate void AccessEventHandler(DateTime Time,
        int CardNumber, Int16 MasterReader, Int16 SlaveReader,
        int Site, Int16 EventNumber, int PanelSerialNumber, int ObjectID);

    public enum FrameStage
    {
        UnexpectedData = 0,
        LengthTooLong = 1,
        InvalidLength = 2,
        PayloadTooLong = 3,
        IncompletePayload = 4,
        UnexpectedStart = 5,
    }

    public enum AccessMode
    {
        Primary,
        Secondary,
    }

    public interface GatewayBase : IDisposable
    {
        System.Collections.Generic.Dictionary<int, string> GetOperatorsDictionary(string host, int port);
        System.Collections.Generic.Dictionary<int, string> GetOperatorsMap();
        void Connect(int loginOperatorId, string password, string host, int port);
        int GetRecordCount();
        string GetServerVersion();
        string GetVersionString();
        int[] GetServerVersionParts();
        int[] GetClientVersionParts();
        void SetTruncateVersionParts(bool truncate);
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://www.thetempuri.org/", ConfigurationName="SoapLicenceHandler.SoapLicenceHandlerSoap")]
    public interface ILicenceService
    {
        [OperationContractAttribute(Action="http://www.thetempuri.org/TestMe", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        CustomerInfo TestMe();

        [OperationContractAttribute(Action="http://www.thetempuri.org/GetCustomerInfo", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        CustomerInfo GetCustomerInfo(long CustomerId);

        [OperationContractAttribute(Action="http://www.thetempuri.org/UpdateCustomer", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        bool UpdateCustomer(long CustomerId, string CompanyName, string AddressLine1, string AddressLine2, string AddressLine3, string AddressLine4, string AddressLine5, string Postcode);

        [OperationContractAttribute(Action="http://www.thetempuri.org/GetTemporaryLicence", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        TemporaryLicence GetTemporaryLicence(string PrincipalIP, string MACAddress, string IPSubnet);

        [OperationContractAttribute(Action="http://www.thetempuri.org/GetFinalLicence", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetFinalLicence(long CustomerId, string PurchaseOrder, string FixedData);
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://www.thetempuri.org/", ConfigurationName="SoapLicenceHandler.SoapLicenceHandlerSoap12")]
    public interface ILicenceService12
    {
        [OperationContractAttribute(Action="http://www.thetempuri.org/TestMe", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        CustomerInfo TestMe();

        [OperationContractAttribute(Action="http://www.thetempuri.org/GetCustomerInfo", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        CustomerInfo GetCustomerInfo(long CustomerId);

        [OperationContractAttribute(Action="http://www.thetempuri.org/UpdateCustomer", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        bool UpdateCustomer(long CustomerId, string CompanyName, string AddressLine1, string AddressLine2, string AddressLine3, string AddressLine4, string AddressLine5, string Postcode);

        [OperationContractAttribute(Action="http://www.thetempuri.org/GetTemporaryLicence", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        TemporaryLicence GetTemporaryLicence(string PrincipalIP, string MACAddress, string IPSubnet);

        [OperationContractAttribute(Action="http://www.thetempuri.org/GetFinalLicence", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetFinalLicence(long CustomerId, string PurchaseOrder, string FixedData);
    }
}
namespace Bridges
{
    using System.Collections.Generic;
    using System.Security.Authentication;
    using global::App.Mailing;
    using global::Net2Base.DAO;

    public delegate bool ItemFilter(object sender, LogEntry entry);
    public delegate bool EntryFilter(object sender);
    public delegate bool RecordFilter(object sender, int id, int index, string value, bool enabled);
    public delegate bool NameFilter(object sender, string name);
    public delegate void NameChanged(object sender, string name);

    public interface IServiceSettings
    {
        ServiceAPIInterfaceType InterfaceType { get; set; }
        int Port { get; set; }
        SslProtocols TlsProtocol { get; set; }
        string Host { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        string CertificatePath { get; set; }
    }

    public interface IScheduleSettings
    {
        int MaxSlots { get; set; }
        bool IsEnabled { get; set; }
        List<Time> TimeSlots { get; set; }
        int Priority { get; set; }
    }

    public interface IBehaviourSettings
    {
        bool IsActive { get; set; }
        bool IsLocked { get; set; }
        bool IsVisible { get; set; }
        int RetryCount { get; set; }
        int Timeout { get; set; }
        bool AutoSave { get; set; }
    }
}
namespace Net2Base.DAO
{
    public enum CardType
    {
        Unspecified = 0,
        ProximityCard = 1,
        ProximityISOCard = 2,
        Keyfob = 3,
        HandsfreeToken = 4,
        WatchProx = 5,
        ProximityISONoMagCard = 6,
        LicensePlate = 7,
        HandsfreeKeyCard = 8,
        FingerprintCard = 9,
        TelephoneNumber = 10,
        // Names used by the service and the manager for the same values.
        None = Unspecified,
        FOB = LicensePlate,
        Any = LicensePlate,
        DeletedCard = 11,
    }
    public enum DoorStatusFlags
    {
        NoFlagSet = 0,
        IntruderAlarm = 0x0001,
        PSUIsOK = 0x0002,
        TamperStatusGood = 0x0004,
        DoorContactClosed = 0x0008,
        AlarmTripped = 0x0010,
        DoorRelayEnergized = 0x0020,
    }
    public enum ServiceAPIInterfaceType
    {
        Disabled = 0,
        Local = 1,
        All = 2,
    }
}
namespace Net2Base.WebSocket
{
    using System;
    public enum ByteOrder
    {

        Little,

        Big
    }
    public enum CompressionMethod : byte
    {
        /// <summary>
        /// 
        /// Specifies non compression.
        /// </summary>
        None,

        /// <summary>
        /// 
        /// Specifies DEFLATE.
        ///
        /// </summary>
        Deflate,
    }

    internal enum Fin : byte
    {

        More,

        Final
    }

    internal enum Mask : byte
    {

        Off,

        On
    }
    internal enum Opcode : byte
    {

        Cont = 0x0,

        Text = 0x1,

        Binary = 0x2,

        Close = 0x8,

        Ping = 0x9,

        Pong = 0xa
    }

    internal enum Rsv : byte
    {

        Off,

        On
    }

    public enum WebSocketState : ushort
    {

        Connecting = 0,

        Open = 1,

        Closing = 2,

        Closed = 3,
    }
}
namespace Net2Base.WebSocket.Server
{
    internal enum ServerState
    {

        Ready,

        Start,

        ShuttingDown,

        Stop,
    }
    public interface IWebSocketSession
    {

        System.Net.WebSockets.WebSocketContext Context { get; }

        string ID { get; }
        WebSocketState ConnectionState { get; }
        string Protocol { get; }

        DateTime StartTime { get; }
    }
}
namespace Net2Base.WebSocket.Net
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Security.Principal;

    internal enum InputChunkState
    {
        None,
        Data,
        DataEnded,
        Trailer,
        End
    }
    public enum AuthenticationSchemes
    {
        /// <summary>
        /// 
        /// No authentication is allowed.
        /// 
        /// </summary>
        None = 0,

        /// <summary>
        /// 
        /// Specifies digest authentication.
        /// 
        /// </summary>
        Digest = 1,

        /// <summary>
        /// 
        /// Specifies basic authentication.
        /// 
        /// </summary>
        Basic = 8,

        /// <summary>
        /// 
        /// Specifies anonymous authentication.
        /// 
        /// </summary>
        Anonymous = 32768,
    }
    internal enum InputState
    {
        RequestLine,
        Headers
    }
    internal enum LineState
    {
        None,
        Cr,
        Lf
    }
}
namespace App.Mailing
{
    using System;
    using System.Collections.Generic;

    public delegate void EnvelopeCallback<TRequest, TResponse>(Envelope<TRequest, TResponse> envelope, TRequest item) where TRequest : class where TResponse : class;
    internal delegate void ErrorCallback(Exception exception);
    public delegate void EnvelopeAction<TRequest, TResponse>(Envelope<TRequest, TResponse> envelope) where TRequest : class where TResponse : class;
    public delegate void EnvelopeErrorHandler<TRequest, TResponse>(Envelope<TRequest, TResponse> envelope, Exception exception) where TRequest : class where TResponse : class;
    public delegate void ExceptionHandler(Exception exception);
    internal delegate void StartHandler();

    public interface IDescribable {
        string GetTitle();
        string GetDescription();
        Dictionary<string, object> GetAttributes();
        Dictionary<string, object> GetMetadata();
    }
    public interface IKeyedRecord
    {
        string Key { get; set; }
        Dictionary<string, object> GetValues();
        Dictionary<string, object> GetExtras();
        string GetLabel();
        string GetCaption();
        void Reset();
        void Refresh();
    }
    public enum Stage {
        Initial,
        Pending,
        Active,
        Complete,
        Archived,
    }
    public struct CardDetails
    {
        public int UserId;
        public string Registration;
        public int CardId;
        public int CardType;
    }
    public interface IAccountInfo
    {
        string GetDisplayName();
        Dictionary<string, object> GetProperties();
        bool IsEnabled();
        bool HasPermission(int permission);
    }
    public interface IDetailsProvider
    {
        string GetSubtitle();
        Dictionary<string, object> GetOptions();
    }
    public enum Category
    {
        First = 0,
        FirstAlternate = 1,
        Second = 2,
        SecondAlternate = 3,
        Third = 4,
        ThirdAlternate = 5,
        Fourth = 6,
    }
}
