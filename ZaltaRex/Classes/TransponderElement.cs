/*
 * Describes one transponder type with its byte-count limits, its block-count limits, its start
 * blocks for reading and writing, and its block size, plus ready-made display strings. The
 * constructor copies each argument into its property with no validation. Only IsSelection raises
 * change notifications, and the other properties are plain auto-properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using System.Diagnostics.CodeAnalysis;


namespace ZaltaRex.Classes
{
    public partial class TransponderElement: ObservableObject
    {
        #region OBSERVABLE PROPERTIES

        /// <summary>
        /// The generated IsSelection property raises PropertyChanged. Writing this public field
        /// directly skips that notification.
        /// </summary>
        [ObservableProperty]
        public bool _isSelection;

        #endregion OBSERVABLE PROPERTIES

        public TrasponderTypeEnum Type { get; set; }
        public int MinBytes { get; set; }
        public int MaxBytes { get; set; }  
        /// <summary>
        /// Supplied by the caller rather than computed from MinBytes and MaxBytes, so the two can
        /// disagree.
        /// </summary>
        public string MinMaxBytes { get; set; }
        public int StartReadingBlock { get; set; }
        public int StartWritingBlock { get; set; }
        public int MinBlocksNumber { get; set; }
        public int MaxBlocksNumber { get; set; }
        public string MinMaxBlocksNumber { get; set; }
        public int BlocksSize { get; set; }
        public string TransponderString { get; set; }

        public TransponderElement(
            TrasponderTypeEnum transponderType,
            int minBytes,
            int maxBytes,
            string stringBytes, 
            int startReadingBlock,
            int startWritingBlock,
            int minBlocksNumber, 
            int maxBlocksNumber,
            string stringBlocksNumber, 
            int blocksSize,
            string transponderString, 
            bool isSelection = false)
        {
            Type = transponderType;
            MinBytes = minBytes;
            MaxBytes = maxBytes;
            MinMaxBytes = stringBytes;
            StartReadingBlock = startReadingBlock;
            StartWritingBlock = startWritingBlock;
            MinBlocksNumber = minBlocksNumber;
            MaxBlocksNumber = maxBlocksNumber;
            MinMaxBlocksNumber = stringBlocksNumber;
            BlocksSize = blocksSize;
            TransponderString = transponderString;
            // Goes through the generated setter, so a change event fires here only when
            // isSelection is true, since false is the field's default.
            IsSelection = isSelection;
        }
    }
}
