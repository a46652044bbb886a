/*
 * Abstract base for creators: a subclass builds its IProtocol in ProtocolFactoryMethod, implements
 * Dispose, and reads settings from the settable ParametersComunicationProtocol.
 */
using System;
using System.Net.Security;
using Microsoft.Extensions.Logging;

namespace VeldeVex.Abstract
{
    public abstract class AbstractConnectionProtocolCreator :IDisposable
    {
        #region "dispose Pattern"
        public abstract void Dispose();
        #endregion

        public abstract IProtocol ProtocolFactoryMethod();
        protected ILogger? KLogger { get; private set; }
        public ParametersComunicationProtocolBase? ParametersComunicationProtocol { get; set; }
    }
}
