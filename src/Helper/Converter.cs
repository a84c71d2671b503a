/*
 * Lenient parsers for log fields: a failed parse returns a fixed default instead of throwing,
 * namely 0, DateTime.MinValue or Guid.Empty.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Helper
{
    using System;

    public class Converter
    {

        public static int ParseInt(string str)
        {
            int result;
            if (!int.TryParse(str, out result))
            {
                result = 0;
            }
            return result;
        }

        public static DateTime ParseDateTime(string str)
        {
            DateTime result;
            if (!DateTime.TryParse(str, out result))
            {
                result = DateTime.MinValue;
            }
            return result;
        }

        public static Guid ParseGuid(string str)
        {
            Guid result;
            if (!Guid.TryParse(str, out result))
            {
                result = Guid.Empty;
            }
            return result;
        }

        public static LogLevel ParseLogLevel(string str)
        {
            // The level is read as a number and cast, so "2" gives Error. A name like "Error"
            // fails to parse and gives Unknown, and a number like "9" is kept as an undefined
            // LogLevel.
            return (LogLevel)ParseInt(str);
        }
    }
}
