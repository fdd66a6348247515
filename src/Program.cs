/*
 * Command-line entry point that prints metadata text from MetadataHelper: with exactly five
 * arguments it asks for one method's metadata, otherwise for the type metadata of the named
 * assembly. Results and errors both go to standard output.
 */
using System;
using Org.Mule.Api.Metadata;

namespace ConsoleApplication2
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string assemblyFullyQualifiedName = args[0];

                MetadataHelper metadataHelper = new MetadataHelper();
                // Both flags are parsed before branching, so args[1] and args[2] must be valid
                // booleans such as "true" even when the method path ignores them.
                bool isIncludeEnums = bool.Parse(args[1]);
                bool isIncludeComplexTypeOnArrayGeneration = bool.Parse(args[2]);

                string result = string.Empty;

                if (args.Length == 5)
                {
                    string methodSignature = args[3];
                    string assemblyFileUrl = args[4];

                    result = metadataHelper.GetMethodMetadata(
                                                assemblyFullyQualifiedName,
                                                methodSignature,
                                                assemblyFileUrl);
                }
                else
                {
                    result = metadataHelper.GetTypeMetadata(
                                                assemblyFullyQualifiedName,
                                                isIncludeEnums,
                                                isIncludeComplexTypeOnArrayGeneration);
                }

                Console.WriteLine(result);
            }
            catch (Exception ex)
            {
                // Failures, including too few arguments, are printed rather than rethrown.
                Console.WriteLine(string.Format("Error: {0}", ex.Message));
            }
        }
    }
}
