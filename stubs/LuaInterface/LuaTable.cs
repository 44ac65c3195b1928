// Stand-in for the Lua binding's LuaInterface.LuaTable: a Lua table indexed by number or by name, over NLua's LuaTable.
using System;

namespace LuaInterface
{
    public class LuaTable : IDisposable
    {
        internal readonly NLua.LuaTable m_Table;

        internal LuaTable(NLua.LuaTable table) { m_Table = table; }

        public object this[int index]
        {
            get => LuaFunction.Wrap(m_Table[(long)index]);
            set => m_Table[(long)index] = LuaFunction.Unwrap(value);
        }

        public object this[string key]
        {
            get => LuaFunction.Wrap(m_Table[key]);
            set => m_Table[key] = LuaFunction.Unwrap(value);
        }

        public void Dispose() => m_Table.Dispose();
    }
}
