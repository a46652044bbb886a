/*
 * Exception the protocols raise for a channel failure, such as a nonzero connect code.
 */
namespace VeldeVex.Exceptions
{
    public class ComunicationChannelException : Exception
    {
        public ComunicationChannelException(string message) : base(message)
        {
        }
    }
}
