/*
 * Drives a serial port for a framed ASCII protocol. DataReceived appends raw bytes to a shared
 * buffer, and a background loop, started on each successful open, scans that buffer for a frame
 * from STX through LF that also contains a CR, then raises it on the parameters' receive handler.
 * Send clears the buffer and writes. When asked to wait, Send arms a second loop, started in the
 * constructor, that reports a timeout if no frame arrives within about five seconds. The
 * constructor opens the port, so a newly built instance is either connected or has already
 * reported why not.
 */
using VeldeVex.Abstract;
using VeldeVex.Concrete.Serial.COMNet;
using Microsoft.Extensions.Logging;
using System.Text;


namespace VeldeVex.Concrete.Serial
{
    public class ConcreteSerialProtocol : IProtocol, IDisposable
    {

        /// <summary>
        /// Raw bytes from DataReceived that MessageReceivedHandler consumes; every access takes
        /// _lockEventDataBuffer.
        /// </summary>
        private readonly List<byte> _eventDataBuffer = [];
        private COMReceiveMessageHandler _receiveMessage = null!;
        private bool disposedValue;
        private ParametersSerialConnection _parameters;
        /// <summary>
        /// The last connection error reported. Connect raises an error event only when this text
        /// changes.
        /// </summary>
        private string _errorString = string.Empty;
        private readonly System.IO.Ports.SerialPort _port;
        /// <summary>
        /// Static, so every instance of this class shares this one lock, not just this port.
        /// </summary>
        private static readonly object _lockEventDataBuffer = new object();
        protected ILogger? KLogger { get; private set; }

        /// <summary>
        /// Seconds counted by MessageTimerHandler since the last waited send; it is reset by Send
        /// and by each complete frame.
        /// </summary>
        private int _time = 0;
        private static readonly object _lockTime = new object();
        /// <summary>
        /// True while a reply is awaited; the timer counts only while this is set.
        /// </summary>
        private bool _isTime = false;
        private static readonly object _lockIsTime = new object();
        private bool _isConnected;

        /// <summary>
        /// The members follow ASCII order, so casting one to byte gives its control code, e.g. STX
        /// is 2, LF is 10 and CR is 13.
        /// </summary>
        private enum ASCII_NON_PRINTABLE
        {
            // Control
            // Characters
            NUL, // NULL character
            SOH, // Start of Header
            STX, // Start of TeXt
            ETX, // End of TeXt
            EOT, // End Of Transmission
            ENQ, // Enquiry (ASCII & AES/EBCDIC). Cray PVP (also Break) in
                 // ASCII
            ACK, // Acknowledge
            BEL, // Bell
            // or Attention (settable) on most Floating Point-Oriented Systems
            BS, // Backspace
            TAB, // Horizontal Tab
            LF, // Line Feed
            VT, // Vertical Tab
            FF, // Form Feed
            CR, // Carriage Return
            //not (apparently) related to platform
            SO, // Shift Out
            SI, // Shift In
            DLE, // Data Link Escape
            DC1, // Device Control 1 as XON (Transmission On)
            DC2, // Device Control 2
            DC3, // Device Control 3 as XOFF (Transmission off)
            DC4, // Device Control 4
            NAK, // Negative Acknowledge
            SYN, // Synchronous Idle
            ETB, // End of Transmission Block
            CAN, // Cancel (an editing code on the ZX89)
            EM, // End of Medium
            SUB, // Substitute
            ESC, // Escape
            FS, // File Separator

            GS, // Group Separator
            RS, // Record Separator
            US // Unit Separator
        }

        /// <summary>
        /// The receive handler comes from the parameters, so subscribers attach there. Port
        /// settings are copied once, so later changes to the parameters do not reach the port. The
        /// timer loop started at the end runs until disposal.
        /// </summary>
        public ConcreteSerialProtocol(ParametersSerialConnection parameters, ILogger? logger)
        {
            _parameters = parameters;
            _eventDataBuffer.Clear();
            _receiveMessage = _parameters.HandleReceivedMessage;

            _port = new System.IO.Ports.SerialPort()
            {
                PortName = parameters.PortName,
                BaudRate = parameters.BaudRate,
                Parity = parameters.Parity,
                DataBits = parameters.DataBits,
                StopBits = parameters.StopBits,
                DtrEnable = parameters.DtrEnable,
                Handshake = parameters.Handshake,
                DiscardNull = parameters.DiscardNull,
                Encoding = parameters.Encoding,
                RtsEnable = parameters.RtsEnable,
                ReceivedBytesThreshold = parameters.ReceivedBytesThreshold,
                ReadBufferSize = parameters.ReadBufferSize,
                ReadTimeout = parameters.ReadTimeout,
                WriteBufferSize = parameters.WriteBufferSize,
                WriteTimeout = parameters.WriteTimeout,
                NewLine = parameters.NewLine
            };

            // DataReceived must be subscribed before Connect opens the port, or data from the
            // first open would be missed.
            _port.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(Port_DataReceived);
            _port.Disposed += new EventHandler(Port_Disposed);
            _port.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(Port_ErrorReceived);
            _port.PinChanged += new System.IO.Ports.SerialPinChangedEventHandler(Port_PinChanged);

            KLogger = logger;
            Connect();
            Task.Run(() => { this.MessageTimerHandler(); });

        }


