/*
 * Drives the VeldeVex links over real endpoints: serial links over a PtyPair, Ethernet client and
 * server links over loopback, and TCPClientControl and TCPServerControl on their own. Received
 * frames and connection errors reach the tests only through the HandleReceivedMessage.Messages
 * event. Each test pushes these into a BlockingCollection and waits on TryTake with a timeout, and
 * a false result means nothing arrived in time. Disconnects are observed through
 * ClientDisconnected handlers and a ManualResetEventSlim.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using VeldeVex.Concrete;
using VeldeVex.Concrete.Ethernet;
using VeldeVex.Concrete.Ethernet.TCPNet;
using VeldeVex.Concrete.Serial;
using VeldeVex.Concrete.Serial.COMNet;
using static VeldeVex.Settings;

namespace Tests;

/// <summary>VeldeVex: the serial and Ethernet links as ConcreteConnectionProtocolCreator picks them.</summary>
public class LinkTests
{
    private static readonly byte[] Frame = Encoding.ASCII.GetBytes("\u0002V\r\n");

    /// <summary>
    /// Port 0 lets the system choose a free port, and the listener is stopped at once so a link
    /// under test can bind the number returned.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The handler is attached to the parameters before any link is built from them, so events
    /// raised while the link starts, such as a failed open, are not missed.
    /// </summary>
    private static BlockingCollection<COMReceiveMessageHandlerArgs> Listen(ParametersSerialConnection parameters)
    {
        var received = new BlockingCollection<COMReceiveMessageHandlerArgs>();
        parameters.HandleReceivedMessage.Messages += (s, e) => received.Add(e);
        return received;
    }

    [Fact]
    public void SerialLinkSendsAFrameAndHandsOnTheFrameItReceives()
    {
        using var pty = new PtyPair();
        using var reader = pty.OpenB();
        var parameters = new ParametersSerialConnection { PortName = pty.A };
        var received = Listen(parameters);
        using var link = new ConcreteConnectionProtocolCreator(CommunicationTypeEnum.Serial, parameters).ProtocolFactoryMethod();

        link.Send(Frame, sleep: 0);
        Assert.Equal("\u0002V\r", reader.ReadTo("\n"));

        // A frame written at B reaches the handler whole, with its \r\n kept, as a Data message.
        reader.Write("\u00020812162029RFM32\r\n");
        Assert.True(received.TryTake(out var e, 5000));
        Assert.Equal("\u00020812162029RFM32\r\n", e.Message);
        Assert.Equal(MessageTypeEnum.Data, e.MessageType);
    }

    [Fact]
    public void SerialPortThatOpensOnALaterSendHandsOnTheFramesItReceives()
    {
        string dir = Directory.CreateTempSubdirectory("pty").FullName;
        // Nothing exists yet at this path, so the link cannot open the port when it is built.
        var parameters = new ParametersSerialConnection { PortName = Path.Combine(dir, "a") };
        var received = Listen(parameters);
        using var link = new ConcreteConnectionProtocolCreator(CommunicationTypeEnum.Serial, parameters).ProtocolFactoryMethod();
        // That failure arrives as an event within a second and is taken and discarded.
        Assert.True(received.TryTake(out _, 1000));

        // The pty pair now creates the file at the same path, and the Send below finds it, after
        // which frames flow both ways.
        using var pty = new PtyPair(dir);
        using var reader = pty.OpenB();
        link.Send(Frame, sleep: 0);
        Assert.Equal("\u0002V\r", reader.ReadTo("\n"));

        reader.Write("\u0002Q0\r\n");
        Assert.True(received.TryTake(out var e, 5000));
        Assert.Equal("\u0002Q0\r\n", e.Message);
    }

    [Fact]
    public void SerialSendThatWaitsAndGetsNoAnswerReportsTimeout()
    {
        using var pty = new PtyPair();
        using var reader = pty.OpenB();
        var parameters = new ParametersSerialConnection { PortName = pty.A };
        var received = Listen(parameters);
        using var link = new ConcreteConnectionProtocolCreator(CommunicationTypeEnum.Serial, parameters).ProtocolFactoryMethod();

        // With await set, a Send that B never answers ends in a ConnectionError whose message is
        // the exception name, here within the 9 seconds allowed.
        link.Send(Frame, sleep: 0, await: true);

        Assert.True(received.TryTake(out var e, 9000));
        Assert.Equal(("TimeoutException", MessageTypeEnum.ConnectionError), (e.Message, e.MessageType));

        // Disposed while it waits: no timeout follows
        link.Send(Frame, sleep: 0, await: true);
        link.Dispose();
        Assert.False(received.TryTake(out _, 7000));
    }

    [Fact]
    public void SerialPortThatCannotOpenIsReportedAsConnectionError()
    {
        // A path with no file behind it, so the open failure is reported as an event rather than
        // thrown.
        var parameters = new ParametersSerialConnection { PortName = "/tmp/no-such-serial-port" };
        var received = Listen(parameters);
        using var link = new ConcreteConnectionProtocolCreator(CommunicationTypeEnum.Serial, parameters).ProtocolFactoryMethod();

        Assert.True(received.TryTake(out var e, 1000));
        Assert.Equal(("UnauthorizedAccessException", MessageTypeEnum.ConnectionError), (e.Message, e.MessageType));
        // Send on a port that never opened returns an empty result.
        Assert.Empty(link.Send(Frame, sleep: 0));
    }

    [Fact]
    public void EthernetClientSendsAndHandsOnWhatItReceives()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var parameters = new ParametersEthernetConnection { IPAddress = IPAddress.Loopback, Port = ((IPEndPoint)listener.LocalEndpoint).Port };
        var received = new BlockingCollection<string>();
        parameters.HandleReceivedMessage.Messages += (s, e) => received.Add(e.Message);
        using var link = new ConcreteConnectionProtocolCreator(CommunicationTypeEnum.Ethernet, parameters).ProtocolFactoryMethod();

        // Send runs before AcceptTcpClient because the connection completes in the listener's
        // backlog, and the bytes wait in the socket until the peer reads them.
        link.Send(Frame);
        using var peer = listener.AcceptTcpClient();
        var buffer = new byte[Frame.Length];
        // ReadExactly blocks until all Frame.Length bytes are in, so a frame split across reads
        // still compares whole.
        peer.GetStream().ReadExactly(buffer);
        Assert.Equal(Frame, buffer);

        peer.GetStream().Write(Encoding.ASCII.GetBytes("\u0002Q0\r\n"));
        Assert.True(received.TryTake(out var message, 5000));
        Assert.Equal("\u0002Q0\r\n", message);
        listener.Stop();
    }

    [Fact]
    public void EthernetClientWithNoListenerStaysNotConnectedAndSendsNothing()
    {
        // Port 1, outside the range a client socket takes its own port from, so that it cannot connect to itself
        var parameters = new ParametersEthernetConnection { IPAddress = IPAddress.Loopback, Port = 1, TimeoutResponse = 500, TimeoutBeginConnect = 500 };
        using var link = (ConcreteEthernetClientProtocol)new ConcreteConnectionProtocolCreator(CommunicationTypeEnum.Ethernet, parameters).ProtocolFactoryMethod();

        // Connect returns without a connection, and Send then yields an empty result without
        // connecting on its own.
        link.Connect();
        Assert.False(link.IsConnected);
        Assert.Empty(link.Send(Frame));
        Assert.False(link.IsConnected);
    }

    [Fact]
    public void EthernetClientThatCannotConnectReportsIt()
    {
        // Refused: the error ends the attempt and disconnects
        var parameters = new ParametersEthernetConnection { IPAddress = IPAddress.Loopback, Port = 1 };
        var disconnected = new ManualResetEventSlim();
        // The disconnect handler is supplied by the caller and subscribed before Connect, so the
        // refusal is seen.
        using var refused = new TCPClientControl(parameters, null) { ClientDisconnected = new TCPClientDisconnectedHandler() };
        refused.ClientDisconnected.Clients += (s, e) => disconnected.Set();
        refused.Connect();
        Assert.True(disconnected.Wait(2000));

        // No answer within the timeout: a listener whose backlog is full
        using var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
        // With a backlog of 0, the single queued client below fills the queue.
        listener.Listen(0);
        using var queued = new TcpClient();
        queued.Connect((IPEndPoint)listener.LocalEndPoint!);
        parameters = new ParametersEthernetConnection { IPAddress = IPAddress.Loopback, Port = ((IPEndPoint)listener.LocalEndPoint!).Port, TimeoutBeginConnect = 500 };
        using var unanswered = new TCPClientControl(parameters, null);
        // Connect returns a non-zero value when no connection is made within TimeoutBeginConnect.
        Assert.NotEqual(0, unanswered.Connect());
        Assert.False(unanswered.Connected);
    }

    [Fact]
    public void EthernetClientThatThePeerClosesDisconnects()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var parameters = new ParametersEthernetConnection { IPAddress = IPAddress.Loopback, Port = ((IPEndPoint)listener.LocalEndpoint).Port };
        var disconnected = new ManualResetEventSlim();
        using var client = new TCPClientControl(parameters, null) { ClientDisconnected = new TCPClientDisconnectedHandler() };
        client.ClientDisconnected.Clients += (s, e) => disconnected.Set();

        client.Connect();
        // Once connected, the client socket has keep-alive switched on.
        Assert.Equal(1, client.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive));
        // The peer accepts and closes at once, and the client must notice the close and raise
        // ClientDisconnected.
        listener.AcceptTcpClient().Close();

        Assert.True(disconnected.Wait(5000));
        Assert.False(client.Connected);
        listener.Stop();
    }

    [Fact]
    public void EthernetServerHandsOnWhatClientsSendAndSendsToThem()
    {
        var parameters = new ParametersEthernetConnection { SocketMode = Settings.EthernetMode.Server, IPAddress = IPAddress.Loopback, Port = FreePort() };
        var received = new BlockingCollection<string>();
        parameters.HandleReceivedMessage.Messages += (s, e) => received.Add(e.Message);
        using var link = new ConcreteConnectionProtocolCreator(CommunicationTypeEnum.Ethernet, parameters).ProtocolFactoryMethod();
        // For a server-mode link, Connect is what starts accepting, so it comes before the client
        // connects.
        link.Connect();

        using var client = new TcpClient();
        client.Connect(IPAddress.Loopback, parameters.Port);
        client.GetStream().Write(Frame);
        Assert.True(received.TryTake(out var message, 5000));
        Assert.Equal("\u0002V\r\n", message);

        link.Send(Encoding.ASCII.GetBytes("\u0002Q0\r\n"));
        var buffer = new byte[5];
        client.GetStream().ReadExactly(buffer);
        Assert.Equal("\u0002Q0\r\n", Encoding.ASCII.GetString(buffer));
    }

    [Fact]
    public void EthernetServerClosesAndDropsAClientThatDisconnects()
    {
        var parameters = new ParametersEthernetConnection { IPAddress = IPAddress.Loopback, Port = FreePort() };
        var disconnected = new ManualResetEventSlim();
        using var server = new TCPServerControl(parameters) { ClientConnected = new TCPClientConnectedHandler(), ClientDisconnected = new TCPClientDisconnectedHandler() };
        object? keepAlive = null;
        // Records the keep-alive option of the socket the server accepts.
        server.ClientConnected.Clients += (s, e) => keepAlive = e.Client.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive);
        server.ClientDisconnected.Clients += (s, e) => disconnected.Set();
        server.StartListening();

        // The client connects and is disposed at once, which closes the connection from its side.
        using (var client = new TcpClient())
            client.Connect(IPAddress.Loopback, parameters.Port);

        Assert.True(disconnected.Wait(5000));
        // The server must drop the closed client from its clients collection, and the accepted
        // socket must have had keep-alive on.
        Assert.Empty(server.clients);
        Assert.Equal(1, keepAlive);
    }
}
