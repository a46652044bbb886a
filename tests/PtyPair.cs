using System.Diagnostics;
using System.IO.Ports;

namespace Tests;

/// <summary>Two linked pseudo-terminals made by socat: what is written at A is read at B and back.</summary>
public sealed class PtyPair : IDisposable
{
    private readonly Process _socat;
    public string A { get; }
    public string B { get; }

    public PtyPair(string? dir = null)
    {
        dir ??= Directory.CreateTempSubdirectory("pty").FullName;
        A = Path.Combine(dir, "a");
        B = Path.Combine(dir, "b");
        // raw,echo=0 passes bytes unchanged and echoes nothing back; link= places each pty at a
        // known path.
        _socat = Process.Start(new ProcessStartInfo("socat", $"-d -d pty,raw,echo=0,link={A} pty,raw,echo=0,link={B}") { RedirectStandardError = true })!;
        // Waits at most 100 × 50 ms = 5 s for both links; if they never appear, the constructor
        // still returns.
        for (int i = 0; i < 100 && !(File.Exists(A) && File.Exists(B)); i++)
            Thread.Sleep(50);
    }

    /// <summary>Opens end B as a plain serial port, as the reader's side of the line.</summary>
    public SerialPort OpenB()
    {
        // A read with no line fails after 5 s instead of hanging the test.
        var port = new SerialPort(B) { ReadTimeout = 5000 };
        port.Open();
        return port;
    }

    public void Dispose()
    {
        _socat.Kill();
        _socat.WaitForExit();
    }
}
