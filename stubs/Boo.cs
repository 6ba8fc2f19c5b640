// Stand-in for the Boo language runtime (Boo.Lang.Hash) used by compiled scripts. Not the real runtime.
using System.Collections;

namespace Boo.Lang
{
    /// <summary>A plain hashtable; scripts fill it with collection initializers or Add.</summary>
    public class Hash : Hashtable
    {
    }
}
