/*
 * Resolves assemblies the runtime cannot find in the current AppDomain by serving copies stored as
 * manifest resources of the executing assembly. Attach hooks AssemblyResolve so each failed load
 * passes its full name to ResolveAssembly. ResolveAssembly first reuses an assembly already loaded
 * under the same name and culture. If there is none, it looks up a lowercased, culture-prefixed
 * key in the two static maps, inflates the resource, and loads it together with its symbols when a
 * symbol entry exists. Full names that find no resource are remembered in nullCache, so later
 * requests for them return null at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Costura
{
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Keys are requested full names that found no embedded resource; only key presence is
        /// checked, and the lookup is an exact, case-sensitive match on the string.
        /// </summary>
        private static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();

        /// <summary>
        /// Maps a lowercased simple name, prefixed with a culture name for satellite requests, to a
        /// manifest resource name; the ".zip" suffix makes LoadStream inflate the resource with
        /// Deflate.
        /// </summary>
        private static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>()
        {
            {
                "additionals",
                "costura.additionals.dll.zip"
            },
            {
                "istrairw4loader",
                "costura.istrairw4loader.dll.zip"
            },
            {
                "istrareportgenerator",
                "costura.istrareportgenerator.dll.zip"
            },
            {
                "system.web.helpers",
                "costura.system.web.helpers.dll.zip"
            },
            {
                "techprocessloader",
                "costura.techprocessloader.dll.zip"
            },
            {
                "wpfreportmaker",
                "costura.wpfreportmaker.dll.zip"
            }
        };

        /// <summary>
        /// Uses the same keys as assemblyNames but points to symbol files; a key absent here, such
        /// as system.web.helpers, is loaded without symbols.
        /// </summary>
        private static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>()
        {
            {
                "additionals",
                "costura.additionals.pdb.zip"
            },
            {
                "istrairw4loader",
                "costura.istrairw4loader.pdb.zip"
            },
            {
                "istrareportgenerator",
                "costura.istrareportgenerator.pdb.zip"
            },
            {
                "techprocessloader",
                "costura.techprocessloader.pdb.zip"
            },
            {
                "wpfreportmaker",
                "costura.wpfreportmaker.pdb.zip"
            }
        };

        /// <summary>
        /// Tries, in order, the failure cache, already loaded assemblies, the embedded resources,
        /// and finally a plain load for retargetable names; a null return leaves the load failure
        /// to the runtime.
        /// </summary>
        public static Assembly ResolveAssembly(string assemblyName)
        {
            if (nullCache.ContainsKey(assemblyName))
            {
                return null;
            }

            var assemblyName2 = new AssemblyName(assemblyName);

            Assembly assembly;
            // Checking loaded assemblies first avoids loading the same bytes again, which would
            // give a second, distinct Assembly with incompatible types.
            if ((assembly = ReadExistingAssembly(assemblyName2)) != null)
            {
                return assembly;
            }
            if ((assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, assemblyName2)) == null)
            {
                // The name is cached before the fallback load, so if Assembly.Load raises
                // AssemblyResolve again for the same name, the nested call returns null instead of
                // recursing.
                nullCache.Add(assemblyName, true);

                // Only requests whose flags include Retargetable fall back to Assembly.Load.
                if ((assemblyName2.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    assembly = Assembly.Load(assemblyName2);
                }
            }
            return assembly;
        }

        /// <summary>
        /// Maps a null culture to an empty string, so a missing culture compares equal to one whose
        /// name is empty.
        /// </summary>
        private static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        /// <summary>
        /// Matches on simple name and culture name only, ignoring case; version and public key
        /// token are not compared, so any loaded version satisfies the request, and the first match
        /// in GetAssemblies order wins.
        /// </summary>
        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;

            var assemblies = currentDomain.GetAssemblies();

            foreach (Assembly assembly in assemblies)
            {
                var candidate = assembly.GetName();
                if (string.Equals(candidate.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && string.Equals(CultureToString(candidate.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies in 81920-byte chunks until Read returns 0 at end of stream.
        /// </summary>
        private static void CopyTo(Stream source, Stream destination)
        {
            var array = new byte[81920];
            int count;
            while ((count = source.Read(array, 0, array.Length)) != 0)
            {
                destination.Write(array, 0, count);
            }
        }

        /// <summary>
        /// Resources ending in ".zip" are fully inflated into a MemoryStream owned by the caller,
        /// while the resource and Deflate streams are disposed here; other names return the raw
        /// manifest stream, or null if there is no such resource.
        /// </summary>
        private static Stream LoadStream(string fullname)
        {
            var assembly = Assembly.GetExecutingAssembly();
            if (fullname.EndsWith(".zip"))
            {
                using (var stream = assembly.GetManifestResourceStream(fullname))
                using (var deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(deflateStream, memStream);
                    // ReadStream reads from the current position, so the buffer must be rewound
                    // after the copy.
                    memStream.Position = 0;
                    return memStream;
                }
            }
            return assembly.GetManifestResourceStream(fullname);
        }

        /// <summary>
        /// Returns null when the key is not in the map; the caller treats that as meaning the
        /// assembly is not embedded.
        /// </summary>
        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            if (resourceNames.TryGetValue(name, out var value))
            {
                return LoadStream(value);
            }
            return null;
        }

        /// <summary>
        /// Sizes the buffer from Length, so the stream must be seekable, as the inflated
        /// MemoryStream is.
        /// </summary>
        private static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }


        /// <summary>
        /// Builds the lookup key and loads the bytes. For example, Name "Foo" with culture "de"
        /// gives "de.foo", and a neutral request gives "foo"; the culture part is not lowercased.
        /// </summary>
        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, name);
            }
            byte[] array;
            using (var stream = LoadStream(assemblyNames, name))
            {
                // Symbols are looked up only after the assembly resource is found.
                if (stream == null) { return null; }
                array = ReadStream(stream);
            }

            using (var stream2 = LoadStream(symbolNames, name))
            {
                if (stream2 != null)
                {
                    byte[] rawSymbols = ReadStream(stream2);
                    // Passing the symbol bytes lets debuggers map the loaded code back to source
                    // lines.
                    return Assembly.Load(array, rawSymbols);
                }
            }

            return Assembly.Load(array);
        }

        /// <summary>
        /// Each call adds another handler, so it should run once, before any embedded assembly is
        /// first needed.
        /// </summary>
        public static void Attach() => AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => ResolveAssembly(e.Name);
    }
}
