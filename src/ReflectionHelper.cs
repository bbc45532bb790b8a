/*
 * Looks up a type's public parameterless constructor from a type name and an assembly name, names
 * an object's runtime type for messages, and declares the endpoint and log type enums.
 */
using System;
using System.Reflection;

namespace Leap.Timesheet.Common
{
    public static class ReflectionHelper
    {

        public static ConstructorInfo GetDefaultConstructor(string typeName, string assemblyName)
        {
            // The names are joined as "TypeName,AssemblyName"; if the type cannot be resolved, or
            // it lacks a public parameterless constructor, null is returned.
            string fullName = string.Format("{0},{1}", typeName, assemblyName);
            Type type = Type.GetType(fullName);

            if (type == null)
            {
                return null;
            }

            Type[] typeArgs = { };
            return type.GetConstructor(typeArgs);
        }

        public static string GetTypeName<T>(T Item)
        {
            try
            {
                // A null item is reported by its declared type T, since it has no runtime type to
                // read.
                if (Item == null)
                {
                    return "Null Reference - " + typeof(T);
                }
                return Item.GetType().Name;
            }
            catch
            {
                return "Unknown";
            }
        }
    }

    public enum EndpointType
    {
        [StringValue("Unknown")]
        UNKNOWN,
        [StringValue("net.tcp")]
        NET_TCP,
        [StringValue("http")]
        HTTP,
        [StringValue("https")]
        HTTPS    
    }

    public enum LogType
    {
        ALL,
        INFO,
        DEBUG,
        WARNINING,
        ERROR,
        FATAL
    }
}
