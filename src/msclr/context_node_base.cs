/*
 * Common base of the interop handles; it carries a static _Needs_Context flag that starts out
 * true.
 */
namespace msclr
{
    namespace interop
    {
        internal class context_node_base
        {
            public context_node_base()
            {
            }

            public static bool _Needs_Context = true;
        }
    }
}
