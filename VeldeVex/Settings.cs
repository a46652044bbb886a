namespace VeldeVex
{

    /// <summary>
    /// Holds only nested enums; an instance carries no state.
    /// </summary>
    public class Settings
    {
        public Settings()
        {
        }

        /// <summary>
        /// Serial is zero, so an unset value selects the serial protocol.
        /// </summary>
        public enum CommunicationTypeEnum
        {
            Serial,
            Ethernet
        }

        /// <summary>
        /// Members take implicit values 0 to 3 in order, so reordering them changes their numbers.
        /// </summary>
        public enum DeviceTypeEnum
        {
            HFCUBIC,
            HFM30,
            HFPERF,
            UHFPERF
        }

        /// <summary>
        /// None is zero, so a default-constructed ComunicationResult reports no error.
        /// </summary>
        public enum ComunicationErrorEnum
        {
            None = 0,
            Channel,
            Timeout,
            Unknown
        }


    }

    /// <summary>
    /// All properties have private setters and the constructor sets none, so every instance keeps
    /// defaults: TrasponderName is NXP_I_CODE_1 and the numbers are zero.
    /// </summary>
    public class TranspoderType
    {

        /// <summary>
        /// ISO 15693-3 (Tag Type 5) e ISO 14443-3-A (Tag Type 2) Transponders supportati
        /// </summary>
        public enum TAG
        {
            /// <summary>
            /// NXP I-CODE 1
            /// </summary>
            NXP_I_CODE_1 = 0,
            /// <summary>
            /// STMicroelectronics LRI 512
            /// </summary>
            STM_LRI_512 = 1,
            /// <summary>
            /// Reserved
            /// </summary>
            Reserved = 2,
            /// <summary>
            /// NXP I-CODE SLI
            /// </summary>
            NXP_I_CODE_SLI = 3,
            /// <summary>
            /// NXP I-CODE SLI-S
            /// </summary>
            NXP_I_CODE_SLI_S = 4,
            /// <summary>
            /// NXP I-CODE SLI-L
            /// </summary>
            NXP_I_CODE_SLI_L = 5,
            /// <summary>
            /// Infineon my-d™ 02P
            /// </summary>
            Infineon_my_d_02P = 6,
            /// <summary>
            /// Infineon my-d™ 10P
            /// </summary>
            Infineon_my_d_10P = 7,
            /// <summary>
            /// EM EM4135
            /// </summary>
            EM_EM4135 = 8,
            /// <summary>
            /// TI Tag-it HF-I Standard
            /// </summary>
            TI_Tag_it_HF_I_Standard = 9,
            /// <summary>
            /// TI Tag-it HF-I Plus
            /// </summary>
            TI_Tag_it_HF_I_Plus = 10,
            /// <summary>
            /// TI Tag-it HF-I Pro
            /// </summary>
            TI_Tag_it_HF_I_Pro = 11,
            /// <summary>
            /// NXP I-CODE SLIX
            /// </summary>
            NXP_I_CODE_SLIX = 12,
            /// <summary>
            /// NXP I-CODE SLIX-S
            /// </summary>
            NXP_I_CODE_SLIX_S = 13,
            /// <summary>
            /// NXP I-CODE SLIX-L
            /// </summary>
            NXP_I_CODE_SLIX_L = 14,
            /// <summary>
            /// NXP I-CODE SLIX2
            /// </summary>
            NXP_I_CODE_SLIX2 = 15,
            /// <summary>
            /// Fujitsu MB89R118C
            /// </summary>
            Fujitsu_MB89R118C = 16,
            /// <summary>
            /// NXP MIFARE CLASSIC 1K
            /// </summary>
            NXP_MIFARE_Classic_1k = 17,
            /// <summary>
            /// NXP MIFARE CLASSIC 4K
            /// </summary>
            NXP_MIFARE_Classic_4k = 18,
            /// <summary>
            /// NXP MIFARE ULTRALIGHT C
            /// </summary>
            NXP_MIFARE_Ultralight_C = 19,
            /// <summary>
            /// NXP NTAG 210
            /// </summary>
            NXP_NTAG_210 = 20,
            /// <summary>
            /// NXP NTAG 212
            /// </summary>
            NXP_NTAG_212 = 21,
            /// <summary>
            /// NXP NTAG 213
            /// </summary>
            NXP_NTAG_213 = 22,
            /// <summary>
            /// NXP NTAG 215
            /// </summary>
            NXP_NTAG_215 = 23,
            /// <summary>
            /// NXP NTAG 216
            /// </summary>
            NXP_NTAG_216 = 24
        }

        /// <summary>
        /// The TAG members carry explicit numbers; renumbering one changes what any stored value
        /// maps to.
        /// </summary>
        public TAG TrasponderName { get; private set; }
        /// <summary>
        /// TagType is a byte, so it holds 0 to 255.
        /// </summary>
        public byte TagType { get; private set; }
        public int NumberOfBytes { get; private set; }
        public int StartBlock { get; private set; }
        public int NumberOfBlocks { get; private set; }
        public int BlockSize { get; private set; }
        public TranspoderType()
        {
        }

    }

}
