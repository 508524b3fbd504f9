namespace UI
{
    public static class NumbersFormatter
    {
        /// <summary>
        /// Two digits at least, zero-padded: 5 gives "05".
        /// </summary>
        public static string FormatNumber(int number)
        {
            return number.ToString("00");
        }
    }
}
