/*
 * Argument guards that throw ArgumentNullException carrying the parameter name on bad input, and
 * otherwise hand the value back so a check can wrap an assignment.
 */
using System;

namespace ArrangeV3.UtilitiesX
{
    public static class Arguments
    {
        public static string IsNotNullOrEmpty(string argument, string argumentName)
        {
            if (string.IsNullOrEmpty(argument))
            {
                // An empty string also raises ArgumentNullException, not ArgumentException.
                throw new ArgumentNullException(argumentName);
            }

            return argument;
        }

        public static T IsNotNull<T>(T argument, string argumentName)
        {
            if (null == argument)
            {
                throw new ArgumentNullException(argumentName);
            }

            return argument;
        }
    }
}
