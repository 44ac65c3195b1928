// Stand-in for the engine's UnityEngine.Shader: a named shader; every name is found (the stand-in draws nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out Shader s))
                {
                    s = new Shader { name = name };
                    s_Shaders[name] = s;
                }
                return s;
            }
        }

        // Transparent and particle shaders draw in the transparent queue (3000), others in geometry (2000).
        public int renderQueue => name.Contains("Transparent") || name.StartsWith("Particles") ? 3000 : 2000;
    }
}
