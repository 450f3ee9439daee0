/*
 * Parses a colour string of eight hex digits, with or without a leading "#", into alpha, red,
 * green and blue bytes that can be set only from inside the class; any malformed input ends as
 * InvalidCastException.
 */
using ArrangeV3.UtilitiesX;
using System;

namespace ArrangeV3.ServicesX
{
    public class ARGBHolder
    {
        public ARGBHolder(string argbString)
        {
            Arguments.IsNotNullOrEmpty(argbString, "argbString");
            if (argbString.StartsWith("#"))
            {
                argbString = argbString.Substring(1);
            }

            // The length is checked after the "#" is removed, so "#FF00FF00" passes and "FF00FF0"
            // fails.
            if (argbString.Length != 8)
            {
                throw new InvalidCastException("ARGB string needs in the format of AARRGGBB");
            }

            try
            {
                // For "FF00FF00" this gives A = 255, R = 0, G = 255 and B = 0.
                A = FromHex(argbString.Substring(0, 2));
                R = FromHex(argbString.Substring(2, 2));
                G = FromHex(argbString.Substring(4, 2));
                B = FromHex(argbString.Substring(6, 2));
            }
            catch
            {
                // Parse failures, such as non-hex digits, are rethrown as InvalidCastException, so
                // callers deal with one exception type.
                throw new InvalidCastException(String.Format("Failed to convert string of {0} to ARBG holder", argbString));
            }
        }
        
        private byte FromHex(string hexString)
        {
            return Byte.Parse(hexString,
                              System.Globalization.NumberStyles.HexNumber);
        }

        public byte A { get; private set; }

        public byte R { get; private set; }

        public byte G { get; private set; }

        public byte B { get; private set; }
    }
}
