using System;
using System.Linq;

namespace CachingFramework
{
    public static class BindChanger
    {
        /// <summary>
        /// Resolves a stored type name; when Type.GetType fails (e.g. the assembly version changed), finds
        /// the type by its full name (an assembly-qualified name cut to its type part) among the loaded
        /// assemblies.
        /// </summary>
        public static Type ResolveType(string typeName)
        {
            Type type = Type.GetType(typeName);
            string name = typeName.Split(',')[0].Trim();
            return type ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
        }
    }
}
