/*
 * Chooses a WPF data template by block size. If the bound item is a BlockSizeEnum value, the
 * template held in the matching one of three properties is returned. Any other value or type falls
 * back to the base selector.
 */
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using System.Windows;
using System.Windows.Controls;


namespace ZaltaRex.Selectors
{
    public class BlockSizeTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// An unset property yields null, which leaves that block size with no template.
        /// </summary>
        public DataTemplate FourBytesTemplate { get; set; }
        public DataTemplate EightBytesTemplate { get; set; }
        public DataTemplate SixteenBytesTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null or a boxed value of another type fails this match.
            if (item is BlockSizeEnum opMode)
            {
                switch (opMode)
                {
                    case BlockSizeEnum.FourBytes:
                        return FourBytesTemplate;
                    case BlockSizeEnum.EightBytes:
                        return EightBytesTemplate;
                    case BlockSizeEnum.SixteenBytes:
                        return SixteenBytesTemplate;
                    // Reached by an integer cast to the enum that names no member.
                    default:
                        return base.SelectTemplate(item, container);
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
