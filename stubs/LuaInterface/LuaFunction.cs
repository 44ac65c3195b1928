// Stand-in for the Lua binding's LuaInterface.LuaFunction: a Lua function callable from C#, over NLua's LuaFunction.
namespace LuaInterface
{
    public class LuaFunction
    {
        internal readonly NLua.LuaFunction m_Function;

        internal LuaFunction(NLua.LuaFunction function) { m_Function = function; }

        // Calls the function with the arguments; gives back its results (empty when none).
        public object[] Call(params object[] args)
        {
            object[] a = args == null ? new object[0] : (object[])args.Clone();
            for (int i = 0; i < a.Length; i++) a[i] = Unwrap(a[i]);
            return WrapAll(m_Function.Call(a));
        }

        internal static object Wrap(object o) =>
            o is NLua.LuaFunction f ? new LuaFunction(f) : o is NLua.LuaTable t ? new LuaTable(t) : o;

        internal static object Unwrap(object o) =>
            o is LuaFunction f ? f.m_Function : o is LuaTable t ? t.m_Table : o;

        internal static object[] WrapAll(object[] values)
        {
            if (values == null) return new object[0];
            for (int i = 0; i < values.Length; i++) values[i] = Wrap(values[i]);
            return values;
        }
    }
}
