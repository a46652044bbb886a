/*
 * Runs the business layer, as MainViewModel gets it from BusinessFactory, against the
 * ReaderStandIn fixture over a serial port, and records its events through Heard to check what
 * each call sends and raises, in order. BusinessTests opens the creator in its constructor and
 * closes it in Dispose. BusinessFactoryTests covers a port with no reader, an empty port name and
 * the test layer.
 */
using KIxmerixBusinessCommunicationLayer.Abstract;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using Newtonsoft.Json;
using VeldeVex.Concrete.Serial;
using VeldeVex.Concrete.Serial.COMNet;

namespace Tests;

/// <summary>What an IBusiness raises, event by event, in order.</summary>
public sealed class Heard
{
    /// <summary>
    /// Every event in arrival order, as (event name, message) pairs, so a test can check both the
    /// order and that nothing else was raised.
    /// </summary>
    public List<(string Event, string Message)> All { get; } = new();

    public Heard(IBusiness business)
    {
        business.MessageSended += (s, e) => Add(nameof(business.MessageSended), e);
        business.MessageReceived += (s, e) => Add(nameof(business.MessageReceived), e);
        business.ConfigurationReceived += (s, e) => Add(nameof(business.ConfigurationReceived), e);
        business.InventoryReceived += (s, e) => Add(nameof(business.InventoryReceived), e);
        business.ReadTrasponderReceived += (s, e) => Add(nameof(business.ReadTrasponderReceived), e);
        business.WriteBlockReceived += (s, e) => Add(nameof(business.WriteBlockReceived), e);
        business.BlockFirmwareUpdateReceived += (s, e) => Add(nameof(business.BlockFirmwareUpdateReceived), e);
        business.ErrorReceived += (s, e) => Add(nameof(business.ErrorReceived), e);
    }

    /// <summary>
    /// The cast assumes that the layer's events carry COMReceiveMessageHandlerArgs.
    /// </summary>
    private void Add(string name, EventArgs e) => All.Add((name, ((COMReceiveMessageHandlerArgs)e).Message));

    public List<string> Of(string name) => All.Where(x => x.Event == name).Select(x => x.Message).ToList();
}

/// <summary>KIxmerixBusinessCommunicationLayer: the creator as ZaltaRex gets it, against the reader stand-in.</summary>
public class BusinessTests : IClassFixture<ReaderStandIn>, IDisposable
{
    private readonly BusinessCreator _business;
    private readonly Heard _heard;

    public BusinessTests(ReaderStandIn reader)
    {
        // xUnit builds this class for each test, so every test gets a new creator and an empty
        // Heard, while the fixture is shared.
        var parameters = new ParametersSerialConnection { PortName = reader.Port, TimeoutResponse = 2000 };
        _business = BusinessFactory.GetBusinessCreator(reader.Port, parameters).creator!;
        _heard = new Heard(_business);
        Assert.True(_business.Open(reader.Port, parameters));
    }

    public void Dispose() => _business.Close();

    [Fact]
    public void ReadSerialNumberAndCheckConnectionGiveTheIdentification()
    {
        _business.ReadSerialNumber();
        _business.CheckConnectionCommand();

        // Both methods send the same V command, so the same pair is expected twice.
        Assert.Equal(["V", "V"], _heard.Of("MessageSended"));
        Assert.Equal(["0812162029RFM32", "0812162029RFM32"], _heard.Of("MessageReceived"));
    }

    [Fact]
    public void TriggerOnGivesTheFirstTransponderAndTriggerOffQ0()
    {
        _business.TriggerON();
        _business.TriggerOFF();

        Assert.Equal(["+", "-"], _heard.Of("MessageSended"));
        // The trigger is answered with the first transponder's telegram: 0@, the three-digit type
        // and the SNR.
        Assert.Equal(["0@004" + ReaderStandIn.SliSnr, "Q0"], _heard.Of("MessageReceived"));
    }

