/*
 * Pairs a block number with that block's raw bytes, with no logic.
 */
namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    public class Block
    {
        public int Number { get; set; }
        public byte[] Bytes { get; set; }
    }
}
