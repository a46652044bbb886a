/*
 * Wraps a TCP client control so callers get blocking connect, disconnect and send calls. The
 * constructor wires up the control's handlers and takes the receive handler from the parameters.
 * ConnectSync and DisconnectSync each subscribe a one-shot handler to the connected or
 * disconnected event, start the operation, and then wait up to the parameters' response timeout
 * for the control to raise that event. Send connects first when needed and then writes the bytes;
 * replies are not gathered here. SendWithTryCatch turns exceptions into an error kind and message
 * inside a ComunicationResult.
 */
using VeldeVex.Abstract;
using VeldeVex.Concrete.Ethernet.TCPNet;
using VeldeVex.Exceptions;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using static VeldeVex.Settings;


namespace VeldeVex.Concrete.Ethernet
{
    public class ConcreteEthernetClientProtocol : IProtocol, IDisposable
    {
        private ParametersEthernetConnection _parameters;
        /// <summary>
        /// Created once in the constructor; every connect, disconnect and send goes through it.
        /// </summary>
        private readonly TCPClientControl _clientControl;
        protected ILogger? KLogger { get; private set; }

        public ConcreteEthernetClientProtocol(ParametersEthernetConnection parameters, ILogger? logger)
        {
            _parameters = parameters;
            // The receive handler is the same object the parameters hold. The other three handlers
            // are created here and belong to this instance.
            _clientControl = new TCPClientControl(parameters, logger)
            {
                ReceiveMessage = parameters.HandleReceivedMessage,
                SentMessage = new TCPSendMessageHandler(),
                ClientConnected = new TCPClientConnectedHandler(),
                ClientDisconnected = new TCPClientDisconnectedHandler()
            };

            // These subscriptions last for the object's lifetime and their handlers have no body.
            // ConnectSync and DisconnectSync add their own one-shot handlers alongside them.
            _clientControl.ClientConnected.Clients += new EventHandler<TCPClientConnectedHandlerArgs>(ServerConnected_Clients);
            _clientControl.SentMessage.Messages += new EventHandler<TCPSendMessageHandlerArgs>(SentMessage_Messages);
            _clientControl.ClientDisconnected.Clients += new EventHandler<TCPClientDisconnectedHandlerArgs>(ServerDisconnected_Clients);


            KLogger = logger;

        }

        /// <summary>
        /// Set only by Connect and Disconnect, so it reflects the last attempt rather than a live
        /// check of the socket.
        /// </summary>
        public bool IsConnected { get; private set; }


        /// <summary>
        /// Does nothing when the control already reports connected, and IsConnected then keeps its
        /// old value. Otherwise it blocks on ConnectSync. A failure there surfaces from .Result
        /// wrapped in AggregateException, is logged and swallowed, and leaves IsConnected false.
        /// Callers must therefore check IsConnected, not catch exceptions.
        /// </summary>
        public void Connect()
        {
            try
            {
                if (_clientControl is not null)
                {
                    if (!_clientControl.Connected)
                    {
                        // .Result blocks this thread until the connected event arrives or the wait
                        // in ConnectSync ends.
                        TCPClientConnectedHandlerArgs result = ConnectSync().Result;
                        IsConnected = result.Client.Connected;
                    }
                }

            }
            catch (Exception ex)
            {
                IsConnected = false;
                KLogger?.LogWarning(ex, $"{nameof(ConcreteEthernetClientProtocol)}.{nameof(Connect)}: Error...");
            }
        }

        /// <summary>
        /// Blocks on DisconnectSync. Any failure, including a timeout, is rethrown as
        /// ComunicationChannelException carrying the caught message, and IsConnected becomes false
        /// in both the success and the failure path.
        /// </summary>
        public void Disconnect()
        {

            try
            {
                TCPClientDisconnectedHandlerArgs receivedDisconnection = DisconnectSync().Result;
                IsConnected = false;

            }
            catch (Exception ex)
            {
                IsConnected = false;
                throw new ComunicationChannelException(ex.Message);
            }
        }

