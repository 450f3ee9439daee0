/*
 * Returns the fallback text as given, and the resource ID is not read.
 */
using System.Resources;

namespace ArrangeV3.ServicesX
{
    internal static class InternalExtensions
    {
        public static string TryGetResourceString(this string resourceId,string fallback)
        {
            return fallback;
        }
    }
}
