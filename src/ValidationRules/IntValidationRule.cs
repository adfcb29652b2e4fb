/*
 * Checks WPF binding input for whole numbers: a string that parses as an int under the given
 * culture passes.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.ValidationRules
{
    public class IntValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            int number = 0;

            // NumberStyles.Any allows group separators and currency symbols, so "1,000" passes
            // under en-US, while values beyond the int range fail.
            if (int.TryParse(value as string, System.Globalization.NumberStyles.Any, cultureInfo, out number))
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