        /// <summary>
        /// Calls Connect first so a dropped link is reopened. If connecting fails, the bytes are
        /// not written and no exception is raised. The sleep and await arguments are not used here.
        /// The result list is never filled, so the returned array is always empty. Exceptions other
        /// than the two protocol exceptions are rethrown as ComunicationChannelException.
        /// </summary>
        public byte[] Send(byte[] messageStream, int sleep = 250, bool await = true)
        {
            List<byte> result = new List<byte>();
            result.Clear();

            try
            {
                Connect();
                if (IsConnected)
                {
                    _clientControl?.SendByteArray(messageStream);
                }
            }
            catch (ComunicationTimeoutException)
            {
                throw;
            }
            catch (ComunicationChannelException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ComunicationChannelException(ex.Message);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Does not throw. Timeout exceptions map to Timeout, channel exceptions to Channel and
        /// anything else to Unknown, each with the exception text in Message. On success
        /// ComunicationError keeps its default None and Message is "OK".
        /// </summary>
        public ComunicationResult SendWithTryCatch(byte[] message, int sleep = 250)
        {
            KLogger?.LogTrace($"{nameof(ConcreteEthernetClientProtocol)}.{nameof(SendWithTryCatch)}: START");
            var comunicationResult = new ComunicationResult();
            try
            {
                comunicationResult.Stream = Send(message, sleep);
                comunicationResult.Message = "OK";
                KLogger?.LogTrace($"{nameof(ConcreteEthernetClientProtocol)}.{nameof(SendWithTryCatch)}: OK");
            }
            catch (ComunicationTimeoutException ex)
            {
                comunicationResult.ComunicationError = ComunicationErrorEnum.Timeout;
                comunicationResult.Message = ex.Message;
                KLogger?.LogWarning(ex, $"{nameof(ConcreteEthernetClientProtocol)}.{nameof(SendWithTryCatch)}: ComunicationError[{comunicationResult.ComunicationError}], Error...");
            }
            catch (ComunicationChannelException ex)
            {
                comunicationResult.ComunicationError = ComunicationErrorEnum.Channel;
                comunicationResult.Message = ex.Message;
                KLogger?.LogWarning(ex, $"{nameof(ConcreteEthernetClientProtocol)}.{nameof(SendWithTryCatch)}: ComunicationError[{comunicationResult.ComunicationError}], Error...");
            }
            catch (Exception ex)
            {
                comunicationResult.ComunicationError = ComunicationErrorEnum.Unknown;
                comunicationResult.Message = ex.Message;
                KLogger?.LogWarning(ex, $"{nameof(ConcreteEthernetClientProtocol)}.{nameof(SendWithTryCatch)}: ComunicationError[{comunicationResult.ComunicationError}], Error...");
            }
            KLogger?.LogTrace($"{nameof(ConcreteEthernetClientProtocol)}.{nameof(SendWithTryCatch)}: ComunicationError[{comunicationResult.ComunicationError}], END");
            return comunicationResult;
        }

        private void ServerDisconnected_Clients(object? sender, TCPClientDisconnectedHandlerArgs e)
        {

        }

        private void ServerConnected_Clients(object? sender, TCPClientConnectedHandlerArgs e)
        {
        }
        private void ReceiveMessage_Messages(object? sender, TCPReceiveMessageHandlerArgs e)
        {
        }
        private void SentMessage_Messages(object? sender, TCPSendMessageHandlerArgs e)
        {
        }

        /// <summary>
        /// Turns the control's event-based connect into a wait. The one-shot handler is subscribed
        /// before Connect is called so the event cannot be missed. A return code of 0 is treated as
        /// success and leads to the wait. A nonzero code throws ComunicationChannelException naming
        /// the code, and no event within TimeoutResponse throws ComunicationTimeoutException. On
        /// either failure the handler is removed so a late event does not complete this abandoned
        /// task.
        /// </summary>
        private async Task<TCPClientConnectedHandlerArgs> ConnectSync()
        {
            int connectionResult = 0;
            CancellationTokenSource cts = new CancellationTokenSource();

            var tcsReceive = new TaskCompletionSource<TCPClientConnectedHandlerArgs>();
            // Declared before it is assigned so the lambda can refer to itself when unsubscribing.
            EventHandler<TCPClientConnectedHandlerArgs> eHandlerReceive = null!;
            eHandlerReceive = (sender, returnedMessage) =>
            {
                if (_clientControl is not null && _clientControl.ClientConnected is not null)
                {
                    _clientControl.ClientConnected.Clients -= eHandlerReceive;

                }
                // The handler removes itself before SetResult, so a second connected event cannot
                // reach it and make SetResult throw on an already completed task.
                tcsReceive.SetResult(returnedMessage);
            };
            if (_clientControl is not null && _clientControl.ClientConnected is not null)
            {
                _clientControl.ClientConnected.Clients += eHandlerReceive;
            }
            if (_clientControl is not null)
            {
                connectionResult = _clientControl.Connect();
            }

            try
            {
                if (connectionResult == 0)
                {
                    bool isReceive = false;
                    if (_clientControl is not null)
                    {
                        // This blocks synchronously even inside the async method. cts is never
                        // cancelled, so only the event or the timeout ends the wait.
                        isReceive = tcsReceive.Task.Wait(_parameters.TimeoutResponse, cts.Token);
                    }
                    if (!isReceive)
                    {
                        throw new ComunicationTimeoutException($"Connect Time out error!");
                    }
                }
                else
                {
                    throw new ComunicationChannelException($"Channel error code {connectionResult}");
                }
            }
            catch (Exception ex)
            {
                cts.Dispose();
                if (_clientControl is not null && _clientControl.ClientConnected is not null)
                {
                    _clientControl.ClientConnected.Clients -= eHandlerReceive;
                }
                KLogger?.LogWarning(ex, $"{nameof(ConcreteEthernetClientProtocol)}.{nameof(ConnectSync)}: Error...");
                throw;
            }
            cts.Dispose();
            // The task has already completed when execution reaches here, so the await returns
            // immediately.
            return await tcsReceive.Task;
        }

        /// <summary>
        /// Same pattern as ConnectSync, applied to the disconnected event. The return code of
        /// ClientDisconnect(true) is checked the same way: 0 leads to the wait, and any other value
        /// throws ComunicationChannelException.
        /// </summary>
        private async Task<TCPClientDisconnectedHandlerArgs> DisconnectSync()
        {
            int disconnectionResult = 0;
            CancellationTokenSource cts = new CancellationTokenSource();

            var tcsReceive = new TaskCompletionSource<TCPClientDisconnectedHandlerArgs>();
            EventHandler<TCPClientDisconnectedHandlerArgs> eHandlerReceive = null!;
            eHandlerReceive = (sender, returnedMessage) =>
            {
                if (_clientControl is not null && _clientControl.ClientDisconnected is not null)
                {
                    _clientControl.ClientDisconnected.Clients -= eHandlerReceive;
                }
                tcsReceive.SetResult(returnedMessage);
            };
            if (_clientControl is not null && _clientControl.ClientDisconnected is not null)
            {
                _clientControl.ClientDisconnected.Clients += eHandlerReceive;
            }
            if (_clientControl is not null)
            {
                disconnectionResult = _clientControl.ClientDisconnect(true);
            }

            try
            {
                if (disconnectionResult == 0)
                {
                    bool isReceive = false;
                    if (_clientControl is not null)
                    {
                        isReceive = tcsReceive.Task.Wait(_parameters.TimeoutResponse, cts.Token);
                    }
                    if (!isReceive)
                    {
                        throw new ComunicationTimeoutException($"Disconnect Time out error!");
                    }
                }
                else
                {
                    throw new ComunicationChannelException($"Channel error code {disconnectionResult}");
                }
            }
            catch (Exception ex)
            {
                cts.Dispose();
                KLogger?.LogWarning(ex, $"{nameof(ConcreteEthernetClientProtocol)}.{nameof(DisconnectSync)}: Error...");
                throw;
            }
            cts.Dispose();
            return await tcsReceive.Task;
        }

        /// <summary>
        /// Disconnects by calling ClientDisconnect(false), unlike the true that DisconnectSync
        /// passes, and does not wait for the event. It then disposes the control; IsConnected is
        /// not changed.
        /// </summary>
        public void Dispose()
        {
            if (_clientControl is not null)
            {
                if (_clientControl.Connected)
                {
                    _clientControl.ClientDisconnect(false);
                }
                _clientControl.Dispose();
            }
        }

    }
}
