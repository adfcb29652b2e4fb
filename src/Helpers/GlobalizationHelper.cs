/*
 * Parses floats with invariant culture first, so "1.5" reads as 1.5 anywhere, then with the
 * current culture, so "1,5" works where a comma is the decimal mark; unparseable text is logged
 * and yields 0.
 */
using System.Globalization;

namespace PartsBin.Helpers
{
    public static class GlobalizationHelper
    {
        public static float FloatTryParse(string str)
        {
            float v = 0;
            float rValue = 0;

            if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
            {
               rValue = v;
            }
            else if (float.TryParse(str, out v))
            {
                rValue = v;
            }
            else
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "GlobalizationHelper::TryParse - Could not parse " + str, "FloatTryParse");
            return rValue;
        }
    }
}
