/*
 * Turns a string into printable text and back, one character at a time. Each character is mixed
 * with a random two-digit multiplier that is written into the output, so one input gives different
 * text on each call yet decodes the same. Encrypt emits, per character, a one-digit length and
 * then that many characters, and Decrypt walks those chunks in order.
 */
using System;

namespace LansaTra.AccpacAPI
{
    class ModSecurity
    {
        /// <summary>
        /// Random.Next excludes its upper bound, so the multiplier is 10 to 27 and always two
        /// digits, which lets Decrypt find it at a fixed position.
        /// </summary>
        private const int IntLowerBounds = 10;
        private const int IntUpperBounds = 28;

        /*
         * Method: Encrypt
         * Param : stringToEncrypt - TEXT
         * Return: - Encrypted value
         * Coment: - To encrypt Accounting System password, user Id for Sage API
        */
        public static string Encrypt(string stringToEncrypt)
        {
            string functionReturnValue = string.Empty;
            Random objRandom = new Random();
            string stringTemp = stringToEncrypt;
            int intRandomInt;
            int intChar;
            int intAngloutput;
            int intFormatInt;
            string stringAnglistic = string.Empty;
            int intAngloticsLen;
            int intTemp;
            int intTemp2;
            int intCharTemp;

            for (intTemp = 0; intTemp < (stringTemp.Length); intTemp++)
            {
                char chRandom = stringTemp[intTemp];
                intRandomInt = objRandom.Next(IntLowerBounds, IntUpperBounds);
                intChar = chRandom;
                // For character codes 0 to 255 this lies between 1000 and 9585, so it always has
                // four digits. Example: 'A' (65) with multiplier 10 gives 290 × 10 = 2900, then
                // "29" + "10" + "00" = 291000.
                intAngloutput = (256 - intChar + 99) * intRandomInt;
                intFormatInt = System.Convert.ToInt32(System.Convert.ToString(intAngloutput).Substring(0, 2) + System.Convert.ToString(intRandomInt) + System.Convert.ToString(intAngloutput).Substring(2, 2));
                intAngloticsLen = 0;
                for (intTemp2 = 0; intTemp2 <= 5; intTemp2++)
                {
                    if ((intFormatInt / (Math.Pow(93, intTemp2)) >= 1))
                    {
                        intAngloticsLen = intTemp2;
                    }
                }
                stringAnglistic = string.Empty;
                // Writes the value in base 93, each digit shifted by 33 into a printable
                // character; a six-digit value needs three or four such digits, so the length
                // prefix stays one digit. 291000 gives digits 33, 60, 3, so "B]$" and then "3B]$".
                for (intTemp2 = intAngloticsLen; intTemp2 >= 0; intTemp2 += -1)
                {
                    stringAnglistic = stringAnglistic + (char)(intFormatInt / (int)(Math.Pow(93, intTemp2)) + 33);
                    intCharTemp = (int)(Math.Pow(93, intTemp2));
                    intFormatInt = (int)(intFormatInt % intCharTemp);
                }
                functionReturnValue = functionReturnValue + stringAnglistic.Length + stringAnglistic;
            }

            return functionReturnValue;

        }
        /*
        * Method: Decrypt
        * Param : stringToDecrypt - TEXT
        * Return: - Decrypted value
        * Coment: - To decrypt Accounting System password, user Id for Sage API
        */
        public static string Decrypt(string stringToDecrypt)
        {
            string functionReturnValue = string.Empty;
            int intTemp;
            int intChar;
            string stringAnglistic;
            int intFormatInt;
            int intTemp2;
            int intFormatInt2;
            int intFormatInt3;
            char chChar;

            for (intTemp = 0; intTemp < (stringToDecrypt.Length); intTemp++)
            {
                // Input not shaped like Encrypt output makes Convert or Substring throw here.
                intChar = System.Convert.ToInt32(stringToDecrypt.Substring(intTemp, 1));
                stringAnglistic = stringToDecrypt.Substring(intTemp + 1, intChar);
                intFormatInt = 0;
                for (intTemp2 = 0; intTemp2 < (stringAnglistic.Length); intTemp2++)
                {
                    intFormatInt = intFormatInt + (stringAnglistic[intTemp2] - 33) * (int)Math.Pow(93, (stringAnglistic.Length - (intTemp2 + 1)));
                }
                // From 291000, digits 3 to 4 give the multiplier 10 and digits 1 to 2 plus 5 to 6
                // give 2900; then 2900 / 10 − 99 = 191, and 256 − 191 = 65, which is 'A'.
                intFormatInt2 = System.Convert.ToInt32(System.Convert.ToString(intFormatInt).Substring(2, 2));
                intFormatInt3 = (System.Convert.ToInt32(System.Convert.ToString(intFormatInt).Substring(0, 2) + System.Convert.ToString(intFormatInt).Substring(4, 2))) / intFormatInt2 - 99;
                chChar = (char)(256 - intFormatInt3);
                functionReturnValue = functionReturnValue + chChar;
                // Moves to the chunk's last character so the loop increment lands on the next
                // length digit.
                intTemp = intTemp + intChar;
            }
            return functionReturnValue;
        }
    }
}
