// Stand-in for the Lua binding's LuaInterface.LuaState: a Lua interpreter, handing on to NuGet NLua (Lua 5.4 through KeraLua).
using System;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        internal readonly NLua.Lua m_Lua;

        public LuaState() { m_Lua = new NLua.Lua(); }

        // Runs a chunk of Lua and gives back what it returns.
        public object[] DoString(string chunk, string chunkName = "chunk") => LuaFunction.WrapAll(m_Lua.DoString(chunk, chunkName));

        // The global function of that name (a dotted path reaches into tables), or null when there is none.
        public LuaFunction GetFunction(string name)
        {
            return m_Lua[name] is NLua.LuaFunction f ? new LuaFunction(f) : null;
        }

        // A global value by name (or dotted path); tables and functions come as LuaTable and LuaFunction.
        public object this[string name] => LuaFunction.Wrap(m_Lua[name]);

        public void Dispose() => m_Lua.Dispose();
    }
}
