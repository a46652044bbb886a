/*
 * Chooses a WPF data template by operation mode. If the bound item is an OperationModeEnum value,
 * Write, Read and MultipleRead each map to their own template property. Anything else goes to the
 * base selector.
 */
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using System.Windows;
using System.Windows.Controls;

namespace ZaltaRex.Selectors
{
    public class EnumTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Properties left unset return null for that mode.
        /// </summary>
        public DataTemplate WriteOperationModeTemplate { get; set; }
        public DataTemplate ReadOperationModeTemplate { get; set; }
        public DataTemplate MultipleReadOperationModeTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null or a non-enum item skips straight to the base fallback.
            if (item is OperationModeEnum opMode)
            {
                switch (opMode)
                {
                    case OperationModeEnum.Write:
                        return WriteOperationModeTemplate;
                    case OperationModeEnum.Read:
                        return ReadOperationModeTemplate;
                    case OperationModeEnum.MultipleRead:
                        return MultipleReadOperationModeTemplate;
                    // Covers enum values cast from numbers outside the three named modes.
                    default:
                        return base.SelectTemplate(item, container);
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
