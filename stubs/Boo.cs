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

        public static int UnboxInt32(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);

        static string ToText(object o) => o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o?.ToString();
    }
}
