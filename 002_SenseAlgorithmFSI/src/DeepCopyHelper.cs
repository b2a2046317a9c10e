/*
 * Makes deep copies of object graphs in two ways. One walks every instance field through the class
 * hierarchy by reflection. The other round-trips the object through XmlSerializer in a memory
 * stream. The reflection walk keeps a map from each visited original to its copy, keyed by
 * reference identity, so shared references and cycles resolve to a single copy and the recursion
 * ends.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sense.Algorithm.FSI
{
    /// <summary>
    /// 深拷贝：副本与原对象不共享任何引用
    /// </summary>
    public static class DeepCopyHelper
    {
        /// <summary>
        /// 逐字段复制（含私有字段）；事件订阅不复制
        /// </summary>
        public static T DeepCopyWithReflection<T>(T obj) => (T)Copy(obj, new Dictionary<object, object>(new ReferenceComparer()));

        /// <summary>
        /// 经 XML 序列化复制，只复制可序列化的公共成员
        /// </summary>
        public static T DeepCopyWithXmlSerializer<T>(T obj)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, obj);
                // Serialize leaves the stream at its end, so it is rewound to 0 before Deserialize
                // reads it back; only what XmlSerializer can write for typeof(T) survives the
                // round trip.
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }

        private static object Copy(object obj, Dictionary<object, object> copies)
        {
            // Delegates come back as null, so copied event and callback fields start empty.
            // Primitives, enums, strings and decimals are returned as is, because they are
            // immutable values.
            if (obj == null || obj is Delegate) return null;
            Type type = obj.GetType();
            if (type.IsPrimitive || type.IsEnum || obj is string || obj is decimal) return obj;
            if (copies.TryGetValue(obj, out object done)) return done;
            if (obj is Array array)
            {
                // The clone is registered before its elements are copied, so a cycle that runs
                // back through the array resolves to this copy. Only rank-1 arrays get their
                // elements deep-copied; a multi-dimensional array keeps the element references of
                // the shallow clone.
                Array arrayCopy = (Array)array.Clone();
                copies[obj] = arrayCopy;
                if (array.Rank == 1)
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Copy(array.GetValue(i), copies), i);
                return arrayCopy;
            }
            // No constructor or field initializer runs here; every field is then set from the
            // original, and the loop walks BaseType so that private fields declared in base
            // classes are copied too.
            object copy = FormatterServices.GetUninitializedObject(type);
            copies[obj] = copy;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Copy(field.GetValue(obj), copies));
                }
            }
            return copy;
        }

        /// <summary>
        /// Compares by identity, and RuntimeHelpers.GetHashCode ignores any overridden GetHashCode,
        /// so two equal but distinct objects still get separate copies.
        /// </summary>
        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
