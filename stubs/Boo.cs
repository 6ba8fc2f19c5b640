// Stand-in for the Boo language runtime (Boo.Lang.Hash, Boo.Lang.Runtime.RuntimeServices) used by compiled scripts. Not the real runtime.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
    /// <summary>A plain hashtable; scripts fill it with collection initializers or Add.</summary>
    public class Hash : Hashtable
    {
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => string.Concat(lhs, rhs);

        public static string op_Addition(string lhs, object rhs) => string.Concat(lhs, ToText(rhs));

        /// <summary>Concatenates when either side is a string, otherwise adds the numbers.</summary>
        public static object op_Addition(object lhs, object rhs)
        {
            if (lhs is string || rhs is string) return string.Concat(ToText(lhs), ToText(rhs));
            if (IsIntegral(lhs) && IsIntegral(rhs))
            {
                long sum = Convert.ToInt64(lhs) + Convert.ToInt64(rhs);
                return (lhs is long || rhs is long) ? (object)sum : (int)sum;
            }
            if (lhs is double || rhs is double || lhs is decimal || rhs is decimal) return Convert.ToDouble(lhs) + Convert.ToDouble(rhs);
            return Convert.ToSingle(lhs) + Convert.ToSingle(rhs);
        }

        public static int UnboxInt32(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);

        static bool IsIntegral(object o) => o is int || o is long || o is short || o is byte || o is sbyte || o is ushort || o is uint;

        static string ToText(object o) => o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o?.ToString();
    }
}
