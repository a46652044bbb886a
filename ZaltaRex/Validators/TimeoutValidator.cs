/*
 * WPF validation rule for a timeout field. It rejects blank input and accepts only text that
 * int.TryParse reads as a 32-bit integer.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace ZaltaRex.Validators
{
    public class TimeoutValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A value that is not a string becomes null, so it is reported as blank.
            var str = value as string;
            if (String.IsNullOrEmpty(str))
            {
                return new ValidationResult(false, "Field cannot be blank");
            }

            // The parse uses the current culture, not cultureInfo; "-5" passes, while "3000000000"
            // overflows and fails.
            if (int.TryParse(str, out var _))
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false, "Field can be numeric");
            }
        }

    }
}
