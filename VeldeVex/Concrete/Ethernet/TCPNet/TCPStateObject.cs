using System;
using System.Text;
using System.Net.Sockets;

namespace VeldeVex.Concrete.Ethernet.TCPNet
{
    /// <summary>
    /// State Object for reading client data asynchronously
    /// </summary>
    internal class TCPStateObject
    {
        /// <summary>
        /// Client workSocket
        /// </summary>
        public Socket? workSocket; // Client  socket.
        /// <summary>
        /// Sb - StringBuilder to construct the message
        /// </summary>
        public StringBuilder sb = new(); // Received data string.
        /// <summary>
        /// readOffset - position of readOffset
        /// </summary>
        public int readOffset;

        /// <summary>
        /// Stays null until BufferSize is first assigned, so readers must set the size before using
        /// Buffer.
        /// </summary>
        private byte[]? buffer;
        /// <summary>
        /// bufferSize - size of buffer property
        /// </summary>
        private int bufferSize;
        /// <summary>
        /// Property BufferSize - value of bufferSize
        /// </summary>
        public int BufferSize
        {
            get
            {
                return bufferSize;
            }
            set
            {
                // Each assignment allocates a fresh zeroed array, even for the same size, and
                // drops earlier contents. A negative value throws OverflowException after
                // bufferSize is already stored.
                bufferSize = value;
                // Change the size of buffer
                buffer = new byte[bufferSize];
            }
        }
        /// <summary>
        /// Property Buffer - read value of buffer 
        /// </summary>
        public byte[]? Buffer
        {
            get
            {
                // Return buffer
                return buffer;
            }
        }
    }
}
