using System.Diagnostics;

namespace Tests;

/// <summary>The reader stand-in of stubs/ on end B of a pty pair; the business layer opens end A.</summary>
public sealed class ReaderStandIn : IDisposable
{
    public const string SliSnr = "E004010811FBB670";
    public const string NtagSnr = "04A1B2C3D4E5F601";

    private readonly PtyPair _pty = new PtyPair();
    private readonly Process _reader;
    public string Port => _pty.A;

    public ReaderStandIn()
    {
        string dll = Path.Combine(AppContext.BaseDirectory, "ReaderStandIn.dll");
        // The arguments are end B followed by two colon-separated entries holding the serial
        // numbers above.
        _reader = Process.Start(new ProcessStartInfo("dotnet", $"{dll} {_pty.B} 4:{SliSnr}:28:4 12:{NtagSnr}:4:4") { RedirectStandardOutput = true })!;
        // Blocks until the process writes its first line, so tests start only after that.
        _reader.StandardOutput.ReadLine();
    }

    public void Dispose()
    {
        // The process is stopped before its pty pair is torn down.
        _reader.Kill();
        _reader.WaitForExit();
        _pty.Dispose();
    }
}
