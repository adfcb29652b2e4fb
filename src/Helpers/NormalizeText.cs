namespace PartsBin.Helpers
{
    public static class NormalizeText
    {
        /// <summary>
        /// Trims the text and doubles single quotes so it can stand inside a quoted SQL literal;
        /// null gives an empty string.
        /// </summary>
        public static string Normalize(string text)
        {
            return text == null ? string.Empty : text.Trim().Replace("'", "''");
        }
    }
}
