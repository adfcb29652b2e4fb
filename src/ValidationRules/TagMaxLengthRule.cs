/*
 * Validation rule that splits the text on commas and rejects it when any one tag is longer than 20
 * characters.
 */
using System.Globalization;
using System.Windows.Controls;

namespace PartsBin.ValidationRules
{
    public class TagMaxLengthRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Spaces count toward length, so "a, b" gives the pieces "a" and " b", of lengths 1
            // and 2.
            foreach(var eachTag in (value as string).Split(','))
            {
                // Exactly 20 characters passes and 21 fails; the first such tag stops the check.
                if (eachTag.Length > 20)
                {
                    return new ValidationResult(false, "Tag should not be long than 20 charaacters");
                }
            }
            return new ValidationResult(true, null);
        }
    }
}
