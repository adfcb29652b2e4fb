/*
 * Checks WPF binding input: a string that parses as a decimal under the binding's culture passes,
 * and anything else fails with a fixed message.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.ValidationRules
{
    public class DecimalValidationRule : ValidationRule
    {
        public DecimalValidationRule()
        {}

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            decimal number = 0;

            // A non-string value becomes null through the as cast, so it fails.
            if (Decimal.TryParse(value as string, System.Globalization.NumberStyles.Any, cultureInfo, out number))
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false, "Value not in correct format");
            }
        }
    }
}
