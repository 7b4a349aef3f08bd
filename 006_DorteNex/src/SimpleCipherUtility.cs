using System;

namespace DorteNex
{
    /// <summary>
    /// Shift substitution: A–Z and a–z move 5 places forward within their own case, 0–9 move 4, and
    /// all other characters pass through unchanged. Example: "Zebra9" becomes "Ejgwf3". Reversing
    /// it means shifting letters by 21 and digits by 6.
    /// </summary>
    public class SimpleCipherUtility
    {
        /* Define Constant Values */
        static int constScrambleForChar = 5;
        static int constScrambleForNumber = 4;
        public static int upperCaseCharA = 65;
        static int upperCaseCharZ = 90;
        static int lowerCaseCharA = 97;
        static int lowerCaseCharZ = 122;
        static int number0 = 48;
        static int number9 = 57;
        static int maxCharacters = 26;
        static int maxNumbers = 10;

        /*
        * Cipher - string encryption
        * @param {string} plainText
        * @returns {string} cipherText
        */
        public static string cipher(string plainText)
        {
            /* Create char array for input string */
            char[] inputTextArray = plainText.ToCharArray();
            var result = "";
            /* Convert string to char array and Iterate each array */
            for (var n = 0; n < plainText.Length; n++)
            {
                /* Change char to ASCII code */
                var charAt = Convert.ToInt32(inputTextArray[n]);
                var charCode = 0;
                /* If character is in uppercase */
                if (charAt >= upperCaseCharA && charAt <= upperCaseCharZ)
                {
                    charCode = charAt + constScrambleForChar;
                    if (charCode > upperCaseCharZ)
                    {
                        // One subtraction is enough, because the shift (5) is smaller than the
                        // alphabet size (26).
                        charCode = charCode - maxCharacters;
                    }
                    result += ((char)charCode);
                }
                /* If character is in lower case */
                else if (charAt >= lowerCaseCharA && charAt <= lowerCaseCharZ)
                {
                    charCode = charAt + constScrambleForChar;
                    if (charCode > lowerCaseCharZ)
                    {
                        charCode = charCode - maxCharacters;
                    }
                    result += ((char)charCode);
                }
                /* If character is a number */
                else if (charAt >= number0 && charAt <= number9)
                {
                    charCode = charAt + constScrambleForNumber;
                    if (charCode > number9)
                    {
                        // Example: '9' (57) + 4 = 61, which is over 57, so 61 - 10 = 51, giving
                        // '3'.
                        charCode = charCode - maxNumbers;
                    }
                    result += ((char)charCode);
                }
                /* Any other character just return same */
                else
                {
                    // Characters outside ASCII, such as accented letters, come out unchanged. The
                    // output is always as long as the input.
                    result += (Convert.ToChar(inputTextArray[n]));
                }
            }
            return result;
        }



    }
}
