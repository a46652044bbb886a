/*
 * Exercises ConfigurationParameter in three ways. Register bytes turned into parameters must turn
 * back into the same bytes. CorrectlyConfigured must return an empty string for the defaults and
 * otherwise the error constant of the one broken rule. The segment defaults must pass
 * SegmentsCorrectlyConfigured and build a fixed configuration command, while out-of-range segments
 * are listed by name.
 */
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using static KIxmerixBusinessCommunicationLayer.Infrastructrure.ConfigurationParameter;

namespace Tests;

/// <summary>ConfigurationParameter: registers and parameters, the rule checks, the segments.</summary>
public class ConfigurationTests
{
    /// <summary>
    /// A fresh instance per call keeps an edit made for one case out of the others.
    /// </summary>
    private static ConfigurationParameter Defaults() => new ConfigurationParameter(DefaultValues());

    [Fact]
    public void RegistersToParametersToRegistersKeepsEveryRegister()
    {
        // Two register sets, each the defaults with a few bytes changed; Assert.Equal compares the
        // round-tripped arrays element by element.
        byte[] blockRead = DefaultValues();
        (blockRead[0], blockRead[3], blockRead[4], blockRead[6], blockRead[7], blockRead[11], blockRead[12]) = (0x5A, 0xF6, 0x1F, 0x05, 0xDC, 0x07, 0x10);
        byte[] serialNumberRead = DefaultValues();
        (serialNumberRead[10], serialNumberRead[11], serialNumberRead[12]) = (0x40, 0x00, 0x00);

        Assert.Equal(blockRead, new ConfigurationParameter(blockRead).GetRegistersDevice());
        Assert.Equal(serialNumberRead, new ConfigurationParameter(serialNumberRead).GetRegistersDevice());
    }

    [Fact]
    public void CorrectlyConfiguredGivesTheBrokenRuleOfEachGroup()
    {
        var multiTransponder = Defaults();
        multiTransponder.TransponderParameters.MultiTransponderMode = new MultiTransponderMode { ModeActive = true, SerialNumberTrasmitted = true };
        var writeForward = Defaults();
        writeForward.OperationModeParameters.ReadParameters.ReadMode = ReadModeEnum.PermanentRead;
        // PermanentRead on its own gives the write-forward error, as the writeForward case shows,
        // so write forward is also turned off here to let the permanent-read rule report instead.
        var permanentRead = Defaults();
        permanentRead.OperationModeParameters.WriteForwardActivated = false;
        permanentRead.OperationModeParameters.ReadParameters.ReadMode = ReadModeEnum.PermanentRead;

        // An empty string means no rule is broken.
        Assert.Equal(string.Empty, Defaults().CorrectlyConfigured());
        Assert.Equal(MultiTrasponderMode_Error3, multiTransponder.CorrectlyConfigured());
        Assert.Equal(WriteForwardMode_Error3, writeForward.CorrectlyConfigured());
        Assert.Equal(PermanentReadMode_Error6, permanentRead.CorrectlyConfigured());
    }

    [Fact]
    public void SegmentDefaultsBuildTheSegmentCommand()
    {
        var segments = new ConfigurationParameter(SegmentDefaultValues());

        Assert.Equal(string.Empty, segments.SegmentsCorrectlyConfigured());
        // The expected string is assembled piece by piece, and Enumerable.Repeat adds fourteen
        // groups of eight zeros at the end.
        Assert.Equal("GFFW3C55" + "4000000000" + "115522000D0D000000000000" + "01060000" + "01060001" + string.Concat(Enumerable.Repeat("00000000", 14)),
            segments.BuildConfigurationCommand());
    }

    [Fact]
    public void ASegmentOutOfRangeIsNamedWhateverFollowsIt()
    {
        var segments = new ConfigurationParameter(SegmentDefaultValues());
        segments.Configurations[SegmentEnum.TRASPONDER3TYPE] = "03";
        segments.Configurations[SegmentEnum.TRASPONDER4BEEP] = "02";

        // Both out-of-range segments are listed, in this order, each as name and value with the
        // leading zero dropped, so "03" shows as 3.
        Assert.Equal("Configuration parameter not set on: TRASPONDER3TYPE:3 TRASPONDER4BEEP:2", segments.SegmentsCorrectlyConfigured());
    }
}
