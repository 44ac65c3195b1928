// Stand-in for the Lua binding's LuaInterface.LuaTable: a Lua table read by number, over NLua's LuaTable.
namespace LuaInterface
{
    public class LuaTable
    {
        internal readonly NLua.LuaTable m_Table;

        internal LuaTable(NLua.LuaTable table) { m_Table = table; }

        public object this[int index] => LuaFunction.Wrap(m_Table[(long)index]);
    }
}
