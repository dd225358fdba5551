/*
 * Copies and streams objects through BinaryFormatter. Clone round-trips an object through an
 * in-memory stream to get a deep copy. Serialize returns that stream rewound for reading, and
 * Deserialize reads it back, falling back to a fresh instance on any failure. Clone and Serialize
 * check only the static type T for the Serializable attribute.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Obdalix.Utilities
{
    public static class ObjectCopier
    {
        /// <summary>
        /// Perform a deep Copy of the object.
        /// </summary>
        /// <typeparam name="T">The type of object being copied.</typeparam>
        /// <param name="source">The object instance to copy.</param>
        /// <returns>The copied object.</returns>
        public static T Clone<T>(this T source)
        {
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (ReferenceEquals(source, null))
            {
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        public static Stream Serialize<T>(this T source)
        {
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return an empty stream
            if (ReferenceEquals(source, null))
            {
                return new MemoryStream();
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            formatter.Serialize(stream, source);
            // Rewound so a reader such as Deserialize starts at the first byte. The caller owns
            // the returned stream and must dispose it.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// Seeks to the start first, so the stream must be seekable and any current position is
        /// ignored. Any exception, including a failed cast, yields a new T from its parameterless
        /// constructor, so callers cannot tell a failed read from a fresh object. A T without such
        /// a constructor makes the fallback itself throw.
        /// </summary>
        public static T Deserialize<T>(Stream stream)
        {
            try
            {
                BinaryFormatter binForm = new BinaryFormatter();
                stream.Seek(0, SeekOrigin.Begin);
                return (T)binForm.Deserialize(stream);
            }
            catch (Exception)
            {
                return (T)Activator.CreateInstance(typeof(T));
            }
        }
    }
}