        /// <summary>
        /// Opens the port only if it is closed, and starts one frame-parsing loop per successful
        /// open; that loop ends when _isConnected becomes false. Exceptions are not rethrown.
        /// Instead, the exception type name is sent as a ConnectionError message with a null byte
        /// array.
        /// </summary>
        public void Connect()
        {
            string error = string.Empty;
            try
            {
                if (!_port.IsOpen)
                {
                    _port.Open();
                    _isConnected = _port.IsOpen;
                    _errorString = string.Empty;
                    if (_isConnected)
                    {
                        Task.Run(() => { this.MessageReceivedHandler(); });
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                error = "UnauthorizedAccessException";
            }
            catch (System.IO.IOException)
            {
                error = "IOException";
            }
            catch (ArgumentOutOfRangeException)
            {
                error = "ArgumentOutOfRangeException";
            }
            catch (ArgumentException)
            {
                error = "ArgumentException";
            }
            catch (InvalidOperationException)
            {
                error = "InvalidOperationException";
            }
            catch (TimeoutException)
            {
                error = "TimeoutException";
            }
            catch (Exception)
            {
                error = "Exception";
            }
            finally
            {
                // Example: two failed opens that both throw IOException raise one event, and a
                // following UnauthorizedAccessException raises another. A successful open clears
                // the remembered text, so the same error is reported again after it.
                if (error != string.Empty && error != _errorString)
                {
                    _errorString = error;
                    _receiveMessage.MessageEvent(_port, _errorString, null!, MessageTypeEnum.ConnectionError);
                }
            }
        }

        /// <summary>
        /// Both buffers are cleared before closing. Setting _isConnected to false also stops the
        /// parsing loop. Exceptions propagate unchanged.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (_port.IsOpen)
                {
                    _port.DiscardInBuffer();
                    _port.DiscardOutBuffer();
                    _port.Close();
                    _isConnected = false;
                }


            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Connects if needed, waits sleep milliseconds, then empties the port buffers and the
        /// frame buffer so an old reply is not taken as the answer, and writes. Replies return only
        /// through the receive handler, and the returned array is always empty. A null or empty
        /// message writes nothing. Any exception marks the link disconnected and propagates, so the
        /// next Send tries to reopen the port.
        /// </summary>
        public byte[] Send(byte[] message, int sleep = 250, bool await = false)
        {
            List<byte> result = new List<byte>();
            result.Clear();
            try
            {
                if (_isConnected == false)
                {
                    Connect();
                }
                if (message is not null && message.Length > 0 && _isConnected)
                {
                    Task.Delay(sleep).Wait();

                    _port.DiscardInBuffer();
                    _port.DiscardOutBuffer();

                    lock (_lockEventDataBuffer)
                    {
                        _eventDataBuffer.Clear();
                    }

                    _port.Write(message, 0, message.Length);
                    KLogger?.LogTrace($"{nameof(ConcreteSerialProtocol)}.{nameof(Send)}: Sent to com:{BitConverter.ToString(message)}");

                    // The count is reset before the timer is armed, so time left over from an
                    // earlier wait does not shorten this one.
                    if (await)
                    {
                        lock (_lockTime)
                        {
                            _time = 0;
                        }

                        lock (_lockIsTime)
                        {
                            _isTime = true;
                        }

                    }

                }

            }
            catch
            {
                _isConnected = false;
                throw;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Always passes await as false, so no reply timeout is armed. Every exception maps to
        /// Unknown with its text.
        /// </summary>
        public ComunicationResult SendWithTryCatch(byte[] message, int sleep = 250)
        {
            var comunicationResult = new ComunicationResult();
            try
            {
                comunicationResult.Stream = Send(message, sleep, false);
                comunicationResult.Message = "OK";
            }
            catch (Exception ex)
            {
                comunicationResult.ComunicationError = Settings.ComunicationErrorEnum.Unknown;
                comunicationResult.Message = ex.Message;
            }

            return comunicationResult;
        }

        private void Port_PinChanged(object sender, System.IO.Ports.SerialPinChangedEventArgs e)
        {
            KLogger?.LogTrace($"{nameof(ConcreteSerialProtocol)}.{nameof(Port_PinChanged)}: PinChanged:{e.EventType.ToString()}");
        }

        /// <summary>
        /// Any reported serial error closes the port and marks it disconnected, which stops the
        /// parsing loop; the next Send reopens the port.
        /// </summary>
        private void Port_ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
        {
            KLogger?.LogTrace($"{nameof(ConcreteSerialProtocol)}.{nameof(Port_ErrorReceived)}: ErrorReceived:{e.EventType.ToString()}");

            if (_port is not null && _port.IsOpen)
            {
                _port.Close();
                _isConnected = false;
            }
        }

        private void Port_Disposed(object? sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on the port's event thread. It reads exactly the bytes available at that moment and
        /// appends them under the lock, so the parsing loop never sees a half-finished append.
        /// </summary>
        private void Port_DataReceived(object? sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            int toRead = ((System.IO.Ports.SerialPort)sender).BytesToRead;

            if (toRead > 0)
            {
                byte[] dataFromSerialPort = new byte[toRead];
                ((System.IO.Ports.SerialPort)sender).Read(dataFromSerialPort, 0, toRead);
                lock (_lockEventDataBuffer)
                {
                    foreach (var receiveByte in dataFromSerialPort)
                    {
                        _eventDataBuffer.Add(receiveByte);
                    }
                }
            }
        }

        /// <summary>
        /// Loops without sleeping while connected. A frame needs an STX, a CR and an LF in the
        /// buffer. The frame runs from STX through the first LF, and everything up to that LF is
        /// then removed, including any bytes before STX.
        /// </summary>
        private void MessageReceivedHandler()
        {
            int stxIndex, crIndex, lfIndex;
            stxIndex = crIndex = lfIndex = 0;
            byte[] receivedMessageArray; string messageData;
            messageData = string.Empty;

            while (_isConnected)
            {
                lock (_lockEventDataBuffer)
                {
                    if (_eventDataBuffer.Count > 0)
                    {
                        stxIndex = _eventDataBuffer.IndexOf((byte)ASCII_NON_PRINTABLE.STX);
                        crIndex = _eventDataBuffer.IndexOf((byte)ASCII_NON_PRINTABLE.CR);
                        lfIndex = _eventDataBuffer.IndexOf((byte)ASCII_NON_PRINTABLE.LF);

                        // crIndex and lfIndex must be above zero, so a CR or LF at position 0 does
                        // not count.
                        if (stxIndex >= 0 && crIndex > 0 && lfIndex > 0)
                        {
                            // Example: the buffer 41 02 31 0D 0A gives stxIndex 1 and lfIndex 4,
                            // so Take(4) yields 02 31 0D 0A. RemoveRange(0, 5) then empties the
                            // buffer, including the leading 41.
                            receivedMessageArray = _eventDataBuffer.Skip(stxIndex).Take(lfIndex - stxIndex + 1).ToArray();
                            messageData = Encoding.ASCII.GetString(receivedMessageArray, 0, receivedMessageArray.Count());
                            _receiveMessage!.MessageEvent(_port, messageData, [.. receivedMessageArray]);
                            _eventDataBuffer.RemoveRange(0, lfIndex + 1);

                            // A complete frame counts as the reply, so any pending timeout is
                            // disarmed.
                            lock (_lockTime)
                            {
                                _time = 0;
                            }

                            lock (_lockIsTime)
                            {
                                _isTime = false;
                            }
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Ticks once a second until disposed. While armed, it counts ticks, and on the fifth it
        /// raises a TimeoutException ConnectionError event and disarms. Because Send can arm it
        /// just before a tick, the timeout fires roughly four to five seconds after Send.
        /// </summary>
        private void MessageTimerHandler()
        {
            while (!disposedValue)
            {
                Thread.Sleep(1000);

                if (_isTime == true)
                {
                    lock (_lockTime)
                    {
                        _time++;


                        if (_time < 5)
                        {
                            // continue skips the disarm below, so the flag stays set until the
                            // count reaches 5.
                            continue;
                        }
                        _receiveMessage!.MessageEvent(_port, $"TimeoutException", null!, MessageTypeEnum.ConnectionError);
                        _time = 0;
                    }

                    lock (_lockIsTime)
                    {
                        _isTime = false;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the port and removes the event handlers only if the port is open, then disposes
        /// the port. Setting disposedValue ends the timer loop within about a second.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (!ReferenceEquals(_port, null))
                    {
                        if (_port.IsOpen)
                        {
                            _port.DiscardInBuffer();
                            _port.DiscardOutBuffer();
                            _port.Close();

                            _port.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(Port_DataReceived);
                            _port.Disposed -= new EventHandler(Port_Disposed);
                            _port.ErrorReceived -= new System.IO.Ports.SerialErrorReceivedEventHandler(Port_ErrorReceived);
                            _port.PinChanged -= new System.IO.Ports.SerialPinChangedEventHandler(Port_PinChanged);
                            _isConnected = false;
                        }
                        _port.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }


    }
}
