using KProtocolCommandLayer.IXMERIX.Concrete;
using KProtocolCommandLayer.IXMERIX.Concrete.HFCUBIC;
using KProtocolCommandLayer.IXMERIX.Concrete.HFM30;
using KProtocolCommandLayer.IXMERIX.Concrete.HFPERF;
using KProtocolCommandLayer.IXMERIX.Concrete.UHFPERF;
using System.Net;
using System.Net.Sockets;
using VeldeVex.Concrete.Ethernet;
using VeldeVex.Concrete.Serial;
using static VeldeVex.Settings;

namespace Tests;

/// <summary>KProtocolCommandLayer: the Commands class of each device and its framing on the serial link.</summary>
public class CommandTests
{
    [Theory]
    [InlineData(DeviceTypeEnum.HFCUBIC, typeof(CommandsHFCUBIC))]
    [InlineData(DeviceTypeEnum.HFM30, typeof(CommandsHFM30))]
    [InlineData(DeviceTypeEnum.HFPERF, typeof(CommandsHFPERF))]
    [InlineData(DeviceTypeEnum.UHFPERF, typeof(CommandsUHFPERF))]
    public void CommandCreatorGivesTheCommandsOfTheDeviceType(DeviceTypeEnum deviceType, Type expected)
    {
        var parameters = new ParametersSerialConnection { DeviceType = deviceType };
        // Only the runtime type is asserted, so each InlineData row pairs an enum value with the
        // class the factory must choose.
        using var commands = new ConcreteCommandCreator(parameters, CommunicationTypeEnum.Serial).ProtocolFactoryMethod();

        Assert.IsType(expected, commands);
    }

    [Fact]
    public void SendFramesThePayloadOnTheWireAndReturnsAResponse()
    {
        using var pty = new PtyPair();
        using var reader = pty.OpenB();
        var parameters = new ParametersSerialConnection { PortName = pty.A, DeviceType = DeviceTypeEnum.HFCUBIC };
        using var commands = new ConcreteCommandCreator(parameters, CommunicationTypeEnum.Serial).ProtocolFactoryMethod();

        CommandResponse response = commands.Send("GFF00", wait: 0);

        Assert.Equal("\u0002GFF00\r", reader.ReadTo("\n"));
        // Nothing is written back on B, yet the response is typed for HFCUBIC and reports OK.
        Assert.IsType<ResponseHFCUBIC>(response.Response);
        Assert.True(response.IsOK);
    }

    [Fact]
    public void SendOnALinkThatCannotBeMadeReportsItsError()
    {
        // Holding this port keeps the server-mode link below from binding it.
        var busy = new TcpListener(IPAddress.Loopback, 0);
        busy.Start();
        var parameters = new ParametersEthernetConnection { SocketMode = Settings.EthernetMode.Server, IPAddress = IPAddress.Loopback, Port = ((IPEndPoint)busy.LocalEndpoint).Port };
        using var commands = new ConcreteCommandCreator(parameters, CommunicationTypeEnum.Ethernet).ProtocolFactoryMethod();

        // The failure comes back inside the CommandResponse as IsOK false and a message, and the
        // test expects no exception.
        CommandResponse response = commands.Send("V", wait: 0);

        Assert.False(response.IsOK);
        Assert.NotEmpty(response.Message);
        busy.Stop();
    }
}