    [Fact]
    public void ReadInventoryListsTheTranspondersInTheField()
    {
        // ReadInventory stops at the Q0 after the telegrams, so one event per transponder, in
        // field order, is expected.
        _business.ReadInventory();

        var inventory = _heard.Of("InventoryReceived").Select(JsonConvert.DeserializeObject<InventoryParameter>).ToList();
        Assert.Equal([(TrasponderTypeEnum.NXPICodeSli, ReaderStandIn.SliSnr), (TrasponderTypeEnum.NXPNtag, ReaderStandIn.NtagSnr)],
            inventory.Select(i => (i!.TrasponderType, i.SNR)));
    }

    [Fact]
    public void WriteConfigThenReadConfigGivesTheChangedParametersBack()
    {
        var parameters = new ConfigurationParameter(ConfigurationParameter.DefaultValues());
        parameters.DeviceControlParameters.AFIFilterParameters.Code = 0x5A;
        parameters.DeviceControlParameters.TriggerParameters.TriggerTimeMs = 1500;
        parameters.TransponderParameters.TrasponderTypes.Add(TrasponderTypeEnum.NXPNtag);

        // WFF00 answers Q0 on MessageReceived; GFF00 then returns all the registers as a single
        // ConfigurationReceived.
        _business.WriteConfig(parameters);
        _business.ReadConfig();

        Assert.Equal("Q0", _heard.Of("MessageReceived").Single());
        var read = JsonConvert.DeserializeObject<ConfigurationParameter>(_heard.Of("ConfigurationReceived").Single())!;
        Assert.Equal(0x5A, read.DeviceControlParameters.AFIFilterParameters.Code);
        Assert.Equal(1500, read.DeviceControlParameters.TriggerParameters.TriggerTimeMs);
        Assert.Equal(parameters.TransponderParameters.TrasponderTypes, read.TransponderParameters.TrasponderTypes);
    }

    [Fact]
    public void WriteBlocksThenReadBlocksAndReadTrasponderGiveTheBytesBack()
    {
        // Only blocks 1 and 3 are written; the read must still list blocks 0 to 3, numbered by
        // their position in the answer.
        var blocks = new List<Block> { new Block { Number = 1, Bytes = [0xDE, 0xAD, 0xBE, 0xEF] }, new Block { Number = 3, Bytes = [1, 2, 3, 4] } };

        _business.WriteBlocks(blocks, TrasponderTypeEnum.NXPNtag, ReaderStandIn.NtagSnr);
        List<Block> read = _business.ReadBlocks(TrasponderTypeEnum.NXPNtag, ReaderStandIn.NtagSnr);
        // With no SNR, the any-transponder SNR is sent, which here selects the same transponder,
        // so its JSON must equal the list just read.
        _business.ReadTrasponder(TrasponderTypeEnum.NXPNtag);

        Assert.Equal(["Q4", "Q4"], _heard.Of("WriteBlockReceived"));
        Assert.Equal([0, 1, 2, 3], read.Select(b => b.Number));
        Assert.Equal(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF }, read[1].Bytes);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, read[3].Bytes);
        Assert.Equal(JsonConvert.SerializeObject(read), _heard.Of("ReadTrasponderReceived").Single());
    }

    [Fact]
    public void ReadBlocksOfATransponderNotInTheFieldIsEmpty()
    {
        // No EM4135 is in the field: the answer is not a B telegram, so the list comes back empty.
        Assert.Empty(_business.ReadBlocks(TrasponderTypeEnum.EM4135));
    }

    [Fact]
    public void UpdateFirmwareReportsEachBlockThenQ2()
    {
        // 150 bytes split into 64, 64 and 22: U0003, then F0000 to F0002. The Q0 answers only
        // count as blocks, and the final Q2 alone reaches MessageReceived.
        int blocks = _business.UpdateFirmware(new byte[150]);

        Assert.Equal(3, blocks);
        Assert.Equal(["1", "2", "3"], _heard.Of("BlockFirmwareUpdateReceived"));
        Assert.Equal(["Q2"], _heard.Of("MessageReceived"));
        // Only the first five characters are compared, which leaves out the hex payload.
        Assert.Equal(["U0003", "F0000", "F0001", "F0002"], _heard.Of("MessageSended").Select(m => m.Substring(0, 5)));
    }

    [Fact]
    public void WriteCommandSendsTheTextAndAnUnknownCommandGivesItsError()
    {
        _business.WriteCommand("V");
        // X is unknown to the reader; its E01 answer goes to ErrorReceived, not MessageReceived.
        _business.WriteCommand("X");

        Assert.Equal(["V", "X"], _heard.Of("MessageSended"));
        Assert.Equal(["0812162029RFM32"], _heard.Of("MessageReceived"));
        Assert.Equal(["E01"], _heard.Of("ErrorReceived"));
    }

    [Fact]
    public void WriteConfigThatBreaksARuleGivesItsKeyAndSendsNothing()
    {
        var parameters = new ConfigurationParameter(ConfigurationParameter.DefaultValues());
        // Turning multi-transponder mode on fails the configuration check; the single recorded
        // event shows that nothing was sent.
        parameters.TransponderParameters.MultiTransponderMode.ModeActive = true;

        _business.WriteConfig(parameters);

        Assert.Equal([("ErrorReceived", ConfigurationParameter.MultiTrasponderMode_Error1)], _heard.All);
    }

    [Fact]
    public void CloseThenOpenOnAPortThatCannotOpenIsRefusedWithItsError()
    {
        // Dispose calls Close again after the test.
        Assert.True(_business.Close());

        // Open closes and then opens the line on the missing port; the opening error is raised as
        // ErrorReceived, and Open returns false.
        Assert.False(_business.Open("/tmp/no-such-serial-port", new ParametersSerialConnection()));
        Assert.Equal(["UnauthorizedAccessException"], _heard.Of("ErrorReceived"));
    }
}

