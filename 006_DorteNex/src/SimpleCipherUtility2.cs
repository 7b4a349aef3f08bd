/*
 * Encrypts a string with a Caesar-style shift: ASCII letters move five places within their own
 * case and digits move four, wrapping around, while every other character is copied unchanged.
 */
namespace DorteNex
{
    internal static class SimpleCipherUtility2
    {
        /// <summary>
        /// Letter shift; for example 'x' (120) plus 5 is 125, past 'z', so subtracting 26 gives 99,
        /// 'c'.
        /// </summary>
        private static int constScrambleForChar2 = 5;
        /// <summary>
        /// Digit shift; '8' (56) plus 4 is 60, past '9', so subtracting 10 gives 50, '2'.
        /// </summary>
        private static int constScrambleForNumber2 = 4;
        public static int upperCaseCharA2 = 65;
        private static int upperCaseCharZ2 = 90;
        private static int lowerCaseCharA2 = 97;
        private static int lowerCaseCharZ2 = 122;
        private static int number02 = 48;
        private static int number92 = 57;
        private static int maxCharacters2 = 26;
        private static int maxNumbers2 = 10;

        public static string cipher2(string plainText)
        {
            char[] b = plainText.ToCharArray();
            string e = "";
            for (int i = 0; i < plainText.Length; i++)
            {
                // Only ASCII code ranges are tested below, so accented letters fall through
                // unchanged.
                int p = System.Convert.ToInt32(b[i]);
                int t = 0;
                if (p >= upperCaseCharA2 && p <= upperCaseCharZ2)
                {
                    t = p + constScrambleForChar2;
                    // One subtraction is enough because each shift is smaller than its range.
                    if (t > upperCaseCharZ2) { t -= maxCharacters2; }
                    e += ((char)t).ToString();
                }
                else if (p >= lowerCaseCharA2 && p <= lowerCaseCharZ2)
                {
                    t = p + constScrambleForChar2;
                    if (t > lowerCaseCharZ2) { t -= maxCharacters2; }
                    e += ((char)t).ToString();
                }
                else if (p >= number02 && p <= number92)
                {
                    t = p + constScrambleForNumber2;
                    if (t > number92) { t -= maxNumbers2; }
                    e += ((char)t).ToString();
                }
                else { e += b[i].ToString(); }
            }
            return e;
        }
    }
}
