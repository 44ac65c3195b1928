using System.Collections;

/// <summary>
/// A table's rows by key as the Lua side reads them: any key, rows as objects, and an unknown key
/// reads as null instead of throwing.
/// </summary>
public class LuaDictionary : Hashtable
{
}