/// <summary>BusinessFactory without the stand-in: no reader, no port name, the test layer.</summary>
public class BusinessFactoryTests
{
    [Fact]
    public void NoReaderOnThePortGivesTheTimeoutError()
    {
        // Nothing answers on the other end of the pair, and the timeout is shorter than the 2000
        // used above.
        using var pty = new PtyPair();
        var parameters = new ParametersSerialConnection { PortName = pty.A, TimeoutResponse = 500 };
        var business = BusinessFactory.GetBusinessCreator(pty.A, parameters).creator!;
        var heard = new Heard(business);

        // There is no Open: the first command opens the line itself, sends V, and with no answer
        // in time raises TimeoutException only.
        business.ReadSerialNumber();
        business.Close();

        Assert.Equal([("MessageSended", "V"), ("ErrorReceived", "TimeoutException")], heard.All);
    }

    [Fact]
    public void AnEmptyPortNameGivesNoCreator()
    {
        // An empty port name gives no creator and isValid false.
        var (creator, isValid) = BusinessFactory.GetBusinessCreator("", new ParametersSerialConnection { PortName = "" });

        Assert.Null(creator);
        Assert.False(isValid);
    }

    [Fact]
    public void TheTestLayerAnswersWithItsStudioData()
    {
        // isTest gives a creator that answers without a port. It reports one transponder and a
        // configuration equal to the default registers.
        var business = BusinessFactory.GetBusinessCreator("", new ParametersSerialConnection(), isTest: true).creator!;
        var heard = new Heard(business);

        business.ReadInventory();
        business.ReadConfig();

        Assert.Equal("E00401007E0F8CB1", JsonConvert.DeserializeObject<InventoryParameter>(heard.Of("InventoryReceived").Single())!.SNR);
        var configuration = JsonConvert.DeserializeObject<ConfigurationParameter>(heard.Of("ConfigurationReceived").Single())!;
        Assert.Equal(ConfigurationParameter.DefaultValues(), configuration.GetRegistersDevice());
    }
}
